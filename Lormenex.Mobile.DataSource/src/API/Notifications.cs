/*
 * Fetches a page of one account's notifications. Configurate adds paging and, when a range is set,
 * ISO-formatted date_from and date_to parameters. It then passes the account id and the filled
 * _parameters to GetNotifications inside MakeRequest.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;
using Lormenex.Mobile.Additional.Helpers;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one page of the account's notifications, created within the range when one is given.
    /// </summary>
    public class Notifications : BaseRequest<NotificationsDTO>
    {
        private readonly int _accountId;

        private readonly int? _offset;

        private readonly int? _limit;

        /// <summary>
        /// Null means no date filter, so only the paging values are sent.
        /// </summary>
        private readonly DateTimeRange? _range;

        public Notifications(int accountId, int? offset, int? limit, DateTimeRange? range, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _offset = offset;
            _limit = limit;
            _range = range;
        }

        protected override async Task<RequestResult<NotificationsDTO>> Configurate(object service, HttpClient client, HttpRequest<NotificationsDTO> httpRequest, string token)
        {
            // Parameters are added before the request delegate runs, since the delegate reads
            // _parameters when it executes.
            AddPaging(_offset, _limit);
            // Both bounds are added together whenever a range exists, so a request never carries
            // only one of them.
            if (_range.HasValue)
            {
                AddParameter("date_from", _range.Value.DateFrom.ToISOFormat());
                AddParameter("date_to", _range.Value.DateTo.ToISOFormat());
            }

            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as INotificationData).GetNotifications(_accountId, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
