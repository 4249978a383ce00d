/*
 * Fetches car sensor data through one CarSensorInformation request built with the shared request
 * configuration and authorization token storage. The RequestResult is returned unchanged, invalid
 * ones included.
 */
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Services;

public class CarSensorDataService : ICarSensorDataService
{
    /// <summary>
    /// Cars the sensor.
    /// </summary>
    /// <returns>The sensor.</returns>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<CarSensorDTO>> CarSensors(CancellationToken cts)
    {
        var carSensorInformation = new CarSensorInformation(
            ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        // No validity check is made here; callers inspect the result themselves.
        var result = await carSensorInformation.Execute<ICarSensorInformation>();

        return result;
    }
}
