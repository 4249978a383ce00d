/*
 * Backs a popup that picks a start day and time and an end day and time, with the length capped in
 * seconds. The current period fills both days and both times, the border fills the allowed dates,
 * and the cap is kept in _maxSecondsCount for OK to check. OK either dismisses with the built
 * range or shows a toast without dismissing; cancel dismisses with no range.
 */
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Extentions;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels.Calendar;

public class SelectionDateTimeRangeCalendarViewModel : BasePopupViewModel
{
    private const int DAY_SECONDS_COUNT = 24 * 60 * 60;

    /// <summary>
    /// The cap comes from MaxSecondsInResultRange. A cap of zero rejects every range longer than
    /// zero seconds.
    /// </summary>
    private int _maxSecondsCount;

    public DateTime ShownDate
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public DateTime StartDateField
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public DateTime EndDateField
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public TimeSpan TimeFrom
    {
        get => Get<TimeSpan>(default);
        set => Set(value);
    }

    public TimeSpan TimeTo
    {
        get => Get<TimeSpan>(default);
        set => Set(value);
    }

    public DateTime MinimumDateField
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public DateTime MaximumDateField
    {
        get => Get<DateTime>(default);
        set => Set(value);
    }

    public SelectionDateTimeRangeCalendarViewModel()
    {
        ShownDate = DateTime.Today;
    }

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();

        DateTimeRange currRange = GetParameter<DateTimeRange>("CurrentPeriod");
        DateTimeRange border = GetParameter<DateTimeRange>("NavigationBorder");

        _maxSecondsCount = GetParameter<int>("MaxSecondsInResultRange");

        InvokeInMainThread
        (() =>
            {
                // The calendar opens on the end of the current period.
                ShownDate = currRange.DateTo;
                StartDateField = currRange.DateFrom;
                EndDateField = currRange.DateTo;
                TimeFrom = currRange.DateFrom.TimeOfDay;
                TimeTo = currRange.DateTo.TimeOfDay;
                MinimumDateField = border.DateFrom;
                MaximumDateField = border.DateTo;
            }
         );
    }

    private Task OkCommandMethod()
    {

        // Each end is its picked day at midnight plus its time in seconds. For example, a 22:00
        // start on one day and a 06:00 end on the next give an 8-hour range.
        DateTime startDate = StartDateField.Date.AddSeconds(TimeFrom.TotalSeconds);
        DateTime endDate = EndDateField.Date.AddSeconds(TimeTo.TotalSeconds);

        DateTimeRange range = new DateTimeRange
        (
            startDate,
            endDate
        );

        // Rejects a range that reports IsNull or that is longer than the cap. For example, with a
        // cap of 86400, 08:00 to 09:00 the next day is 90000 s and fails. The toast asks the user
        // to shorten the period.
        if (range.IsNull || range.Range.TotalSeconds > _maxSecondsCount)
        {
            DialogTraits.ShowToast(this, "Сократите период и попробуйте снова", true);
        }
        else
        {
            OnDismiss
            (
                new DialogResult<DateTimeRange?>
                (new DateTimeRange(startDate, endDate)
            )
            );
        }

        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        OnDismiss(new DialogResult<DateTimeRange?>());
        return Task.CompletedTask;
    }

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);
}
