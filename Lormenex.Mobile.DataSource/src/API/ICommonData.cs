/*
 * Refit contract for account-level reference data: the about page, object groups, event types,
 * OLAP periods and info messages, plus creating shared links, fetching car images and a geocoding
 * call. Refit generates the implementation. Each token argument becomes an Authorization header
 * through the Authorize attribute, and each AliasAs name fills the matching placeholder in the
 * route. ObjectsGroups, OlapDeriods and PatchNews receive an instance as an untyped service and
 * cast it to this interface before calling.
 */
using Lormenex.Mobile.DataSource.Converters;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Refit;
using System.Collections.Generic;
using System.Threading;

namespace Lormenex.Mobile.DataSource.API
{
    [Headers("Content-Type: application/json")]
    public interface ICommonData
    {
        /// <summary>
        /// The response is asked for as HTML and returned as the raw body string, with no
        /// deserialization.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: text/html")]
        [Get("/v2.1/client/about")]
        Task<string> GetAboutApplicationData([Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{account_id}/groups")]
        Task<ObjectGroupsDTO> GetGroupData([AliasAs("account_id")] int accountId, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// Serialized means the body goes through the Refit client's configured content serializer
        /// rather than a fixed format.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Post("/v2.1/user/{account_id}/spectator")]
        Task<SharedLinkDTO> CreateSharedLinkData([AliasAs("account_id")] int accountId, [Body(BodySerializationMethod.Serialized)] SharedLinkParameters parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// No token is sent here. The route is built from the id, so imageId 7 requests
        /// /v2.1/pic/cars/car_7.svg, and the SVG text comes back as a string.
        /// </summary>
        [Headers("Accept: application/vnd.api+json")]
        [Get("/v2.1/pic/cars/car_{imageId}.svg")]
        Task<string> GetCarImage([AliasAs("imageId")] int imageId, CancellationToken cancelletionToken);

        /// <summary>
        /// The dictionary is form-url-encoded into the request body, one key=value pair per entry,
        /// and posted to ajax.php rather than to a versioned route.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json", "Content-Type: text/plain")]
        [Post("/ajax.php")]
        public Task<GeocodingResponseDTO> Geocoding([Body(BodySerializationMethod.UrlEncoded)] Dictionary<string, object> coordinates, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{account_id}/events/types")]
        Task<EventTypesDTO> GetEventTypesData([AliasAs("account_id")] int accountId, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// The dictionary entries become query-string parameters; OlapDeriods passes its inherited
        /// _parameters here after adding its period filter.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{account_id}/olap/periods")]
        Task<OlapPeriodsDTO> GetOlapPeriodData([AliasAs("account_id")] int accountId, [Query(CollectionFormat.RefitParameterFormatter)] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Get("/v2.1/user/{account_id}/infoMessages")]
        Task<NewsDataDTO> GetNewsData([AliasAs("account_id")] int accountId, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

        /// <summary>
        /// Both ids go into the route, and the body is serialized the same way as in
        /// CreateSharedLinkData. notificationId is a long here, so PatchNews can pass its int news
        /// id directly.
        /// </summary>
        [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
        [Patch("/v2.1/user/{account_id}/infoMessages/{info_message_id}")]
        Task<PatchNewsDataDTO> PatchNewsData([AliasAs("account_id")] int accountId, [AliasAs("info_message_id")] long notificationId, [Body(BodySerializationMethod.Serialized)] PatchNewsDataParameters parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);
    }
}
