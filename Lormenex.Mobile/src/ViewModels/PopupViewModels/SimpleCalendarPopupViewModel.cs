/*
 * Backs a calendar popup for picking a period of days. Navigation parameters set the initially
 * selected start and end, the selectable bounds and a maximum day count. OK takes the earliest and
 * latest of SelectedDaysField, stretches them to whole days and checks the range and the day
 * limit. It then either shows a localized alert and stays open or dismisses with a
 * DateTimeRangeDialogResult. Cancel dismisses with a null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;

namespace Lormenex.Mobile.ViewModels.PopupViewModels;

public class SimpleCalendarPopupViewModel : BasePopupViewModel
{
    public DateTime ShownDate { get => Get<DateTime>(); set => Set(value); }

    public DateTime? SelectedEndDateField { get => Get<DateTime?>(); set => Set(value); }
    public DateTime? SelectedStartDateField { get => Get<DateTime?>(); set => Set(value); }
    public List<DateTime> SelectedDaysField { get => Get<List<DateTime>?>(null); set => Set(value); }

    public DateTime MinimumDateField { get => Get<DateTime>(); set => Set(value); }
    public DateTime MaximumDateField { get => Get<DateTime>(); set => Set(value); }

    public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

    private DateTimeRange _currentRange;
    /// <summary>
    /// Zero or a negative value turns off the day limit in OkCommandMethod.
    /// </summary>
    private int _maxDays;

    public SimpleCalendarPopupViewModel()
    {
        // ShownDate starts at today's date at midnight.
        ShownDate = DateTime.Today;
    }

    public override void OnSetNavigationParams()
    {
        _currentRange = GetParameter<DateTimeRangeContainer>("CurrentPeriod").DateTimeRange;
        DateTimeRangeContainer NavigationBorder = GetParameter<DateTimeRangeContainer>("NavigationBorder");
        _maxDays = GetParameter<int>("MaxDaysRange");

        SelectedStartDateField = _currentRange.DateFrom.Date;
        SelectedEndDateField = _currentRange.DateTo.Date;
        
        MaximumDateField = NavigationBorder.DateTimeRange.DateTo;
        MinimumDateField = NavigationBorder.DateTimeRange.DateFrom;

        base.OnSetNavigationParams();
    }

    private Task OkCommandMethod()
    {
        // The result is built from SelectedDaysField alone, not from the start and end fields.
        // With no days selected the user gets an alert and the popup stays open.
        if(SelectedDaysField.Count == 0)
        {
            this.ShowAllert(new DialogAlertParams
            {
                Title = resourceContainer["title_error"],
                Message = resourceContainer["calendar_no_range_selected"],
                Cancel = resourceContainer["btn_ok"],
            });
            return Task.CompletedTask;
        }

        // Ordering finds the earliest and latest day. With a single selected day both are the same
        // date, giving 00:00:00 to 23:59:59 of that day.
        DateTime start = SelectedDaysField.OrderBy(val => val).FirstOrDefault();
        DateTime end = SelectedDaysField.OrderBy(val => val).LastOrDefault();

        start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
        end = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);

        var currentRange = new DateTimeRange(start, end);

        if(currentRange.IsNull)
        {
            this.ShowAllert(new DialogAlertParams
            {
                Title = resourceContainer["title_error"],
                Message = resourceContainer["calendar_fail_range_selected"],
                Cancel = resourceContainer["btn_ok"],
            });
            return Task.CompletedTask;
        }

        int days = currentRange.ByDays().Count;

        if (_maxDays > 0 && days > _maxDays)
        {
            string text = resourceContainer["calendar_daterange_error"];
            // With _maxDays of 7, "{period}" is replaced by "7 " followed by the localized string
            // for the "days" key.
            text = text.Replace("{period}", $"{_maxDays} {AppResources.ResourceManager.GetString("days")}");

            this.ShowAllert(new DialogAlertParams
            {
                Title = resourceContainer["title_error"],
                Message = text,
                Cancel = resourceContainer["btn_ok"],
            });
            return Task.CompletedTask;
        }

        // Has the same bounds as currentRange, which passed both checks.
        var finalRange = new DateTimeRange(start, end);

        base.OnDismiss(new DialogResult<DateTimeRangeDialogResult>(new DateTimeRangeDialogResult(finalRange)));
        return Task.CompletedTask;
    }

    public override Task CancelCommandMethod()
    {
        base.OnDismiss(new DialogResult<DateTimeRangeDialogResult>(null));
        return Task.CompletedTask;
    }
}
