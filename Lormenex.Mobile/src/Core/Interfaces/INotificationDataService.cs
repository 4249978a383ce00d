/*
 * Declares cancellable asynchronous notification requests, each returning its DTO wrapped in
 * RequestResult. They cover patching one notification with a comment, listing notifications and
 * notification types, and reading statistics.
 */
using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface INotificationDataService
    {
        /// <summary>
        /// notificationId is a long, while the account id is an int.
        /// </summary>
        Task<RequestResult<PatchNotificationParametersDTO>> PatchNotification(int accountId, long notificationId, string comment, CancellationToken cts);
        /// <summary>
        /// range is a nullable DateTimeRange, so null leaves out the time filter. offset and limit
        /// work the same way for paging.
        /// </summary>
        Task<RequestResult<NotificationsDTO>> GetNotifications(int accountId, DateTimeRange? range, int? offset, int? limit, CancellationToken cts);
        Task<RequestResult<NotificationTypesDTO>> GetNotificationTypes(int? offset, int? limit, CancellationToken cts);
        /// <summary>
        /// This overload shares its name with the paged one, but it takes a string typeId and
        /// returns a single NotificationTypeDTO.
        /// </summary>
        Task<RequestResult<NotificationTypeDTO>> GetNotificationTypes(string typeId, CancellationToken cts);
        /// <summary>
        /// The parameter names ask for UTC bounds, so callers should convert local times before
        /// passing them.
        /// </summary>
        Task<RequestResult<NotificationStatisticsDTO>> GetNotificationStatistics(int accountId, DateTime fromUTC, DateTime toUTC, CancellationToken cts);
        Task<RequestResult<NotificationUnreadStatisticsDTO>> GetNotificationUnreadStatistics(int accountId, CancellationToken cts);
    }
}
