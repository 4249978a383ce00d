/*
 * Builds per-period dashboard series for a set of cars: time in work, mileage and fuel. Each
 * builder sorts the requested ranges by start and loads OLAP periods for the span from the first
 * range's start to the last range's end. It then loads values for the indicators it needs and
 * reads them back by period id, car id and indicator. For every range it yields one total with a
 * caption and a list of per-car details, in ascending order of range start. Captions depend on the
 * period type, and missing indicator values count as zero throughout.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Dashboards;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lormenex.Mobile.Additional.Extentions;
using System;
using Lormenex.Mobile.Localization;
using System.Globalization;

namespace Lormenex.Mobile.Core
{
    /// <summary>
    /// Holds no state of its own between calls; results depend on what the injected repositories
    /// have loaded.
    /// </summary>
    public class DashboardManager2
    {
        private OlapDataRepository _olapDataRepository;
        private CarRepository _carRepository;

        public DashboardManager2(OlapDataRepository olapDataRepository, CarRepository carRepository)
        {
            _olapDataRepository = olapDataRepository;
            _carRepository = carRepository;
        }
        
        
        /// <summary>
        /// Each range is used as a repository key to find its loaded period, whose id then keys the
        /// per-car indicator lookups.
        /// </summary>
        public async Task<List<CarInWorkDashboardValue>> CreateCarsInWorkDashboardData(int[] carIds, List<DateTimeRange> ranges, OlapPeriodType olapPeriodType, CancellationToken cts)
        {
            OlapIndicators[] carsInWorkIndicators = new OlapIndicators[] { 
                OlapIndicators.Mileage,
                OlapIndicators.WorkingSeconds,
                OlapIndicators.IdleSeconds,
                OlapIndicators.MovementSeconds
            };

            // After sorting, the first item gives the earliest start, and the last item is the
            // range with the latest start, whose end closes the load span.
            var sortedRanges = ranges.OrderBy(val => val.DateFrom);
            var dataRange = new DateTimeRange(sortedRanges.FirstOrDefault().DateFrom, sortedRanges.LastOrDefault().DateTo);

            // Both loads are awaited before the loop, which only reads from the repositories and
            // makes no further requests.
            await _olapDataRepository.LoadOlapPeriods(dataRange, olapPeriodType, cts);
            await _olapDataRepository.LoadOlapData(carIds, carsInWorkIndicators, cts);

            List<CarInWorkDashboardValue> tmpResult = new List<CarInWorkDashboardValue>();
            
            foreach (var range in sortedRanges)
            {
                var objectInWorkCount = 0;
                double objectIdleWH = 0;
                double objectMovementWH = 0;
                var oPeriod = _olapDataRepository[range];

                List<CarInWorkDashboardDetailValue> tmpDetailValues = new List<CarInWorkDashboardDetailValue>();

                foreach (var carId in carIds)
                {
                    var whOdata = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.WorkingSeconds];
                    var mileageOdata = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.Mileage];
                    // A car counts as in work for the range when it has positive working seconds
                    // or positive mileage; cars with neither add nothing and get no detail row.
                    if ((whOdata != null && whOdata.Value > 0) || (mileageOdata != null && mileageOdata.Value > 0))
                    {
                        //Check If object  work on interval
                        objectInWorkCount++;

                        var idleWH = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.IdleSeconds];
                        var movementWH = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.MovementSeconds];
                        // Idle and movement values are added only for cars counted as in work,
                        // with absent values read as 0; car A with 600 idle and 3000 movement
                        // seconds plus car B with no data give a count of 1 and totals of 600 and
                        // 3000.
                        double currIdleWH = idleWH != null ? idleWH.Value : 0;
                        double currMovmentWH = movementWH != null ? movementWH.Value : 0;

                        objectIdleWH += currIdleWH;
                        objectMovementWH += currMovmentWH;

                        // The car repository is indexed by car id to get the licence plate shown
                        // with each detail.
                        CarInWorkDashboardDetailValue tmpDetail = new CarInWorkDashboardDetailValue(carId, _carRepository[carId].LicensePlate, currIdleWH, currMovmentWH);
                        tmpDetailValues.Add(tmpDetail);
                    }
                }

                // Caption, in-work count and summed seconds for this range; details keep the order
                // of carIds.
                var carInWorkDashboardValue = new CarInWorkDashboardValue(GetCaption(range, olapPeriodType), objectInWorkCount, objectIdleWH, objectMovementWH, range);
                carInWorkDashboardValue.Detail = tmpDetailValues;

                tmpResult.Add(carInWorkDashboardValue);
            }
            
            return tmpResult;
        }

        /// <summary>
        /// Mileage per range, where each car's detail also carries that car's mileage from the
        /// previous range.
        /// </summary>
        public async Task<List<MileageDashboardValue>> CreateMileageDashboardData(int[] carIds, List<DateTimeRange> ranges, OlapPeriodType olapPeriodType, CancellationToken cts)
        {
            OlapIndicators[] mileageIndicators = new OlapIndicators[] {
                OlapIndicators.Mileage,
            };

            var sortedRanges = ranges.OrderBy(val => val.DateFrom);
            var dataRange = new DateTimeRange(sortedRanges.FirstOrDefault().DateFrom, sortedRanges.LastOrDefault().DateTo);

            await _olapDataRepository.LoadOlapPeriods(dataRange, olapPeriodType, cts);
            await _olapDataRepository.LoadOlapData(carIds, mileageIndicators, cts);

            var tmpResult = new List<MileageDashboardValue>();
            // Maps a range and car id to the car's mileage in that range, so the next range can
            // read the previous value for the same car.
            var additionalMileage = new Dictionary<Tuple<DateTimeRange, int>, double> { };
            // Starting marker; for the first range the previous-mileage lookup yields 0, either
            // through the IsNull check or because no key with this range was ever stored.
            DateTimeRange prevRange = DateTimeRange.Infinity;

            foreach (var range in sortedRanges)
            {
                var tmpDetailValues = new List<MileageDashboardDetailValue>();
                var oPeriod = _olapDataRepository[range];

                double mileage = 0.0d;
                foreach (var carId in carIds)
                {

                    var key = new Tuple<DateTimeRange, int>(range, carId);
                    if (!additionalMileage.ContainsKey(key))
                    {
                        // Every car gets a 0 entry for the range, which stays 0 without positive
                        // mileage, so a car idle in one range shows 0 as previous mileage in the
                        // next.
                        additionalMileage.Add(key, 0.0d);
                    }

                    var mileageOdata = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.Mileage];

                    // Only positive mileage adds to the range total and produces a detail row.
                    if (mileageOdata != null && mileageOdata.Value > 0)
                    {
                        double currMileage = mileageOdata != null ? mileageOdata.Value : 0;
                        additionalMileage[key] = currMileage;

                        mileage += currMileage;
                        var additionalMileageVal = 0.0d;
                        // Car 7 with 120 in the first range and 80 in the second gets a
                        // second-range detail of 80 with 120 as the previous value.
                        if (!prevRange.IsNull)
                        {
                            var prevKey = new Tuple<DateTimeRange, int>(prevRange, carId);
                            additionalMileageVal = additionalMileage.ContainsKey(prevKey) ? additionalMileage[prevKey] : 0.0d;
                        }

                        var detailValue = new MileageDashboardDetailValue(carId, _carRepository[carId].LicensePlate, currMileage, additionalMileageVal);
                        tmpDetailValues.Add(detailValue);
                    }
                }

                var mileageDashboardValue = new MileageDashboardValue(this.GetCaption(range, olapPeriodType), mileage, range);
                mileageDashboardValue.Detail = tmpDetailValues;

                tmpResult.Add(mileageDashboardValue);

                // Stored after the range is processed, so the next iteration looks up the values
                // written in this one.
                prevRange = range;
            }

            return tmpResult;
        }


        /// <summary>
        /// Fuel totals per range; unlike the other builders, every car in carIds gets a detail row
        /// here, even when all its values are zero or missing.
        /// </summary>
        public async Task<List<FuelDashboardValue>> CreateFuelDashboardData(int[] carIds, List<DateTimeRange> ranges, OlapPeriodType olapPeriodType, CancellationToken cts)
        {
            OlapIndicators[] fuelIndicators = new OlapIndicators[] { 
                OlapIndicators.IdleFuelVolume,
                OlapIndicators.MovementFuelVolume,
                OlapIndicators.FuelFilling,
                OlapIndicators.FuelDraning,
                OlapIndicators.FuelConsumptionPer100Km
            };

            var sortedRanges = ranges.OrderBy(val => val.DateFrom);
            var dataRange = new DateTimeRange(sortedRanges.FirstOrDefault().DateFrom, sortedRanges.LastOrDefault().DateTo);

            await _olapDataRepository.LoadOlapPeriods(dataRange, olapPeriodType, cts);
            await _olapDataRepository.LoadOlapData(carIds, fuelIndicators, cts);

            var tmpResult = new List<FuelDashboardValue>();

            foreach (var range in sortedRanges)
            {
                double idleConsumptionSum = 0;
                double movementConsumptionSum = 0;
                double consumptionPer100Sum = 0;
                int consumptionPer100Count = 0;
                double fillSum = 0;
                double drainSum = 0;

                var oPeriod = _olapDataRepository[range];

                List<FuelDashboardDetailValue> tmpDetailValues = new List<FuelDashboardDetailValue>();
                foreach (var carId in carIds)
                {
                    var idleConsumtion = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.IdleFuelVolume];
                    var movementConsumtion = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.MovementFuelVolume];
                    var fill = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.FuelFilling];
                    var drain = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.FuelDraning];
                    var consumptionPer100km = _olapDataRepository[oPeriod.Id, carId, OlapIndicators.FuelConsumptionPer100Km];

                    // Absent indicator values become 0 so they add nothing to the sums.
                    double idleConsumptionCurr = idleConsumtion != null ? idleConsumtion.Value : 0;
                    double movementConsumptionCurr = movementConsumtion != null ? movementConsumtion.Value : 0;
                    double fillCurr = fill != null ? fill.Value : 0;
                    double drainCurr = drain != null ? drain.Value : 0;
                    double consumptionPer100kmCurr = consumptionPer100km != null ? consumptionPer100km.Value : 0;

                    var detailValue = new FuelDashboardDetailValue(carId, _carRepository[carId].LicensePlate, movementConsumptionCurr, idleConsumptionCurr, consumptionPer100kmCurr, fillCurr, drainCurr);

                    tmpDetailValues.Add(detailValue);

                    // Idle, movement, fill and drain volumes are plain sums over all cars.
                    idleConsumptionSum += idleConsumptionCurr;
                    movementConsumptionSum += movementConsumptionCurr;
                    fillSum += fillCurr;
                    drainSum += drainCurr;
                    // Per-100 km consumption is averaged over the cars that report a positive value,
                    // so with two cars at 10 and 12 the total shown is 11.
                    if (consumptionPer100kmCurr > 0)
                    {
                        consumptionPer100Sum += consumptionPer100kmCurr;
                        consumptionPer100Count++;
                    }
                }
                
                // When no car reports a positive per-100 km value, the average is 0 instead of a
                // division by zero.
                double consumptionPer100Avg = consumptionPer100Count > 0 ? consumptionPer100Sum / consumptionPer100Count : 0;
                var fuelDashboardValue = new FuelDashboardValue(GetCaption(range, olapPeriodType), movementConsumptionSum, idleConsumptionSum, consumptionPer100Avg, fillSum, drainSum, range);
                fuelDashboardValue.Detail = tmpDetailValues;

                tmpResult.Add(fuelDashboardValue);
            }

            return tmpResult;
        }

        #region Captions
        //Make captions for Dashboards
        private string GetCaption(DateTimeRange range, OlapPeriodType olapPeriodType)
        {
            // Day ranges get a day number and weekday, week ranges their start and end dates,
            // month ranges a month name; any other period type gets an empty caption.
            switch (olapPeriodType)
            {
                case OlapPeriodType.Day:
                    return GetDayCaption(range);

                case OlapPeriodType.Week:
                    return GetPeriodCaption(range);

                case OlapPeriodType.Month:
                    return GetMonthCaption(range);

                default:
                    return string.Empty;
            }
        }

        private string GetDayCaption(DateTimeRange date)
        {
            // Two lines: the day of month, then the localized short weekday; default passes a zero
            // TimeSpan as the offset to ToUserTimeZone.
            return $"{date.DateFrom.Day}{Environment.NewLine}{DateManager.GetUserDayNameShort(date.DateFrom, default)}";
        }

        private string GetPeriodCaption(DateTimeRange range)
        {
            var dateFromStr = range.DateFrom.ToDayMonthString();
            var dateToStr = range.DateTo.ToDayMonthString();
            // Start and end of the range on separate lines, each formatted by ToDayMonthString.
            var result = dateFromStr + Environment.NewLine + dateToStr;

            return result;
        }

        private string GetMonthCaption(DateTimeRange range)
        {
            // The month name is taken in English so it works as a resource key whatever the device
            // culture; DateTo is used, so the caption names the month in which the range ends.
            var culture = CultureInfo.CreateSpecificCulture("en-US");
            var monthStr = range.DateTo.ToString("MMMM", culture);
            return DateManager.GetMonthNameShort(monthStr);
        }
        #endregion
    }
}
