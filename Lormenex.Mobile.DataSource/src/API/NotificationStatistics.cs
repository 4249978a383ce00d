/*
 * Fetches per-day notification counts for one account over a time span. The constructor keeps the
 * account id and both bounds; Configurate formats the bounds with ToISOFormat and passes them,
 * with the token, to GetNotificationStatistics inside MakeRequest.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the notification counts per event type over a period; the UTC bounds go into the path in ISO format.
    /// </summary>
    public class NotificationStatistics : BaseRequest<NotificationStatisticsDTO>
    {
        private readonly int _accountId;

        /// <summary>
        /// Both bounds are stored exactly as given; nothing here converts them to UTC, so callers
        /// must pass UTC values.
        /// </summary>
        private readonly DateTime _fromUTC;

        private readonly DateTime _toUTC;

        public NotificationStatistics(int accountId, DateTime fromUTC, DateTime toUTC, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _fromUTC = fromUTC;
            _toUTC = toUTC;
        }

        protected override async Task<RequestResult<NotificationStatisticsDTO>> Configurate(object service, HttpClient client, HttpRequest<NotificationStatisticsDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement INotificationData; nothing is added to _parameters
                // for this request.
                return await (service as INotificationData).GetNotificationStatistics(_accountId, _fromUTC.ToISOFormat(), _toUTC.ToISOFormat(), token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
