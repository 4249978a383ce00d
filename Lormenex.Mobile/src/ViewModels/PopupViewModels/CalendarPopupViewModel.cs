/*
 * Lets the user pick a date-time range in a calendar popup and returns it to the caller.
 * OnSetNavigationParams fills the selection, the time pickers and the allowed date bounds from two
 * navigation parameters. OkCommandMethod joins the earliest and latest selected days with the
 * chosen times. It shows an alert and keeps the popup open when no day is selected, the range
 * reports IsNull or the span is too long; otherwise it dismisses with the range. Cancel dismisses
 * with a null payload instead.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.Models.PopupResult;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels.PopupViewModels
{
    public class CalendarPopupViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Period passed in as CurrentPeriod; it is only read while the fields are being filled.
        /// </summary>
        DateTimeRange _currentRange;
        public DateTime ShownDate 
        { 
            get => Get<DateTime>(); 
            set => Set(value);
        }
        public DateTime? SelectedEndDateField 
        { 
            get => Get<DateTime?>();
            set => Set(value);
        }
        public DateTime? SelectedStartDateField
        {
            get => Get<DateTime?>();
            set => Set(value);
        }
        public List<DateTime> SelectedDaysField
        {
            get => Get<List<DateTime>>();
            set => Set(value);
        }
        public DateTime MinimumDateField
        {
            get => Get<DateTime>();
            set => Set(value);
        }

        public DateTime MaximumDateField
        {
            get => Get<DateTime>();
            set => Set(value);
        }
        public CalendarPopupViewModel() : base() 
        {
            // ShownDate starts at today's date, before any navigation parameters are applied.
            this.ShownDate = DateTime.Today;
        }
        public TimeSpan TimeFrom
        {
            get => Get<TimeSpan>();
            set => Set(value);
        }
        public TimeSpan TimeTo
        {
            get => Get<TimeSpan>();
            set => Set(value);
        }
        public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);
        /// <summary>
        /// Splits CurrentPeriod into date parts, which preselect the start and end days, and
        /// time-of-day parts, which fill TimeFrom and TimeTo; NavigationBorder supplies the minimum
        /// and maximum selectable dates. The base call comes last, so these fields are already set
        /// when it runs.
        /// </summary>
        public override void OnSetNavigationParams()
        {
            _currentRange = GetParameter<DateTimeRangeContainer>("CurrentPeriod").DateTimeRange;
            DateTimeRangeContainer maxRange = GetParameter<DateTimeRangeContainer>("NavigationBorder");
            SelectedStartDateField = _currentRange.DateFrom.Date;
            SelectedEndDateField = _currentRange.DateTo.Date;
            MaximumDateField = maxRange.DateTimeRange.DateTo;
            MinimumDateField = maxRange.DateTimeRange.DateFrom;
            TimeFrom = _currentRange.DateFrom.TimeOfDay;
            TimeTo = _currentRange.DateTo.TimeOfDay;
            base.OnSetNavigationParams();
        }

        private Task OkCommandMethod()
        {
            // With no selected day there is no range to build, so an alert is shown and the popup
            // stays open.
            if(SelectedDaysField.Count == 0)
            {
                DialogTraits.ShowAllert(this, new DialogAlertParams()
                {
                    Title = _resources["title_error"],
                    Message = _resources["calendar_no_range_selected"],
                    Cancel = _resources["btn_ok"]
                });
                return Task.CompletedTask;
            }

            // Sorting makes the result independent of the order in which days were tapped:
            // selecting the 12th, 10th and 11th gives from = 10th and to = 12th.
            DateTime from = SelectedDaysField.OrderBy(val=>val).FirstOrDefault();
            DateTime to = SelectedDaysField.OrderBy(val=>val).LastOrDefault();
            
            // Only the hours and minutes of the pickers are used. The start gets second 0 and the
            // end gets second 59, so the whole end minute is included; for example, 08:30 and
            // 17:45 give 08:30:00 to 17:45:59.
            from = new DateTime(from.Year, from.Month, from.Day, TimeFrom.Hours, TimeFrom.Minutes, 0);
            to = new DateTime(to.Year, to.Month, to.Day, TimeTo.Hours, TimeTo.Minutes, 59);

            DateTimeRange range = new DateTimeRange(from, to);

            if (range.IsNull)
            {
                DialogTraits.ShowAllert(this, new DialogAlertParams()
                {
                    Title = _resources["title_error"],
                    Message = _resources["calendar_fail_range_selected"],
                    Cancel = _resources["btn_ok"]
                });
                return Task.CompletedTask;

            }
            // 86400 + 60 = 86460 seconds, so a span of one day plus one minute or more is
            // rejected. The alert text then has its {period} placeholder filled with 24 and the
            // localized word for hour.
            TimeSpan rangeCheck = range.Range;
            int totalSec = (int)rangeCheck.TotalSeconds;
            if(totalSec >= (86400 + 60))
            {
                var mess = _resources["calendar_daterange_error"].Replace("{period}", $"{24} {AppResources.ResourceManager.GetString("hour")}");
                DialogTraits.ShowAllert(this, new DialogAlertParams()
                {
                    Title = _resources["title_error"],
                    Message = mess,
                    Cancel = _resources["btn_ok"]
                });
                return Task.CompletedTask;
            }
            var daterange = new DateTimeRange(from, to);
            // This is the only path that closes the popup with a range wrapped in a dialog result;
            // every failure above returns without dismissing.
            OnDismiss(new DialogResult<DateTimeRangeDialogResult>(new DateTimeRangeDialogResult(daterange)));
            return Task.CompletedTask;
        }

        public override Task CancelCommandMethod()
        {
            // A null payload lets the caller tell a cancel apart from a chosen range.
            OnDismiss(new DialogResult<DateTimeRangeDialogResult>(null));
            return Task.CompletedTask;
        }
    }
}
