/*
 * Loads event-type descriptions and a car's event history through the data services and turns the
 * returned DTOs into local entities. Both public fetch methods read the account id from the
 * AccountManager singleton. They catch every exception, write its message to the console and
 * return an empty list instead of throwing. GetNameByType turns requested EventType values into
 * the names sent in the history request, GetTypeByName turns names in responses back into
 * EventType values, and GetColorByEventType picks a display color for a type. The class has no
 * fields, so calls share no state and can come in any order.
 */
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Core.Additional;
using static Lormenex.Mobile.Core.Services.DataService;
using CommunityToolkit.Mvvm.Messaging;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Models.Entitys;
using SyroNex.VirtualizeListView;
using static Lormenex.Mobile.Models.Entitys.EventType;


namespace Lormenex.Mobile.Models
{
    /// <summary>
    /// Has no fields; every result is built from the arguments and the service responses of a
    /// single call.
    /// </summary>
    public class CarsEventHistoryRepository
    {
        #region EventTypeDescryption
        /// <summary>
        /// An invalid response and any exception both give an empty list, so callers cannot tell a
        /// failure from an account with no event types. Cancellation through the token raises an
        /// exception that lands in the same catch.
        /// </summary>
        public async Task<List<EventTypeDescryption>> GetEventTypeDescryption(CancellationToken token)
        {
            List<EventTypeDescryption> Result = new();
            try
            {
                var response = await CommonDataService.GetEventTypesData(AccountManager.GetInstance().AccountId, token);
                if (response.IsValid)
                {
                    // The whole DTO list is mapped before AddRange runs, so an exception partway
                    // through mapping leaves Result empty rather than partly filled.
                    Result.AddRange( EventTypesDataMap(response.Data.Data));
                }        
            }
            catch (Exception e)
            {  
                Console.WriteLine(e.Message);
            }
            return Result;
        }

        /// <summary>
        /// Produces one entry per DTO, in server order. Any name GetTypeByName does not know
        /// becomes UnIndefined, and such entries are kept, so two unknown names give two
        /// UnIndefined entries. A null Attributes throws here and is caught by
        /// GetEventTypeDescryption.
        /// </summary>
        private List<EventTypeDescryption> EventTypesDataMap(List<EventTypesDataDTO> data)
        {
            List<EventTypeDescryption> Result = new();
            foreach (var item in data)
            {
                Result.Add(new EventTypeDescryption
                {                    
                    Type = GetTypeByName(item.Attributes.Name),
                    Description = item.Attributes.Description,
                    BackgroundColor = item.Attributes.BackgroundColor,
                   
                });
            }
            return Result;
        }
        #endregion

        #region CarEvents
        /// <summary>
        /// Translates each requested type to its server name, asks for that car's events between
        /// fromUTC and toUTC, and maps the reply. A type with no name mapping is sent as
        /// "unIndefined". Every failure path returns a new empty list.
        /// </summary>
        public async Task<List<CarEvent>> GetCarEvents(int carId, DateTime fromUTC, DateTime toUTC, List<EventType> evTypes, CancellationToken token)
        {            
            try
            {
                var evtypeNames = new List<string>();
                // A null evTypes throws here and is caught below, so the method returns an empty
                // list.
                foreach (var item in evTypes)
                {
                    evtypeNames.Add(GetNameByType(item));
                }
                var response = await ObjectsDataService.CarEventHistory(AccountManager.GetInstance().AccountId, carId, fromUTC, toUTC, evtypeNames ,token);
                if (response.IsValid)
                {
                    // carId comes from the argument, not from the response, so every mapped event
                    // is tagged with the car that was requested.
                    return Map( carId, response.Data);                   
                }
            }
            catch (Exception e)
            {                
                Console.WriteLine(e.Message);
            }
            // Reached when the response is not valid or when the catch above has run.
            return new List<CarEvent>();
        }

        #region Map
        /// <summary>
        /// Maps DTO to local Entities
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<CarEvent> Map(int carId, CarEventHistoryDTO data)
        {
            List<CarEvent> Result = new();
            foreach (var item in data.Data)
            {
                // Type names not listed in GetTypeByName become EventType.UnIndefined instead of
                // failing the whole mapping.
                var type = GetTypeByName(item.Attributes.Type);
                var record = new DateTimeRange(item.Attributes.BeginRecordDate, item.Attributes.EndRecordDate);

                GpsCoordinates? beginCoords = null;
                GpsCoordinates? endCoords = null;

                // Both coordinate objects must be present before either point is built. For
                // example, BeginCoords {Lat 10, Lon 20} with EndCoords null leaves beginCoords
                // null as well.
                if (item.Attributes.BeginCoords != null && item.Attributes.EndCoords != null
                    && item.Attributes.BeginCoords.Lat != null
                    && item.Attributes.BeginCoords.Lon != null)
                {
                    // GpsCoordinates takes longitude first, then latitude. The casts from nullable
                    // cannot throw because the condition above has checked both values.
                    beginCoords = new GpsCoordinates((double)item.Attributes.BeginCoords.Lon, (double)item.Attributes.BeginCoords.Lat);
                }
                if (item.Attributes.BeginCoords != null && item.Attributes.EndCoords != null
                    && item.Attributes.EndCoords.Lat != null
                    && item.Attributes.EndCoords.Lon != null)
                {
                    endCoords = new GpsCoordinates((double)item.Attributes.EndCoords.Lon, (double)item.Attributes.EndCoords.Lat);
                }

                // ExtraData may be null, and the null-conditional reads then pass null for all
                // eight optional values.
                var tmp = new CarEvent( carId, record, type, beginCoords, endCoords,
                    item.Attributes.ExtraData?.Race,
                    item.Attributes.ExtraData?.MaxSpeed,
                    item.Attributes.ExtraData?.MaxEngineSpeed,
                    item.Attributes.ExtraData?.SpeedLimit,
                    item.Attributes.ExtraData?.RefilledVolume,
                    item.Attributes.ExtraData?.DrainVolume,
                    item.Attributes.ExtraData?.BeginOdometerValue,
                    item.Attributes.ExtraData?.EndOdometerValue
                    );               
                Result.Add(tmp);
            }
            return Result;
        }

        /// <summary>
        /// Static, so it can be called without an instance. Alarm and Overspeed are sent
        /// capitalised. Any type without a case, such as Evacuation, Control or HeadlightOn,
        /// returns "unIndefined", which GetTypeByName maps back to UnIndefined, so those types do
        /// not survive a round trip.
        /// </summary>
        public static string GetNameByType(EventType evType)
        {
            switch (evType)
            {
                case EventType.Moving: return "motion";
                case EventType.Parking: return "stop";
                case EventType.Idle: return "velocity0";
                case EventType.Alarm: return "Alarm";
                case EventType.SpeedUP: return "speed_up";
                case EventType.SpeedDOWN: return "slow_down";
                case EventType.Fill: return "fueling";
                case EventType.Drain: return "drain";
                case EventType.Overspeed: return "Overspeed";
                case EventType.VisitedZone: return "visited_zone";
                case EventType.GeozoneOverspeed: return "geozone_overspeed";
                case EventType.HeadlightOff: return "headlights_off";
                case EventType.SeatBeltOff: return "seatbelt_off";
                case EventType.SharpLeft: return "sharp_left_turn";
                case EventType.SharpRight: return "sharp_right_turn";
                case EventType.VideoLost: return "video_lost";
                case EventType.VideoCameraBlocked: return "video_camera_blocked";
                case EventType.VideoMotionDetected: return "video_motion_detected";
                case EventType.VideoStorageError: return "video_storage_error";
                case EventType.VideoCarAlarm: return "video_car_alarm";
                case EventType.VideoSpeedAlarm: return "video_speed_alarm";
                case EventType.VideoLowVoltageAlarm: return "video_low_voltage_alarm";
                case EventType.VideoAccelerationAlarm: return "video_acceleration_alarm";
                case EventType.VideoGeozone: return "video_geozone";
                case EventType.VideoInvalidShutdown: return "video_invalid_shutdown";
                case EventType.VideoTemperatureAlarm: return "video_temperature_alarm";
                case EventType.VideoCollisionAlarm: return "video_collision_alarm";
                case EventType.VideoAbnormalTemperature: return "video_abnormal_temperature";
                case EventType.VideoTiredDriving: return "video_tired_driving";
                case EventType.VideoNoDriver: return "video_no_driver";
                case EventType.VideoDriverCalling: return "video_driver_calling";
                case EventType.VideoDriverSmoking: return "video_driver_smoking";
                case EventType.VideoDriverDistraction: return "video_driver_distraction";
                case EventType.VideoLaneLeaving: return "video_lane_leaving";
                case EventType.VideoHeadonCollision: return "video_headon_collision";
                case EventType.VideoAbnormalEngineStart: return "video_abnormal_engine_start";
                case EventType.VideoDangerousDistance: return "video_dangerous_distance";
                case EventType.VideoFootPassengerDetected: return "video_footpassenger_detected";
                case EventType.VideoYawning: return "video_yawning";
                case EventType.VideoLeftBlindSpot: return "video_left_blind_spot";
                case EventType.VideoRightBlindSpot: return "video_right_blind_spot";
                case EventType.VideoFrontPanelOpen: return "video_front_panel_open";
                case EventType.VideoDMSAdasAlarm: return "video_dms_adas_alarm";
                case EventType.VideoAbnormalVideo: return "video_abnormal_video";
                case EventType.VideoRoadMarkingViolationAlarm: return "video_road_marking_violation_alarm";
                case EventType.VideoNotWearingBelt: return "video_not_wearing_belt";
                case EventType.VideoExcessiveDeviceTraffic: return "video_excessive_device_traffic";
                case EventType.VerticalAcceleration: return "vertical_acceleration";
                case EventType.FuelingByFuelCard: return "fueling_report_event";
                case EventType.OdometerAdjustment: return "odometer_adjustment";
                case EventType.NotAuthMovement: return "not_auth_movement";
                case EventType.NoGPSIgnitionOn: return "no_gps";
                case EventType.NoGPSIgnitionOff: return "no_gps_ign";
                case EventType.NoData: return "no_data";
                default: return "unIndefined";
            }
        }
        /// <summary>
        /// Matching is exact and case-sensitive, except for Alarm and Overspeed, which accept two
        /// spellings. A null or unknown name reaches the default case and returns UnIndefined.
        /// Every name GetNameByType produces appears here, so mapped types round-trip unchanged.
        /// </summary>
        public EventType GetTypeByName(string type)
        {
            switch (type)
            {
                case "motion": return EventType.Moving;
                case "stop": return EventType.Parking;
                case "velocity0": return EventType.Idle;
                // Accepts both casings, while GetNameByType always sends the capitalised form.
                case "Alarm" or "alarm":  return EventType.Alarm;
                case "speed_up": return EventType.SpeedUP;
                case "slow_down": return EventType.SpeedDOWN;
                case "fueling": return EventType.Fill;
                case "drain": return EventType.Drain;
                // Same two-spelling rule as Alarm. Any other name that differs only in letter case
                // falls to UnIndefined.
                case "Overspeed" or "overspeed":  return EventType.Overspeed;
                case "visited_zone": return EventType.VisitedZone;
                case "geozone_overspeed": return EventType.GeozoneOverspeed;
                case "headlights_off": return EventType.HeadlightOff;
                case "seatbelt_off": return EventType.SeatBeltOff;
                case "sharp_left_turn": return EventType.SharpLeft;
                case "sharp_right_turn": return EventType.SharpRight;
                case "video_lost" : return EventType.VideoLost;
                case "video_camera_blocked" : return EventType.VideoCameraBlocked;
                case "video_motion_detected" : return EventType.VideoMotionDetected;
                case "video_storage_error" : return EventType.VideoStorageError;
                case "video_car_alarm" : return EventType.VideoCarAlarm;
                case "video_speed_alarm" : return EventType.VideoSpeedAlarm;
                case "video_low_voltage_alarm" : return EventType.VideoLowVoltageAlarm;
                case "video_acceleration_alarm" : return EventType.VideoAccelerationAlarm;
                case "video_geozone" : return EventType.VideoGeozone;
                case "video_invalid_shutdown" : return EventType.VideoInvalidShutdown;
                case "video_temperature_alarm" : return EventType.VideoTemperatureAlarm;
                case "video_collision_alarm" : return EventType.VideoCollisionAlarm;
                case "video_abnormal_temperature" : return EventType.VideoAbnormalTemperature;
                case "video_tired_driving" : return EventType.VideoTiredDriving;
                case "video_no_driver" : return EventType.VideoNoDriver;
                case "video_driver_calling" : return EventType.VideoDriverCalling;
                case "video_driver_smoking" : return EventType.VideoDriverSmoking;
                case "video_driver_distraction" : return EventType.VideoDriverDistraction;
                case "video_lane_leaving" : return EventType.VideoLaneLeaving;
                case "video_headon_collision" : return EventType.VideoHeadonCollision;
                case "video_abnormal_engine_start": return EventType.VideoAbnormalEngineStart;
                case "video_dangerous_distance" : return EventType.VideoDangerousDistance;
                case "video_footpassenger_detected" : return EventType.VideoFootPassengerDetected;
                case "video_yawning" : return EventType.VideoYawning;
                case "video_left_blind_spot" : return EventType.VideoLeftBlindSpot;
                case "video_right_blind_spot" : return EventType.VideoRightBlindSpot;
                case "video_front_panel_open" : return EventType.VideoFrontPanelOpen;
                case "video_dms_adas_alarm" : return EventType.VideoDMSAdasAlarm;
                case "video_abnormal_video" : return EventType.VideoAbnormalVideo;
                case "video_road_marking_violation_alarm" : return EventType.VideoRoadMarkingViolationAlarm;
                case "video_not_wearing_belt" : return EventType.VideoNotWearingBelt ;
                case "video_excessive_device_traffic" : return EventType.VideoExcessiveDeviceTraffic;
                case "vertical_acceleration": return EventType.VerticalAcceleration;
                case "fueling_report_event" : return EventType.FuelingByFuelCard;
                case "odometer_adjustment" : return EventType.OdometerAdjustment;
                case "not_auth_movement" : return EventType.NotAuthMovement;
                // "no_gps" and "no_gps_ign" must stay paired with the same enum members in
                // GetNameByType, or a filter request and its response would disagree.
                case "no_gps" : return EventType.NoGPSIgnitionOn;
                case "no_gps_ign" : return EventType.NoGPSIgnitionOff;
                case "no_data": return EventType.NoData;
                default: return EventType.UnIndefined;
            }
        }
        #endregion        

        /// <summary>
        /// The static import of EventType lets the cases use bare member names. Each color comes
        /// from ColorConstants by a string key. Types without a case fall through to null,
        /// including UnIndefined, every Video* type and VerticalAcceleration, so callers have to
        /// handle a null color.
        /// </summary>
        public static Microsoft.Maui.Graphics.Color GetColorByEventType(EventType evType)
        {
            switch (evType)
            {
                case Alarm: return ColorConstants.Instance["EventHistoryAlarmColor"];
                case Evacuation: return ColorConstants.Instance["EventHistoryEvacuationColor"];
                // Both no-GPS variants, ignition on and ignition off, share one color.
                case NoGPSIgnitionOn or NoGPSIgnitionOff: return ColorConstants.Instance["EventHistoryNoGPSColor"];
                case Control: return ColorConstants.Instance["EventHistoryControlColor"];
                // Acceleration and deceleration share one color.
                case SpeedUP or SpeedDOWN: return ColorConstants.Instance["EventHistorySpeedChangeColor"];
                case Overspeed: return ColorConstants.Instance["EventHistoryOverspeedColor"];
                case VisitedZone: return ColorConstants.Instance["EventHistoryVisitedZoneColor"];
                case GeozoneOverspeed: return ColorConstants.Instance["EventHistoryGeozoneOverspeedColor"];
                // HeadlightOn is shown with the headlight-off color.
                case HeadlightOff or HeadlightOn: return ColorConstants.Instance["EventHistoryHeadlightOffColor"];
                case SeatBeltOff: return ColorConstants.Instance["EventHistorySeatBeltOffColor"];
                // Left and right sharp turns share one color.
                case SharpLeft or SharpRight: return ColorConstants.Instance["EventHistorySharpTurnColor"];

                case FuelingByFuelCard: return ColorConstants.Instance["EventHistoryFuelingByFuelCardColor"];
                case OdometerAdjustment: return ColorConstants.Instance["EventHistoryOdometerAdjustmentColor"];
                case NotAuthMovement: return ColorConstants.Instance["EventHistoryNotAuthMovementColor"];

                case Moving: return ColorConstants.Instance["EventHistoryMotionColor"];
                case Idle: return ColorConstants.Instance["EventHistoryIdleColor"];
                case Parking: return ColorConstants.Instance["EventHistoryStopColor"];
                case NoData: return ColorConstants.Instance["EventHistoryNoDataColor"];
                case Fill: return ColorConstants.Instance["EventHistoryFillColor"];
                case Drain: return ColorConstants.Instance["EventHistoryDrainColor"];
            }
            // Reached for any type that none of the cases above matches.
            return null;
        }
        #endregion
    }
}
