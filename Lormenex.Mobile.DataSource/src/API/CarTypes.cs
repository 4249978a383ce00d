/*
 * Fetches the car-type list for the token's account. Configurate only forwards the token to
 * IObjectsData.GetCarTypes inside MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the car types, which name the icon of each car.
    /// </summary>
    public class CarTypes : BaseRequest<CarTypesDTO>
    {
        public CarTypes(IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {

        }

        protected override async Task<RequestResult<CarTypesDTO>> Configurate(object service, HttpClient client, HttpRequest<CarTypesDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement IObjectsData; any other object turns into null under
                // the as cast, and the call throws.
                return await (service as IObjectsData).GetCarTypes(token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
