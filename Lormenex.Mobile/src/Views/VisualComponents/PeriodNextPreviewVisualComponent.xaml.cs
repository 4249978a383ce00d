/*
 * Lets the user step backward and forward through date periods (a single day, runs of days, weeks
 * or calendar months) and publishes the resulting ranges. The private _pointOfCalculate holds the
 * last second of the newest period. Each path (parent set, arrow taps, NavigationType or
 * PointOfCalculate changes) moves that point, rebuilds the range list with CalculateCurrentRanges,
 * and then refreshes periodLabel from the _currentRange that method stores. Assigning
 * CurrentRanges pushes the list to the binding source and raises CurrentRangesChanged. Forward
 * steps are capped at the start point for the current navigation type.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Views.BaseViews;
using System.Windows.Input;

namespace Lormenex.Mobile.Views.VisualComponents
{
    public partial class PeriodNextPreviewVisualComponent : BaseContentView
    {

        /// <summary>
        /// Span from the earliest DateFrom to the latest DateTo of the last computed list. Only
        /// CalculateCurrentRanges writes it and CalculateNavigationPeriodText reads it, so the
        /// label must be computed after the ranges.
        /// </summary>
        private DateTimeRange _currentRange;
        /// <summary>
        /// End of the newest period, kept at a day's 23:59:59, so that AddDays(-1).AddSeconds(1)
        /// gives the same day's 00:00:00.
        /// </summary>
        private DateTime _pointOfCalculate;

        /// <summary>
        /// Raised with the new list each time the CurrentRanges setter runs, including the empty
        /// list set in the constructor.
        /// </summary>
        public event EventHandler<List<DateTimeRange>>? CurrentRangesChanged;

        /// <summary>
        /// Changing this resets navigation to the start point for the new type. The callback
        /// reassigns the CLR property so the setter logic also runs for binding updates.
        /// </summary>
        public static readonly BindableProperty NavigationTypeProperty =
            BindableProperty.Create(nameof(NavigationType), typeof(DateTimeRangeNavigationTypes), typeof(PeriodNextPreviewVisualComponent), DateTimeRangeNavigationTypes.ByDay, defaultBindingMode: BindingMode.TwoWay, propertyChanged: NavigationTypeChenged);

        public static readonly BindableProperty PeriodsCountProperty =
            BindableProperty.Create(nameof(PeriodsCount), typeof(int), typeof(PeriodNextPreviewVisualComponent), 1);

        /// <summary>
        /// OneWayToSource: the component writes computed ranges out to the bound source and does
        /// not take values from it.
        /// </summary>
        public static readonly BindableProperty CurrentRangesProperty =
            BindableProperty.Create(nameof(CurrentRanges), typeof(List<DateTimeRange>), typeof(PeriodNextPreviewVisualComponent), null, defaultBindingMode: BindingMode.OneWayToSource);

        /// <summary>
        /// When true, day-based start points end today rather than yesterday. It is read only when
        /// a start point is computed, so changing it alone recomputes nothing.
        /// </summary>
        public static readonly BindableProperty FromCurrentDayProperty =
            BindableProperty.Create(nameof(FromCurrentDay), typeof(bool), typeof(PeriodNextPreviewVisualComponent), false, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The tap handler executes this with a null parameter.
        /// </summary>
        public static readonly BindableProperty DateSelectCommandProperty =
            BindableProperty.Create(nameof(DateSelectCommand), typeof(ICommand), typeof(PeriodNextPreviewVisualComponent), null, defaultBindingMode: BindingMode.OneWay);

        private void OnNavigationTypeChanged(DateTimeRangeNavigationTypes value)
        {
            ResetNavigationPeriod(value);
        }

        public DateTimeRangeNavigationTypes NavigationType
        {
            get => (DateTimeRangeNavigationTypes)GetValue(NavigationTypeProperty);
            // A binding change fires NavigationTypeChenged, which calls this setter. SetValue with
            // the unchanged value raises no further callback, so the loop stops, but the reset
            // still runs from here. Setting the property from code resets twice: once through the
            // callback's nested set and once here.
            set
            {
                SetValue(NavigationTypeProperty, value);
                OnNavigationTypeChanged(value);
            }
        }

        public static readonly BindableProperty PointOfCalculateProperty =
            BindableProperty.Create(nameof(PointOfCalculate), typeof(DateTime), typeof(PeriodNextPreviewVisualComponent), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: PointOfCalculateChenged);

        public DateTime PointOfCalculate
        {
            get => (DateTime)GetValue(PointOfCalculateProperty);
            // SetDay snaps the point to the end of the given day. Unlike a right-arrow step, no
            // cap is applied, so a future day is accepted.
            set
            {
                SetValue(PointOfCalculateProperty, value);
                SetDay(value);
            }
        }

        public int PeriodsCount
        {
            get => (int)GetValue(PeriodsCountProperty);
            set
            {
                SetValue(PeriodsCountProperty, value);
            }
        }

        public bool FromCurrentDay
        {
            get => (bool)GetValue(FromCurrentDayProperty);
            set
            {
                SetValue(FromCurrentDayProperty, value);
                
            }
        }

        public List<DateTimeRange> CurrentRanges
        {
            get => (List<DateTimeRange>)GetValue(CurrentRangesProperty);
            // Every assignment raises CurrentRangesChanged, even one with an equal list, because
            // the event is raised here and not from a property-changed callback.
            set
            {
                SetValue(CurrentRangesProperty, value);
                RaiseCalculateCurrentRanges(value);
            }
        }

        public ICommand DateSelectCommand
        {
            get => (ICommand)GetValue(DateSelectCommandProperty);
            set
            {
                SetValue(DateSelectCommandProperty, value);
            }
        }

        public PeriodNextPreviewVisualComponent()
        {
            InitializeComponent();
            TimeSpan offset = ConfigurationManager.Offset;
            // Last second of today in user time: midnight plus one day minus one second. Init
            // replaces it once the parent is set.
            DateTime date = DateTime.UtcNow.ToUserTimeZone(offset).Date.AddDays(1).AddSeconds(-1);
            _pointOfCalculate = date;
            // Goes through the setter, so CurrentRangesChanged fires with an empty list before any
            // range is calculated.
            CurrentRanges = new List<DateTimeRange>();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Runs on every parent change, so re-parenting resets navigation to the start point.
            Init();
        }

        private void Init()
        {
            _pointOfCalculate = SetStartNavigationPoint(NavigationType);
            CurrentRanges = CalculateCurrentRanges(NavigationType, _pointOfCalculate);
            periodLabel.Text = CalculateNavigationPeriodText(NavigationType);
        }

        private void ButtonLeftClicked(object sender, TappedEventArgs e)
        {
            // Backward steps have no lower bound.
            DateTime value =  CalculatePreview(NavigationType, _pointOfCalculate);
            _pointOfCalculate = value;
            CurrentRanges = CalculateCurrentRanges(NavigationType, _pointOfCalculate);
            periodLabel.Text = CalculateNavigationPeriodText(NavigationType);
        }
        private void ButtonRightClicked(object sender, TappedEventArgs e)
        {
            // Forward steps are clamped. For example, with ByDay and FromCurrentDay false the
            // start is yesterday 23:59:59; stepping right from there gives today 23:59:59, which
            // is later, so the start point is kept.
            DateTime startValue = SetStartNavigationPoint(NavigationType);
            DateTime value = CalculateNext(NavigationType, _pointOfCalculate);
            if (value > startValue)
            {
                _pointOfCalculate = startValue;
            }
            else
            {
                _pointOfCalculate = value;
            }
           
            CurrentRanges = CalculateCurrentRanges(NavigationType, _pointOfCalculate);
            periodLabel.Text = CalculateNavigationPeriodText(NavigationType);
        }

        private void ResetNavigationPeriod(DateTimeRangeNavigationTypes value)
        {
            _pointOfCalculate = SetStartNavigationPoint(value);
            CurrentRanges = CalculateCurrentRanges(value, _pointOfCalculate);
            periodLabel.Text = CalculateNavigationPeriodText(value);
        }

        private void SetDay(DateTime day)
        {
            // Any time on a day becomes that day's 23:59:59, the same form the start points use.
            _pointOfCalculate = day.Date.AddDays(1).AddSeconds(-1);
            CurrentRanges = CalculateCurrentRanges(NavigationType, _pointOfCalculate);
            periodLabel.Text = CalculateNavigationPeriodText(NavigationType);
        }

        protected void OnCurrentRangesChanged(List<DateTimeRange>? dateTimeRanges)
        {
            CurrentRangesChanged?.Invoke(this, dateTimeRanges);
        }

        /// <summary>
        /// Builds ranges walking backward from startPoint, newest first. ByDay ignores PeriodsCount
        /// and yields one range. For the other types a PeriodsCount of zero or less leaves the list
        /// empty, and the Min call below then throws InvalidOperationException.
        /// </summary>
        private List<DateTimeRange> CalculateCurrentRanges(DateTimeRangeNavigationTypes value, DateTime startPoint)
        {
            List<DateTimeRange> ranges = new List<DateTimeRange>();
            switch (value)
            {
                case DateTimeRangeNavigationTypes.ByDay:
                    ranges.Add(new DateTimeRange(dateFrom: startPoint.AddDays(-1).AddSeconds(1), dateTo: startPoint));
                    break;
                case DateTimeRangeNavigationTypes.ByDays:
                    DateTime point1 = startPoint;
                    for (int i = 0; i < this.PeriodsCount; i++)
                    {
                        ranges.Add(new DateTimeRange(dateFrom: point1.AddDays(-1).AddSeconds(1), dateTo: point1));
                        // The next range ends one day earlier, so the day ranges are contiguous.
                        point1 = point1.AddDays(-1)    ;
                    }
                    break;
                case DateTimeRangeNavigationTypes.ByWeeks:
                    DateTime point2 = startPoint;
                    for (int i = 0; i < this.PeriodsCount; i++)
                    {
                        // For example, an end of Sunday 23:59:59 gives a range starting at
                        // 00:00:00 on the Monday six days earlier.
                        DateTime weekStart = point2.AddDays(-7).AddSeconds(1);
                        ranges.Add(new DateTimeRange(dateFrom: weekStart, dateTo: point2));
                        point2 = point2.AddDays(-7);
                    }
                    break;
                case DateTimeRangeNavigationTypes.ByMonthes:
                    DateTime fromMonth = new DateTime(startPoint.Year, startPoint.Month, 1);
                    DateTime toMonth = startPoint;
                    for (int i = 0; i < PeriodsCount; i++)
                    {
                        // Each range is the whole calendar month that contains toMonth, from the
                        // 1st at 00:00:00 to the month's last second, so it can end after
                        // startPoint.
                        DateTime selectMonth = new DateTime(toMonth.Year, toMonth.Month, 1);
                        fromMonth = new DateTime(toMonth.Year, toMonth.Month, 1);
                        toMonth = selectMonth.AddMonths(1).AddSeconds(-1);
                        var selectDateRange = new DateTimeRange(fromMonth, toMonth);
                        ranges.Add(selectDateRange);
                        // Stepping back a month from a month's last second lands in the previous
                        // month, because AddMonths clamps the day (31st to 30th, 29th or 28th).
                        // The next range is therefore the previous calendar month.
                        toMonth = toMonth.AddMonths(-1);
                    }
                    break;
                default:
                    throw new ArgumentException("Данный тип не поддерживается");
            }
            // Covers the oldest DateFrom through the newest DateTo, whatever order the ranges are
            // in.
            _currentRange = new DateTimeRange(ranges.Min(val => val.DateFrom), ranges.Max(val => val.DateTo));

            return ranges;
        }

        /// <summary>
        /// ByDay shows only the start date; the other types show the whole span through
        /// DateTimeRange's ToShortDateString.
        /// </summary>
        private string CalculateNavigationPeriodText(DateTimeRangeNavigationTypes value)
        {
            if (value == DateTimeRangeNavigationTypes.ByDay)
            {
                return _currentRange.DateFrom.ToDateOnlyString();
            }
            else
            {
                return _currentRange.ToShortDateString();
            }
        }

        /// <summary>
        /// Returns the end of the newest period shown for the type, in user time shifted by
        /// ConfigurationManager.Offset through ToUserTimeZone.
        /// </summary>
        private  DateTime SetStartNavigationPoint(DateTimeRangeNavigationTypes type)
        {
            TimeSpan offset = ConfigurationManager.Offset;
            DateTime date = DateTime.MinValue;

            switch (type)
            {
                case DateTimeRangeNavigationTypes.ByDay:
                case DateTimeRangeNavigationTypes.ByDays:
                    if (FromCurrentDay)
                    {
                        date = DateTime.UtcNow.ToUserTimeZone(offset).Date.AddDays(1).AddSeconds(-1);
                    }
                    else
                    {
                        // Today's midnight minus one second is yesterday's last second, so only
                        // completed days are shown.
                        date = DateTime.UtcNow.ToUserTimeZone(offset).Date.AddSeconds(-1);
                    }
                    break;
                case DateTimeRangeNavigationTypes.ByWeeks:
                    // Last second of the day StartOfWeek returns; it becomes the newest week's
                    // end.
                    DateTime dateWeek = DateTime.UtcNow.ToUserTimeZone(offset).StartOfWeek(DayOfWeek.Sunday).Date.AddDays(1);
                    date = dateWeek.AddSeconds(-1);
                    break;
                case DateTimeRangeNavigationTypes.ByMonthes:
                    DateTime userTimeMonth = DateTime.UtcNow.ToUserTimeZone(offset);
                    DateTime tempMonth = new DateTime(userTimeMonth.Year, userTimeMonth.Month, 1);
                    // The first of this month minus one second is the last second of the previous
                    // month, so the newest month shown is the last completed one.
                    date = tempMonth.Date.AddSeconds(-1);
                    break;
                default:
                    throw new ArgumentException("Данный тип не поддерживается");
            }
            return date;
        }

        /// <summary>
        /// Moves forward one page of PeriodsCount periods, so the new ranges sit right after the
        /// current ones; ByDay always moves one day.
        /// </summary>
        private DateTime CalculateNext(DateTimeRangeNavigationTypes type, DateTime currentPoint)
        {
            switch (type)
            {
                case DateTimeRangeNavigationTypes.ByDay:
                    return currentPoint.AddDays(1);
                case DateTimeRangeNavigationTypes.ByDays:
                    return currentPoint.AddDays(PeriodsCount);
                case DateTimeRangeNavigationTypes.ByWeeks:
                    return currentPoint.AddDays(PeriodsCount * 7);
                case DateTimeRangeNavigationTypes.ByMonthes:
                    return currentPoint.AddMonths(PeriodsCount);
                default:
                    throw new ArgumentException("Данный тип не поддерживается");
            }
        }

        /// <summary>
        /// Mirror of CalculateNext: moves back by the same step for each type.
        /// </summary>
        private DateTime CalculatePreview(DateTimeRangeNavigationTypes type, DateTime currentPoint)
        {
            switch (type)
            {
                case DateTimeRangeNavigationTypes.ByDay:
                    return currentPoint.AddDays(-1 );
                case DateTimeRangeNavigationTypes.ByDays:
                    return currentPoint.AddDays(-PeriodsCount );
                case DateTimeRangeNavigationTypes.ByWeeks:
                    return currentPoint.AddDays(-(PeriodsCount * 7));
                case DateTimeRangeNavigationTypes.ByMonthes:
                    return currentPoint.AddMonths(-PeriodsCount);
                default:
                    throw new ArgumentException("Данный тип не поддерживается");
            }
        }

        /// <summary>
        /// Public, so callers can raise CurrentRangesChanged with any list without changing
        /// CurrentRanges.
        /// </summary>
        public void RaiseCalculateCurrentRanges(List<DateTimeRange>? dateTimeRanges)
        {
            OnCurrentRangesChanged(dateTimeRanges);
        }

        static void NavigationTypeChenged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is PeriodNextPreviewVisualComponent visualComponent)
            {
                visualComponent.NavigationType = (DateTimeRangeNavigationTypes)newValue;
            }
        }

        /// <summary>
        /// Reassigns the CLR property so a bound PointOfCalculate change also runs SetDay. The
        /// nested SetValue carries the same value, which ends the recursion.
        /// </summary>
        static void PointOfCalculateChenged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is PeriodNextPreviewVisualComponent visualComponent)
            {
                visualComponent.PointOfCalculate = (DateTime)newValue;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            RaiseCommand(DateSelectCommand, null);
        }

        /// <summary>
        /// Does nothing when no command is bound or when CanExecute returns false.
        /// </summary>
        private void RaiseCommand(ICommand? command, object? parameter)
        {
            if (command != null)
            {
                bool canExecute = command.CanExecute(parameter);
                if (canExecute)
                {
                    command.Execute(parameter);
                }
            }
        }

    }


}
