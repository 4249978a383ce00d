/*
 * Holds one shared instance per data service interface behind static properties that only Init can
 * set; callers such as NewsManager reach the services through them.
 */
using Lormenex.Mobile.Core.Interfaces;

namespace Lormenex.Mobile.Core.Services;

public static class DataService
{
    public static IGeocodingDataService GeocodingDataService { get; private set; }

    public static IAuthentificationDataService AuthentificationDataService { get; private set; }

    public static IObjectsDataService ObjectsDataService { get; private set; }

    public static IDriversDataService DriverDataService { get; private set; }

    public static ICarSensorDataService CarSensorDataService { get; private set; }

    public static ICommonDataService CommonDataService { get; private set; }

    public static INotificationDataService NotificationDataService { get; private set; }

    /// <summary>
    /// Must run before any property is read, as each stays null until then; calling it again
    /// replaces every service with a new instance.
    /// </summary>
    public static void Init()
    {
        AuthentificationDataService = new AuthentificationDataService();
        ObjectsDataService = new ObjectsDataService();
        DriverDataService = new DriversDataService();
        CarSensorDataService = new CarSensorDataService();
        GeocodingDataService = new GeocodingDataService();
        CommonDataService = new CommonDataService();
        NotificationDataService = new NotificationsDataService();
    }
}
