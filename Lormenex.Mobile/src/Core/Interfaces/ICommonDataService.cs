/*
 * Declares a set of cancellable asynchronous requests, each returning its DTO wrapped in
 * RequestResult. They cover the about text, car images, groups, shared links, event types, OLAP
 * periods and news. Some calls take an access token and others only an account id.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface ICommonDataService
    {
        Task<RequestResult<string>> AboutApplicationData(string accessToken, CancellationToken cts);
        Task<RequestResult<string>> GetCarImageData(int imageId, CancellationToken cts);
        Task<RequestResult<ObjectGroupsDTO>> GetGroupData(string accessToken, int accountId, CancellationToken cts);
        /// <summary>
        /// The shared link covers the list of car ids, stays valid until validTo and carries a
        /// free-text note.
        /// </summary>
        Task<RequestResult<SharedLinkDTO>> CreateSharedLinkData(string accessToken, int accountId,
                                                                DateTime validTo, List<int> carIds,
                                                                string note, CancellationToken cts);
        Task<RequestResult<EventTypesDTO>> GetEventTypesData(int accountId, CancellationToken cts);
        /// <summary>
        /// periodType is passed as a string here, not as the OlapPeriodType enum.
        /// </summary>
        Task<RequestResult<OlapPeriodsDTO>> GetOlapPeriodData(int accountId, DateTime from, DateTime to, string periodType, CancellationToken cts);
        Task<RequestResult<NewsDataDTO>> GetNewsData(int accountId, CancellationToken cts);
        /// <summary>
        /// newsId identifies which news item is patched for the given account.
        /// </summary>
        Task<RequestResult<PatchNewsDataDTO>> PatchNews(int accountId, int newsId, CancellationToken cts);
    }
}
