/*
 * Backs a popup that picks a range of days, with the length capped by a day count. Parameters
 * supply the current period, the allowed dates and the cap. OK passes the start through
 * StartOfDate and the end through EndOfDate, then counts the entries ByDays yields for that range.
 * It either dismisses with the range or shows a toast without dismissing. Cancel dismisses with no
 * range.
 */
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Extentions;
using CommunityToolkit.Mvvm.Input;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels.Calendar;

public class SelectionRangeCalendarViewModel : BasePopupViewModel
{
    private const int DAY_SECONDS_COUNT = 24 * 60 * 60;

    private int _maxDaysCount;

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

    public SelectionRangeCalendarViewModel()
    {
        ShownDate = DateTime.Today;
    }

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();

        DateTimeRange currRange = GetParameter<DateTimeRange>("CurrentPeriod");
        DateTimeRange border = GetParameter<DateTimeRange>("NavigationBorder");

        // The cap comes from MaxDaysInResultRange and is compared with the number of entries
        // ByDays yields. A cap of zero rejects any range for which ByDays yields at least one
        // entry.
        _maxDaysCount = GetParameter<int>("MaxDaysInResultRange");

        InvokeInMainThread
        (() =>
            {
                // The calendar opens on the end of the current period.
                ShownDate = currRange.DateTo;
                StartDateField = currRange.DateFrom;
                EndDateField = currRange.DateTo;
                MinimumDateField = border.DateFrom;
                MaximumDateField = border.DateTo;
            }
        );
    }

    public override Task CancelCommandMethod()
    {
        OnDismiss(new DialogResult<DateTimeRange?>());
        return Task.CompletedTask;
    }

    private Task OkCommandMethod()
    {
        DateTime startDate = StartDateField.StartOfDate();
        DateTime endDate = EndDateField.EndOfDate();

        DateTimeRange range = new DateTimeRange
        (
            startDate,
            endDate
        );

        // Only the day count is checked here; no IsNull test runs before dismissing. The toast
        // asks the user to shorten the period.
        if (range.ByDays().Count() > _maxDaysCount)
        {
            DialogTraits.ShowToast(this, "Сократите период и попробуйте снова", true);
            return Task.CompletedTask;
        }
        else
        {
            OnDismiss
            (
                new DialogResult<DateTimeRange?>
                (
                    new DateTimeRange(startDate, endDate)
                )
            );
        }

        return Task.CompletedTask;
    }

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);
}
