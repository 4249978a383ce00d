using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Services;

/// <summary>
/// Geocoding data service.
/// </summary>
public class GeocodingDataService : IGeocodingDataService
{
    /// <summary>
    /// Geocodings the specified coordinates.
    /// </summary>
    /// <returns>The specified coordinates.</returns>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="coordinates">Coordinates.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<GeocodingResponseDTO>> Geocoding(
        int accountId,
        List<Tuple<double, double>> coordinates,
        CancellationToken cts)
    {
        // Geocoding uses its own request configuration, separate from the main one, while sharing
        // the same token storage.
        var geocoding = new DataSource.API.Geocoding(accountId, coordinates, ConfigurationManager.GeocodingRequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await geocoding.Execute<ICommonData>();

        return result;
    }
}
