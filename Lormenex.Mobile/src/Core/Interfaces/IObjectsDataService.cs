/*
 * Declares cancellable asynchronous requests for cars (objects) in an account: lists, current
 * state, aggregated data, track and event history, car types and OLAP data. Each returns its DTO
 * wrapped in RequestResult. List calls take nullable offset and limit, so a caller can pass null
 * to leave paging off.
 */
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface IObjectsDataService
    {
        Task<RequestResult<CarsInformationDTO>> Cars(int accountId, int? offset, int? limit, CancellationToken cts);
        Task<RequestResult<CarsCurrentStateDTO>> CarsCurrentState(int accountId, int? offset, int? limit, CancellationToken cts);
        /// <summary>
        /// Returns the state of one car, while CarsCurrentState returns the paged list for the
        /// account.
        /// </summary>
        Task<RequestResult<CarCurrentStateDTO>> CarCurrentState(int carId, int accountId, CancellationToken cts);
        /// <summary>
        /// The aggregation is keyed by dateTo and a CarAggregatedDateType, not by an explicit start
        /// date.
        /// </summary>
        Task<RequestResult<CarsAggregatedInformationDTO>> CarsAggregatedData(int accountId, DateTime dateTo, CarAggregatedDateType type, int? offset, int? limit, CancellationToken cts);
        /// <summary>
        /// This overload adds a list of car ids, so the aggregation can be narrowed to chosen cars.
        /// </summary>
        Task<RequestResult<CarsAggregatedInformationDTO>> CarsAggregatedData(int accountId, List<int> carIds, DateTime dateTo, CarAggregatedDateType type, int? offset, int? limit, CancellationToken cts);
        Task<RequestResult<CarAggregatedInformationDTO>> CarAggregatedData(int carId, int userId, DateTime dateFrom, DateTime dateTo, CancellationToken cts);
        Task<RequestResult<CarTrackHistoryDTO>> CarTrackData(int carId, int userId, DateTime dateFrom, DateTime dateTo, List<string> @params, CancellationToken cts);
        Task<RequestResult<CarTypesDTO>> CarTypes(CancellationToken cts);
        /// <summary>
        /// Periods, indicators and cars are passed as int arrays. needData is a flag passed along
        /// with the request.
        /// </summary>
        Task<RequestResult<OlapDataDTO>> GetOlapPeriodData(int accountId, int[] olapPeriodIds, int[] olapIndicatorIds, int[] carIds, int? offset, int? limit, bool needData, CancellationToken cts);
        Task<RequestResult<CarEventHistoryDTO>> CarEventHistory(int userId, int carId, DateTime dateFrom, DateTime dateTo, List<string> @params, CancellationToken cts);
    }
}
