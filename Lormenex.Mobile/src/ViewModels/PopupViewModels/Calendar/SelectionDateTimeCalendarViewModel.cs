/*
 * Backs a popup that picks one day plus a from–to time window on it. Navigation parameters give
 * the day, both times and the allowed date range. OK joins the day with each time into a
 * DateTimeRange and dismisses with it, or shows a toast when that range reports IsNull; cancel
 * dismisses with no range. The constructor's values stand until parameters arrive.
 */
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Extentions;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels.Calendar;

public class SelectionDateTimeCalendarViewModel : BasePopupViewModel
{
    public DateTime SelectedDate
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

    public DateTime ShownDate
    {
        get => Get<DateTime>(default);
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

    public SelectionDateTimeCalendarViewModel()
    {
        ShownDate = DateTime.UtcNow;
        // The default times come from the StartOfDate and EndOfDate extensions applied to the
        // current UTC time.
        TimeFrom = DateTime.UtcNow.StartOfDate().TimeOfDay;
        TimeTo = DateTime.UtcNow.EndOfDate().TimeOfDay;
    }

    protected override Task LoadDataAsync()
    {
        return base.LoadDataAsync();
    }

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();

        DateTime currDate = GetParameter<DateTime>("CurrentDate");
        TimeSpan from = GetParameter<TimeSpan>(nameof(TimeFrom));
        TimeSpan to = GetParameter<TimeSpan>(nameof(TimeTo));
        DateTimeRange border = GetParameter<DateTimeRange>("NavigationBorder");

        InvokeInMainThread
        (() =>
            {
                MaximumDateField = border.DateTo;
                MinimumDateField = border.DateFrom;
                SelectedDate = currDate;
                ShownDate = currDate;
                TimeFrom = from;
                TimeTo = to;
            }
        );
    }

    private Task OkCommandMethod()
    {
        // Each end is midnight of the selected day plus that time in seconds. For example,
        // TimeFrom 08:30 adds 30600 s and TimeTo 17:00 adds 61200 s, giving 08:30 to 17:00 on that
        // day. Taking the Date part drops any time of day left on SelectedDate.
        DateTimeRange range = new DateTimeRange(SelectedDate.Date.AddSeconds(TimeFrom.TotalSeconds), SelectedDate.Date.AddSeconds(TimeTo.TotalSeconds));

        if (!range.IsNull)
        {
            OnDismiss(new DialogResult<DateTimeRange?>(range));
        }
        else
        {
            // The toast reports an invalid period; OnDismiss is not called, so the user can change
            // the times and press OK again.
            DialogTraits.ShowToast(this, "Выбран некорректный период", true);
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
