/*
 * Keeps cars in memory keyed by id, loaded from a local cache, and refreshes that cache from the
 * remote data service page by page. Download first requests one record to learn the total count.
 * It then builds one request per page offset, runs them through BackgroundWorker with a thread
 * cap, flattens the results and writes them to the cache. Download is static and never fills the
 * dictionary, so Init must run afterwards to see new data, and IncludeGroups after Init.
 */
using System.Collections;
using System.Collections.Concurrent;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models;

public class CarRepository : IEnumerable<Car>
{
    private readonly Dictionary<int, Car> _dict = new Dictionary<int, Car>();

    public Car? this[int id]
    {
        get
        {
            if (Contains(id))
                return _dict[id];
            return null;
        }
    }
    
    public const string CAR_REPOSITORY = "CarRepository";

    public void Init()
    {
        try
        {
            var cars = LocalCacheService.ReadFromCache<List<Car>>(CAR_REPOSITORY);
            
            // TryAdd keeps the first car seen for a duplicate id and ignores later ones.
            cars.ForEach(val =>_dict.TryAdd(val.Id, val));
        }
        catch (Exception e)
        {
            // A missing or unreadable cache is only logged, leaving the repository with whatever
            // it already held.
            Console.Error.WriteLine(e.Message);
        }
    }

    public void IncludeGroups(GroupsRepository groupsRepository)
    {
        foreach (var pair in _dict)
        {
            var lst = groupsRepository[pair.Key, ObjectType.Car];
            var groupIds = lst.Select(val => val.Id).ToArray();
            if (groupIds.Length > 0)
            {
                pair.Value.SetGroups(groupIds);
            }
            else
            {
                // A car with no groups gets the single id 0, so every car ends up with at least
                // one group id.
                pair.Value.SetGroups(new[] { 0 } );
            }
        }
    }
    public static async Task<bool> Download(CancellationToken cancellationToken)
    {

        var countResponse = await DataService.ObjectsDataService.Cars(AccountManager.GetInstance().AccountId, null, 1, cancellationToken);
        var carAnswers = new ConcurrentBag<List<Car>>();
        
        if (countResponse.IsValid)
        {
            try
            {
                var objectCount = countResponse.Data.Meta.TotalCount;

                var counter = 0;
                var pageRequests = new List<Func<CancellationToken,Task<List<Car>>>>();
                // The do-while queues at least one page even when the total is zero. With a total
                // of 250 and PaginationOffset 100, the offsets are 0, 100 and 200.
                do
                {
                    // The copy gives each lambda its own offset instead of the shared, changing
                    // counter.
                    var offset = counter;
                    pageRequests.Add(async d => await GetCars(offset, d));
                    counter += ConfigurationManager.PaginationOffset;

                }
                while (objectCount > counter);
                var bWork = new BackgroundWorker();
                 carAnswers = await bWork.Work(pageRequests, ConfigurationManager.MaxThreadCount, cancellationToken);
                
                var cars = carAnswers.SelectMany(val => val).ToList();
                await LocalCacheService.WriteToCache(CAR_REPOSITORY,cars,DateTime.UtcNow);
                // True only after the cache write succeeds; an invalid count response or any
                // exception gives false.
                return true;

            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            
        }
        return false;
    }
    
    private static async Task<List<Car>> GetCars(int offset,CancellationToken token)
    {
        var response = await DataService.ObjectsDataService.Cars(AccountManager.GetInstance().AccountId, offset, ConfigurationManager.PaginationLimit, token);

        var cars = new List<Car>();
        // An invalid page yields an empty list rather than failing the download, so the cached
        // list can be partial.
        if (response.IsValid)
        {
            cars.AddRange(MapCars(response.Data.Data));
        }

        return cars;
    }
    
 
    private static List<Car> MapCars(List<CarsInformationDataDTO> data)
    {
        var cars = new List<Car>();
        // Only records whose IsHidden equals 0 become cars.
        foreach (var d in data.Where(val => val.Attributes.IsHidden == 0))
        {
            var car  = new Car(d.Id, d.Attributes.RegNumber, d.Attributes.Model, d.Type,
            d.Relationships.CarType.Data.Id, d.Attributes.VIN, true,d.Attributes.InventoryNumber);
            cars.Add(car);
        }

        return cars;
    }

    public bool Contains(int id)
    {
        return _dict.ContainsKey(id);
    }



    /// <inheritdoc />
    public IEnumerator<Car> GetEnumerator()
    {
        return _dict.Values.GetEnumerator();
    }

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
}
