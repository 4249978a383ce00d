using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Models;

/// <summary>
/// One car's totals for a range, asked from the server each time.
/// </summary>
public class CarAggregatedDataRepository
{
    /// <summary>
    /// An invalid answer gives a record whose values are all unknown (null).
    /// </summary>
    public async Task<CarAggregatedDataRecord> GetCarAggregatedData(int carId, DateTime fromUtc, DateTime toUtc, CancellationToken cancellationToken)
    {
        var record = new CarAggregatedDataRecord { CarId = carId, Range = new DateTimeRange(fromUtc, toUtc) };
        var result = await ObjectsDataService.CarAggregatedData(carId, AccountManager.GetInstance().AccountId, fromUtc, toUtc, cancellationToken);
        if (result.IsValid)
        {
            var attributes = result.Data.Data.Attributes;
            record.Mileage = attributes.Mileage;
            record.MaxSpeed = attributes.MaxSpeed;
            record.AverageSpeed = attributes.AverageSpeed;
            record.FuelConsumption = attributes.FuelConsumption;
        }

        return record;
    }
}
