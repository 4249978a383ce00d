/*
 * Fetches one notification event type by its string id. The constructor keeps the id and forwards
 * the configuration, token storage and cancellation to BaseRequest. Configurate then hands a call
 * to the id-based GetNotificationTypes overload to MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    public class NotificationType : BaseRequest<NotificationTypeDTO>
    {
        private string _notificationTypeId;
        public NotificationType(string notificationTypeId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _notificationTypeId = notificationTypeId;
        }
        protected override async Task<RequestResult<NotificationTypeDTO>> Configurate(object service, HttpClient client, HttpRequest<NotificationTypeDTO> httpRequest, string token)
        {
            // The lambda gets its own token ct from MakeRequest, and the constructor's
            // _cancellationToken is passed alongside it. The service must implement
            // INotificationData, otherwise the as cast yields null.
            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as INotificationData).GetNotificationTypes(_notificationTypeId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
