/*
 * A MAUI content view that shows a single day and lets the user step it back or forward one day at
 * a time, within an optional date range. Any change to CurrentDay, whether from a binding or an
 * arrow tap, goes through CurrentDayChenged. That handler refreshes periodLabel and passes the new
 * day to CurrentDayChangedCommand. A change to RangeOfCalculate likewise passes the new range to
 * RangeOfCalculateChangedCommand. TapGestureRecognizerTapped hands the current day to
 * DaySelectedCommand, and every command runs through RaiseCommand.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Additional;
using System.Windows.Input;

namespace Lormenex.Mobile.Views.VisualComponents;
public partial class DayNextPreviewVisualComponent : ContentView
{
    /// <summary>
    /// DateTime.Now is read once, when this static field is initialised, so every instance starts
    /// from that moment. The change callback does not run for the default, so periodLabel keeps its
    /// XAML text until the first change.
    /// </summary>
    public static readonly BindableProperty CurrentDayProperty =
        BindableProperty.Create(nameof(CurrentDay),
            typeof(DateTime),
            typeof(DayNextPreviewVisualComponent),
            defaultValue: DateTime.Now,
            propertyChanged: CurrentDayChenged, defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty RangeOfCalculateProperty =
     BindableProperty.Create(nameof(RangeOfCalculate),
         typeof(DateTimeRange),
         typeof(DayNextPreviewVisualComponent),
         defaultValue: DateTimeRange.Infinity,
         propertyChanged: RangeOfCalculateChenged, defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty CurrentDayChangedCommandProperty =
        BindableProperty.Create(nameof(CurrentDayChangedCommand),
            typeof(ICommand),
            typeof(DayNextPreviewVisualComponent), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty RangeOfCalculateChangedCommandProperty =
        BindableProperty.Create(nameof(RangeOfCalculateChangedCommand),
            typeof(ICommand),
            typeof(DayNextPreviewVisualComponent), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty DaySelectedCommandProperty =
        BindableProperty.Create(nameof(DaySelectedCommand),
            typeof(ICommand),
            typeof(DayNextPreviewVisualComponent), defaultBindingMode: BindingMode.TwoWay);

    public DayNextPreviewVisualComponent()
    {
        InitializeComponent();
    }    
    public DateTime CurrentDay
    {
        get => (DateTime)GetValue(CurrentDayProperty);
        set => SetValue(CurrentDayProperty, value);
    }
    public DateTimeRange RangeOfCalculate
    {
        get => (DateTimeRange)GetValue(RangeOfCalculateProperty);
        set => SetValue(RangeOfCalculateProperty, value);
    }
    public ICommand CurrentDayChangedCommand
    {
        get => (ICommand)GetValue(CurrentDayChangedCommandProperty);
        set => SetValue(CurrentDayChangedCommandProperty, value);
    }
    public ICommand RangeOfCalculateChangedCommand
    {
        get => (ICommand)GetValue(RangeOfCalculateChangedCommandProperty);
        set => SetValue(RangeOfCalculateChangedCommandProperty, value);
    }
    public ICommand DaySelectedCommand
    {
        get => (ICommand)GetValue(DaySelectedCommandProperty);
        set => SetValue(DaySelectedCommandProperty, value);
    }
    private void TapGestureRecognizerTapped(object sender, TappedEventArgs e)
    {
        RaiseCommand(DaySelectedCommand, CurrentDay);
    }
    private void ButtonLeftClicked(object sender, TappedEventArgs e)
    {
        // Only the date parts are compared, so the lower bound is inclusive. With DateFrom on day
        // 5, stepping from day 6 at 14:00 lands on day 5 and is kept; the next tap gives day 4 and
        // is ignored. A null range puts no limit on the step.
        var d = CurrentDay.AddDays(-1);
        if (!RangeOfCalculate.IsNull && d.Date >= RangeOfCalculate.DateFrom.Date)
        {
            CurrentDay = d;
        }
        else if (RangeOfCalculate.IsNull)
        {
            CurrentDay = d;
        }
    }
    private void ButtonRightClicked(object sender, TappedEventArgs e)
    {
        // This mirrors the left arrow: DateTo is an inclusive upper bound by date, and a null
        // range allows any step.
        var d = CurrentDay.AddDays(1);
        if (!RangeOfCalculate.IsNull && d.Date <= RangeOfCalculate.DateTo.Date)
        {
            CurrentDay = d;
        }
        else if (RangeOfCalculate.IsNull)
        {
            CurrentDay = d;
        }
    }
    private void OnDayChanged()
    {
        RaiseCommand(CurrentDayChangedCommand, CurrentDay);
    }
    private void OnRangeChanged()
    {
        RaiseCommand(RangeOfCalculateChangedCommand, RangeOfCalculate);
    }
    private static void CurrentDayChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as DayNextPreviewVisualComponent;
        if (control != null)
        {
            // The value written back equals the stored one, so it raises no second change and this
            // handler is not re-entered.
            control.CurrentDay = (DateTime)newValue;
            // The label shows only the date part, even though CurrentDay may carry a time of day.
            control.periodLabel.Text = control.CurrentDay.ToDateOnlyString();
            control.OnDayChanged();
        }
    }
    private static void RangeOfCalculateChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as DayNextPreviewVisualComponent;
        if (control != null)
        {
            control.RangeOfCalculate = (DateTimeRange)newValue;
            control.OnRangeChanged();
        }
    }
    private void RaiseCommand(ICommand command, object parameter)
    {
        // The same parameter is passed to CanExecute and Execute, and a null or disabled command
        // is skipped silently.
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
}
