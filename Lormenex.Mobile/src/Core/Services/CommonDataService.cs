using Lormenex.Mobile.Additional.Helpers;
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Services;

/// <summary>
/// Wraps common requests. The accessToken parameters go unused; authorization comes from the shared
/// token storage.
/// </summary>
public class CommonDataService : ICommonDataService
{
    /// <summary>
    /// Aboutas the application data.
    /// </summary>
    /// <returns>The application data.</returns>
    /// <param name="accessToken">Access token.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<string>> AboutApplicationData(string accessToken, CancellationToken cts)
    {
        var aboutApplication = new AboutApplication(ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await aboutApplication.Execute<ICommonData>();

        return result;
    }

    /// <summary>
    /// Creates the shared link data.
    /// </summary>
    /// <returns>The shared link data.</returns>
    /// <param name="accessToken">Access token.</param>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="validTo">Valid to.</param>
    /// <param name="carIds">Car identifiers.</param>
    /// <param name="note">Note.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<SharedLinkDTO>> CreateSharedLinkData(
        string accessToken, int accountId, DateTime validTo, List<int> carIds, string note, CancellationToken cts)
    {
        var mapSharedLink = new MapSharedLink(
            accountId, note, validTo, carIds, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await mapSharedLink.Execute<ICommonData>();

        return result;
    }

    /// <summary>
    /// Gets the car image data.
    /// </summary>
    /// <returns>The car image data.</returns>
    /// <param name="imageId">Image identifier.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<string>> GetCarImageData(int imageId, CancellationToken cts)
    {
        var iconRequest = new CarIcon(imageId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        // This is the only request here that passes false to Execute; its meaning is defined by
        // Execute.
        var result = await iconRequest.Execute<ICommonData>(false);

        return result;
    }

    /// <summary>
    /// Gets the group data.
    /// </summary>
    /// <returns>The group data.</returns>
    /// <param name="accessToken">Access token.</param>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<ObjectGroupsDTO>> GetGroupData(
        string accessToken, int accountId, CancellationToken cts)
    {
        var objectsGroups = new ObjectsGroups(accountId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await objectsGroups.Execute<ICommonData>();

        return result;
    }

    /// <summary>
    /// Gets the event types data.
    /// </summary>
    /// <returns>The event types data.</returns>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<EventTypesDTO>> GetEventTypesData(int accountId, CancellationToken cts)
    {
        var objectsGroups = new EventTypes(accountId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await objectsGroups.Execute<ICommonData>();

        return result;
    }

    /// <summary>
    /// Gets the olap period data.
    /// </summary>
    /// <returns>The olap period data.</returns>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    /// <param name="periodType">Period type.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<OlapPeriodsDTO>> GetOlapPeriodData(
        int accountId, DateTime from, DateTime to, string periodType, CancellationToken cts)
    {
        // The period bounds and type are passed through unchanged.
        var olapDeriods = new OlapDeriods(accountId, from, to, periodType, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await olapDeriods.Execute<ICommonData>();

        return result;
    }

    /// <summary>
    /// Gets the news data.
    /// </summary>
    /// <returns>The news data.</returns>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<NewsDataDTO>> GetNewsData(int accountId, CancellationToken cts)
    {
        var newsData = new NewsData(accountId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        var result = await newsData.Execute<ICommonData>();

        return result;
    }

    /// <summary>
    /// Patchs the news.
    /// </summary>
    /// <returns>The news.</returns>
    /// <param name="accountId">Account identifier.</param>
    /// <param name="newsId">News identifier.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<PatchNewsDataDTO>> PatchNews(
        int accountId, int newsId, CancellationToken cts)
    {
        var patchNews = new PatchNews(accountId, newsId, ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts);
        // This is the request NewsManager uses to mark news read.
        var result = await patchNews.Execute<ICommonData>();

        return result;
    }
}
