/*
 * Keeps drivers' phone numbers by driver id, backed by a local cache entry. The static Download
 * reads the cached dictionary and requests phones only for drivers not already in it, one parallel
 * request per driver. It then merges the results and writes the whole dictionary back. Init on an
 * instance loads that cache entry into memory. Drivers already cached are never requested again by
 * Download, so their numbers stay as first stored.
 */
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models;

public class PhoneNumberRepository
{
    public const string DRIVER_PHONES = "DriverPhones";

    Dictionary<int, List<PhoneNumber>> _driverPhones = new Dictionary<int, List<PhoneNumber>>();

    /// <summary>
    /// An unknown driver gets a new empty list on each call, so adding to that list stores nothing
    /// in the repository.
    /// </summary>
    public List<PhoneNumber> this[int driverId]
    {
        get
        {
            if (_driverPhones.ContainsKey(driverId))
            {
                return _driverPhones[driverId];
            }

            return new List<PhoneNumber>();
        }
    }

    public void Init()
    {
        try
        {
            var data = LocalCacheService.ReadFromCache<Dictionary<int, List<PhoneNumber>>>(DRIVER_PHONES);
            // TryAdd keeps existing entries, so a second Init does not overwrite drivers already
            // loaded.
            data.ForEach(val => _driverPhones.TryAdd(val.Key, val.Value));
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
        }
    }

    public static async Task<bool> Download(IEnumerable<int> driverIds, CancellationToken cancellationToken)
    {
        // A null or empty id list returns false without reading or writing the cache.
        if (driverIds == null || driverIds.Count() == 0)
        {
            return false;
        }
        try
        {
            var cacheData = LocalCacheService.ReadFromCache<Dictionary<int, List<PhoneNumber>>>(DRIVER_PHONES);
            IEnumerable<int> tmpDriverId = new List<int>();
            if (cacheData != null)
            {
                // Except also drops duplicate ids. For example, input {1, 2, 2, 5} with cached
                // keys {2} requests {1, 5}.
                tmpDriverId = driverIds.Except(cacheData.Keys);
            }
            else
            {
                tmpDriverId = driverIds;
            }

            // When every id is already cached, no requests are sent and the unchanged dictionary
            // is still written back below.
            var data = await GetDriversPhones(tmpDriverId, cancellationToken);

            if (cacheData == null)
            {
                cacheData = new Dictionary<int, List<PhoneNumber>>();
            }

            foreach (var tmpData in data)
            {
                // Existing cache entries win, so a fetched list never replaces one already stored.
                if (!cacheData.ContainsKey(tmpData.Key))
                {
                    cacheData.Add(tmpData.Key, tmpData.Value);
                }
            }

            await LocalCacheService.WriteToCache<Dictionary<int, List<PhoneNumber>>>(DRIVER_PHONES, cacheData, DateTime.UtcNow);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            // Any failure before the write leaves the cache as it was and reports false.
            return false;
        }
        return true;
    }

    private static async Task<Dictionary<int, List<PhoneNumber>>> GetDriversPhones(IEnumerable<int> driverIds, CancellationToken cancellationToken)
    {
        // Only ids whose request succeeds get an entry, so a driver with a failed request is
        // not cached and will be fetched again.
        var tmpVals = new ConcurrentDictionary<int, List<PhoneNumber>>();
        var tasks = new List<Task>();

        foreach (var id in driverIds)
        {
            var t = Task.Run(async () =>
            {
                // Each task reads the account id and auth token itself, when it runs.
                var response = await DriverDataService.CarDriverPhones(AccountManager.GetInstance().AccountId, id, AccountManager.GetInstance().GetAuthToken(), cancellationToken);
                if (response.IsValid)
                {
                    var phones = MapPhones(response.Data.Data);
                    // Each task adds only its own id's list, so the List is not shared
                    // between threads.
                    tmpVals.TryAdd(id, phones);
                }
            });
            tasks.Add(t);
        }
        await Task.WhenAll(tasks);
        // Copies the concurrent results into a plain Dictionary, the type the cache stores.
        return tmpVals.ToDictionary(key => key.Key, val => val.Value);
    }

    private static List<PhoneNumber> MapPhones(List<DriverPhonesDataDTO> data)
    {
        var retEntities = new List<PhoneNumber>();
        foreach (var item in data)
        {
            var newEntity = new PhoneNumber(item.Id, item.Attributes.Phone, item.Attributes.IsPrimary, item.Attributes.Spamable);

            retEntities.Add(newEntity);
        }
        return retEntities;
    }
}
