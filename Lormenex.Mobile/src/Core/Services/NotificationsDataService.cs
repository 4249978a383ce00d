/*
 * Fetches notification data from the REST API. Each method builds one request object from its
 * arguments, the shared request configuration and authorization token storage from
 * ConfigurationManager, and the caller's cancellation token. It runs that request with
 * Execute<INotificationData>(true) and returns the RequestResult unchanged. No state is kept
 * between calls, so the methods can be called in any order.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Services
{
    public class NotificationsDataService: INotificationDataService
    {
        public async Task<RequestResult<NotificationsDTO>> GetNotifications(int accountId, DateTimeRange? range, int? offset, int? limit, CancellationToken cts)
        {
            // Offset, limit and range may be null and are handed to the request as they are.
            var result = await new Notifications(accountId, offset, limit, range, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts).Execute<INotificationData>(true);
            return result;
        }

        /// <summary>
        /// The UTC period is passed as two separate DateTime values rather than a DateTimeRange.
        /// </summary>
        public async Task<RequestResult<NotificationStatisticsDTO>> GetNotificationStatistics(int accountId, DateTime fromUTC, DateTime toUTC, CancellationToken cts)
        {
            var result = await new NotificationStatistics(accountId, fromUTC, toUTC, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts).Execute<INotificationData>(true);
            return result;
        }

        public async Task<RequestResult<NotificationTypesDTO>> GetNotificationTypes(int? offset, int? limit, CancellationToken cts)
        {
            var result = await new NotificationTypes(offset, limit, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts).Execute<INotificationData>(true);
            return result;
        }

        /// <summary>
        /// Overload for a single type looked up by its id, next to the paged GetNotificationTypes
        /// above.
        /// </summary>
        public async Task<RequestResult<NotificationTypeDTO>> GetNotificationTypes(string typeId, CancellationToken cts)
        {
            var result = await new NotificationType(typeId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts).Execute<INotificationData>(true);
            return result;
        }

        public async Task<RequestResult<NotificationUnreadStatisticsDTO>> GetNotificationUnreadStatistics(int accountId, CancellationToken cts)
        {
            // Needs only the account id; no range or paging is passed.
            var result = await new NotificationUnreadStatistics(accountId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts).Execute<INotificationData>(true);
            return result;
        }

        public async Task<RequestResult<PatchNotificationParametersDTO>> PatchNotification(int accountId, long notificationId, string comment, CancellationToken cts)
        {
            var result = await new PatchNotification(accountId, notificationId, comment, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts).Execute<INotificationData>(true);
            return result;
        }
    }
}
