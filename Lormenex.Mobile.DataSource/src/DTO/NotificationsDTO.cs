/*
 * Shapes of the JSON answers from the notification endpoints: notifications, their types, per-day
 * statistics and unread counts by level. Notifications and statistics both link to their event
 * through NotificationRelationshipsDTO, whose text id names the event. The PATCH answer reuses the
 * notification data type.
 */
using System;

namespace Lormenex.Mobile.DataSource.DTO
{
    /// <summary>
    /// GET user/{user_id}/notifications.
    /// </summary>
    public class NotificationsDTO : ListDTO<NotificationsDataDTO>
    {
    }

    /// <summary>
    /// PATCH user/{account_id}/notifications/{id}: the changed notification.
    /// </summary>
    public class PatchNotificationParametersDTO : SingleDTO<NotificationsDataDTO>
    {
    }

    /// <summary>
    /// Id is numeric text, e.g. "15".
    /// </summary>
    public class NotificationsDataDTO
    {
        /// <summary>
        /// Text here, but PatchNotificationParametersData.Id is a long, so the id must be parsed
        /// before a PATCH; for example "15" becomes 15.
        /// </summary>
        public string Id { get; set; }

        public NotificationAttributesDTO Attributes { get; set; }

        public NotificationRelationshipsDTO Relationships { get; set; }
    }

    public class NotificationAttributesDTO
    {
        public string Title { get; set; }

        /// <summary>
        /// HTML; its &lt;a action="show_car" car_id="7"&gt; links become actions in the app.
        /// </summary>
        public string Message { get; set; }

        public string Comment { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// "new", "read" or "archived".
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Position is optional; both coordinates are nullable and may be absent independently.
        /// </summary>
        public double? Longitude { get; set; }

        public double? Latitude { get; set; }

        /// <summary>
        /// RecordDate may be null, but DateOfCreation is not nullable, so an absent DateOfCreation
        /// reads as DateTime.MinValue.
        /// </summary>
        public DateTime? RecordDate { get; set; }

        public DateTime DateOfCreation { get; set; }
    }

    public class NotificationRelationshipsDTO
    {
        /// <summary>
        /// The id here is the event's text id, not a number.
        /// </summary>
        public StringRelationshipDTO NotificationEvent { get; set; }
    }

    /// <summary>
    /// GET notifications/events.
    /// </summary>
    public class NotificationTypesDTO : ListDTO<NotificationTypeDataDTO>
    {
    }

    /// <summary>
    /// GET notifications/events/{type_id}.
    /// </summary>
    public class NotificationTypeDTO : SingleDTO<NotificationTypeDataDTO>
    {
    }

    public class NotificationTypeDataDTO
    {
        /// <summary>
        /// Text, like NotificationsDataDTO.Id, not an int.
        /// </summary>
        public string Id { get; set; }

        public NotificationTypeAttributesDTO Attributes { get; set; }
    }

    public class NotificationTypeAttributesDTO
    {
        public string Name { get; set; }

        public int Level { get; set; }

        public string MessageText { get; set; }
    }

    /// <summary>
    /// GET user/{user_id}/notifications/statistics/{from}/{to}: counts per event type and day.
    /// </summary>
    public class NotificationStatisticsDTO : ListDTO<NotificationStatisticsDataDTO>
    {
    }

    public class NotificationStatisticsDataDTO
    {
        public NotificationStatisticsAttributesDTO Attributes { get; set; }

        /// <summary>
        /// Reuses the notification relationship, so each statistics row names its event the same
        /// way a notification does.
        /// </summary>
        public NotificationRelationshipsDTO Relationships { get; set; }
    }

    public class NotificationStatisticsAttributesDTO
    {
        public DateTime Date { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// Counts for the three Status values a notification can have, for that Date, Level and
        /// event.
        /// </summary>
        public int New { get; set; }

        public int Read { get; set; }

        public int Archived { get; set; }
    }

    /// <summary>
    /// GET user/{user_id}/notifications/statistics/unreadByLevel: one object.
    /// </summary>
    public class NotificationUnreadStatisticsDTO : SingleDTO<NotificationUnreadStatisticsDataDTO>
    {
    }

    public class NotificationUnreadStatisticsDataDTO
    {
        public NotificationUnreadStatisticsAttributesDTO Attributes { get; set; }
    }

    public class NotificationUnreadStatisticsAttributesDTO
    {
        /// <summary>
        /// Counts of unread notifications for each of the three levels, given in one object rather
        /// than a list.
        /// </summary>
        public int Info { get; set; }

        public int Warning { get; set; }

        public int Emergency { get; set; }
    }
}
