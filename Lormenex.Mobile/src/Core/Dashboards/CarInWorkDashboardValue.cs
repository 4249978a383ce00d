/*
 * Two data holders for the vehicles-in-work chart. Each bar value is fixed at construction, while
 * its per-vehicle Detail list is settable and starts empty so rows can be added or replaced later.
 * Detail rows turn their second counts into text through TimeSpan.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Core.Dashboards;

/// <summary>
/// One bar of the vehicles-in-work chart: how many vehicles worked in the range and their summed
/// idle and movement seconds.
/// </summary>
public class CarInWorkDashboardValue
{
    public string Argument { get; }
    public double ObjectsInWorkCount { get; }
    public double IdleSeconds { get; }
    public double MovementSeconds { get; }
    public DateTimeRange Range { get; }
    public List<CarInWorkDashboardDetailValue> Detail { get; set; } = new();

    public CarInWorkDashboardValue(string argument, double objectsInWorkCount, double idleSeconds, double movementSeconds, DateTimeRange range)
    {
        Argument = argument;
        ObjectsInWorkCount = objectsInWorkCount;
        IdleSeconds = idleSeconds;
        MovementSeconds = movementSeconds;
        Range = range;
    }
}

/// <summary>
/// One vehicle's row under a bar.
/// </summary>
public class CarInWorkDashboardDetailValue
{
    public int CarId { get; }
    public string LicencePlate { get; }
    public double IdleSeconds { get; }
    public double MovementSeconds { get; }
    /// <summary>
    /// Seconds become a TimeSpan first, so 5400 is read as 1 hour 30 minutes before formatting.
    /// </summary>
    public string IdleWorkingHourString => TimeSpan.FromSeconds(IdleSeconds).ToSmallDurationString();
    public string MovementWorkingHourString => TimeSpan.FromSeconds(MovementSeconds).ToSmallDurationString();
    /// <summary>
    /// Compares exactly with zero: a row with any idle or movement seconds, however small, is not
    /// empty.
    /// </summary>
    public bool IsEmpty => IdleSeconds == 0 && MovementSeconds == 0;

    public CarInWorkDashboardDetailValue(int carId, string licensePlate, double idleSeconds, double movementSeconds)
    {
        CarId = carId;
        LicencePlate = licensePlate;
        IdleSeconds = idleSeconds;
        MovementSeconds = movementSeconds;
    }
}
