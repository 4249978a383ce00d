/*
 * Fetches one page of the history of car-driver assignments for an account. The constructor keeps
 * the account id and the optional paging. Configurate adds the paging through AddPaging, then
 * calls IDriversInformation.GetCarDriversHistory with _parameters and the token.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for one page of the history of which driver drove which car.
    /// </summary>
    public class CarDriversHistory : BaseRequest<CarDriverHisoryDTO>
    {
        private readonly int _accountId;

        private readonly int? _offset;

        private readonly int? _limit;

        public CarDriversHistory(int accountId, int? offset, int? limit, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _offset = offset;
            _limit = limit;
        }

        protected override async Task<RequestResult<CarDriverHisoryDTO>> Configurate(object service, HttpClient client, HttpRequest<CarDriverHisoryDTO> httpRequest, string token)
        {
            // This must run before MakeRequest, because the lambda below passes _parameters on
            // when the call is made.
            AddPaging(_offset, _limit);

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement IDriversInformation; the as cast gives null for any
                // other object, and this call would then throw.
                return await (service as IDriversInformation).GetCarDriversHistory(_accountId, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
