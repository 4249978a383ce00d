/*
 * Fetches all phone records of one driver. The constructor stores the account and driver ids.
 * Configurate passes them with the token to IDriversInformation.GetDriversPhones, with no paging
 * or other parameters.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the phone numbers of one driver.
    /// </summary>
    public class DriverPhones : BaseRequest<DriverPhonesInformationDTO>
    {
        private readonly int _accountId;

        private readonly int _driverId;

        /// <summary>
        /// Unlike the list requests with paging, this one takes no offset or limit, so the whole
        /// list comes in a single call.
        /// </summary>
        public DriverPhones(int accountId, int driverId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _driverId = driverId;
        }

        protected override async Task<RequestResult<DriverPhonesInformationDTO>> Configurate(object service, HttpClient client, HttpRequest<DriverPhonesInformationDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement IDriversInformation, or the as cast yields null and
                // this line throws.
                return await (service as IDriversInformation).GetDriversPhones(_accountId, _driverId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
