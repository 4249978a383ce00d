/*
 * Refit contract that fetches the sensor list with a bearer token; Refit's Authorize attribute
 * turns the token argument into the Authorization header.
 */
using Lormenex.Mobile.DataSource.DTO;
using Refit;

namespace Lormenex.Mobile.DataSource.API
{
    [Headers("Accept: application/vnd.api+json", "Content-Type: application/json")]
    public interface ICarSensorInformation
    {
        [Headers("Authorization: Bearer")]
        [Get("/v2.1/sensors")]
        Task<CarSensorDTO> GetCarSensors([Authorize("Bearer")] string token, CancellationToken cancelletionToken);
    }
}
