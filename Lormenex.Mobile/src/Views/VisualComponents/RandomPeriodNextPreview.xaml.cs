/*
 * Shows a date-time range with tap targets that move it backward or forward by its own length,
 * keeping it inside an optional border range. Every assignment of DateTimeRangeField, from a click
 * or from a binding, goes through DateTimeRangeChenged. That callback refreshes the period label
 * and passes the new container to PeriodChangedCommand. Tapping the control instead runs
 * DateSelectCommand with no parameter.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Views.BaseViews;
using System.Windows.Input;

namespace Lormenex.Mobile.Views.VisualComponents;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RandomPeriodNextPreview
{
    /// <summary>
    /// Two-way, so the shifted range written by the left and right handlers flows back to the bound
    /// source; every change runs DateTimeRangeChenged.
    /// </summary>
    public static readonly BindableProperty DateTimeRangeFieldProperty =
        BindableProperty.Create(
            nameof(DateTimeRangeField),
            typeof(DateTimeRangeContainer),
            typeof(RandomPeriodNextPreview),
            default(DateTimeRangeContainer),
            BindingMode.TwoWay, null, DateTimeRangeChenged);

    public DateTimeRangeContainer DateTimeRangeField
    {
        get { return (DateTimeRangeContainer)GetValue(DateTimeRangeFieldProperty); }
        set { SetValue(DateTimeRangeFieldProperty, value); }
    }

    /// <summary>
    /// Optional limit for shifting; while its DateTimeRange IsNull, the left and right handlers
    /// move the range without clamping.
    /// </summary>
    public static readonly BindableProperty RangeBorderProperty =
        BindableProperty.Create(
            "InitialRangeBorder",
            typeof(DateTimeRangeContainer),
            typeof(RandomPeriodNextPreview),
            default(DateTimeRangeContainer),
            BindingMode.TwoWay);

    public DateTimeRangeContainer RangeBorder
    {
        get { return (DateTimeRangeContainer)GetValue(RangeBorderProperty); }
        set { SetValue(RangeBorderProperty, value); }
    }

    public static readonly BindableProperty PeriodChangedCommandProperty =
        BindableProperty.Create(
            nameof(PeriodChangedCommand),
            typeof(ICommand),
            typeof(RandomPeriodNextPreview),
            default(ICommand),
            BindingMode.TwoWay);

    public ICommand PeriodChangedCommand
    {
        get { return (ICommand)GetValue(PeriodChangedCommandProperty); }
        set { SetValue(PeriodChangedCommandProperty, value); }
    }

    public static readonly BindableProperty DateSelectCommandProperty =
        BindableProperty.Create(
            nameof(DateSelectCommand),
            typeof(ICommand),
            typeof(RandomPeriodNextPreview),
            default(ICommand),
            BindingMode.TwoWay);

    public ICommand DateSelectCommand
    {
        get { return (ICommand)GetValue(DateSelectCommandProperty); }
        set { SetValue(DateSelectCommandProperty, value); }
    }

    public RandomPeriodNextPreview()
    {
        InitializeComponent();
        // Starts with an empty container so the click handlers can read RangeBorder.DateTimeRange
        // before any border is bound.
        RangeBorder = new DateTimeRangeContainer();
    }

    private void ButtonLeftClicked(object sender, TappedEventArgs e)
    {
        // The step passed to TurnLeftMinutes is the range's own Range, that is, its length.
        var dateTimeRange = DateTimeRangeField.DateTimeRange.TurnLeftMinutes(DateTimeRangeField.DateTimeRange.Range);

        if (!RangeBorder.DateTimeRange.IsNull)
        {
            // Clamping keeps the length: with a 60-minute range and a border starting at 08:00, a
            // shifted start of 07:30 becomes 08:00 to 09:00.
            if (dateTimeRange.DateFrom < RangeBorder.DateTimeRange.DateFrom)
            {
                dateTimeRange = new DateTimeRange(RangeBorder.DateTimeRange.DateFrom, RangeBorder.DateTimeRange.DateFrom.AddSeconds(DateTimeRangeField.DateTimeRange.Range.TotalSeconds));
            }
        }

        // A new container is assigned, which triggers DateTimeRangeChenged, so the label update
        // and PeriodChangedCommand follow from this line.
        DateTimeRangeField = new DateTimeRangeContainer(dateTimeRange);
    }

    private void ButtonRightClicked(object sender, TappedEventArgs e)
    {
        var dateTimeRange = DateTimeRangeField.DateTimeRange.TurnRightMinutes(DateTimeRangeField.DateTimeRange.Range);

        if (!RangeBorder.DateTimeRange.IsNull)
        {
            // Mirror of the left case: the range is pinned to end at the border's DateTo and
            // starts Range seconds earlier, for example 17:00 to 18:00 for a 60-minute range under
            // an 18:00 border.
            if (dateTimeRange.DateTo > RangeBorder.DateTimeRange.DateTo)
            {
                dateTimeRange = new DateTimeRange(RangeBorder.DateTimeRange.DateTo.AddSeconds(-DateTimeRangeField.DateTimeRange.Range.TotalSeconds), RangeBorder.DateTimeRange.DateTo);
            }
        }

        DateTimeRangeField = new DateTimeRangeContainer(dateTimeRange);
    }

    private void CalculatePeriodText()
    {
        periodLabel.Text = DateTimeRangeField.DateTimeRange.ToShortDateTimeString();
    }

    private void TapGestureRecognizerTapped(object sender, EventArgs e)
    {
        // Passes null, so CanExecute and Execute receive no range from this control.
        RaiseCommand(DateSelectCommand, null);
    }

    private static void DateTimeRangeChenged(BindableObject bindable, object oldValue, object newValue)
    {
        var thisControl = bindable as RandomPeriodNextPreview;
        // A null container, or one whose DateTimeRange IsNull, is ignored: the label keeps its old
        // text and PeriodChangedCommand is not raised.
        if (thisControl is not null && newValue is not null && !((DateTimeRangeContainer)newValue).DateTimeRange.IsNull)
        {
            thisControl.DateTimeRangeField = (DateTimeRangeContainer)newValue;
            thisControl.CalculatePeriodText();
            thisControl.RaiseCommand(thisControl.PeriodChangedCommand, (DateTimeRangeContainer)newValue);
        }
    }

    private void RaiseCommand(ICommand command, object parameter)
    {
        // A missing command, or one whose CanExecute returns false for this parameter, is skipped
        // without any error.
        if (command != null && command.CanExecute(parameter))
        {
            command.Execute(parameter);
        }
    }
}
