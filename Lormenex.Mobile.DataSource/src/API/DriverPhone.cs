/*
 * Fetches a single phone record of one driver. The constructor stores the account, driver and
 * phone ids. Configurate sends all three with the token to IDriversInformation.GetDriversPhone,
 * adding no query parameters.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one phone number of one driver.
    /// </summary>
    public class DriverPhone : BaseRequest<DriverPhoneInformationDTO>
    {
        private readonly int _accountId;

        private readonly int _driverId;

        private readonly int _phoneId;

        /// <summary>
        /// The three ids are kept as given. A phone id that belongs to a different driver is not
        /// caught here and is sent as is.
        /// </summary>
        public DriverPhone(int accountId, int driverId, int phoneId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _driverId = driverId;
            _phoneId = phoneId;
        }

        protected override async Task<RequestResult<DriverPhoneInformationDTO>> Configurate(object service, HttpClient client, HttpRequest<DriverPhoneInformationDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // This calls GetDriversPhone, the singular form; DriverPhones uses
                // GetDriversPhones for the whole list.
                return await (service as IDriversInformation).GetDriversPhone(_accountId, _driverId, _phoneId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
