/*
 * Shows one car's work timeline day by day over a chosen period of at most seven days. The car
 * comes from the "Car" navigation parameter. On page load, and through CurrentRangeChangeCommand,
 * UpdateTimeline splits CurrentRange into days and converts each day to UTC. It then fetches that
 * day's events and aggregated data in parallel tasks, builds one WorkChartViewObject per day, and
 * replaces WorkChartList with the results sorted by start. SelectedRangeChangeCommand opens a
 * calendar popup limited by RangeOfCalculate and the seven-day maximum, and stores the chosen
 * range in CurrentRange.
 */
namespace Lormenex.Mobile.ViewModels
{
    using System.Collections.Concurrent;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows.Input;

    using Lormenex.Mobile.Additional.Extentions;
    using Lormenex.Mobile.Additional.Helpers;
    using Lormenex.Mobile.Additional.Helpers.Extentions;
    using Lormenex.Mobile.Core.Additional;
    using Lormenex.Mobile.MAUIVM.Dialogs;
    using Lormenex.Mobile.Models;
    using Lormenex.Mobile.Models.Entitys;
    using Lormenex.Mobile.Models.ViewObjects;
    using Lormenex.Mobile.Views.PopupViews.Calendar;
    using Lormenex.Mobile.ViewModels.BaseViewModels;
    using Lormenex.Mobile.WorkChart;

    using CommunityToolkit.Mvvm.Input;

    using Microsoft.Maui.Graphics;

    public class SelectedCarTimelineViewModel : BasePageViewModel
    {
        /// <summary>
        /// Passed to the calendar popup as "MaxDaysInResultRange", so a picked range holds at most
        /// this many days.
        /// </summary>
        private const int MAX_DAY_IN_PERIOD_COUNT = 7;
        /// <summary>
        /// Read by every fetch in GetWorkChartData, so OnSetNavigationParams must have set it
        /// before data is downloaded.
        /// </summary>
        private Car _car;
        private CarsEventHistoryRepository _carsEventHistoryRepository;
        private CarAggregatedDataRepository _carAggregatedDataRepository;

        public DateTimeRange CurrentRange
        {
            get => Get<DateTimeRange>();
            set
            {
                Set(value);
            }
        }

        /// <summary>
        /// Navigation bounds for the calendar popup, sent as "NavigationBorder".
        /// </summary>
        public DateTimeRange RangeOfCalculate
        {
            get => Get<DateTimeRange>();
            set
            {
                Set(value);
            }
        }

        public ObservableCollection<WorkChartViewObject> WorkChartList
        {
            get => Get<ObservableCollection<WorkChartViewObject>>();
            set
            {
                Set(value);
            }
        }

        #region Commands
        /// <summary>
        /// Both properties are expression-bodied, so each read calls MakeAsyncCommand again.
        /// </summary>
        public ICommand CurrentRangeChangeCommand => MakeAsyncCommand<DateTimeRange>(CurrentRangeChangedCommandMethod<DateTimeRange>);
        public ICommand SelectedRangeChangeCommand => MakeAsyncCommand<DateTimeRange>(SelectedRangeChangedCommandMethod<DateTimeRange>);
        #endregion

        public SelectedCarTimelineViewModel()
        {
            // For today D, this runs from D minus one year at 00:00:00 to D at 23:59:59.
            RangeOfCalculate = new DateTimeRange(DateTime.Now.Date.AddYears(-1), DateTime.Now.Date.AddDays(1).AddSeconds(-1));
            // D-6 at 00:00:00 through D at 23:59:59 gives seven calendar days, matching
            // MAX_DAY_IN_PERIOD_COUNT.
            CurrentRange = new DateTimeRange(DateTime.Now.Date.AddDays(-6), DateTime.Now.Date.AddDays(1).AddSeconds(-1));
            WorkChartList = new ObservableCollection<WorkChartViewObject>();

            _carsEventHistoryRepository = new CarsEventHistoryRepository();
            _carAggregatedDataRepository = new CarAggregatedDataRepository();
        }

        public async override Task OnPageAppearing()
        {
            await base.OnPageAppearing();
        }
        public override void OnSetNavigationParams()
        {
            _car = GetParameter<Car>("Car");

            base.OnSetNavigationParams();
        }

        protected async override Task LoadDataAsync()
        {
            await base.LoadDataAsync();

            // Passes the token-taking overload of UpdateTimeline, which reads CurrentRange when it
            // runs.
            await DownloadData(UpdateTimeline);
        }

        private async Task CurrentRangeChangedCommandMethod<T>(DateTimeRange range)
        {
            // The range argument is not read; the reload always uses the current value of
            // CurrentRange.
            await DownloadData(UpdateTimeline);
        }
        private async Task SelectedRangeChangedCommandMethod<T>(DateTimeRange range)
        {
            // These keys are what the popup reads: the current period, the navigation limits and
            // the day cap.
            var dataToCalcualateData = new Dictionary<string, object>() { { "CurrentPeriod", CurrentRange }, { "NavigationBorder", RangeOfCalculate }, { "MaxDaysInResultRange", MAX_DAY_IN_PERIOD_COUNT} };
            var r = await DialogTraits.OpenPopup<SelectionRangeCalendarView, DialogResult<DateTimeRange?>>(this, dataToCalcualateData);
            // r.Value is a nullable range, and IsValid gates reading it; this only stores the
            // range and does not reload the timeline itself.
            if (r.IsValid)
                CurrentRange = r.Value.Value;
        }

        private async Task UpdateTimeline(CancellationToken token)
        {
            await UpdateTimeline(CurrentRange, token);
        }

        private async Task UpdateTimeline(DateTimeRange dateTimeRange, CancellationToken token)
        {
            // One range per day of the period; the default seven-day CurrentRange yields seven
            // entries.
            var ranges = dateTimeRange.ByDays().Select(val => val.ToRange()).ToList();
            // The list is emptied on the main thread before fetching, so the view shows nothing
            // while days load.
            InvokeInMainThread(() => { WorkChartList.Clear(); });
            // A ConcurrentBag lets the day tasks add results at the same time, but it keeps no
            // order; the results are sorted later by From.
            var dayResults = new ConcurrentBag<KeyValuePair<DateTimeRange, Tuple<List<TimelineElement<object>>, CarAggregatedDataRecord, MotionTineData>>>();
            var tmpTasks = new List<Task>();
            foreach (var range in ranges)
            { 
                
                // Only task creation and the list add run under the lock; the async fetch body
                // runs outside it.
                lock (_locker)
                {
                    Task task = Task.Run(async () =>
                                         {
                                             // A day whose fetch throws is silently left out, so
                                             // the chart can have fewer days than the period.
                                             try
                                             {
                                                 // Day bounds are in user time and are shifted to UTC
                                                 // with ConfigurationManager.Offset before querying.
                                                 var timeRange = new DateTimeRange(range.DateFrom, range.DateTo).ToUTCRange(ConfigurationManager.Offset);
                                                 var element = await GetWorkChartData(_car, timeRange, token);
                                                 dayResults.Add(element);
                                             }
                                             catch (Exception)
                                             {
                                             }
                                         });

                    tmpTasks.Add(task);
                }
            }
            await Task.WhenAll(tmpTasks);

            // If every day failed, WorkChartList stays as the empty collection cleared above.
            if (dayResults.Count > 0)
            {
                List<WorkChartViewObject>? workChartViewObjects = new List<WorkChartViewObject>();
                foreach (var tVal in dayResults)
                {
                    workChartViewObjects.Add(GetWorkChartViewObject(_car, tVal));
                }
                InvokeInMainThread(() =>
                                   {
                                       // The whole collection is replaced with a new one rather
                                       // than filled item by item, so the view gets one change
                                       // notification for all days.
                                       WorkChartList = workChartViewObjects.OrderBy(val => val.From).ToObservableCollection();
                                   });
            }
        }

        /// <summary>
        /// The key is the UTC day range; the tuple holds the timeline segments, the aggregated
        /// record and the per-type duration totals.
        /// </summary>
        private async Task<KeyValuePair<DateTimeRange, Tuple<List<TimelineElement<object>>, CarAggregatedDataRecord, MotionTineData>>> GetWorkChartData(Car car,
         DateTimeRange utcRange, CancellationToken cancellationToken)
        {
            List<EventType> eventTypes = new List<EventType>() { EventType.Moving, EventType.Idle, EventType.Parking };
            List<CarEvent> carEvents = await _carsEventHistoryRepository.GetCarEvents(car.Id, utcRange.DateFrom, utcRange.DateTo, eventTypes, cancellationToken);
            CarAggregatedDataRecord carAggregatedDataRecord = await _carAggregatedDataRepository.GetCarAggregatedData(car.Id, utcRange.DateFrom, utcRange.DateTo, cancellationToken);
            // Events with a null range are dropped and the rest are ordered by start, so the
            // segments run left to right in time.
            List<TimelineElement<object>> timelines = MakeTimelines(car, carEvents.Where(val => val.Range.IsNull == false).OrderBy(val => val.Range.DateFrom));

            TimeSpan motion = TimeSpan.Zero;
            TimeSpan idle = TimeSpan.Zero;
            TimeSpan stop = TimeSpan.Zero;

            // Durations are summed per type. For example, Moving events of 30 and 45 minutes give
            // a Motion total of 1 h 15 min.
            foreach (CarEvent ev in carEvents.Where(val => val.Range.IsNull == false))
            {
                if (ev.EventType == EventType.Moving)
                {
                    motion += ev.Range.Duration;
                }
                if (ev.EventType == EventType.Idle)
                {
                    idle += ev.Range.Duration;
                }
                if (ev.EventType == EventType.Parking)
                {
                    stop += ev.Range.Duration;
                }
            }

            MotionTineData mData = new MotionTineData() { Motion = motion, Idle = idle, Parking = stop };
            var tmpResult = new KeyValuePair<DateTimeRange, Tuple<List<TimelineElement<object>>, CarAggregatedDataRecord, MotionTineData>>(utcRange, new Tuple<List<TimelineElement<object>>, CarAggregatedDataRecord, MotionTineData>(timelines, carAggregatedDataRecord, mData));
            return tmpResult;
        }

        private WorkChartViewObject GetWorkChartViewObject(Car car, KeyValuePair<DateTimeRange, Tuple<List<TimelineElement<object>>, CarAggregatedDataRecord, MotionTineData>> recordVal)
        {
            WorkChartViewObject result = new WorkChartViewObject(car);
            // The UTC key is converted back to user time for display, reversing the conversion
            // done in UpdateTimeline.
            result.Range = recordVal.Key.ToUserTimeZoneRange(ConfigurationManager.Offset);
            result.TimeLine = recordVal.Value.Item1.ToObservableCollection();

            result.MovingTime = recordVal.Value.Item3.Motion;
            // StopTime takes the Idle total, while ParkingTime takes the Parking total.
            result.StopTime = recordVal.Value.Item3.Idle;
            result.ParkingTime = recordVal.Value.Item3.Parking;
            // Race and the speed and fuel fields come from the aggregated record, not from the
            // events.
            result.Race = recordVal.Value.Item2.Mileage;
            result.MaxSpeed = recordVal.Value.Item2.MaxSpeed;
            result.AverageSpeed = recordVal.Value.Item2.AverageSpeed;
            result.FuelConsumption = recordVal.Value.Item2.FuelConsumption;
            return result;
        }

        /// <summary>
        /// Holds the summed Moving, Idle and Parking durations for one day.
        /// </summary>
        struct MotionTineData
        {
            public TimeSpan Motion
            {
                get;
                set;
            }
            public TimeSpan Idle
            {
                get;
                set;
            }
            public TimeSpan Parking
            {
                get;
                set;
            }
        }

        private List<TimelineElement<object>> MakeTimelines(Car car, IEnumerable<CarEvent> motionEvents)
        {
            List<TimelineElement<object>> retVal = new List<TimelineElement<object>>();
            foreach (var ev in motionEvents)
            {
                var dFrom = ev.Range.DateFrom.ToUserTimeZone(ConfigurationManager.Offset);
                // Both ends of each segment are shifted to user time, and the colour is chosen
                // from the event type.
                var el = new TimelineElement<object>(car, new DateTimeRange(dFrom, ev.Range.DateTo.ToUserTimeZone(ConfigurationManager.Offset)), GetColor(ev.EventType));
                retVal.Add(el);
            }
            return retVal;
        }
        /// <summary>
        /// Maps each event type to a named colour; the two NoGPS types share one colour, and any
        /// other type falls through to Transparent.
        /// </summary>
        private Color GetColor(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Moving:
                    return ColorConstants.Instance["MotionColor"];
                case EventType.Idle:
                    return ColorConstants.Instance["IdleColor"];
                case EventType.Parking:
                    return ColorConstants.Instance["ParkingColor"];
                case EventType.NoGPSIgnitionOff:
                    return ColorConstants.Instance["NoGPSColor"];
                case EventType.NoGPSIgnitionOn:
                    return ColorConstants.Instance["NoGPSColor"];
            }
            return ColorConstants.Instance["Transparent"];
        }

        /// <summary>
        /// State changes are deliberately ignored on this page.
        /// </summary>
        protected override void StateChanged(Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums.StateOfView state)
        {
        }
    }
}
