/*
 * Downloads car sensor records from a remote data service, maps them to CarSensor objects and
 * stores them in a local cache under a fixed key. Init later reads that cache into a dictionary
 * keyed by id and then raises OnInitComplete. Download is static and shares no instance state, so
 * Init depends on what is already in the cache.
 */
namespace Lormenex.Mobile.Models;

using System.Collections;
using System.Threading;
using Lormenex.Mobile.Core.Services;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.Enums;

public class CarSensorRepository : IEnumerable<CarSensor>
{
    /// <summary>
    /// Used as the cache key for both writing and reading, so both sides must keep the same value.
    /// </summary>
    public const string CAR_SENSOR_REPOSITORY = "CarSensorRepository";

    private Dictionary<int, CarSensor> _carSensors;

    public CarSensor this[int id]
    {
        get
        {
            // An unknown id yields null rather than throwing.
            if (_carSensors.ContainsKey(id))
            {
                return _carSensors[id];
            }
            else return null;
        }
    }

    public CarSensorRepository()
    {
        _carSensors = new Dictionary<int, CarSensor>();
    }

    public static async Task<bool> Download(CancellationToken cancellationToken)
    {
        RequestResult<CarSensorDTO> response = await DataService.CarSensorDataService.CarSensors(cancellationToken);
        // An invalid response returns false and leaves the cache untouched.
        if (response.IsValid)
        {
            try
            {
                var mapData = Map(response.Data);
                await LocalCacheService.WriteToCache(CAR_SENSOR_REPOSITORY, mapData, DateTime.UtcNow);

                return true;
            }
            catch (Exception ex)
            {
                // Mapping or cache-write failures are logged and reported as false.
                Console.Error.WriteLine(ex.Message);
            }
        }

        return false;
    }

    private static List<CarSensor> Map(CarSensorDTO data)
    {
        var result = new List<CarSensor>();

        foreach (var datum in data.Data)
        {
            int eId = datum.Id;
            string eName = datum.Attributes.SensorName;
            // The cast is unchecked, so an unknown number becomes an unnamed enum value.
            SensorDestination eDestination = ((SensorDestination)datum.Attributes.Destination);
            int eSensorType = datum.Attributes.SensorType;

            var eCarSensor = new CarSensor(eId, eName, eDestination, eSensorType);

            result.Add(eCarSensor);
        }
       
        return result;
    }

    public void Init()
    {
        var eCarSensors = LocalCacheService.ReadFromCache<List<CarSensor>>(CAR_SENSOR_REPOSITORY);
        // Clearing first drops ids left from an earlier Init, and Add throws if the cache holds a
        // duplicate id.
        _carSensors.Clear();

        foreach (var eCarSensor in eCarSensors)
        {
            _carSensors.Add(eCarSensor.Id, eCarSensor);
        }

        // Subscribers are notified only after the dictionary is fully filled.
        InitComplete();
    }

    public IEnumerator<CarSensor> GetEnumerator()
    {
        return _carSensors.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public event Action OnInitComplete;

    private void InitComplete()
    {
        OnInitComplete?.Invoke();
    }
}
