/*
 * Exercises the notifications page model against the FleetServer fixture. The tests cover grouping
 * and paging by five, marking a notification read with a comment, opening a car, search and status
 * filters together, and two overlapping reloads of one period. The constructor resets the
 * notification filter, so each test starts from the same period and status. Popups and pushed
 * pages are found by polling the popup stack or the navigation stack. Commands that wait on a
 * popup are started without awaiting, answered, then awaited.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Tests.Core;
using Lormenex.Mobile.ViewModels;
using Lormenex.Mobile.ViewModels.PopupViewModels;
using Lormenex.Mobile.Views;
using SyroNex.Popups;
using static Lormenex.Mobile.Tests.ViewModels.ViewModelKit;

namespace Lormenex.Mobile.Tests.ViewModels;

/// <summary>
/// The notifications page's model against the replacement server, for today's notifications.
/// </summary>
[Collection("Phone")]
public class NotificationsViewTests : IClassFixture<FleetServer>
{
    private readonly Application _app = new() { Resources = new Lormenex.Mobile.Resources.Styles.AppResourceDictionary() };

    public NotificationsViewTests(FleetServer server) => ViewModelKit.FreshNotificationFilter();

    private static async Task<T> Popup<T>() where T : class
    {
        T popup = null;
        // Polls until the top popup's binding context is a T and returns it.
        await Until(() => (popup = PopupService.Current.PopupStack.LastOrDefault()?.BindingContext as T) != null);
        return popup;
    }

    [Fact]
    public async Task A_group_opens_alone_pages_by_five_is_marked_read_with_a_comment_and_opens_its_car()
    {
        var vm = await Load(new NotificationsViewModel());
        // The group must hold more than five notifications so that a second page exists.
        var big = vm.NotificationGroupsField.First(g => g.ItemsCount > 5);
        var other = vm.NotificationGroupsField.First(g => g != big);

        // Opening other and then big checks that opening a group closes the one opened before.
        vm.NotificationGroupHeaderTapCommand.Execute(other);
        vm.NotificationGroupHeaderTapCommand.Execute(big);
        // The page count is the ceiling of count over five: 12 items give (12 + 4) / 5 = 3 pages,
        // and the first page shows 5.
        Assert.Equal((false, 5, (big.ItemsCount + 4) / 5), (other.IsExpanded, big.Count, vm.PaginationPageCountField));
        // Switching to page 2 replaces the group's items with that page's.
        vm.CurrentPageChangedCommand.Execute(2);
        Assert.Equal(big.ItemsCount - 5, big.Count);
        // Leaving the filter page by its cancel button reloads nothing, so the open group still pages.
        _app.MainPage = new NavigationPage(new ContentPage());
        await Run(vm.SelectedRangeChangeCommand, vm.CurrentRange);
        await Until(() => _app.MainPage.Navigation.NavigationStack.Count == 2);
        await Run(((NotificationFilterViewModel)_app.MainPage.Navigation.NavigationStack[1].BindingContext).CancelCommand);
        vm.CurrentPageChangedCommand.Execute(1);
        Assert.Equal(5, big.Count);

        // Unread counters are taken before marking, to compare afterwards.
        var unread = await new NotificationManager().GetUnreadNotificationStatistics(default);
        // Marking opens a comment dialog and then a completion popup; the command is awaited only
        // after both are answered.
        var mark = Run(vm.NotificationSetAsReadTapCommand, big[0]);
        var comment = await Popup<DescriptionDialogViewModel>();
        comment.DescriptionField = "Driver warned";
        await Run(comment.OkCommand);
        await Run((await Popup<TaskCompletePopupViewModel>()).CompleteCommand);
        await mark;
        // The shell header polls these counters.
        Assert.Equal(unread.Warning - 1, (await new NotificationManager().GetUnreadNotificationStatistics(default)).Warning);
        Assert.Equal("Driver warned", big[0].Comment);

        _app.MainPage = new NavigationPage(new ContentPage());
        // Tapping the car pushes the car view, whose car is read from the parameters stored for
        // SelectedCarInfoTabViewModel.
        await Run(vm.CarTapCommand, big[0]);
        await Until(() => _app.MainPage.Navigation.NavigationStack.Count == 2);
        Assert.IsType<SelectedCarTabbedView>(_app.MainPage.Navigation.NavigationStack[1]);
        Assert.Equal(big[0].CarId, ((Car)ParametersService.Get(typeof(SelectedCarInfoTabViewModel))["Car"]).Id);
    }

    [Fact]
    public async Task Search_and_status_together_keep_the_notifications_matching_both()
    {
        var vm = await Load(new NotificationsViewModel());
        // Shared filter instance whose indexer gives the value wrapped in the status Item below.
        var filter = NotificationFilterManager.GetInstance();

        vm.NotificationGroupHeaderTapCommand.Execute(vm.NotificationGroupsField[0]);
        await Run(vm.SearchCommand, "km/h");
        // The groups reloaded by a search or a status are all closed, so the old group's pager is gone.
        Assert.False(vm.PaginationVisibleField);
        vm.NotificationGroupHeaderTapCommand.Execute(vm.NotificationGroupsField[0]);
        vm.StatusField = new DevExpress.Maui.Controls.Item(filter[NotificationStatus.Read]);
        await Run(vm.SetStatusFilterCommand);

        // The list pattern waits for exactly one group holding exactly one notification.
        await Until(() => vm.NotificationGroupsField is [{ ItemsCount: 1 }]);
        Assert.False(vm.PaginationVisibleField);
        vm.NotificationGroupHeaderTapCommand.Execute(vm.NotificationGroupsField[0]);
        // The one notification in the opened group must contain the search text.
        Assert.Contains("km/h", Assert.Single(vm.NotificationGroupsField[0]).Text);
    }

    [Fact]
    public async Task Overlapping_reloads_of_a_period_count_each_notification_once()
    {
        var vm = await Load(new NotificationsViewModel());
        var month = new DateTimeRange(DateTime.Today.AddDays(-10), DateTime.Today.AddDays(1).AddSeconds(-1));

        // A new period reloads through the range control and through the filter event at once, on the main thread.
        await MainThread.InvokeOnMainThreadAsync(() => Task.WhenAll(Run(vm.CurrentRangeChangeCommand, month), Run(vm.CurrentRangeChangeCommand, month)));

        // The period is converted to UTC with the configured offset, and every list the server
        // returns for it is summed.
        var served = await new NotificationManager().GetNotifications(month.ToUTCRange(ConfigurationManager.Offset), default);
        Assert.Equal(served.Values.Sum(list => list.Count), vm.NotificationGroupsField.Sum(g => g.ItemsCount));
    }
}
