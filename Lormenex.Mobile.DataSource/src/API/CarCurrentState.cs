/*
 * Fetches the current state of one car. The constructor keeps the account and car ids. When
 * BaseRequest.Execute calls Configurate with the Refit service and token, those ids and the token
 * go to IObjectsData.CarCurrentState through httpRequest.MakeRequest, which also gets the
 * request's cancellation token.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the current state of one car.
    /// </summary>
    public class CarCurrentState : BaseRequest<CarCurrentStateDTO>
    {
        private readonly int _accountId;

        private readonly int _carId;

        public CarCurrentState(int accountId, int carId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _carId = carId;
        }

        protected override async Task<RequestResult<CarCurrentStateDTO>> Configurate(object service, HttpClient client, HttpRequest<CarCurrentStateDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // Execute must be called with IObjectsData as TRequest, because the service is
                // cast to that interface here.
                return await (service as IObjectsData).CarCurrentState(_accountId, _carId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
