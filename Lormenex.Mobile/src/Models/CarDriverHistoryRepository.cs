/*
 * Downloads car-driver binding history page by page from the driver data service, saves it to the
 * local cache, and later loads that cache into an in-memory list that callers enumerate. The
 * static Download asks for the total count, builds one fetch delegate per page offset, runs them
 * through BackgroundWorker under a thread cap, then flattens the pages and writes them with a UTC
 * timestamp. The instance Init only reads the cache, so it sees downloaded data only after
 * Download has written it.
 */
using System.Collections;
using System.Collections.Concurrent;

using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.DataSource;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models;

public class CarDriverHistoryRepository : IEnumerable<CarDriverHistoryRecord>
{
    public const string CAR_DRIVER_REPOSITORY = "CarDriverHistory";
    /// <summary>
    /// Starts empty and is replaced as a whole by Init.
    /// </summary>
    private List<CarDriverHistoryRecord> _carDriverHistoryRecords;

    /// <summary>
    /// Raised by Init even when the cache read failed, so subscribers cannot assume the list was
    /// loaded.
    /// </summary>
    public event Action? OnInitComplete;

    private void InitComplete()
    {
        OnInitComplete?.Invoke();
    }

    public CarDriverHistoryRepository()
    {
        _carDriverHistoryRecords = new List<CarDriverHistoryRecord>();
    }

    public static async Task<bool> Download(CancellationToken cancellationToken)
    {
        var count = await GetCarDriverHistoryCount(cancellationToken);
        if (count > 0)
        {
            try
            {
                var counter = 0;
                var answer = new List<Func<CancellationToken, Task<List<CarDriverHistoryRecord>>>>();
                // The stride is PaginationOffset while each page asks for PaginationLimit records;
                // with a count of 250 and a stride of 100, offsets 0, 100 and 200 are queued and
                // the loop stops at 300.
                do
                {
                    // Copied into a local so each lambda captures its own offset instead of the
                    // counter, which keeps changing.
                    var offset = counter;
                    var task = new Func<CancellationToken, Task<List<CarDriverHistoryRecord>>>(
                        d => GetDriverHistory(offset, d));
                    answer.Add(task);
                    counter += ConfigurationManager.PaginationOffset;
                } while (count > counter);

                var backgroundWorker = new BackgroundWorker();
                var response = await backgroundWorker.Work(
                    answer, ConfigurationManager.MaxThreadCount, cancellationToken);
                var history = response.SelectMany(val => val).ToList();
                // A page with an invalid response contributes an empty list rather than throwing,
                // so the cache is still written without its records.
                await LocalCacheService.WriteToCache(CAR_DRIVER_REPOSITORY, history, DateTime.UtcNow);
                return true;
            }
            catch (Exception e)
            {
                // Any exception from the workers or the cache write leaves the cache as it was and
                // reports false.
                Console.Error.WriteLine(e.Message);
                return false;
            }
        }

        // An invalid count request leaves the cache untouched and reports failure.
        if (count < 0)
        {
            return false;
        }

        // Reached when the count is zero; the cache is replaced with an empty list and true is
        // returned.
        await LocalCacheService.WriteToCache(CAR_DRIVER_REPOSITORY, new List<CarDriverHistoryRecord>(), DateTime.UtcNow);
        return true;
    }

    private static async Task<List<CarDriverHistoryRecord>> GetDriverHistory(
        int offset,
        CancellationToken cancellationToken)
    {
        var mapData = new List<CarDriverHistoryRecord>();
        var response = await DataService.DriverDataService.CarDriverHistory(
            AccountManager.GetInstance().AccountId,
            offset,
            ConfigurationManager.PaginationLimit,
            AccountManager.GetInstance().GetAuthToken(),
            cancellationToken);
        // An invalid page response yields an empty list.
        if (response.IsValid)
        {
            mapData = Map(response.Data);
        }

        return mapData;
    }

    /// <summary>
    /// Asks for one record only to read Meta.TotalCount; an invalid response yields -1.
    /// </summary>
    private static async Task<int> GetCarDriverHistoryCount(CancellationToken cts)
    {
        var response = await DataService.DriverDataService.CarDriverHistory(
            AccountManager.GetInstance().AccountId,
            0,
            1,
            AccountManager.GetInstance().GetAuthToken(),
            cts);
        if (response.IsValid)
        {
            return response.Data.Meta.TotalCount;
        }

        return -1;
    }

    public void Init()
    {
        try
        {
            // If reading fails, the previous list stays in place, which is empty on a fresh
            // instance.
            _carDriverHistoryRecords = LocalCacheService.ReadFromCache<List<CarDriverHistoryRecord>>(CAR_DRIVER_REPOSITORY);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

        InitComplete();
    }

    private static List<CarDriverHistoryRecord> Map(CarDriverHisoryDTO data)
    {
        var mapData = new List<CarDriverHistoryRecord>();
        // Entries that are not valid, or that lack a car or driver relationship, are dropped
        // without notice.
        foreach (var driver in data.Data.Where(val => val.IsValid))
        {
            if (driver.Relationships.Car == null || driver.Relationships.Driver == null)
                continue;
            var carId = driver.Relationships.Car.Data.Id;
            var driverId = driver.Relationships.Driver.Data.Id;
            var bindTime = driver.Attributes.BindDate;
            var unbindTime = driver.Attributes.UnbindDate;

            var record = new CarDriverHistoryRecord(
                driver.Id,
                carId,
                driverId,
                driver.Attributes.BindByKey,
                bindTime,
                unbindTime);
            mapData.Add(record);
        }

        return mapData;
    }

    public IEnumerator<CarDriverHistoryRecord> GetEnumerator()
    {
        return _carDriverHistoryRecords.GetEnumerator();
    }

    /// <summary>
    /// The non-generic enumerator delegates to the generic one over the same list.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
