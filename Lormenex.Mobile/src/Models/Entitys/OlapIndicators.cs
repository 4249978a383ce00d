/*
 * Lists OLAP indicator ids with explicit values from 1 to 101 and no gaps. Each indicator is fixed
 * to its number, so a new indicator needs a number that is not used yet. Some members are declared
 * away from the group their names suggest.
 */
namespace Lormenex.Mobile.Models.Entitys
{
    public enum OlapIndicators
    {
        /// <summary>
        /// Ids 1 to 14 cover mileage, fuel volumes and consumption, and movement, working and idle
        /// seconds.
        /// </summary>
        Mileage = 1,
        FuelConsumptionPer100Km = 2,
        FuelConsumptionPerHour = 3,
        FuelFilling = 4,
        FuelDraning = 5,
        MovementSeconds = 6,
        MovementFuelConsumptionPer100Km = 7,
        MovementFuelConsumptionPerHour = 8,
        IdleFuelVolume = 9,
        WorkingSeconds = 10,
        FuelVolume = 11,
        MovementFuelVolume = 12,
        AllFuelVolume = 13,
        IdleSeconds = 14,
        /// <summary>
        /// Ids 15 to 17 are scoring values.
        /// </summary>
        C2MScoringValue = 15,
        CurrentScoring = 16,
        Scoring = 17,
        /// <summary>
        /// Ids 18 to 30 count objects by type, online status and offline duration.
        /// </summary>
        ObjectsTotal = 18,
        LightObjectsTotal = 19,
        CargoObjectsTotal = 20,
        BusObjectsTotal = 21,
        SpecialObjectsTotal = 22,
        OtherObjectsTotal = 23,
        ObjectsOnline = 24,
        LastConnectionSeconds = 25,
        TotalOfflineSeconds = 26,
        OfflineObjectOneDay = 27,
        OfflineObjectWeek = 28,
        OfflineObjectTwoWeek = 29,
        OfflineObjectThreeMonth = 30,
        /// <summary>
        /// Jmp request counts use ids 31 to 37 and also id 47, which is declared further down after
        /// the accident block.
        /// </summary>
        JmpRequestsTotal = 31,
        JmpRequestsNew = 32,
        JmpRequestsApprove = 33,
        JmpRequestsAgree = 34,
        JmpRequestsDeny = 35,
        JmpRequestsInAction = 36,
        JmpRequestsEnd = 37,
        /// <summary>
        /// Ids 38 to 46 count maintenance and accident cases.
        /// </summary>
        CarMaintenanceNew = 38,
        CarMaintenancePlanned = 39,
        CarMaintenanceMissed = 40,
        CarMaintenanceCompleted = 41,
        CarAccidentNew = 42,
        CarAccidentAccepted = 43,
        CarAccidentFalse = 44,
        CarAccidentAuto = 45,
        CarAccidentManual = 46,
        JmpRequestsInApprove = 47,
        /// <summary>
        /// Ride statistics use ids 48 to 52 and also id 101, the last member.
        /// </summary>
        EventTotalRides =48,
        EventAvgTotalRides = 49,
        EventAvgTimeRides = 50,
        EventAvgMileageRides = 51,
        EventAvgSpeedRides = 52,
        /// <summary>
        /// Ids 53 to 79 are video counters. Ids 89 and 90 also belong to this group but are
        /// declared later.
        /// </summary>
        CarVideoEvents = 53,
        CarVideoLost = 54,
        CarVideoMotionDetected = 55,
        CarVideoCameraBlocked = 56,
        CarVideoStorageError = 57,
        CarVideoCarAlarm = 58,
        CarVideoSpeedAlarm = 59,
        CarVideoLowVoltageAlarm = 60,
        CarVideoAccelerationAlarm = 61,
        CarVideoGeozone = 62,
        CarVideoInvalidShutdown = 63,
        CarVideoTemperatureAlarm = 64,
        CarVideoCollisionAlarm = 65,
        CarVideoAbnormalTemperature = 66,
        CarVideoTiredDriving = 67,
        CarVideoNoDriver = 68,
        CarVideoDriverCalling = 69,
        CarVideoDriverSmoking = 70,
        CarVideoDriverDistraction = 71,
        CarVideoLaneLeaving = 72,
        CarVideoHeadonCollision = 73,
        CarVideoAbnormalEngineStart = 74,
        CarVideoDangerousDistance = 75,
        CarVideoFootpassengerDetected = 76,
        CarVideoDriverYawning = 77,
        CarVideoLeftBlindSpot = 78,
        CarVideoRightBlindSpot = 79,
        /// <summary>
        /// Stop durations use ids 80 to 85, and CarStopLess60M uses id 88, declared after the fuel
        /// counts 86 and 87.
        /// </summary>
        CarStopLess10M = 80,
        CarStopLess20M = 81,
        CarStopLess30M = 82,
        CarStopLess40M = 83,
        CarStopLess50M = 84,
        CarStopMore60M = 85,
        CarFuelFillingCount = 86,
        CarFuelDrainingCount = 87,
        CarStopLess60M = 88,
        CarVideoAbnormal = 89,
        CarVideoNotWearingBelt = 90,
        /// <summary>
        /// Ids 91 to 95 count fines and ids 96 to 100 hold the matching prices.
        /// </summary>
        CarFineCount = 91,
        CarFinePaidCount = 92,
        CarFineNotPaidCount = 93,
        CarFineExpiredCount = 94,
        CarFineWithDiscountCount = 95,
        CarFinePrice = 96,
        CarFinePaidPrice = 97,
        CarFineNotPaidPrice = 98,
        CarFineExpiredPrice = 99,
        CarFineWithDiscountPrice = 100,
        EventMaxSpeedRides = 101
    }
}
