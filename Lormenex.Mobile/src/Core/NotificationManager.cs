/*
 * Builds display view objects from notifications and wraps the repositories for unread statistics,
 * marking a notification as read, per-group counts and the notification list. GetNotifications
 * buckets notifications by event type id, and CreateNotificationViewObjects turns one bucket and
 * its key into view objects, using the car repository to decide whether a car link is shown.
 * GetNotificationGroups merges statistics into NotificationGroup objects in a HashSet, which works
 * because their equality ignores Count. The manager keeps no state of its own.
 */
using System.Text;
using Microsoft.Maui.Graphics;
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Additional.Helpers.Extentions;
using Lormenex.Mobile.Core.Additional;
using Lormenex.Mobile.Core.Exceptions;
using Lormenex.Mobile.Localization;
using Lormenex.Mobile.Models;
using Lormenex.Mobile.Models.Entitys;
using Lormenex.Mobile.Models.ViewObjects;

namespace Lormenex.Mobile.Core;

public class NotificationManager
{
    /// <summary>
    /// Creates the notification view objects.
    /// </summary>
    /// <returns>The notification view objects.</returns>
    /// <param name="notifications">Notifications.</param>
    /// <param name="carRepository">Car repository.</param>
    public List<NotificationDataViewObject> CreateNotificationViewObjects(
        string groupKey,
        IEnumerable<Notification> notifications,
        CarRepository carRepository)
    {
        var returnvals = new List<NotificationDataViewObject>();

        foreach (var notification in notifications)
        {
            // Splits only on the exact lowercase "<br/>" tag; each piece then has ampersands
            // replaced, HTML stripped and whitespace trimmed, so "First<br/>Second" becomes the
            // two lines First and Second.
            var message = notification.Message.Split("<br/>")
                .Select(val => val.ReplaceAmpersand().StripHTML().Trim())
                .ToArray();

            var messageSB = new StringBuilder();
            // AppendLine ends every piece with Environment.NewLine, the last piece included, so
            // Text always carries a trailing line break.
            Array.ForEach(message, s => messageSB.AppendLine(s));

            var buttonColor = Color.FromHex("#F5F5F5");

            var color = Color.FromHex("#ffffff");

            // Read notifications take the shared read colour from ColorConstants; every other
            // status keeps the notification's own colour, so the white value set above is always
            // replaced.
            if (notification.Status == NotificationStatus.Read)
            {
                color = Core.Additional.ColorConstants.Instance["NotificationStatusRead"];
            }
            else
            {
                color = notification.Color;
            }

            // Only the first action that shows a car, in the list or on the map, is used; any
            // other actions are ignored.
            var action = notification.Actions.FirstOrDefault(val =>
                val.ActionType == NotificationActionType.ShowCar ||
                val.ActionType == NotificationActionType.ShowCarOnMap);

            var notificationVO = new NotificationDataViewObject
            {
                Id = notification.Id,
                GroupId = groupKey,
                Title = notification.Title,
                Text = messageSB.ToString(),
                Color = color,
                ButtonColor = buttonColor,
                IsUsable = notification.Status != NotificationStatus.Archive,
                Comment = notification.Comment,
                IsComment = !string.IsNullOrWhiteSpace(notification.Comment)
            };

            // CarId must have a value for these action types, because Value throws otherwise; when
            // the repository returns null for that id, the car is unknown and no registration link
            // is shown.
            if (action != null && carRepository[action.CarId.Value] != null)
            {
                notificationVO.RegNumber = action.TextContent;
                notificationVO.IsRegNumber = true;
                notificationVO.CarId = action.CarId.Value;
            }

            returnvals.Add(notificationVO);
        }

        return returnvals;
    }

    #region AccessToApiMethods

    /// <summary>
    /// Gets the unread notification statistics.
    /// </summary>
    /// <returns>The unread notification statistics.</returns>
    /// <param name="cts">Cts.</param>
    public async Task<NotificationUnreadStatistics> GetUnreadNotificationStatistics(CancellationToken cts)
    {
        // ConfigureAwait(false) lets the continuation run without returning to the caller's
        // synchronization context.
        return await NotificationStatisticsRepository.GetUnreadStatistics(cts)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Sets the notification as read.
    /// </summary>
    /// <returns>The notification as read.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="comment">Comment.</param>
    /// <param name="cts">Cts.</param>
    public async Task<Tuple<bool, string>> SetNotificationAsRead(long id, string comment, CancellationToken cts)
    {
        Tuple<bool, string> result;

        try
        {
            // Empty or whitespace-only comments are sent as null rather than as blank text.
            string tmpComment = string.IsNullOrWhiteSpace(comment) ? null : comment;

            await NotificationRepository.SetNotificationAsRead(id, tmpComment, cts);

            result = new Tuple<bool, string>(
                true,
                AppResources.notification_set_as_read);
        }
        catch (ApiResultException ex)
        {
            // Only ApiResultException becomes a failure tuple; other exceptions reach the caller.
            // The text is the error heading, a blank line, then one line per error, so errors X
            // and Y give heading, empty line, X, Y.
            var sb = new StringBuilder();
            sb.AppendLine(AppResources.error_dot);
            sb.AppendLine(string.Empty);
            foreach (var error in ex.Errors)
            {
                sb.AppendLine(error.Message);
            }

            result = new Tuple<bool, string>(
                false,
                sb.ToString());
        }

        return result;
    }

    /// <summary>
    /// Gets the notification groups.
    /// </summary>
    /// <returns>The notification groups.</returns>
    /// <param name="range">Range.</param>
    /// <param name="cts">Cts.</param>
    public async Task<List<NotificationGroup>> GetNotificationGroups(DateTimeRange range, CancellationToken cts)
    {
        var data = new HashSet<NotificationGroup>();
        var statistics = await NotificationStatisticsRepository.GetNotificationStatistics(range, cts);

        foreach (var entity in statistics)
        {
            // Each statistics entity yields three groups, New, Read and Archive, carrying its New,
            // Read and Archived counts.
            var ngNew = new NotificationGroup(entity.Id, NotificationStatus.New, entity.Type, entity.New);

            if (!data.Contains(ngNew))
            {
                data.Add(ngNew);
            }
            else
            {
                // TryGetValue hands back the instance already in the set, so adding to its Count
                // updates the stored group; two entities with the same id and type and New counts
                // 3 and 2 leave one New group with Count 5.
                data.TryGetValue(ngNew, out var tmp);
                tmp.Count += ngNew.Count;
                tmp = null;
            }

            var ngRead = new NotificationGroup(entity.Id, NotificationStatus.Read, entity.Type, entity.Read);

            if (!data.Contains(ngRead))
            {
                data.Add(ngRead);
            }
            else
            {
                data.TryGetValue(ngRead, out var tmp);
                tmp.Count += ngRead.Count;
                tmp = null;
            }

            var ngArchives = new NotificationGroup(entity.Id, NotificationStatus.Archive, entity.Type, entity.Archived);

            if (!data.Contains(ngArchives))
            {
                data.Add(ngArchives);
            }
            else
            {
                data.TryGetValue(ngArchives, out var tmp);
                tmp.Count += ngArchives.Count;
                tmp = null;
            }
        }

        // A HashSet has no defined order, so callers must not rely on the order of this list.
        return data.ToList();
    }

    /// <summary>
    /// Gets the notifications.
    /// </summary>
    /// <returns>The notifications.</returns>
    /// <param name="range">Range.</param>
    /// <param name="cts">Cts.</param>
    public async Task<Dictionary<string, List<Notification>>> GetNotifications(
        DateTimeRange range,
        CancellationToken cts)
    {
        var dict = new Dictionary<string, List<Notification>>();

        var notifications = await NotificationRepository.GetNotificatons(range, cts);

        foreach (var notification in notifications)
        {
            // The first notification for an event type id creates its list and later ones append
            // to it, keeping repository order within each bucket.
            if (!dict.ContainsKey(notification.EventType.Id))
            {
                dict.Add(notification.EventType.Id, []);
            }

            dict[notification.EventType.Id].Add(notification);
        }

        return dict;
    }
    #endregion
}

/// <summary>
/// A group is identified by key, status and type; Count is mutable and left out of equality and
/// hashing, so it can grow while the group sits in a HashSet.
/// </summary>
public class NotificationGroup
{
    /// <summary>
    /// Gets the key of the group.
    /// </summary>
    /// <value>The group key.</value>
    public string GroupKey { get; private set; }

    /// <summary>
    /// Gets the status.
    /// </summary>
    /// <value>The status.</value>
    public NotificationStatus Status { get; private set; }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public NotificatonType NotificationType { get; private set; }

    /// <summary>
    /// Gets or sets count notification.
    /// </summary>
    /// <value>The count.</value>
    public int Count { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Lormenex.Mobile.Core.NotificationGroup"/> class.
    /// </summary>
    /// <param name="groupKey">Group key.</param>
    /// <param name="status">Status.</param>
    /// <param name="type">Type.</param>
    /// <param name="count">Count.</param>
    public NotificationGroup(string groupKey, NotificationStatus status, NotificatonType type, int count = 0)
    {
        GroupKey = groupKey;
        Status = status;
        NotificationType = type;
        Count = count;
    }

    #region override methods

    public override bool Equals(object obj)
    {
        if (!(obj is NotificationGroup tmp))
            return false;

        // GroupKey must not be null, since its Equals is called directly.
        return GroupKey.Equals(tmp.GroupKey) &&
            Status.Equals(tmp.Status) &&
            NotificationType.Equals(tmp.NotificationType);
    }

    public override int GetHashCode()
    {
        // XOR of the same three fields that Equals compares, so equal groups get equal hash codes.
        return GroupKey.GetHashCode() ^ Status.GetHashCode() ^ NotificationType.GetHashCode();
    }

    #endregion
}
