/*
 * Lists sensor purposes by explicit codes that have large gaps between them, so casting an
 * unlisted integer gives an unnamed value. The codes are grouped by hundreds, but the declaration
 * order does not follow numeric order.
 */
namespace Lormenex.Mobile.Models.Enums
{
    public enum SensorDestination
    {
        Generic = 0,
        Ignition = 1,
        Alarm = 2,
        ExecutiveMechanism = 4,
        Fuel = 100,
        FuelConsumption = 110,
        Odometer = 120,
        OZControlSensor = 300,
        SharpAcceleration = 400,
        SuddenStop = 401,
        DriverHWKey = 500,
        WorkTime = 600,
        SeatBelt = 700,
        PassengerFlow = 800,
        Headlights = 1300,
        EngineSpeed = 1600,
        /// <summary>
        /// The sharp-turn codes 1200 and 1201 are declared after EngineSpeed 1600.
        /// </summary>
        SharpTurnLeft = 1200,
        SharpTurnRight = 1201,
        /// <summary>
        /// Codes 1002 to 1013 form a contiguous block of fuel, electricity, generator and
        /// temperature readings.
        /// </summary>
        FUEL_COUNTER_TON = 1002,
        FUEL_COUNTER_M3 = 1003,
        FUEL_COUNTER_KG = 1004,
        FUEL_COUNTER_LITERS = 1005,
        FUEL_LEVEL_KG = 1006,
        FUEL_VOLUME_M3 = 1007,
        FUEL_DENSITY = 1008,
        ELECTRICITY_PULSE_COUNTER = 1009,
        ELECTRICITY_GENERATION_kWh = 1010,
        DIESEL_GENERATOR_LOAD_IN_PERCENT = 1011,
        FUEL_TEMPERATURE = 1012,
        TEMPERATURE = 1013,
        /// <summary>
        /// Codes 1900 to 1902 cover mileage, VIN and battery.
        /// </summary>
        DTCErrors = 1400,
        Mileage = 1900,
        VIN = 1901,
        Batery = 1902
    }
}
