/*
 * Each method builds one request object from the given account, driver, phone or paging values
 * plus the shared request configuration and authorization token storage. It runs the request
 * through Execute<IDriversInformation> and returns the RequestResult unchanged. No method checks
 * validity or catches exceptions, so callers handle both.
 */
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Services;

/// <summary>
/// Drivers data service.
/// </summary>
public class DriversDataService : IDriversDataService
{
    /// <summary>
    /// Drivers the specified accountId.
    /// </summary>
    /// <returns>The specified accountId.</returns>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="offset">Offset.</param>
    /// <param name="limit">Limit.</param>
    /// <param name="accessToken">Access token.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<DriversDTO>> Drivers(
        int accountId,
        int? offset,
        int? limit,
        string accessToken,
        CancellationToken cts)
    {
        // Offset and limit pass through exactly as given, null included; no default paging is
        // applied here.
        var driversInformation = new DriversInformation(accountId, offset, limit, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await driversInformation.Execute<IDriversInformation>();

        return result;
    }

    /// <summary>
    /// Driver the specified driverId, accountId and accessToken.
    /// </summary>
    /// <returns>The specified driverId, accountId and accessToken.</returns>
    /// <param name="driverId">Driver identifier.</param>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="accessToken">Access token.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<DriverDTO>> Driver(
        int driverId,
        int accountId,
        string accessToken,
        CancellationToken cts)
    {
        // This method takes driverId before accountId, but DriverInformation takes accountId
        // first; keep that order when editing.
        var driversInformation = new DriverInformation(accountId, driverId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await driversInformation.Execute<IDriversInformation>();

        return result;
    }

    /// <summary>
    /// Paged like Drivers: the nullable offset and limit are forwarded unchanged to
    /// CarDriversHistory.
    /// </summary>
    public async Task<RequestResult<CarDriverHisoryDTO>> CarDriverHistory(
        int accountId,
        int? offset,
        int? limit,
        string accessToken,
        CancellationToken cts)
    {
        var carDriversHistory = new CarDriversHistory(accountId, offset, limit, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await carDriversHistory.Execute<IDriversInformation>();

        return result;
    }

    /// <summary>
    /// Requests the phone information for one driver of the account; CarDriverPhone below narrows
    /// the request to a single phoneId.
    /// </summary>
    public async Task<RequestResult<DriverPhonesInformationDTO>> CarDriverPhones(
        int accountId,
        int driverId,
        string accessToken,
        CancellationToken cts)
    {
        var driverPhones = new DriverPhones(accountId, driverId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await driverPhones.Execute<IDriversInformation>();

        return result;
    }

    public async Task<RequestResult<DriverPhoneInformationDTO>> CarDriverPhone(
        int accountId,
        int driverId,
        int phoneId,
        string accessToken,
        CancellationToken cts)
    {
        // Arguments go in the order account, driver, then phone, matching the method's own
        // parameter order.
        var driverPhone = new DriverPhone(accountId, driverId, phoneId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await driverPhone.Execute<IDriversInformation>();

        return result;
    }
}
