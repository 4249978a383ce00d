/*
 * Fetches one driver of an account. The constructor stores both ids; Configurate passes them with
 * the token to IDriversInformation.GetDriver, with no query parameters.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one driver of the account.
    /// </summary>
    public class DriverInformation : BaseRequest<DriverDTO>
    {
        private readonly int _accountId;

        private readonly int _driverId;

        /// <summary>
        /// Both ids are taken as given; nothing checks that the driver belongs to the account
        /// before the request goes out.
        /// </summary>
        public DriverInformation(int accountId, int driverId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _driverId = driverId;
        }

        protected override async Task<RequestResult<DriverDTO>> Configurate(object service, HttpClient client, HttpRequest<DriverDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement IDriversInformation; the as cast gives null otherwise
                // and the call throws.
                return await (service as IDriversInformation).GetDriver(_accountId, _driverId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
