/*
 * Tests NotificationManager and NotificationFilterManager against the shared server over the past
 * week. Group counts must match the notifications with the same event type and status. The
 * priority and status filter must pick the same groups and notifications as a direct query.
 * Marking an unknown id read must report failure. Each filter test starts from a fresh filter
 * instance and calls Reset at its end.
 */
using Lormenex.Mobile.Tests.ViewModels;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;

namespace Lormenex.Mobile.Tests.Core;

[Collection("FleetServer")]
public class NotificationTests
{
    /// <summary>
    /// Runs from UTC midnight seven days back to now, computed once for the class.
    /// </summary>
    private static readonly DateTimeRange Week = new(DateTime.UtcNow.Date.AddDays(-7), DateTime.UtcNow);

    public NotificationTests(FleetServer server)
    {
    }

    [Fact]
    public async Task Groups_count_the_notifications_of_their_event_and_status()
    {
        var manager = new NotificationManager();

        var groups = await manager.GetNotificationGroups(Week, default);
        // The per-key lists are flattened into one list to count against.
        var notifications = (await manager.GetNotifications(Week, default)).Values.SelectMany(list => list).ToList();

        Assert.NotEmpty(notifications);
        foreach (var group in groups)
        {
            // A group's key is an event type id, so its count must equal the notifications with
            // that event type and status.
            Assert.Equal(notifications.Count(n => n.EventType.Id == group.GroupKey && n.Status == group.Status), group.Count);
        }
    }

    [Fact]
    public async Task The_priority_filter_keeps_groups_and_notifications_of_that_priority()
    {
        var manager = new NotificationManager();
        var groups = await manager.GetNotificationGroups(Week, default);
        var notifications = (await manager.GetNotifications(Week, default)).Values.SelectMany(list => list).ToList();
        ViewModelKit.FreshNotificationFilter();
        var filter = NotificationFilterManager.GetInstance();

        filter.SetFilter(NotificatonType.Emergency, NotificationStatus.All, Week);

        // Groups with a count of zero are dropped even when their priority matches.
        Assert.Equal(groups.Where(g => g.Count > 0 && g.NotificationType == NotificatonType.Emergency), groups.Where(filter.FilterPredicateGroup));
        Assert.Equal(notifications.Where(n => n.Type == NotificatonType.Emergency), notifications.Where(filter.FilterPredicateNotificationType));
        NotificationFilterManager.Reset();
    }

    [Fact]
    public async Task Priority_and_status_together_keep_the_groups_of_both()
    {
        var groups = await new NotificationManager().GetNotificationGroups(Week, default);
        ViewModelKit.FreshNotificationFilter();
        var filter = NotificationFilterManager.GetInstance();

        filter.SetFilter(NotificatonType.Warning, NotificationStatus.New, Week);

        // This check ensures the next comparison is not between two empty sequences.
        Assert.NotEmpty(groups.Where(filter.FilterPredicateGroup));
        // A group must match both the priority and the status.
        Assert.Equal(groups.Where(g => g.Count > 0 && g.NotificationType == NotificatonType.Warning && g.Status == NotificationStatus.New), groups.Where(filter.FilterPredicateGroup));
        NotificationFilterManager.Reset();
    }

    [Fact]
    public async Task Marking_an_unknown_notification_read_reports_the_servers_errors()
    {
        // The server is not expected to know id 999999; the call returns a flag and a message
        // instead of throwing.
        var (done, message) = await new NotificationManager().SetNotificationAsRead(999999, "checked", default);

        Assert.False(done);
        Assert.StartsWith("error_dot", message);
    }
}
