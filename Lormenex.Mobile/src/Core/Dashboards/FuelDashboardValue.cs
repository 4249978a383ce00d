/*
 * Model types for the fuel chart. Each bar group holds a range's movement and idle consumption,
 * its per-100 km figure, fills and drains, plus a Detail list of per-vehicle values of the same
 * kinds. Every figure is fixed at construction, and only Detail can be replaced afterwards.
 */
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Core.Dashboards;

/// <summary>
/// One bar group of the fuel chart: the range's summed consumption, fills and drains.
/// </summary>
public class FuelDashboardValue
{
    public string Argument { get; }
    public double MovementConsumption { get; }
    public double IdleConsumption { get; }
    public double ConsumptionPer100km { get; }
    public double Fill { get; }
    public double Drain { get; }
    public DateTimeRange Range { get; }
    /// <summary>
    /// Detail is settable and starts as an empty list, so a bar group with no vehicles added gives
    /// an empty detail instead of null.
    /// </summary>
    public List<FuelDashboardDetailValue> Detail { get; set; } = new();

    public FuelDashboardValue(string argument, double movementConsumption, double idleConsumption, double consumptionPer100km, double fill, double drain, DateTimeRange range)
    {
        Argument = argument;
        MovementConsumption = movementConsumption;
        IdleConsumption = idleConsumption;
        ConsumptionPer100km = consumptionPer100km;
        Fill = fill;
        Drain = drain;
        Range = range;
    }
}

/// <summary>
/// One vehicle's fuel figures in the range; a vehicle without any is empty.
/// </summary>
public class FuelDashboardDetailValue
{
    public int CarId { get; }
    public string LicencePlate { get; }
    public double MovementConsumption { get; }
    public double IdleConsumption { get; }
    public double ConsumptionPer100km { get; }
    public double Fill { get; }
    public double Drain { get; }
    /// <summary>
    /// ConsumptionPer100km is not checked, so a vehicle whose only non-zero figure is its per-100
    /// km value still counts as empty.
    /// </summary>
    public bool IsEmpty => MovementConsumption == 0 && IdleConsumption == 0 && Fill == 0 && Drain == 0;

    public FuelDashboardDetailValue(int carId, string licensePlate, double movementConsumption, double idleConsumption, double consumptionPer100km, double fill, double drain)
    {
        CarId = carId;
        LicencePlate = licensePlate;
        MovementConsumption = movementConsumption;
        IdleConsumption = idleConsumption;
        ConsumptionPer100km = consumptionPer100km;
        Fill = fill;
        Drain = drain;
    }
}
