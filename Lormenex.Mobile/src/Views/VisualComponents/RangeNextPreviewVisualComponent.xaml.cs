/*
 * A date-range stepper control that shows the current range in a label and moves it back or
 * forward by its own length when the arrow buttons are tapped. Each move is clamped so it does not
 * leave RangeOfCalculate unless that range reports IsNull. Changes to CurrentRange, whether from a
 * step or a binding, refresh the label and are passed to CurrentRangeChangedCommand. Tapping the
 * label passes the current range to CurrentRangeSelectedCommand.
 */
namespace Lormenex.Mobile.Views.VisualComponents;

using Lormenex.Mobile.Core.Additional;

using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using System.Windows.Input;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RangeNextPreviewVisualComponent
{
    /// <summary>
    /// The range being displayed. Its change callback updates the label and notifies the bound
    /// command.
    /// </summary>
    public static readonly BindableProperty CurrentRangeProperty = BindableProperty.Create(
        nameof(CurrentRange),
        typeof(DateTimeRange),
        typeof(RangeNextPreviewVisualComponent),
        DateTimeRange.Infinity,
        BindingMode.TwoWay,
        propertyChanged: CurrentRangeChenged);


    /// <summary>
    /// The outer bounds that stepping may not cross. The stepping handlers skip all bounds checks
    /// when it reports IsNull.
    /// </summary>
    public static readonly BindableProperty RangeOfCalculateProperty = BindableProperty.Create(
        nameof(RangeOfCalculate),
        typeof(DateTimeRange),
        typeof(RangeNextPreviewVisualComponent),
        DateTimeRange.Infinity,
        BindingMode.TwoWay, propertyChanged: RangeOfCalculateChenged);


    /// <summary>
    /// Each command below receives a range as its parameter, and only when it is set and CanExecute
    /// returns true.
    /// </summary>
    public static readonly BindableProperty CurrentRangeChangedCommandProperty = BindableProperty.Create(
        nameof(CurrentRangeChangedCommand),
        typeof(ICommand),
        typeof(RangeNextPreviewVisualComponent),
        default(ICommand),
        BindingMode.TwoWay);


    public static readonly BindableProperty RangeOfCalculateChangedCommandProperty = BindableProperty.Create(
        nameof(RangeOfCalculateChangedCommand),
        typeof(ICommand),
        typeof(RangeNextPreviewVisualComponent),
        default(ICommand),
        BindingMode.TwoWay);


    public static readonly BindableProperty CurrentRangeSelectedCommandProperty = BindableProperty.Create(
        nameof(CurrentRangeSelectedCommand),
        typeof(ICommand),
        typeof(RangeNextPreviewVisualComponent),
        default(ICommand),
        BindingMode.TwoWay);

    /// <summary>
    /// Applied directly to periodLabel by the change callback.
    /// </summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor),
        typeof(Color),
        typeof(RangeNextPreviewVisualComponent),
        Colors.WhiteSmoke,
        BindingMode.TwoWay, propertyChanged: TextColorChenged);

    public RangeNextPreviewVisualComponent()
    {
        InitializeComponent();
    }


    public DateTimeRange CurrentRange
    {
        get => (DateTimeRange)GetValue(CurrentRangeProperty);
        set => SetValue(CurrentRangeProperty, value);
    }


    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }


    public DateTimeRange RangeOfCalculate
    {
        get => (DateTimeRange)GetValue(RangeOfCalculateProperty);
        set => SetValue(RangeOfCalculateProperty, value);
    }


    public ICommand CurrentRangeChangedCommand
    {
        get => (ICommand)GetValue(CurrentRangeChangedCommandProperty);
        set => SetValue(CurrentRangeChangedCommandProperty, value);
    }


    public ICommand RangeOfCalculateChangedCommand
    {
        get => (ICommand)GetValue(RangeOfCalculateChangedCommandProperty);
        set => SetValue(RangeOfCalculateChangedCommandProperty, value);
    }

    public ICommand CurrentRangeSelectedCommand
    {
        get => (ICommand)GetValue(CurrentRangeSelectedCommandProperty);
        set => SetValue(CurrentRangeSelectedCommandProperty, value);
    }


    /// <summary>
    /// Hands the unchanged current range to the selection command.
    /// </summary>
    void TapGestureRecognizerTapped(object sender, EventArgs e)
    {
        RaiseCommand(CurrentRangeSelectedCommand, CurrentRange);
    }


    /// <summary>
    /// Moves the range back by its own length and snaps it to whole days, so the new end is
    /// 23:59:59 on its last day.
    /// </summary>
    void ButtonLeftClicked(object sender, TappedEventArgs e)
    {
        // The step size is the count that ByDays() returns. If it yields 7 for Jan 10–16, stepping
        // back gives Jan 3 00:00 to Jan 9 23:59:59.
        var lenght = CurrentRange.ByDays().Count;
        var currrentRange = new DateTimeRange(
            CurrentRange.DateFrom.Date.AddDays(-lenght),
            CurrentRange.DateTo.Date.AddDays(-lenght).AddDays(1).AddSeconds(-1)
            );

        if (RangeOfCalculate.IsNull is false)
        {
            // If the step would start before the lower bound, the window is moved to start on that
            // bound's day and keep the same length. For example, with a bound of Jan 5 the result
            // is Jan 5 00:00 to Jan 11 23:59:59.
            if (currrentRange.DateFrom < RangeOfCalculate.DateFrom)
            {
                currrentRange = new DateTimeRange(
                    RangeOfCalculate.DateFrom.Date,
                    RangeOfCalculate.DateFrom.Date.AddDays(lenght).AddSeconds(-1)
                    );
            }

            // This check compares against the bound's exact DateFrom. If that bound has a time
            // after midnight, the clamped start at 00:00 falls before it and the range is left
            // unchanged.
            if (currrentRange.DateFrom >= RangeOfCalculate.DateFrom)
            {
                CurrentRange = currrentRange;
            }

        }
        else
        {
            CurrentRange = currrentRange;
        }
    }


    /// <summary>
    /// Forward counterpart of ButtonLeftClicked. It steps by the same ByDays() count and clamps
    /// against the upper bound.
    /// </summary>
    void ButtonRightClicked(object sender, TappedEventArgs e)
    {
        var lenght = CurrentRange.ByDays().Count;
        var currrentRange = new DateTimeRange(
            CurrentRange.DateFrom.Date.AddDays(lenght),
             CurrentRange.DateTo.Date.AddDays(lenght).AddDays(1).AddSeconds(-1)
            );


        if (RangeOfCalculate.IsNull is false)
        {
            if (currrentRange.DateTo > RangeOfCalculate.DateTo)
            {
                // The end of the bound's last day. Subtracting the length and adding one second
                // gives the start, so with a bound of Jan 20 and length 7 the result is Jan 14
                // 00:00 to Jan 20 23:59:59.
                var toDate = RangeOfCalculate.DateTo.Date.AddDays(1).AddSeconds(-1);
                currrentRange = new DateTimeRange(
                                   toDate.AddDays(-lenght).AddSeconds(1),
                                    toDate
                    );
            }

            // The clamped end is 23:59:59. If the bound's DateTo is earlier in that day, this
            // check fails and nothing is assigned.
            if (currrentRange.DateTo <= RangeOfCalculate.DateTo)
            {
                CurrentRange = currrentRange;
            }
        }
        else
        {
            CurrentRange = currrentRange;
        }
    }

    /// <summary>
    /// Keeps the label text in step with the property before listeners are told.
    /// </summary>
    void OnCurrentRangeChanged()
    {
        periodLabel.Text = CurrentRange.ToShortDateString();

        RaiseCommand(CurrentRangeChangedCommand, CurrentRange);
    }

    void OnRangeOfCalculateChanged()
    {
        RaiseCommand(RangeOfCalculateChangedCommand, RangeOfCalculate);
    }

    /// <summary>
    /// Runs after the bindable value has been stored, for both code and binding changes. It then
    /// refreshes the label and notifies the command.
    /// </summary>
    static void CurrentRangeChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is RangeNextPreviewVisualComponent visualComponent)
        {
            visualComponent.CurrentRange = (DateTimeRange)newValue;
            visualComponent.OnCurrentRangeChanged();
        }
    }


    static void RangeOfCalculateChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is RangeNextPreviewVisualComponent visualComponent)
        {
            visualComponent.RangeOfCalculate = (DateTimeRange)newValue;
            visualComponent.OnRangeOfCalculateChanged();
        }
    }

    /// <summary>
    /// Only the period label takes the colour.
    /// </summary>
    static void TextColorChenged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is RangeNextPreviewVisualComponent visualComponent)
        {
            visualComponent.periodLabel.TextColor = (Color)newValue;
        }
    }


    /// <summary>
    /// A null command is skipped by the null-conditional operator. Otherwise Execute runs only when
    /// CanExecute returns true for the same parameter.
    /// </summary>
    void RaiseCommand(ICommand command, object parameter)
    {
        if (command?.CanExecute(parameter) == true)
        {
            command.Execute(parameter);
        }
    }
}
