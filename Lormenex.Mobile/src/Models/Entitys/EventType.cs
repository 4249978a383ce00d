/*
 * Lists event kinds by explicit integer codes from 0 to 57 with no gaps. Fixing each number means
 * that renaming or reordering members does not change what a stored or cast integer maps to, but
 * changing a number does.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum EventType
    {
        /// <summary>
        /// Codes 0 to 20 cover movement, parking, alarms, fuel and driving-behaviour events.
        /// </summary>
        Evacuation = 0,
        Moving = 1,
        Parking = 2,
        Idle = 3,
        NoGPSIgnitionOn = 4,
        NoGPSIgnitionOff = 5,
        Alarm = 6,
        Control = 7,
        SpeedUP = 8,
        SpeedDOWN = 9,
        Fill = 10,
        Drain = 11,
        Overspeed = 12,
        VisitedZone = 13,
        GeozoneOverspeed = 14,
        HeadlightOff = 15,
        SeatBeltOff = 16,
        HeadlightOn = 17,
        SharpLeft = 18,
        SharpRight = 19,
        NoData = 20,
        VideoLost = 21,
        /// <summary>
        /// Codes 21 to 53 are video events, except code 47, VerticalAcceleration, which sits inside
        /// that range.
        /// </summary>
        VideoMotionDetected = 22,
        VideoCameraBlocked = 23,
        VideoStorageError = 24,
        VideoCarAlarm = 25,
        VideoSpeedAlarm = 26,
        VideoLowVoltageAlarm = 27,
        VideoAccelerationAlarm = 28,
        VideoGeozone = 29,
        VideoInvalidShutdown = 30,
        VideoTemperatureAlarm = 31,
        VideoCollisionAlarm = 32,
        VideoAbnormalTemperature = 33,
        VideoTiredDriving = 34,
        VideoNoDriver = 35,
        VideoDriverCalling = 36,
        VideoDriverSmoking = 37,
        VideoDriverDistraction = 38,
        VideoLaneLeaving = 39,
        VideoHeadonCollision = 40,
        VideoAbnormalEngineStart = 41,
        VideoDangerousDistance = 42,
        VideoFootPassengerDetected = 43,
        VideoYawning = 44,
        VideoLeftBlindSpot = 45,
        VideoRightBlindSpot = 46,
        VerticalAcceleration = 47,
        VideoFrontPanelOpen = 48,
        VideoDMSAdasAlarm = 49,
        VideoAbnormalVideo = 50,
        VideoRoadMarkingViolationAlarm = 51,
        VideoNotWearingBelt = 52,
        VideoExcessiveDeviceTraffic = 53,
        /// <summary>
        /// Codes 54 to 57 come after the video block.
        /// </summary>
        FuelingByFuelCard =54,
        OdometerAdjustment = 55,
        NotAuthMovement = 56,
        UnIndefined = 57
    }
}
