/*
 * Lets the user pick one day and a from/to time on that day, and returns the choice as a date-time
 * range. Navigation supplies the current period, which seeds the day and both times, and an outer
 * range whose ends become the picker's minimum and maximum dates. OK either closes with the range
 * or, when the range reports IsNull, shows an error and keeps the popup open. Cancel closes with a
 * null payload.
 */
using System.Windows;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using Lormenex.Mobile.MAUIVM.Dialogs;
using System.Windows.Input;
using Lormenex.Mobile.MAUIVM.Commands;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Models.PopupResult;
using System;
using System.Threading.Tasks;
using Lormenex.Mobile.Additional.Extentions;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class DateAndTimeRangeSelectorPopupViewModel : BasePopupViewModel
{
    public DateTime MinDateField { get => Get<DateTime>(); set => Set(value); }
    public DateTime MaxDateField { get => Get<DateTime>(); set => Set(value); }
    public DateTime CurrentDate { get => Get<DateTime>(); set => Set(value); }
    public TimeSpan TimeFrom { get => Get<TimeSpan>(); set => Set(value); }
    public TimeSpan TimeTo { get => Get<TimeSpan>(); set => Set(value); }
    public string ErrorString { get => Get<string>(); set => Set(value); }
    private const int DAY_SECONDS_COUNT = 86400;
    private DateTimeRange _range;

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();
        var currentPeriod = GetParameter<DateTimeRangeContainer>("CurrentPeriod").DateTimeRange;
        var navigationBorder = GetParameter<DateTimeRangeContainer>("NavigationBorder");
        CurrentDate = currentPeriod.DateFrom.Date;
        MinDateField = navigationBorder.DateTimeRange.DateFrom;
        MaxDateField = navigationBorder.DateTimeRange.DateTo;
        TimeFrom = currentPeriod.DateFrom.TimeOfDay;
        TimeTo = currentPeriod.DateTo.TimeOfDay;
        // Raises the change notification for CurrentDate once more, after the minimum and maximum
        // dates have been assigned.
        OnPropertyChanged(nameof(CurrentDate));
    }

    private Task OkCommandMethod()
    {
        // Both ends share the chosen day and keep only hours, minutes and seconds, so a time of
        // 08:30:15.750 becomes 08:30:15.
        var from = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, TimeFrom.Hours, TimeFrom.Minutes, TimeFrom.Seconds);
        var to = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, TimeTo.Hours, TimeTo.Minutes, TimeTo.Seconds);
        var range = new DateTimeRange(from, to);
        if (range.IsNull)
        {
            ErrorString = "Некорректный период";
        }
        else
        {
            OnDismiss(new DialogResult<DateTimeRangeDialogResult>(new DateTimeRangeDialogResult(range)));
        }

        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        // A null payload lets the caller tell a cancel apart from a chosen range.
        OnDismiss(new DialogResult<DateTimeRangeDialogResult>(null));
        return Task.CompletedTask;
    }
}
