/*
 * Keeps the current state of an account's cars in two layers: a local cache filled by a paged
 * download from the server, and an in-memory dictionary keyed by car id that lookups and
 * enumeration read. Download only writes the local cache; the in-memory dictionary is refilled
 * from it by FillCache, which runs on IncludeCarSensors or on the first cached lookup after
 * construction or ResetCache. In non-cached mode each lookup asks the server for one car and still
 * stores the result in memory. Every state that enters memory is given the current sensor
 * dictionary, and two static helpers turn a state's connection age into a theme colour.
 */
using System.Collections.Concurrent;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Services;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models
{
    public class CarCurrentStateRepository : IEnumerable<CarCurrentState>
    {
        /// <summary>
        /// Key under which the whole state list is written to and read from LocalCacheService.
        /// </summary>
        public const string CAR_CURRENT_STATE_REPOSITORY = nameof(CarCurrentStateRepository);

        /// <summary>
        /// Sensor definitions handed to every state as it is added to memory; states added before
        /// IncludeCarSensors keep whatever dictionary was current then.
        /// </summary>
        private Dictionary<int, CarSensor> _carSensors;

        private ConcurrentDictionary<int, CarCurrentState> _currentStateCache = new ConcurrentDictionary<int, CarCurrentState>();

        private bool _useCache;
        /// <summary>
        /// False means the in-memory dictionary must be refilled from the local cache before the
        /// next cached lookup.
        /// </summary>
        private bool _cacheWasLoaded;


        public CarCurrentStateRepository(bool useCache = false)
        {
            _useCache = useCache;
            _cacheWasLoaded = false;
            _carSensors = new Dictionary<int, CarSensor>();
        }

        /// <summary>
        /// Setting the flag before FillCache stops the next cached GetCarCurrentState from loading
        /// the local cache a second time; the caller's dictionary is stored by reference, not
        /// copied.
        /// </summary>
        public void IncludeCarSensors(Dictionary<int, CarSensor> carSensors)
        {
            _cacheWasLoaded = true;
            _carSensors = carSensors;
            FillCache();
        }

        public async Task<bool> Download(CancellationToken cancellationToken)
        {
            // A count request with no offset and limit 1 only reads Meta.TotalCount. A failed
            // request gives -1, which leaves the cache untouched and reports failure.
            var count = await GetCurrantStateCount(cancellationToken);

            if (count > 0)
            {
                try
                {
                    var counter = 0;
                    // Pages are queued as factories so BackgroundWorker decides when each request
                    // starts, with at most MaxThreadCount of them given.
                    var taskList = new List<Func<CancellationToken, Task<List<CarCurrentState>>>>();
                    do
                    {
                        // Copied into a loop-local so each lambda keeps its own offset; capturing
                        // counter directly would give every lambda the final value.
                        int offset = counter;
                        taskList.Add(d => GetCarCurrentStates(offset, d));
                        // The step must be positive for the loop to end; for example a count of
                        // 250 with a step of 100 queues offsets 0, 100 and 200 and stops at 300.
                        counter += ConfigurationManager.PaginationOffset;
                    } while (count > counter);

                    var backgroundWorker = new BackgroundWorker();
                    var answer = await backgroundWorker.Work(taskList, ConfigurationManager.MaxThreadCount, cancellationToken);

                    // A page whose request failed comes back as an empty list, so it adds nothing
                    // here and the download still reports success.
                    var values = answer.SelectMany(val => val).ToList();

                    // Only the local cache is written; memory changes after ResetCache or
                    // IncludeCarSensors triggers FillCache.
                    await LocalCacheService.WriteToCache(CAR_CURRENT_STATE_REPOSITORY, values, DateTime.UtcNow);
                    return true;
                }
                catch (Exception ex)
                {
                    // Any error while fetching or writing is only logged and Download returns
                    // false, so the previous local cache stays in place.
                    Console.Error.WriteLine(ex.Message);
                }
            }
            else if (count == 0)
            {
                // Removing and then writing an empty list leaves a valid, empty cache entry
                // instead of no entry.
                LocalCacheService.RemoveCache(CAR_CURRENT_STATE_REPOSITORY);
                await LocalCacheService.WriteToCache(CAR_CURRENT_STATE_REPOSITORY, new List<CarCurrentState>(), DateTime.UtcNow);
                return true;
            }
            return false;
        }

        private async Task<List<CarCurrentState>> GetCarCurrentStates(int offset, CancellationToken cancellationToken)
        {
            var result = new List<CarCurrentState>();

            // The request uses PaginationLimit as the page size while Download advances offsets by
            // PaginationOffset.
            var response =
                await DataService.ObjectsDataService.CarsCurrentState(AccountManager.GetInstance().AccountId, offset,
                    ConfigurationManager.PaginationLimit, cancellationToken);
            if (response.IsValid)
            {
                result = MapCarsCurrentState(response.Data);
            }

            return result;
        }

        private async Task<int> GetCurrantStateCount(CancellationToken cancellationToken)
        {
            var countResponse =
                await DataService.ObjectsDataService.CarsCurrentState(AccountManager.GetInstance().AccountId, null, 1,
                    cancellationToken);
            if (countResponse.IsValid)
            {
                return countResponse.Data.Meta.TotalCount;
            }

            return -1;
        }

        /// <summary>
        /// Makes the next cached lookup re-read the local cache, for example after a Download;
        /// entries already in memory are overwritten but not removed.
        /// </summary>
        public void ResetCache()
        {
            _cacheWasLoaded = false;
        }

        public async Task<CarCurrentState> GetCarCurrentState(int carId, CancellationToken cancellationToken)
        {
            // In cached mode this placeholder is overwritten by the lookup, so an unknown car id
            // yields the dictionary's default value, not GetEmpty().
            var result = CarCurrentState.GetEmpty();

            if (_useCache)
            {
                if (!_cacheWasLoaded)
                {
                    FillCache();
                    _cacheWasLoaded = true;
                }

                result = GetStateFromCache(carId);
            }
            else
            {
                var response =
                    await DataService.ObjectsDataService.CarCurrentState(carId, AccountManager.GetInstance().AccountId,
                        cancellationToken);
                if (response.IsValid)
                {
                    result = MapCarCurrentState(carId, response.Data);
                    // Non-cached results are also stored, so enumerating the repository shows
                    // every car fetched one by one.
                    AddToCache(carId, result);
                }
            }
            return result;
        }

        private void FillCache()
        {
            var list = GetCarsCurrentState();
            // A missing local cache gives null and leaves the dictionary as it was.
            list?.ForEach(val => AddToCache(val.CarId, val));
        }

        private List<CarCurrentState>? GetCarsCurrentState()
        {
            var list = LocalCacheService.ReadFromCache<List<CarCurrentState>>(CAR_CURRENT_STATE_REPOSITORY);
            return list;
        }

        private static List<CarCurrentState> MapCarsCurrentState(CarsCurrentStateDTO? dto)
        {
            var result = new List<CarCurrentState>();
            if (dto != null)
            {
                foreach (var item in dto.Data)
                {
                    // Items without attributes or a car relationship are dropped, because the car
                    // id comes from Relationships.Car.Data.Id.
                    if (item.Attributes != null && item.Relationships != null && item.Relationships.Car != null)
                    {
                        var state = new CarCurrentState(
                            item.Relationships.Car.Data.Id,
                            item.Attributes.Lon,
                            item.Attributes.Lat,
                            item.Attributes.Velocity ?? 0,
                            item.Attributes.LattestConnectionTime,
                            item.Attributes.LattestGpsDate,
                            item.Attributes.Direction
                        );

                        // Sensor readings are copied by id onto the state.
                        foreach (var value in item.Attributes.Sensors)
                        {
                            state.SetSensorValue(value.Id, value.Value);
                        }
                        result.Add(state);
                    }
                }
            }

            return result;
        }

        private CarCurrentState MapCarCurrentState(int carId, CarCurrentStateDTO data)
        {
            // The car id comes from the caller, not from the payload; an invalid payload gives the
            // empty state.
            if (data.IsValid)
            {
                var result = new CarCurrentState(
                    carId,
                    data.Data.Attributes.Lon,
                    data.Data.Attributes.Lat,
                    data.Data.Attributes.Velocity ?? 0,
                    data.Data.Attributes.LattestConnectionTime,
                    data.Data.Attributes.LattestGpsDate,
                    data.Data.Attributes.Direction);

                foreach (var item in data.Data.Attributes.Sensors)
                {
                    result.SetSensorValue(item.Id, item.Value);
                }

                return result;
            }

            return CarCurrentState.GetEmpty();
        }

        private void AddToCache(int carId, CarCurrentState state)
        {
            state.IncludeSensors(_carSensors);
            // An existing entry for the id is replaced outright, not merged.
            _currentStateCache.AddOrUpdate(carId, state, (key ,oldValue) => state);
        }

        private CarCurrentState GetStateFromCache(int carId)
        {
            _currentStateCache.TryGetValue(carId, out var state);
            return state;
        }

        private void ClearCache()
        {
            _currentStateCache.Clear();
        }

        /// <summary>
        /// Enumerates only the in-memory dictionary, not the local cache or the server.
        /// </summary>
        public IEnumerator<CarCurrentState> GetEnumerator()
        {
            return _currentStateCache.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Compares the age of the last connection with CarLostConnetionTime in seconds and picks a
        /// named colour from the application resources.
        /// </summary>
        public static Microsoft.Maui.Graphics.Color GetCarCurrentStateColor(CarCurrentState? state) 
        {
            if (state != null)
            {
                if (state.LattestConnectionTime.HasValue)
                {
                    // The age is measured against UtcNow, so LattestConnectionTime is treated as
                    // UTC; a time in the future gives a negative age and counts as online.
                    var timeOver = DateTime.UtcNow - state.LattestConnectionTime.Value;
                    // Strictly less: with a limit of 60, a connection 59 seconds old is online and
                    // one exactly 60 seconds old is offline.
                    if (timeOver.TotalSeconds < ConfigurationManager.CarLostConnetionTime)
                    {                        
                        Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("CarCurrentStateOnlineColor", out var __onlineColor);
                        return (Microsoft.Maui.Graphics.Color)__onlineColor;
                    }
                    else
                    {
                        Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("CarCurrentStateOfflineColor", out var __offlineColor);
                        return (Microsoft.Maui.Graphics.Color)__offlineColor;
                    }
                }
                else
                {
                    // A state with no connection time gets the same no-data colour as a null
                    // state.
                    Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("CarCurrentStateNoDataColor", out var __noDataColor);
                    return (Microsoft.Maui.Graphics.Color)__noDataColor;
                }
            }

            Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("CarCurrentStateNoDataColor", out var noDataColor);
            return (Microsoft.Maui.Graphics.Color)noDataColor;
        }

        /// <summary>
        /// Same age test as GetCarCurrentStateColor, but with the location resource keys.
        /// </summary>
        public static Microsoft.Maui.Graphics.Color GetLocationCurrentStateColor(CarCurrentState? state)
        {
            if (state != null)
            {
                if (state.LattestConnectionTime.HasValue)
                {
                    var timeOver = DateTime.UtcNow - state.LattestConnectionTime.Value;
                    if (timeOver.TotalSeconds < ConfigurationManager.CarLostConnetionTime)
                    {
                        Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("LocationCurrentStateColorGreen", out var __onlineColor);
                        return (Microsoft.Maui.Graphics.Color)__onlineColor;
                    }
                    else
                    {
                        Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("LocationCurrentStateColorRed", out var __offlineColor);
                        return (Microsoft.Maui.Graphics.Color)__offlineColor;
                    }
                }
                else
                {
                    Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("LocationCurrentStateColorNoData", out var __noDataColor);
                    return (Microsoft.Maui.Graphics.Color)__noDataColor;
                }

            }
            
            Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("LocationCurrentStateColorNoData", out var noDataColor);
            return (Microsoft.Maui.Graphics.Color)noDataColor;
        }
    }
}
