/*
 * Fetches one page of notification types. Configurate first records the optional offset and limit
 * through AddPaging, then passes the resulting _parameters and the token to GetNotificationTypes
 * inside MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one page of the notification types.
    /// </summary>
    public class NotificationTypes : BaseRequest<NotificationTypesDTO>
    {
        /// <summary>
        /// Both paging values may be null; they are handed to AddPaging unchanged.
        /// </summary>
        private readonly int? _offset;

        private readonly int? _limit;

        public NotificationTypes(int? offset, int? limit, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _offset = offset;
            _limit = limit;
        }

        protected override async Task<RequestResult<NotificationTypesDTO>> Configurate(object service, HttpClient client, HttpRequest<NotificationTypesDTO> httpRequest, string token)
        {
            // Must run before MakeRequest, because the request delegate reads _parameters when it
            // executes.
            AddPaging(_offset, _limit);

            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as INotificationData).GetNotificationTypes(_parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
