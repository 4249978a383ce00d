/*
 * Declares cancellable asynchronous driver queries, each returning its DTO wrapped in
 * RequestResult and each taking an account id and an access token. They cover the driver list, a
 * single driver, car-driver history and driver phones.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface IDriversDataService
    {
        /// <summary>
        /// offset and limit are nullable, so a caller can pass null to leave paging off the
        /// request.
        /// </summary>
        Task<RequestResult<DriversDTO>> Drivers(int accountId, int? offset, int? limit, string accessToken, CancellationToken cts);
        Task<RequestResult<DriverDTO>> Driver(int driverId, int accountId, string accessToken, CancellationToken cts);
        Task<RequestResult<CarDriverHisoryDTO>> CarDriverHistory(int accountId, int? offset, int? limit, string accessToken, CancellationToken cts);
        Task<RequestResult<DriverPhonesInformationDTO>> CarDriverPhones(int accountId, int driverId, string accessToken, CancellationToken cts);
        /// <summary>
        /// A single phone is addressed by account, driver and phone id together.
        /// </summary>
        Task<RequestResult<DriverPhoneInformationDTO>> CarDriverPhone(int accountId, int driverId, int phoneId, string accessToken, CancellationToken cts);
    }
}
