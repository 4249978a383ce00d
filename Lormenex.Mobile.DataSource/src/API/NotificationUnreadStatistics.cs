/*
 * Reads the unread notification counts for one account. The account id captured at construction
 * fills the user_id route segment of GetNotificationUnreadStatistics when Configurate runs the
 * call through MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    public class NotificationUnreadStatistics : BaseRequest<NotificationUnreadStatisticsDTO>
    {
        private int _accoutId;
        public NotificationUnreadStatistics(int accountId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accoutId = accountId;
        }
        protected override async Task<RequestResult<NotificationUnreadStatisticsDTO>> Configurate(object service, HttpClient client, HttpRequest<NotificationUnreadStatisticsDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // service arrives untyped from the base class, so it is cast to INotificationData;
                // the token argument becomes the Authorization header.
                return await (service as INotificationData).GetNotificationUnreadStatistics(_accoutId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
