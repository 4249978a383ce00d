/*
 * Checks period choices on a dashboard model and on the notification filter page model, whose OK
 * stores the range in the shared NotificationFilterManager. The constructor resets that filter
 * before each test, and the refused-period test answers its dialog through the phone collection's
 * dialog service.
 */
using Controls.UserDialogs.Maui;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Enums;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.ViewModels;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

[Collection("Phone")]
public class PeriodTests
{
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };

    public PeriodTests() => ViewModelKit.FreshNotificationFilter();

    [Fact]
    public async Task MonthlyDashboardShowsTwelvePeriods()
    {
        var vm = await Load(new DashboardsCarsInWorkTabViewModel());

        await Run(vm.NavigationTypeChangedCommand, DateTimeRangeNavigationTypes.ByMonthes);

        // Monthly navigation must give twelve periods and keep the chosen type.
        Assert.Equal((12, DateTimeRangeNavigationTypes.ByMonthes), (vm.PeriodsCountField, vm.NavigationTypeField));
    }

    [Fact]
    public async Task LastWeekFiltersNotificationsFromMondayToSundayNight()
    {
        var vm = new NotificationFilterViewModel();
        await Run(vm.LastWeekCommand);
        await Run(vm.OkCommand);

        var range = NotificationFilterManager.GetInstance().FilterValues.Range;
        // Days since Monday are (DayOfWeek + 6) % 7: Sunday 0 gives 6 and Monday 1 gives 0.
        // Subtracting seven more days lands on the previous week's Monday.
        var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) - 7);
        // The range ends one second before the following Monday, at Sunday 23:59:59.
        Assert.Equal((monday, monday.AddDays(7).AddSeconds(-1)), (range.DateFrom, range.DateTo));
    }

    [Fact]
    public async Task YesterdayFiltersNotificationsOfTheDayBefore()
    {
        var vm = new NotificationFilterViewModel();
        await Run(vm.YesterdayCommand);
        await Run(vm.OkCommand);

        var range = NotificationFilterManager.GetInstance().FilterValues.Range;
        // Yesterday from midnight to 23:59:59.
        Assert.Equal((DateTime.Today.AddDays(-1), DateTime.Today.AddSeconds(-1)), (range.DateFrom, range.DateTo));
    }

    [Fact]
    public async Task PeriodLongerThanAMonthIsRefusedAndTheFilterKept()
    {
        // A range from 31 days back to today is handed to the page by days through ByDays.
        var vm = new NotificationFilterViewModel
        {
            SelectedDaysField = new DateTimeRange(DateTime.Today.AddDays(-31), DateTime.Today).ByDays()
        };

        // The stored range is kept to show that the refusal leaves it unchanged.
        var kept = NotificationFilterManager.GetInstance().FilterValues.Range;
        var ok = Run(vm.OkCommand);
        await Until(() => UserDialogs.Instance.Dialogs.Any());
        // The dialog message is the resource key followed by the day count, 31.
        Assert.Equal("calendar_daterange_error 31 days", UserDialogs.Instance.Dialogs.Last().Message);
        // The OK label is taken from Localization, and the assertion requires Answer to succeed.
        Assert.True(UserDialogs.Instance.Answer(new Localization.Localization()["btn_ok"]));
        await ok;

        Assert.Equal(kept, NotificationFilterManager.GetInstance().FilterValues.Range);
    }
}
