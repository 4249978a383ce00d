/*
 * Runs a date-range picker for notification filtering: navigation parameters seed the calendar
 * with the current period and its allowed bounds, and preset commands fill the start, end and
 * per-day selection in one step. Each preset writes SelectedStartDateField, SelectedEndDateField
 * and SelectedDaysField, then moves ShownDate to the range end so the calendar shows it. On OK,
 * the range is rebuilt from SelectedDaysField and checked against a day limit. It is then handed
 * to the shared NotificationFilterManager, or an error alert is shown instead. Cancel and OK both
 * navigate back.
 */
using System;
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects.Enums;
using Lormenex.Mobile.MAUIVM.Dialogs;
using Lormenex.Mobile.MAUIVM.Navigation;
using Lormenex.Mobile.ViewModels.BaseViewModels;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Lormenex.Mobile.ViewModels
{    
    public class NotificationFilterViewModel : BasePageViewModel
    {
    
        /// <summary>
        /// Inclusive upper bound on the selected day count; OK rejects only counts above it, so a
        /// 31-day month still passes.
        /// </summary>
        private const int MAX_DAYS_FOR_SELECTONS = 31;
    
        /// <summary>
        /// Taken from NotificationFilterManager.GetInstance, so the filter set on OK goes to that
        /// shared manager rather than one owned by this view model.
        /// </summary>
        private NotificationFilterManager _filter;
       
    
        private DateTimeRange _currentRange;
        
        public DateTime ShownDate { get => Get(DateTime.MinValue); set => Set(value); }
        public DateTime? SelectedEndDateField { get => Get<DateTime?>(null); set => Set(value); }
        public DateTime? SelectedStartDateField { get => Get<DateTime?>(null); set => Set(value); }
        public List<DateTime> SelectedDaysField { get => Get((List<DateTime>)null); set => Set(value); }
        public DateTime MinimumDateField { get => Get(DateTime.MinValue); set => Set(value); }
        public DateTime MaximumDateField { get => Get(DateTime.MinValue); set => Set(value); }
        public ICommand TodayCommand => MakeAsyncCommand(TodayCommandMethod);
        public ICommand YesterdayCommand => MakeAsyncCommand(YesterdayCommandMethod);
        public ICommand LastWeekCommand => MakeAsyncCommand(LastWeekCommandMethod);
        public ICommand LastMonthCommand => MakeAsyncCommand(LastMonthCommandMethod);
        public ICommand StartWeekForNowCommand => MakeAsyncCommand(StartWeekForNowCommandMethod);
        public ICommand StartMonthForNowCommand => MakeAsyncCommand(StartMonthForNowCommandMethod);
        public ICommand CancelCommand => MakeAsyncCommand(CancelCommandMethod);
        public ICommand OkCommand => MakeAsyncCommand(OkCommandMethod);

        /// <summary>
        /// Every date starts at the current moment so the calendar has values before
        /// OnSetNavigationParams supplies the real period and bounds; SelectedDaysField stays null
        /// here.
        /// </summary>
        public NotificationFilterViewModel()
        {
            _filter = NotificationFilterManager.GetInstance();            
            ShownDate = DateTime.Now;
            SelectedStartDateField = DateTime.Now;
            SelectedEndDateField = DateTime.Now;
            MaximumDateField = DateTime.Now;
            MinimumDateField = DateTime.Now;
        }
        
        /// <summary>
        /// Expects both "CurrentPeriod" and "NavigationBorder" parameters; the selection takes the
        /// current period cut to whole dates, while the border becomes the calendar's minimum and
        /// maximum. SelectedDaysField is not filled here.
        /// </summary>
        public override void OnSetNavigationParams()
        {
            _currentRange = GetParameter<DateTimeRange>("CurrentPeriod");
            var border = GetParameter<DateTimeRange>("NavigationBorder");
            ShownDate = _currentRange.DateTo;
            SelectedStartDateField = _currentRange.DateFrom.Date;
            SelectedEndDateField = _currentRange.DateTo.Date;                       
            MaximumDateField = border.DateTo;
            MinimumDateField = border.DateFrom;
            base.OnSetNavigationParams();
        }

        private Task TodayCommandMethod()
        {
            // ToRange gives the bounds of today, and both selection fields take them.
            // SelectedDaysField is set to match them.
            var range = DateTime.Now.Date.ToRange();
            SelectedStartDateField = range.DateFrom;
            SelectedEndDateField = range.DateTo;
            SelectedDaysField = new DateTimeRange(SelectedStartDateField.Value, SelectedEndDateField.Value).ByDays();
            ShownDate = SelectedEndDateField.Value;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same steps as TodayCommandMethod, applied to the day before today.
        /// </summary>
        private Task YesterdayCommandMethod()
        {
            var target = DateTime.Now.Date.AddDays(-1);
            var range = target.ToRange();
            SelectedStartDateField = range.DateFrom;
            SelectedEndDateField = range.DateTo;
            SelectedDaysField = new DateTimeRange(SelectedStartDateField.Value, SelectedEndDateField.Value).ByDays();
            ShownDate = SelectedEndDateField.Value;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Worked case: with weekStart on a Monday, lastWeekEnd is the Sunday before it, and going
        /// back six days from that Sunday lands on the previous Monday, giving a seven-day range.
        /// </summary>
        private Task LastWeekCommandMethod()
        {
            
            //получить начало нынешней недели
            var weekStart = DateTime.Now.Date.StartOfWeek(DayOfWeek.Monday);

            //получить воскресенье прошлой недели
            var lastWeekEnd = weekStart.AddDays(-1);

            //получить границы конца прошлой недели
            var range = lastWeekEnd.ToRange();


            //начало прошлой недели = конец прошлой - 6 дней
            SelectedStartDateField = range.DateFrom.AddDays(-6);

            //конец прошлой недели обозначен
            SelectedEndDateField = range.DateTo;

            SelectedDaysField = new DateTimeRange(SelectedStartDateField.Value, SelectedEndDateField.Value).ByDays();


            ShownDate = SelectedEndDateField.Value;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Worked case: run in a 31-day month following a 28-day one, monthStart minus one day is
        /// that 28th, its StartOfMonth is the 1st, and the range covers 28 days, well under the
        /// limit.
        /// </summary>
        private Task LastMonthCommandMethod()
        {                                     
            //получить начало нынешнего месяца
            var monthStart = DateTime.Now.Date.StartOfMonth();

            //получить дату последнего дня прошлого месяца                        
            var lastMonthEnd = monthStart.AddDays(-1);

            //начало прошлого месяца
            var lastMonthStart = lastMonthEnd.StartOfMonth();

            //получить границы дня окончания прошлого месяца
            var monthRange = lastMonthEnd.ToRange();


            //назначить начало прошлого месяца
            SelectedStartDateField = lastMonthStart;
           
            //назначить конец прошлого месяца
            SelectedEndDateField = monthRange.DateTo;    
            SelectedDaysField = new DateTimeRange(SelectedStartDateField.Value, SelectedEndDateField.Value).ByDays();
            ShownDate = SelectedEndDateField.Value;
            return Task.CompletedTask;
        }


        /// <summary>
        /// Covers the current week up to the end of today, so on the week's first day it selects
        /// one day.
        /// </summary>
        private Task StartWeekForNowCommandMethod()
        {
            // получить дату начала текущей недели
            var weekStart = DateTime.Now.Date.StartOfWeek(DayOfWeek.Monday);

            //получить границы текущего дня
            var dayRange = DateTime.Now.Date.ToRange();


            //назначить дату начала недели
            SelectedStartDateField = weekStart;
            //назначить дату конца на сегодня
            SelectedEndDateField = dayRange.DateTo;
            
            SelectedDaysField = new DateTimeRange(SelectedStartDateField.Value, SelectedEndDateField.Value).ByDays();


            ShownDate = SelectedEndDateField.Value;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Covers the 1st of the current month through the end of today, which can hold at most 31
        /// days and so always fits the limit.
        /// </summary>
        private Task StartMonthForNowCommandMethod()
        {
            //получить начало нынешнего месяца
            var monthStart = DateTime.Now.Date.StartOfMonth();
            
            //часовые грани для настоящего времени
            var dayRange = DateTime.Now.Date.ToRange();


            //назначить начало текущего месяца
            SelectedStartDateField = monthStart;

            //назначить конец текущего месяца = сегодняшний день
            SelectedEndDateField = dayRange.DateTo;            
            
            SelectedDaysField = new DateTimeRange(SelectedStartDateField.Value, SelectedEndDateField.Value).ByDays();


            ShownDate = SelectedEndDateField.Value;
            return Task.CompletedTask;
        }

        private async Task CancelCommandMethod()
        {
            await NavigationTraits.NavigateBack(this);
        }


        /// <summary>
        /// The count is taken from the range rebuilt out of SelectedDaysField, not from the start
        /// and end fields, so what is checked is the per-day selection.
        /// </summary>
        private async Task OkCommandMethod()
        {
            var currentSelectedRange = GetCurrentSelectedRange();

            var selectedDaysCount = currentSelectedRange.ByDays().Count;
            
            // если кол-во выбранных дней больше разрешенного
            if (selectedDaysCount > MAX_DAYS_FOR_SELECTONS)
            {
                // The localized message carries a "{period}" placeholder that is swapped for the
                // limit followed by the localized word for days.
                var errorMessage = LocalizedStrings["calendar_daterange_error"].Replace("{period}", $"{MAX_DAYS_FOR_SELECTONS} {AppResources.ResourceManager.GetString("days")}");
                                                
                await DialogTraits.ShowAllert(this, new DialogAlertParams()
                {
                    Title = LocalizedStrings["title_error"],
                    Message = errorMessage,
                    Cancel = LocalizedStrings["btn_ok"]
                });
                errorMessage = null;
            }
            else
            {
                // Type and status are passed as All. The range is recomputed rather than reusing
                // currentSelectedRange, but no await or assignment falls between the two calls, so
                // the bounds are the same.
                _filter.SetFilter(NotificatonType.All, NotificationStatus.All, GetCurrentSelectedRange());
            }
            
            // Reached on both branches, so an over-limit selection closes the screen after the
            // alert without changing the filter.
            await NavigationTraits.NavigateBack(this);
        }

        /// <summary>
        /// Expects SelectedDaysField to be non-null; the constructor and navigation setup leave it
        /// unset, so a preset command or its public setter must fill it first. Example: days 5, 3
        /// and 4 of a month give 3rd at 00:00:00 to 5th at 23:59:59, whatever times the entries
        /// carried.
        /// </summary>
        private DateTimeRange GetCurrentSelectedRange()
        {

            // On an empty list both ends fall back to DateTime.MinValue, producing a range from
            // that day's midnight to 23:59:59 of the same day.
            var min = SelectedDaysField.OrderBy(val => val).FirstOrDefault();
            var max = SelectedDaysField.OrderBy(val => val).LastOrDefault();

            min = new DateTime(min.Year, min.Month, min.Day, 0, 0, 0);
            max = new DateTime(max.Year, max.Month, max.Day, 23, 59, 59);
            
            var range = new DateTimeRange(min, max);

            return range;
        }
        /// <summary>
        /// Left empty, so view state changes do not touch the selection or the filter.
        /// </summary>
        protected override void StateChanged(StateOfView state)
        {
            
        }
    }
}
