/*
 * Declares one cancellable asynchronous call that returns car sensor data as a CarSensorDTO
 * wrapped in RequestResult.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface ICarSensorDataService
    {
        Task<RequestResult<CarSensorDTO>> CarSensors(CancellationToken cts);
    }
}
