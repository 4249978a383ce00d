/*
 * Backs a date-range popup: navigation parameters supply the current period, the allowed bounds
 * and an optional maximum number of days. OK validates the edited range, stretches it to whole
 * days and dismisses with a DateTimeRangeDialogResult. An invalid range only sets ErrorString and
 * keeps the popup open. Cancel dismisses with a null value.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class RangeSelectorPopupViewModel : BasePopupViewModel
{
    private const int DAY_SECONDS_COUNT = 86400;

    /// <summary>
    /// Null means the length of the range is not limited.
    /// </summary>
    private int? _maxDayCount;

    public DateTime MinDateField { get => Get<DateTime>(); set => Set(value); }
    public DateTime MaxDateField { get => Get<DateTime>(); set => Set(value); }

    public DateTime CurrentDateFrom { get => Get<DateTime>(); set => Set(value); }
    public DateTime CurrentDateTo { get => Get<DateTime>(); set => Set(value); }

    public string ErrorString { get => Get<string?>(null); set => Set(value); }

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

    public override void OnSetNavigationParams()
    {
        base.OnSetNavigationParams();
        DateTimeRange currentRange = GetParameter<DateTimeRangeContainer>("CurrentPeriod").DateTimeRange;
        DateTimeRangeContainer NavigationBorder = GetParameter<DateTimeRangeContainer>("NavigationBorder");
        _maxDayCount = GetParameter<int?>("MaxDaysRange");

        // The current dates are cut to midnight, while the bounds below keep their time of day.
        CurrentDateFrom = currentRange.DateFrom.Date;
        CurrentDateTo = currentRange.DateTo.Date;

        MinDateField = NavigationBorder.DateTimeRange.DateFrom;
        MaxDateField = NavigationBorder.DateTimeRange.DateTo;

        // Change notifications for the current dates are raised again after the bounds are
        // assigned.
        OnPropertyChanged(nameof(CurrentDateFrom));
        OnPropertyChanged(nameof(CurrentDateTo));
    }

    private Task OkCommandMethod()
    {
        var currentRange = new DateTimeRange(CurrentDateFrom, CurrentDateTo);

        if (currentRange.IsNull)
        {
            ErrorString = "Некорректный период";
            return Task.CompletedTask;
        }

        // The day-count limit applies only when MaxDaysRange was given; a range spanning more days
        // than that gets the same message as a null range.
        if(!currentRange.IsNull && _maxDayCount.HasValue)
        {
            if(currentRange.ByDays().Count() > _maxDayCount.Value)
            {
                ErrorString = "Некорректный период";
                return Task.CompletedTask;
            }
        }

        var dateFrom = currentRange.DateFrom;
        var dateTo = currentRange.DateTo;

        // Normalises to full days: a From at 14:30 becomes 00:00:00 and a To at 09:15 becomes
        // 23:59:59 of the same date.
        dateFrom = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, 0, 0, 0);
        dateTo = new DateTime(dateTo.Year, dateTo.Month, dateTo.Day, 23, 59, 59);
         
        var finalRange = new DateTimeRange(dateFrom, dateTo);

        base.OnDismiss(new DialogResult<DateTimeRangeDialogResult>(new DateTimeRangeDialogResult(finalRange)));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        base.OnDismiss(new DialogResult<DateTimeRangeDialogResult>(null));
        return Task.CompletedTask;
    }
}
