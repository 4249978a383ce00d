/*
 * Refit contract for user notifications: marking one as read, listing them, looking up
 * notification event types, and reading totals and unread counts. PatchNotification,
 * NotificationType and NotificationUnreadStatistics call into it after casting the service object
 * they are given. There are two GetNotificationTypes overloads: one is filtered by query and the
 * other by type id.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Refit;

namespace Lormenex.Mobile.DataSource.API
{
    [Headers("Content-Type: application/json")]
    public interface INotificationData
    {
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Patch("/v2.1/user/{account_id}/notifications/{notification_id}")]
        Task<PatchNotificationParametersDTO> PatchNotification([AliasAs("account_id")] int accountId, [AliasAs("notification_id")] long notificationId, [Body(BodySerializationMethod.Serialized)] PatchNotificationParameters parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// The route placeholder is user_id while the argument is accountId; AliasAs binds them, so
        /// the value lands in the user segment.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{user_id}/notifications")]
        Task<NotificationsDTO> GetNotifications([AliasAs("user_id")] int accountId, [Query(CollectionFormat.RefitParameterFormatter)] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/notifications/events")]
        Task<NotificationTypesDTO> GetNotificationTypes([Query(CollectionFormat.RefitParameterFormatter)] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// This overload is picked by a string argument. The type id goes into the path and a
        /// single type is returned, whereas the dictionary overload above lists types.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/notifications/events/{type_id}")]
        Task<NotificationTypeDTO> GetNotificationTypes([AliasAs("type_id")] string typeId, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// Both bounds are path segments taken as strings, so the caller chooses their date text
        /// format.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{user_id}/notifications/statistics/{DateTimeFrom}/{DateTimeTo}")]
        Task<NotificationStatisticsDTO> GetNotificationStatistics([AliasAs("user_id")] int userId, [AliasAs("DateTimeFrom")] string from, [AliasAs("DateTimeTo")] string to, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{user_id}/notifications/statistics/unreadByLevel")]
        Task<NotificationUnreadStatisticsDTO> GetNotificationUnreadStatistics([AliasAs("user_id")] int userId, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);
    }
}
