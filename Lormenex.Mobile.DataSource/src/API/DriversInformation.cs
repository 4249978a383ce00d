/*
 * Fetches one page of an account's drivers. The constructor stores the account id and the optional
 * paging. Configurate applies AddPaging and then calls IDriversInformation.GetDrivers with
 * _parameters and the token.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one page of the account's drivers.
    /// </summary>
    public class DriversInformation : BaseRequest<DriversDTO>
    {
        private readonly int _accountId;

        private readonly int? _offset;

        private readonly int? _limit;

        public DriversInformation(int accountId, int? offset, int? limit, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _offset = offset;
            _limit = limit;
        }

        protected override async Task<RequestResult<DriversDTO>> Configurate(object service, HttpClient client, HttpRequest<DriversDTO> httpRequest, string token)
        {
            // This must come before MakeRequest: the lambda below passes _parameters only when the
            // call runs, so paging added afterwards would be missed.
            AddPaging(_offset, _limit);

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement IDriversInformation; any other object becomes null
                // under the as cast and the call throws.
                return await (service as IDriversInformation).GetDrivers(_accountId, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
