/*
 * Fetches the catalogue of sensors the account's cars can report. It takes no arguments beyond the
 * token, which Configurate forwards to ICarSensorInformation.GetCarSensors.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the sensors the account's cars can report.
    /// </summary>
    public class CarSensorInformation : BaseRequest<CarSensorDTO>
    {
        public CarSensorInformation(IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {

        }

        protected override async Task<RequestResult<CarSensorDTO>> Configurate(object service, HttpClient client, HttpRequest<CarSensorDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // Note the interface here is ICarSensorInformation, not IObjectsData. The service
                // must implement it, or the as cast yields null and the call throws.
                return await (service as ICarSensorInformation).GetCarSensors(token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
