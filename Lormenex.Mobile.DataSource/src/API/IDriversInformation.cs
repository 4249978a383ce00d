/*
 * Refit contract for driver data: the driver list, a single driver, car-to-driver assignment
 * history and driver phone numbers. The interface attribute applies the JSON:API Accept header and
 * the JSON content type to every method. Each method also adds the bearer header and takes its
 * token through Authorize.
 */
using Lormenex.Mobile.DataSource.DTO;
using Refit;

namespace Lormenex.Mobile.DataSource.API
{
    [Headers("Content-Type: application/json", "Accept: application/vnd.api+json")]
    public interface IDriversInformation
    {
        /// <summary>
        /// Query dictionary entries become query-string parameters, so callers can add paging or
        /// filter keys without changing this signature.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/v2.1/user/{account_id}/drivers")]
        Task<DriversDTO> GetDrivers([AliasAs("account_id")] int accountId, [Query(CollectionFormat.RefitParameterFormatter)] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cts);

        [Headers("Authorization: Bearer")]
        [Get("/v2.1/user/{account_id}/drivers/{driver_id}")]
        Task<DriverDTO> GetDriver([AliasAs("account_id")] int accountId, [AliasAs("driver_id")] int driverId, [Authorize("Bearer")] string token, CancellationToken cts);

        [Headers("Authorization: Bearer")]
        [Get("/v2.1/user/{account_id}/carDriversHistory")]
        Task<CarDriverHisoryDTO> GetCarDriversHistory([AliasAs("account_id")] int accountId, [Query(CollectionFormat.RefitParameterFormatter)] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cts);

        [Headers("Authorization: Bearer")]
        [Get("/v2.1/user/{account_id}/drivers/{driver_id}/phones")]
        Task<DriverPhonesInformationDTO> GetDriversPhones([AliasAs("account_id")] int accountId, [AliasAs("driver_id")] int driverId, [Authorize("Bearer")] string token, CancellationToken cts);

        /// <summary>
        /// The three AliasAs ids fill the route in order, so account 1, driver 2 and phone 3
        /// request /v2.1/user/1/drivers/2/phones/3.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/v2.1/user/{account_id}/drivers/{driver_id}/phones/{phone_id}")]
        Task<DriverPhoneInformationDTO> GetDriversPhone([AliasAs("account_id")] int accountId, [AliasAs("driver_id")] int driverId, [AliasAs("phone_id")] int phoneId, [Authorize("Bearer")] string token, CancellationToken cts);
    }
}
