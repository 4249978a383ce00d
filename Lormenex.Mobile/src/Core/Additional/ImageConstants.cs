/*
 * Holds image file names as string constants, so pages and lists name each picture in one place,
 * plus three methods that build a sensor's file name from a number. The names are plain strings;
 * nothing here checks that a matching file exists.
 */
namespace Lormenex.Mobile.Core.Additional;

/// <summary>
/// Names of the image files the pages, pins and lists show.
/// </summary>
public static class ImageConstants
{
    public const string ABOUT = "about.png";
    public const string ACTION_PAST_BLACK = "action_past_black.png";
    public const string ADD = "add.png";
    public const string ARROW_DIRECTION = "arrow_direction.png";
    public const string BACK = "back.png";
    public const string CARINWORKS = "carinworks.png";
    public const string CAR_IN_WORK_TAB = "car_in_work_tab.png";
    public const string CAR_REPORT_INFO = "car_report_info.png";
    public const string CHECK_OK = "check_ok.png";
    public const string CLOSE_CROSS = "close_cross.png";
    /// <summary>
    /// Five cluster pictures that differ only in the size word of their name.
    /// </summary>
    public const string CLUSTER_EXTRALARGE = "cluster_extralarge.png";
    public const string CLUSTER_LARGE = "cluster_large.png";
    public const string CLUSTER_MEDIUM = "cluster_medium.png";
    public const string CLUSTER_MICRO = "cluster_micro.png";
    public const string CLUSTER_SMALL = "cluster_small.png";
    public const string COPY_TO_CLIPBOARD = "copy_to_clipboard.png";
    public const string DASHBOARDS = "dashboards.png";
    public const string DICTIONARY = "dictionary.png";
    public const string DIRECTION = "direction.png";
    public const string DRIVER_BLACK = "driver_black.png";
    public const string EDIT = "edit.png";
    public const string EVENT_DURATION = "event_duration.png";
    public const string EVENT_END = "event_end.png";
    public const string EVENT_START = "event_start.png";
    public const string EXIT = "exit.png";
    /// <summary>
    /// On and off forms of the favourite mark, one file each, so switching is a choice between two
    /// constants.
    /// </summary>
    public const string FAVOURITE_OFF = "favourite_off.png";
    public const string FAVOURITE_ON = "favourite_on.png";
    public const string FILTER = "filter.png";
    /// <summary>
    /// Four filter files, one per suffix: all cars, moving, parking and no coordinates.
    /// </summary>
    public const string FILTER_ALL_CARS = "filter_all_cars.png";
    public const string FILTER_MOVING = "filter_moving.png";
    public const string FILTER_NO_COORDINATES = "filter_no_coordinates.png";
    public const string FILTER_PARKING = "filter_parking.png";
    public const string FUEL_TAB = "fuel_tab.png";
    public const string GROUP_DOWN = "group_down.png";
    public const string INFO_BATERY = "info_batery.png";
    public const string INFO_KEY = "info_key.png";
    public const string INFO_LAST_CONNECTION = "info_last_connection.png";
    public const string INFO_LOCATION = "info_location.png";
    public const string INFO_SPEED = "info_speed.png";
    public const string LOGO_ICON = "logo_icon.png";
    public const string MAP = "map.png";
    public const string MAP_LAYERS_ACTIVE = "map_layers_active.png";
    public const string MAP_LAYERS_UNACTIVE = "map_layers_unactive.png";
    public const string MILEAGE = "mileage.png";
    public const string MILEAGE_TAB = "mileage_tab.png";
    public const string NOTIFICATIONS = "notifications.png";
    public const string OPEN_LOCATION = "open_location.png";
    /// <summary>
    /// Ascending and descending sort marks.
    /// </summary>
    public const string ORDER_ASC = "order_asc.png";
    public const string ORDER_DESC = "order_desc.png";
    public const string PAGINATION_NEXT = "pagination_next.png";
    public const string PAGINATION_PREVIEW = "pagination_preview.png";
    public const string PARKING = "parking.png";
    public const string PASSWORD = "password.png";
    /// <summary>
    /// Show and hide eye pictures for the password field, next to the plain password icon.
    /// </summary>
    public const string PASSWORD_HIDE_EYE = "password_hide_eye.png";
    public const string PASSWORD_SHOW_EYE = "password_show_eye.png";
    /// <summary>
    /// Eight direction pins named by angle in 45-degree steps from 0 to 315; a heading that is not
    /// one of these eight numbers has no constant here. The constants sit in ordinal name order,
    /// which is why PIN_DIRECTION_45 and PIN_DIRECTION_90 come after PIN_DIRECTION_315, and a new
    /// constant goes in its place in that order.
    /// </summary>
    public const string PIN_DIRECTION_0 = "pin_direction_0.png";
    public const string PIN_DIRECTION_135 = "pin_direction_135.png";
    public const string PIN_DIRECTION_180 = "pin_direction_180.png";
    public const string PIN_DIRECTION_225 = "pin_direction_225.png";
    public const string PIN_DIRECTION_270 = "pin_direction_270.png";
    public const string PIN_DIRECTION_315 = "pin_direction_315.png";
    public const string PIN_DIRECTION_45 = "pin_direction_45.png";
    public const string PIN_DIRECTION_90 = "pin_direction_90.png";
    /// <summary>
    /// Stop pin and its active form.
    /// </summary>
    public const string PIN_STOP = "pin_stop.png";
    public const string PIN_STOP_ACTIVE = "pin_stop_active.png";
    public const string PRESETTINGS = "presettings.png";
    public const string REMOVE = "remove.png";
    public const string ROUTE_FROM = "route_from.png";
    public const string ROUTE_TO = "route_to.png";
    public const string SEARCH = "search.png";
    public const string SHARED_LINK = "shared_link.png";
    public const string STOP = "stop.png";
    public const string UPDATE = "update.png";
    public const string USER = "user.png";

    /// <summary>A sensor's icon by its purpose code (SensorDestination).</summary>
    public static string GetSensorIconByDestination(int destination) => $"sensor_destination_{destination}.png";

    /// <summary>
    /// Follows the same pattern as the destination method: sensorType 7 gives "sensor_type_7.png".
    /// Any int is accepted, so a negative or unknown number still yields a name.
    /// </summary>
    public static string GetSensorIconByType(int sensorType) => $"sensor_type_{sensorType}.png";

    /// <summary>
    /// Keyed by the sensor's own id rather than its type or purpose: sensorId 12 gives
    /// "sensor_12.png".
    /// </summary>
    public static string GetSensorIconById(int sensorId) => $"sensor_{sensorId}.png";
}
