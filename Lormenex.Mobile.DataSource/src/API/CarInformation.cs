/*
 * Fetches one page of an account's cars. The constructor stores the account id and the optional
 * paging. Configurate calls AddPaging first and then hands _parameters and the token to
 * IObjectsData.CarsInformation.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one page of the account's cars; page[offset] and page[limit] are sent only when given.
    /// </summary>
    public class CarInformation : BaseRequest<CarsInformationDTO>
    {
        private readonly int _accountId;

        private readonly int? _offset;

        private readonly int? _limit;

        /// <summary>
        /// Null offset and limit are kept as null rather than replaced with defaults. A null
        /// offset, a null limit or both are all allowed.
        /// </summary>
        public CarInformation(int accountId, int? offset, int? limit, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _offset = offset;
            _limit = limit;
        }

        protected override async Task<RequestResult<CarsInformationDTO>> Configurate(object service, HttpClient client, HttpRequest<CarsInformationDTO> httpRequest, string token)
        {
            // Paging has to be added before MakeRequest, since the lambda reads _parameters only
            // when the call runs.
            AddPaging(_offset, _limit);

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement IObjectsData; the as cast gives null otherwise, and
                // this line would throw.
                return await (service as IObjectsData).CarsInformation(_accountId, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
