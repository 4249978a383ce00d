using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.Core.Dashboards;

/// <summary>
/// One bar of the mileage chart: the summed mileage of the range.
/// </summary>
public class MileageDashboardValue
{
    public string Argument { get; }
    public double Mileage { get; }
    public DateTimeRange Range { get; }
    public List<MileageDashboardDetailValue> Detail { get; set; } = new();

    public MileageDashboardValue(string argument, double mileage, DateTimeRange range)
    {
        Argument = argument;
        Mileage = mileage;
        Range = range;
    }
}

/// <summary>
/// One vehicle's mileage in the range and how it differs from the range before.
/// </summary>
public class MileageDashboardDetailValue
{
    public int CarId { get; }
    public string LicencePlate { get; }
    public string CarRegNumber => LicencePlate;
    public double Mileage { get; }
    public double PreviousRangeMileage { get; }
    public double DifferenceMileage => Mileage - PreviousRangeMileage;
    public string MileageString => $"{Math.Round(Mileage, 1)}";
    /// <summary>A growth shows with a plus sign; a drop with its minus.</summary>
    public string AdditionalMileageString => DifferenceMileage > 0 ? $"+{Math.Round(DifferenceMileage, 1)}" : $"{Math.Round(DifferenceMileage, 1)}";
    public Color AdditionalMileageColor => DifferenceMileage >= 0 ? Colors.Green : Colors.Red;
    public bool IsEmpty => Mileage == 0;

    public MileageDashboardDetailValue(int carId, string licensePlate, double mileage, double previousRangeMileage)
    {
        CarId = carId;
        LicencePlate = licensePlate;
        Mileage = mileage;
        PreviousRangeMileage = previousRangeMileage;
    }
}
