/*
 * Backs a page that shows one car's events for a chosen period as a numbered list and a pie chart
 * with a legend. Loading sets the period to the current user-zone day, builds the list of allowed
 * event types, and reads event descriptions and saved filter flags. It then fetches events for the
 * period in UTC, drops any type that is switched off or not allowed, and builds the list rows. The
 * same filtered events are grouped into labelled, coloured counts that feed both the chart series
 * and the legend. The date and filter popups change the period or flags, and the filter popup,
 * refresh and period commands all reload through SetHistoryEventsData.
 */
namespace Lormenex.Mobile.ViewModels;

using LiveChartsCore; //Common
using LiveChartsCore.SkiaSharpView; // Chart Series
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using Microsoft.Maui.Graphics;
using SkiaSharp.Views.Maui;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers.Extentions;

public class SelectedCarEventHistoryViewModel : BaseViewModels.BasePageViewModel
{
    /// <summary>
    /// Total number of chart slices, including the summary slice. The four largest groups get their
    /// own slices, and any groups beyond them are summed into one gray slice.
    /// </summary>
    private const int MAX_SLICE_COUNT = 5;
    /// <summary>
    /// The placeholders are filled by plain string replacement, so label "X" with count 7 becomes
    /// "X (7)".
    /// </summary>
    private const string LEGEND_TEMPLATE = "{text} ({count})";

    #region MODELS

    private Models.Entitys.Car _car;
    private Models.Entitys.CarCurrentState _currentState;
    private Models.CarCurrentStateRepository _carCurrentStateRepository;
    private Models.CarsEventHistoryRepository _carsEventHistoryRepository;

    #endregion MODELS

    #region VARIABLES

    /// <summary>
    /// Outer limit passed to the calendar popup. It ends at 23:59:59 of today without the extra
    /// minute that NavigationBorderField adds.
    /// </summary>
    private Additional.Helpers.DateTimeRange _navigationBorder;
    /// <summary>
    /// Whitelist of event types. It limits which descriptions are loaded, which filter flags exist
    /// and which fetched events are shown.
    /// </summary>
    private List<Models.Entitys.EventType> _allowedEventTypes;
    /// <summary>
    /// Descriptions of allowed types keyed by type. GetRowColor reads a row's background colour
    /// from here.
    /// </summary>
    private Dictionary<Models.Entitys.EventType, Models.EventTypeDescryption> _eventTypeDescryption;
    /// <summary>
    /// Per-type show or hide flag. It starts as true for every described allowed type and is then
    /// overridden by saved values or the popup result.
    /// </summary>
    private Dictionary<Models.Entitys.EventType, bool> _filtrEventType;
    private Localization.Localization _localization;

    public Additional.Helpers.DateTimeRangeContainer CurrentRangeField { get => Get<Additional.Helpers.DateTimeRangeContainer>(); set => Set(value); }
    public Additional.Helpers.DateTimeRangeContainer NavigationBorderField { get => Get<Additional.Helpers.DateTimeRangeContainer>(); set => Set(value); }

    public ObservableCollection<ISeries> ChartSeries { get => Get<ObservableCollection<ISeries>>(); set => Set(value); }
    public ObservableCollection<ChartLegend> ChartLegend { get => Get<ObservableCollection<ChartLegend>>(); set => Set(value); }
    public List<EventHistoryValue> EventHistoryField { get => Get<List<EventHistoryValue>>(); set => Set(value); }

    public bool IsRefreshing { get => Get<bool>(); set => Set(value); }

    #endregion VARIABLES

    #region CONSTRUCTOR
    public SelectedCarEventHistoryViewModel() : base()
    {
        _carCurrentStateRepository = new Models.CarCurrentStateRepository();
        _carsEventHistoryRepository = new Models.CarsEventHistoryRepository();

        ChartSeries = new ObservableCollection<ISeries>();
        EventHistoryField = new List<EventHistoryValue>();
        ChartLegend = new ObservableCollection<ChartLegend>();
        _filtrEventType = new Dictionary<Models.Entitys.EventType, bool>();
        _eventTypeDescryption = new Dictionary<Models.Entitys.EventType, Models.EventTypeDescryption>();
        _localization = new();
        _allowedEventTypes = new();
    }
    #endregion CONSTRUCTOR

    #region COMMANDS
    public ICommand PickDateCommand => MakeAsyncCommand(() => PickDateCommandMethod());
    public ICommand PeriodChangedCommand => MakeAsyncCommand<Additional.Helpers.DateTimeRangeContainer>(PeriodChangedCommandMethod);
    public ICommand GridRefreshCommand => MakeAsyncCommand(() => GridRefreshCommandMethod());
    public ICommand SetCarFilterCommand => MakeAsyncCommand(() => SetCarFilterCommandMethod());
    #endregion COMMANDS

    #region STATE
    #endregion STATE

    #region LIFECYLE
    /// <summary>
    /// The "Car" parameter must be read here, because LoadDataAsync and every fetch use _car.Id.
    /// </summary>
    public override void OnSetNavigationParams()
    {
        _car = GetParameter<Models.Entitys.Car>("Car");
        base.OnSetNavigationParams();
    }
    protected override async Task LoadDataAsync()
    {
        await base.LoadDataAsync();
        // The day is taken in the user's time zone, from midnight to 23:59:59, and shown up to one
        // minute past it, as on the track tab, so whole-minute turns move it by whole days.
        var to = Additional.Extentions.DateTimeExtentions.ToUserTimeZone(DateTime.UtcNow, ConfigurationManager.Offset).Date.AddDays(1).AddSeconds(-1);
        var from = Additional.Extentions.DateTimeExtentions.ToUserTimeZone(DateTime.UtcNow, ConfigurationManager.Offset).Date;
        CurrentRangeField = new(from, to.AddMinutes(1));
        // The border reaches back one year from midnight of today, so the calendar can pick any
        // day from then up to today.
        _navigationBorder = new(from.AddYears(-1), to);
        NavigationBorderField = new(from.AddYears(-1), to.AddMinutes(1));

        // This must run before SetEventFilter, because IsEventAllowed reads the list that it
        // fills.
        SetAllowedEventTypes();
        _currentState = await _carCurrentStateRepository.GetCarCurrentState(_car.Id, CancellationToken);
        await SetEventFilter(CancellationToken);

        // The filter and descriptions are in place by now, so rows can be coloured and filtered
        // when the fetched events arrive.
        await DownloadData(SetHistoryEventsData, useLoading: true, refresh: true);
    }
   
    /// <summary>
    /// Builds the description map and the filter flags. Because it uses Dictionary.Add, a
    /// description list that repeats a type throws ArgumentException.
    /// </summary>
    private async Task SetEventFilter(CancellationToken token)
    {
        // --- EVENT FILTR ---
        var eventDescryption = await _carsEventHistoryRepository.GetEventTypeDescryption(token);

        foreach (var descr in eventDescryption.Where(val => IsEventAllowed(val.Type)))
        {
            _eventTypeDescryption.Add(descr.Type, descr);
        }

        // Every described allowed type starts switched on, so a type with no saved value is shown
        // by default.
        _eventTypeDescryption.Keys.ForEach(val => _filtrEventType.Add(val, true));

        // Установка Сохраненных значений типов
        foreach (var val in ConfigurationManager.EventTypeFilterValues)
        {
            // Saved keys for types that have no description or are not allowed are ignored, so
            // they never add entries to the filter.
            if (_filtrEventType.ContainsKey(val.Key))
            {
                _filtrEventType[val.Key] = val.Value;
            }
        }
    }
    #endregion LIFECYLE

    /// <summary>
    /// Cancelling the popup leaves the filter and the data untouched. A valid result replaces the
    /// flags, saves them to configuration and reloads the events.
    /// </summary>
    private async Task SetCarFilterCommandMethod()
    {
        var param = new Dictionary<string, object>();
        param.Add("Title", Localization.AppResources.event_history_filter);
        param.Add("OkField", Localization.AppResources.btn_ok);
        param.Add("CancelField", Localization.AppResources.btn_cancel);
        // The live dictionary is passed to the popup, not a copy.
        param.Add("EventTypeFilter", _filtrEventType);

        var result = await DialogTraits.OpenPopup<Views.PopupViews.EventHistoryFilterPopupView, MAUIVM.Dialogs.DialogResult<Dictionary<Models.Entitys.EventType, bool>>>(this, param);

        if (!result.IsValid)
        {
            return;
        }

        _filtrEventType = result.Value;
        ConfigurationManager.EventTypeFilterValues = _filtrEventType;

        await DownloadData(SetHistoryEventsData, useLoading: true, refresh: true);
    }

    private async Task SetHistoryEventsData(CancellationToken token)
    {
        // The period is held in user time, so it is converted back to UTC with the same offset
        // before the request.
        await SetHistoryEventsData(CurrentRangeField.DateTimeRange.ToUTCRange(ConfigurationManager.Offset), token);
    }

    private async Task SetHistoryEventsData(Additional.Helpers.DateTimeRange range, CancellationToken token)
    {

        var events = await _carsEventHistoryRepository.GetCarEvents(
            _car.Id, range.DateFrom, range.DateTo, new(), token);

        // Сначала фильтруем для графика
        SetFiltratedData(events);
    }

    /// <summary>
    /// The filter query is materialized once, so the list rows and the chart groups are built from
    /// the same events.
    /// </summary>
    private void SetFiltratedData(List<Models.Entitys.CarEvent> events)
    {
        var filtratedCarEvents = FiltrateEvents(events).ToList();

        // The collections are replaced with new instances rather than changed in place.
        EventHistoryField = GetHistoryEvents(filtratedCarEvents);

        var groupedEvents = GetGroupedSliceInfo(filtratedCarEvents);
        ChartSeries = SetCharts(groupedEvents).ToObservableCollection();
        ChartLegend = CreateChartLegend(groupedEvents).ToObservableCollection();
    }

    /// <summary>
    /// The passed value is not read. The reload uses CurrentRangeField, so the bound field must
    /// already hold the new period.
    /// </summary>
    private async Task PeriodChangedCommandMethod<DateTimeRangeContainer>(DateTimeRangeContainer value)
    {
        await DownloadData(SetHistoryEventsData, useLoading: true, refresh: true);
    }

    /// <summary>
    /// Opens the calendar on the current period's start date, with times from the start to the end
    /// of that day and the one-year border. This method does not reload the events.
    /// </summary>
    private async Task PickDateCommandMethod()
    {
        var param = new Dictionary<string, object>();
        param.Add("CurrentDate", CurrentRangeField.DateTimeRange.DateFrom.Date);
        param.Add("TimeFrom", CurrentRangeField.DateTimeRange.DateFrom.StartOfDate().TimeOfDay);
        param.Add("TimeTo", CurrentRangeField.DateTimeRange.DateFrom.EndOfDate().TimeOfDay);
        param.Add("NavigationBorder", _navigationBorder);

        var result = await DialogTraits.OpenPopup<Views.PopupViews.Calendar.SelectionDateTimeCalendarView, MAUIVM.Dialogs.DialogResult<Additional.Helpers.DateTimeRange?>>(this, param);

        // Отмена
        if (!result.IsValid)
        {
            return;
        }
        // Применить 
        if (result.Value != null)
        {
            CurrentRangeField = new(result.Value.Value);
        }

    }

    /// <summary>
    /// Raises the pull-to-refresh flag for the length of the reload.
    /// </summary>
    private async Task GridRefreshCommandMethod()
    {
        IsRefreshing = true;

        await DownloadData(SetHistoryEventsData, useLoading: true, refresh: true);
        IsRefreshing = false;
    }

    /// <summary>
    /// Rows are sorted by start time and numbered from 1 in that order. Each start time is shifted
    /// into the user's time zone.
    /// </summary>
    private List<EventHistoryValue> GetHistoryEvents(IEnumerable<Models.Entitys.CarEvent> events)
    {
        List<EventHistoryValue> res = [];

        int counter = 0;
        foreach (var item in events.OrderBy(val => val.Range.DateFrom))
        {
            counter++;
            res.Add(new()
            {
                Number = counter,
                EventDate =
                    Additional.Extentions.DateTimeExtentions
                    .ToUserTimeZone(item.Range.DateFrom, ConfigurationManager.Offset),
                Name = _localization[Models.CarsEventHistoryRepository.GetNameByType(item.EventType)],
                Duration = item.Range.Duration,
                Color = GetRowColor(item.EventType),
                Value = GetEventValueDescryption(item),
                TextColor = GetTextColor(item.EventType)
            });
        }

        return res;
    }

    /// <summary>
    /// Counts events per (label, colour) pair. Paired types such as SpeedUP and SpeedDOWN map to
    /// the same pair, so they add to one slice.
    /// </summary>
    private Dictionary<(string, Color), int> GetGroupedSliceInfo(IEnumerable<Models.Entitys.CarEvent> events)
    {
        var res = new Dictionary<(string, Color), int>();

        foreach (var item in events)
        {
            var localization = GetChartSliceLocalization(item.EventType);

            if (!res.ContainsKey(localization)) res.Add(localization, 0);

            res[localization]++;
        }

        return res;
    }

    /// <summary>
    /// Sorts the groups by count in descending order and makes one slice each for the first four.
    /// For counts 10, 8, 5, 3, 2 and 1, the slices are 10, 8, 5 and 3, plus a gray slice of 3.
    /// </summary>
    private IEnumerable<ISeries> SetCharts(Dictionary<(string, Color), int> eventCount)
    {
        var pieSeries = new List<ISeries>();

        foreach (var item in eventCount.OrderByDescending(val => val.Value).Take(MAX_SLICE_COUNT - 1))
        {
            var counterSlice =
                new PieSeries<int>
                {
                    MaxRadialColumnWidth = 60,
                    InnerRadius = 20,
                    Name = item.Key.Item1,
                    Values = [item.Value],
                    Fill = new SolidColorPaint(item.Key.Item2.ToSKColor())
                };

            pieSeries.Add(counterSlice);
        }

        // The summary slice is added only when there are more than four groups. With exactly four
        // groups, no summary slice appears.
        if (eventCount.Count > MAX_SLICE_COUNT - 1)
        {
            var values = eventCount.OrderByDescending(val => val.Value).Skip(MAX_SLICE_COUNT - 1).Sum(val => val.Value);
            var counterSlice =
                new PieSeries<int>
                {
                    MaxRadialColumnWidth = 60,
                    InnerRadius = 20,
                    Name = Localization.AppResources.Additional,
                    Values = [values],
                    Fill = new SolidColorPaint((Colors.DimGray).ToSKColor())
                };
            pieSeries.Add(counterSlice);
        }

        return pieSeries;
    }

    /// <summary>
    /// Uses the same order, top-four cut and summary sum as SetCharts, so each legend entry matches
    /// a slice. Any change here must be made in both places.
    /// </summary>
    private List<ChartLegend> CreateChartLegend(Dictionary<(string, Color), int> eventCount)
    {
        List<ChartLegend> res = new();

        foreach (var item in eventCount.OrderByDescending(val => val.Value).Take(MAX_SLICE_COUNT - 1))
        {
            res.Add(new ChartLegend()
            {
                Text = LEGEND_TEMPLATE.Replace("{text}", item.Key.Item1).Replace("{count}", item.Value.ToString()),
                Color = item.Key.Item2
            });
        }

        if (eventCount.Count > MAX_SLICE_COUNT - 1)
        {
            var values = eventCount.OrderByDescending(val => val.Value).Skip(MAX_SLICE_COUNT - 1).Sum(val => val.Value);
            res.Add(new ChartLegend()
            {
                Text =LEGEND_TEMPLATE.Replace("{text}", Localization.AppResources.Additional).Replace("{count}", values.ToString()),
                Color = Colors.DimGray
            });
        }

        return res;
    }

    /// <summary>
    /// Fill and Drain rows get their own text colours, and every other type uses DimGray.
    /// </summary>
    public Microsoft.Maui.Graphics.Color GetTextColor(Models.Entitys.EventType type)
    {
        return type switch
        {
            Models.Entitys.EventType.Fill => Core.Additional.ColorConstants.Instance["EventHistoryFillColor"],
            Models.Entitys.EventType.Drain => Core.Additional.ColorConstants.Instance["EventHistoryDrainColor"],
            _ => Colors.DimGray
        };
    }

    /// <summary>
    /// Maps an event type to its chart label and colour. The types in each pair share one label and
    /// the colour of one member. When the repository returns no colour, WhiteSmoke is used.
    /// </summary>
    private (string, Color) GetChartSliceLocalization(Models.Entitys.EventType eventType)
    {
        return eventType switch
        {
            // "No GPS": no_gps
            Models.Entitys.EventType.NoGPSIgnitionOn or Models.Entitys.EventType.NoGPSIgnitionOff
                            => (
                _localization["no_gps"],
                Models.CarsEventHistoryRepository.GetColorByEventType(Models.Entitys.EventType.NoGPSIgnitionOff)
                    ?? Core.Additional.ColorConstants.Instance["WhiteSmoke"]),
            // "Speed Change": sharp_speed_change
            Models.Entitys.EventType.SpeedUP or Models.Entitys.EventType.SpeedDOWN
                            => (
                _localization["sharp_speed_change"],
                Models.CarsEventHistoryRepository.GetColorByEventType(Models.Entitys.EventType.SpeedDOWN)
                    ?? Core.Additional.ColorConstants.Instance["WhiteSmoke"]),
            // "Overspeed": Overspeed
            Models.Entitys.EventType.Overspeed or Models.Entitys.EventType.GeozoneOverspeed
                            => (
                _localization["Overspeed"],
                Models.CarsEventHistoryRepository.GetColorByEventType(Models.Entitys.EventType.GeozoneOverspeed)
                    ?? Core.Additional.ColorConstants.Instance["WhiteSmoke"]),
            Models.Entitys.EventType.Alarm or Models.Entitys.EventType.Control
            or Models.Entitys.EventType.Fill or Models.Entitys.EventType.Drain or Models.Entitys.EventType.VisitedZone
                            => (
                _localization[Models.CarsEventHistoryRepository.GetNameByType(eventType)],
                Models.CarsEventHistoryRepository.GetColorByEventType(eventType)
                    ?? Core.Additional.ColorConstants.Instance["WhiteSmoke"]),
            // "Sharp Turn": sharp_turn
            Models.Entitys.EventType.SharpLeft or Models.Entitys.EventType.SharpRight
                            => (
                _localization["sharp_turn"],
                Models.CarsEventHistoryRepository.GetColorByEventType(Models.Entitys.EventType.SharpRight)
                    ?? Core.Additional.ColorConstants.Instance["WhiteSmoke"]),
            _ => (
                _localization[Models.CarsEventHistoryRepository.GetNameByType(eventType)],
                Models.CarsEventHistoryRepository.GetColorByEventType(eventType)
                    ?? Core.Additional.ColorConstants.Instance["WhiteSmoke"])
        };
    }

    private bool IsEventAllowed(Models.Entitys.EventType type)
    {
        return _allowedEventTypes.Contains(type);
    }
    
    /// <summary>
    /// Events without a range are dropped. An event stays only if its type has a true flag and is
    /// on the whitelist, so flags returned by the popup cannot bring in disallowed types.
    /// </summary>
    private IEnumerable<Models.Entitys.CarEvent> FiltrateEvents(List<Models.Entitys.CarEvent> events)
    {
        // This query is deferred and runs again for each event that passes the range check.
        var trueEventTypes =
             _filtrEventType
             .Where(val => val.Value)
             .Select(val => val.Key);


        return events
            .Where(val => !val.Range.IsNull)
            .Where(val =>
                trueEventTypes.Contains(val.EventType) && IsEventAllowed(val.EventType));
    }

    /// <summary>
    /// Appends the 24 allowed types, so duplicates follow if this runs again.
    /// </summary>
    private void SetAllowedEventTypes()
    {
        _allowedEventTypes.Add(Models.Entitys.EventType.Alarm);
        _allowedEventTypes.Add(Models.Entitys.EventType.Evacuation);
        _allowedEventTypes.Add(Models.Entitys.EventType.Moving);
        _allowedEventTypes.Add(Models.Entitys.EventType.Parking);
        _allowedEventTypes.Add(Models.Entitys.EventType.Idle);
        _allowedEventTypes.Add(Models.Entitys.EventType.NoGPSIgnitionOn);
        _allowedEventTypes.Add(Models.Entitys.EventType.NoGPSIgnitionOff);
        _allowedEventTypes.Add(Models.Entitys.EventType.Control);
        _allowedEventTypes.Add(Models.Entitys.EventType.SpeedUP);
        _allowedEventTypes.Add(Models.Entitys.EventType.SpeedDOWN);
        _allowedEventTypes.Add(Models.Entitys.EventType.Fill);
        _allowedEventTypes.Add(Models.Entitys.EventType.Drain);
        _allowedEventTypes.Add(Models.Entitys.EventType.Overspeed);
        _allowedEventTypes.Add(Models.Entitys.EventType.VisitedZone);
        _allowedEventTypes.Add(Models.Entitys.EventType.GeozoneOverspeed);
        _allowedEventTypes.Add(Models.Entitys.EventType.HeadlightOff);
        _allowedEventTypes.Add(Models.Entitys.EventType.SeatBeltOff);
        _allowedEventTypes.Add(Models.Entitys.EventType.HeadlightOn);
        _allowedEventTypes.Add(Models.Entitys.EventType.SharpLeft);
        _allowedEventTypes.Add(Models.Entitys.EventType.SharpRight);
        _allowedEventTypes.Add(Models.Entitys.EventType.NoData);
        _allowedEventTypes.Add(Models.Entitys.EventType.FuelingByFuelCard);
        _allowedEventTypes.Add(Models.Entitys.EventType.OdometerAdjustment);
        _allowedEventTypes.Add(Models.Entitys.EventType.NotAuthMovement);
    }

    /// <summary>
    /// Fill and Drain use fixed colours. Any other type reads its background hex from the loaded
    /// descriptions, and the indexer throws KeyNotFoundException for a type that has no
    /// description.
    /// </summary>
    private Microsoft.Maui.Graphics.Color GetRowColor(Models.Entitys.EventType eventType)
    {
        return eventType switch
        {
            Models.Entitys.EventType.Fill => Core.Additional.ColorConstants.Instance["EventHistoryMotionColor"],
            Models.Entitys.EventType.Drain => Core.Additional.ColorConstants.Instance["EventHistoryStopColor"],
            _ => Microsoft.Maui.Graphics.Color.FromHex(_eventTypeDescryption[eventType].BackgroundColor)
        };
    }

    /// <summary>
    /// Builds the value text for the types that carry a measurement. The value is rounded with
    /// Math.Round to a whole number, so a Race of 12.6 gives "13" in the mileage template.
    /// </summary>
    private string GetEventValueDescryption(Models.Entitys.CarEvent @event)
    {
        switch (@event.EventType)
        {
            case Models.Entitys.EventType.Moving:
                return @event.Race == null ? string.Empty :
                    Localization.AppResources.mileage_template.Replace("{mileage}", $"{Math.Round(@event.Race.Value, 0)}");

            case Models.Entitys.EventType.Fill:
                return @event.Fill == null ? string.Empty :
                    Localization.AppResources.fuel_template.Replace("{volume}", $"{Math.Round(@event.Fill.Value, 0)}");

            case Models.Entitys.EventType.Drain:
                return @event.Drain == null ? string.Empty :
                    Localization.AppResources.fuel_template.Replace("{volume}", $"{Math.Round(@event.Drain.Value, 0)}");

            case Models.Entitys.EventType.Overspeed:
            case Models.Entitys.EventType.GeozoneOverspeed:
                return @event.MaxSpeed == null ? string.Empty :
                    Localization.AppResources.overspeed_template.Replace("{max_speed}", $"{Math.Round(@event.MaxSpeed.Value, 0)}");

            case Models.Entitys.EventType.OdometerAdjustment:
                // A missing odometer adjustment shows "-", while other missing values and unlisted
                // types give an empty string.
                return @event.OdometerAdjustment == null ? "-" :
                    Localization.AppResources.mileage_template.Replace("{mileage}", $"{Math.Round(@event.OdometerAdjustment.Value, 0)}");
            default:
                break;
        }
        return string.Empty;
    }

    protected override void StateChanged(MAUIVM.Core.BaseObjects.Enums.StateOfView state)
    {
    }
}
