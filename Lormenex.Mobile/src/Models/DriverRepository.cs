/*
 * Keeps the account's drivers, which reach it through the local cache under DRIVER_REPOSITORY. The
 * static Download first asks for a single driver to learn the total count. It then builds one page
 * request per offset, runs them through a BackgroundWorker limited by MaxThreadCount, flattens the
 * pages, and writes the combined list to the cache. Init replaces the in-memory list with whatever
 * the cache read returns, and enumeration walks that list.
 */
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Models.Entitys;
using System.Collections;

namespace Lormenex.Mobile.Models
{
    public class DriverRepository : IEnumerable<Driver>
    {
        public const string DRIVER_REPOSITORY = "DriverRepository";
        private List<Driver> _drivers;
        
        public DriverRepository() 
        {
            this._drivers = new List<Driver>();
        }
        public void Init()
        {
            // Overwrites the list created in the constructor; until Init runs, the repository
            // enumerates as empty.
            this._drivers = LocalCacheService.ReadFromCache< List<Driver>>(DRIVER_REPOSITORY);
        }
        public static async Task<bool> Download(CancellationToken cancellationToken)
        {
            // A value of -1 means the count request failed. That case matches neither branch and
            // returns false without writing the cache.
            var drivetCount = await GetDriverCount(cancellationToken);
            if (drivetCount > 0)
            {
                try
                {
                    var offset = 0;
                    var tasks = new List<Func<CancellationToken, Task<List<Driver>>>>();
                    // Builds page fetchers at offsets 0, PaginationOffset, 2×PaginationOffset and
                    // so on while the count exceeds the next offset. With 250 drivers and a step
                    // of 100 this gives offsets 0, 100 and 200. The do-while always adds the first
                    // page.
                    do
                    {
                        // The lambda must capture a per-iteration copy; capturing offset itself
                        // would make every deferred call use its final value.
                        var offsetCopy = offset;
                        Func<CancellationToken, Task<List<Driver>>> task = (d) => GetDrivers(offsetCopy, d);
                        tasks.Add(task);
                        offset += ConfigurationManager.PaginationOffset;

                    } while (drivetCount > offset);
                    var service = new BackgroundWorker();
                    // Any exception thrown while awaiting the pages or writing the cache is
                    // logged, and the method then returns false.
                    var answer = await service.Work<List<Driver>>(tasks, ConfigurationManager.MaxThreadCount, cancellationToken);
                    var drivers = answer.SelectMany(val => val).ToList();

                    await LocalCacheService.WriteToCache(DRIVER_REPOSITORY, drivers, DateTime.UtcNow);
                    return true;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
            else if (drivetCount == 0)
            {
                // A count of zero stores an empty list and reports success.
                await LocalCacheService.WriteToCache(DRIVER_REPOSITORY, new List<Driver>(), DateTime.UtcNow);
                return true;
            }
            return false;
        }

        /// <summary>
        /// An invalid page response yields an empty list rather than an error, so the stored list
        /// then lacks that page's drivers.
        /// </summary>
        private static async Task<List<Driver>> GetDrivers(int offset, CancellationToken cancellationToken = default)
        {
            var tmpDrivers = new List<Driver>();
            var response = await DriverDataService.Drivers(AccountManager.GetInstance().AccountId,
                    offset,
                    ConfigurationManager.PaginationLimit,
                    AccountManager.GetInstance().GetAuthToken(),
                    cancellationToken);
            if (response.IsValid)
            {
                tmpDrivers = Map(response.Data);
            }
            return tmpDrivers;

        }

        /// <summary>
        /// Requests offset 0 with limit 1 only to read Meta.TotalCount from the paging metadata.
        /// </summary>
        private static async Task<int> GetDriverCount(CancellationToken cancellationToken = default)
        {
            
            var response = await DriverDataService.Drivers(AccountManager.GetInstance().AccountId,
                    0,
                    1,
                    AccountManager.GetInstance().GetAuthToken(),
                    cancellationToken);
            if (response.IsValid)
            {
                return response.Data.Meta.TotalCount;
            }
            return -1;
        }
        /// <summary>
        /// A missing Attributes, FIO or Licence part passes null for the affected fields instead of
        /// throwing; data.Data itself is not checked.
        /// </summary>
        private static List<Driver> Map(DriversDTO data)
        {
            var items = new List<Driver>();
            foreach (var driver in data.Data)
            {
                var item = new Driver(
                    driver.Id,
                    driver.Attributes?.FIO?.FirstName,
                    driver.Attributes?.FIO?.LastName,
                    driver.Attributes?.FIO?.Patronymic,
                    driver.Attributes?.SNILS,
                    driver.Attributes?.INN,
                    driver.Attributes?.Licence?.DrivingLicence,
                    driver.Attributes?.Licence?.DrivingLicenceCategory,
                    driver.Attributes?.Licence?.DrivingLicenceIssueDate,
                    driver.Attributes?.Licence?.DrivingLicenceExpireDate
                    );

                items.Add(item);
            }
            return items;

        }

        public IEnumerator<Driver> GetEnumerator()
        {
            return _drivers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
