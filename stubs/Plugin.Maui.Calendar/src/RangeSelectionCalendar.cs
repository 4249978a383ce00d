// Stand-in for Plugin.Maui.Calendar's RangeSelectionCalendar: two taps select a range of days, and the range gives the selected dates.
namespace Plugin.Maui.Calendar.Controls;

public class RangeSelectionCalendar : Calendar
{
    public static readonly BindableProperty SelectedStartDateProperty =
        BindableProperty.Create(nameof(SelectedStartDate), typeof(DateTime?), typeof(RangeSelectionCalendar), null, BindingMode.TwoWay, propertyChanged: OnRangeChanged);

    public static readonly BindableProperty SelectedEndDateProperty =
        BindableProperty.Create(nameof(SelectedEndDate), typeof(DateTime?), typeof(RangeSelectionCalendar), null, BindingMode.TwoWay, propertyChanged: OnRangeChanged);

    public DateTime? SelectedStartDate
    {
        get => (DateTime?)GetValue(SelectedStartDateProperty);
        set => SetValue(SelectedStartDateProperty, value);
    }

    public DateTime? SelectedEndDate
    {
        get => (DateTime?)GetValue(SelectedEndDateProperty);
        set => SetValue(SelectedEndDateProperty, value);
    }

    /// <summary>
    /// The first tap, or a tap after a whole range, starts a new range; the next tap ends it,
    /// whichever of the two days comes first.
    /// </summary>
    protected override void SelectDay(DateTime date)
    {
        if (SelectedStartDate == null || SelectedEndDate != null)
        {
            SelectedEndDate = null;
            SelectedStartDate = date;
        }
        else if (date < SelectedStartDate.Value.Date)
        {
            SelectedEndDate = SelectedStartDate;
            SelectedStartDate = date;
        }
        else
        {
            SelectedEndDate = date;
        }
    }

    /// <summary>
    /// A model that has no selected dates yet gets the days of the range.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(SelectedDates) && SelectedDates == null && SelectedStartDate != null)
            OnRangeChanged(this, null, null);
    }

    /// <summary>
    /// Every day from the start to the end of the range, or the start day alone while the range
    /// has no end, becomes the selected dates, whoever set the range.
    /// </summary>
    private static void OnRangeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var calendar = (RangeSelectionCalendar)bindable;
        if (calendar.SelectedStartDate is not DateTime start)
        {
            calendar.SelectedDates = new List<DateTime>();
            return;
        }

        var end = calendar.SelectedEndDate ?? start;
        var from = (start < end ? start : end).Date;
        var to = (start < end ? end : start).Date;
        var days = new List<DateTime>();
        for (var day = from; day <= to; day = day.AddDays(1))
            days.Add(day);
        calendar.SelectedDates = days;
    }
}
