/*
 * Holds OLAP periods and per-car indicator values for the current account. LoadOlapPeriods must
 * run first: it replaces both period maps with the periods the service returns for a date range
 * and period type. LoadOlapData then requests values for the given cars and indicators across
 * every loaded period id, in car batches run through a background worker. It stores the values in
 * a flat dictionary read by the three-part indexer. Values are resolved against _olapPeriodsById,
 * so the period maps must not change while a data load runs.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using static Lormenex.Mobile.Core.Services.DataService;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.Models.Entitys;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Models;

public class OlapDataRepository
{
    private const int MAX_PERIOD_COUNT = 16;
    private const int MAX_INDICATORS_COUNT = 10;
    /// <summary>
    /// Target number of values per request; it is shared out among the indicator-period pairs to
    /// size the car batches.
    /// </summary>
    private const int MAX_COUNT_IN_RESULT = 10000;

    Dictionary<DateTimeRange, OlapPeriod> _olapPeriodsByRange;
    Dictionary<int, OlapPeriod> _olapPeriodsById;

    #region olap cube
    /// <summary>
    /// Keys are "periodId.carId.indicatorNumber" strings. For example, period 12, car 305 and
    /// indicator value 2 give "12.305.2".
    /// </summary>
    Dictionary<string, OlapDataValue> _olapDataValuesFlatCube;
    #endregion

    public OlapDataRepository()
    {
        _olapPeriodsByRange = new Dictionary<DateTimeRange, OlapPeriod>();
        _olapPeriodsById = new Dictionary<int, OlapPeriod>();
        _olapDataValuesFlatCube = new Dictionary<string, OlapDataValue>();
    }

    /// <summary>
    /// Returns null when no value was loaded for that period, car and indicator.
    /// </summary>
    public OlapDataValue this[int olapPeriodId, int carId, OlapIndicators indicator]
    {
        get
        {
            var key = $"{olapPeriodId}.{carId}.{(int)indicator}";
            if (_olapDataValuesFlatCube.ContainsKey(key))
            {
                return _olapDataValuesFlatCube[key];
            }
            return null;
        }
    }

    /// <summary>
    /// Returns null when no loaded period has this range.
    /// </summary>
    public OlapPeriod this[DateTimeRange range]
    {
        get
        {
            if (_olapPeriodsByRange.ContainsKey(range))
            {
                return _olapPeriodsByRange[range];
            }
            return null;
        }
    }

    private void ClearOlapPeriodData()
    {
        _olapDataValuesFlatCube.Clear();
    }

    public async Task LoadOlapData(int[] carIds, OlapIndicators[] indicators, CancellationToken cts)
    {
        if (indicators.Count() > MAX_INDICATORS_COUNT)
        {
            throw new Exception("too much indicators");
        }
        // Exactly 16 periods are still allowed; 17 throws.
        if (_olapPeriodsById.Count > MAX_PERIOD_COUNT)
        {
            throw new Exception("too much periods");
        }
        // The cube is cleared before the try, so a failed load leaves it empty rather than holding
        // the previous values.
        ClearOlapPeriodData();
        // Any exception in this block is swallowed, and the caller sees a normal completion. With
        // no indicators or no periods, the integer division for part throws here, so the cube
        // stays empty.
        try
        {
            var indicatorxPeriodCount = indicators.Count() * _olapPeriodsById.Count;

            var pagination = (int)Math.Ceiling((double)MAX_COUNT_IN_RESULT / indicators.Count() / _olapPeriodsById.Count);

            // part is the number of cars per request: 10000 divided by indicators times periods,
            // capped at 256. For example, 2 indicators and 16 periods give 312, which is capped to
            // 256. 10 indicators and 16 periods give 62. The limits above keep part at 62 or more.
            var part = MAX_COUNT_IN_RESULT / indicatorxPeriodCount > 256 ? 256 : MAX_COUNT_IN_RESULT / indicatorxPeriodCount;

            var vals = new List<Func<CancellationToken, Task<List<OlapDataValue>>>>();
            int counter = 0;
            // The do-while always builds at least one batch, even for an empty car list. For
            // example, 600 cars with part 256 give batches of 256, 256 and 88 cars, at offsets 0,
            // 256 and 512.
            do
            {
                var offset = counter;
                // ToArray fixes each batch now, so each function keeps its own cars.
                var tmpCarIds = carIds.Skip(offset).Take(part).ToArray();
                // The period ids are read from _olapPeriodsById when the function runs, not when
                // it is built.
                Func<CancellationToken, Task<List<OlapDataValue>>> func = (cancellationToken) => GetCarsOlapData(tmpCarIds, indicators.Select(val => (int)val).ToArray(), _olapPeriodsById.Keys.ToArray(), cancellationToken);
                vals.Add(func);
                counter += part;
            }
            while (counter < carIds.Count());

            var backgroundWorker = new MAUIVM.Core.BaseObjects.BackgroundWorker();
            var result = new ConcurrentBag<List<OlapDataValue>>();
            result = await backgroundWorker.Work(vals, ConfigurationManager.MaxThreadCount, cts);

            var carOlapDataValues = result.SelectMany(val => val).ToList();
            foreach (var olapD in carOlapDataValues)
            {
                // TryAdd keeps the first value when two rows give the same key.
                _olapDataValuesFlatCube.TryAdd($"{olapD.OlapPeriod.Id}.{olapD.ObjectId}.{(int)olapD.Indicator}", olapD);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Sends one request for a car batch and turns each row into an OlapDataValue. It takes the
    /// row's period, car and indicator ids via ConvertHelper.Force.ToInt. A period id missing from
    /// _olapPeriodsById makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    private async Task<List<OlapDataValue>> GetCarsOlapData(int[] tmpCarIds, int[] indicatorIds, int[] olapPeriodsIds, CancellationToken cancellationToken)
    {
        var tmpResultValues = new List<OlapDataValue>();
        var data = await ObjectsDataService.GetOlapPeriodData(AccountManager.GetInstance().AccountId, olapPeriodsIds, indicatorIds, tmpCarIds, null, null, true, cancellationToken);

        if (data.IsValid && data.Data != null)
        {
            foreach (var val in data.Data.Data)
            {
                var value = val.Attributes.Value;
                var olapPeriod = _olapPeriodsById[Lormenex.Mobile.Additional.Helpers.ConvertHelper.Force.ToInt(val.Relationships.Period.OlapData.Id)];
                var carId = Lormenex.Mobile.Additional.Helpers.ConvertHelper.Force.ToInt(val.Relationships.Object.OlapDataObject.Id);
                // The enum cast does not validate, so an unknown indicator id becomes an undefined
                // OlapIndicators value.
                OlapIndicators indicator = (OlapIndicators)Lormenex.Mobile.Additional.Helpers.ConvertHelper.Force.ToInt(val.Relationships.Indicator.OlapDataIndicator.Id);
                var olapDataValue = new OlapDataValue(carId, ObjectType.Car, olapPeriod, indicator, value);
                tmpResultValues.Add(olapDataValue);
            }
        }

        return tmpResultValues;
    }

    private void ClearPeriods()
    {
        _olapPeriodsById.Clear();
        _olapPeriodsByRange.Clear();
    }

    /// <summary>
    /// The maps are cleared first, so they stay empty after a failed request. Unlike LoadOlapData,
    /// exceptions here reach the caller.
    /// </summary>
    public async Task LoadOlapPeriods(DateTimeRange range, OlapPeriodType periodType, CancellationToken cts)
    {
        ClearPeriods();
        try
        {
            var tmpPeriodResult = await CommonDataService.GetOlapPeriodData(AccountManager.GetInstance().AccountId, range.DateFrom, range.DateTo, GetPeriodNameByType(periodType), cts);
            if (tmpPeriodResult.IsValid)
            {
                var periods = MapPeriods(tmpPeriodResult.Data.Data);
                // Periods are added in order of start time, so for duplicate ids or ranges the
                // earliest-starting period is the one kept.
                foreach (var period in periods.OrderBy(val => val.RangeUTC.DateFrom))
                {
                    _olapPeriodsByRange.TryAdd(period.RangeUTC, period);
                    _olapPeriodsById.TryAdd(period.Id, period);
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    private List<OlapPeriod> MapPeriods(List<OlapPeriodsDataDTO> data)
    {
        var retEntities = new List<OlapPeriod>();
        foreach (var item in data)
        {
            var newEntity = new OlapPeriod(item.Id,
                new DateTimeRange(item.Attributes.DateFrom, item.Attributes.DateTo),
                GetPeriodTypeByName(item.Attributes.PeriodType),
                item.Attributes.DateOfCreation);

            retEntities.Add(newEntity);
        }

        return retEntities;
    }

    /// <summary>
    /// The names must match exactly what the server sends. An unknown name throws, which
    /// LoadOlapPeriods passes on to the caller, and no periods are loaded.
    /// </summary>
    private OlapPeriodType GetPeriodTypeByName(string periodName)
    {
        switch (periodName)
        {
            case "day":
                return OlapPeriodType.Day;
            case "week":
                return OlapPeriodType.Week;
            case "month":
                return OlapPeriodType.Month;
            case "quarter":
                return OlapPeriodType.Quater;
            case "year":
                return OlapPeriodType.Year;
            default:
                throw new NotImplementedException("period type " + periodName + " not implemenmt");
        }
    }
    /// <summary>
    /// This is the inverse of GetPeriodTypeByName, and the two switches must stay in step.
    /// Otherwise a type could be requested whose name is then rejected while the periods are
    /// mapped.
    /// </summary>
    private string GetPeriodNameByType(OlapPeriodType periodType)
    {
        switch (periodType)
        {
            case OlapPeriodType.Day:
                return "day";
            case OlapPeriodType.Week:
                return "week";
            case OlapPeriodType.Month:
                return "month";
            case OlapPeriodType.Quater:
                return "quarter";
            case OlapPeriodType.Year:
                return "year";
            default:
                throw new NotImplementedException("period type " + periodType.ToString() + " not implemenmt");
        }
    }
}
