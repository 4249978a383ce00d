/*
 * Fetches vehicle data from the REST API. Every method builds one request object from its
 * arguments, ConfigurationManager's shared request configuration and authorization token storage,
 * and the caller's cancellation token. It runs that request with Execute<IObjectsData>(true) and
 * returns the RequestResult without inspecting it. The class keeps no fields, so calls are
 * independent and need no order. When changing a method, check the request constructor's argument
 * order, which does not always follow this method's parameter order.
 */
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Core.Services
{
    public class ObjectsDataService: IObjectsDataService
    {
        public async Task<RequestResult<CarAggregatedInformationDTO>> CarAggregatedData(int carId, int userId, DateTime dateFrom, DateTime dateTo, CancellationToken cts)
        {
            // The request takes userId first and carId second, the reverse of this method's
            // parameters; swapping them here would query with the ids exchanged.
            var result = await new CarAggregatedInformation(
                userId, 
                carId, dateFrom, dateTo, 
                ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
                .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarCurrentStateDTO>> CarCurrentState(int carId, int accountId, CancellationToken cts)
        {
            // Same reversal: accountId goes before carId in the request.
            var result = await new CarCurrentState(
                accountId,
                carId,
                ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
                .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarEventHistoryDTO>> CarEventHistory(int userId, int carId, DateTime dateFrom, DateTime dateTo, List<string> @params, CancellationToken cts)
        {
            // Here userId already comes first in both the method and the request; @params is
            // passed through unchanged.
            var result = await new CarEventHistory(
                userId, 
                carId, dateFrom, dateTo, @params, 
                ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
               .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarsInformationDTO>> Cars(int accountId, int? offset, int? limit, CancellationToken cts)
        {
            // Backed by the CarInformation request; offset and limit may be null.
            var result = await new CarInformation(
                accountId, 
                offset, limit, 
                ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
               .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarsAggregatedInformationDTO>> CarsAggregatedData(int accountId, DateTime dateTo, CarAggregatedDateType type, int? offset, int? limit, CancellationToken cts)
        {
            // Overload without car ids; the request receives dateTo and type before the paging
            // values.
            var result = await new CarsAggregatedInformation(
                accountId, 
                dateTo, type, 
                offset, limit, 
                ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
                .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarsAggregatedInformationDTO>> CarsAggregatedData(int accountId, List<int> carIds, DateTime dateTo, CarAggregatedDateType type, int? offset, int? limit, CancellationToken cts)
        {
            // carIds goes after type and before offset in this request constructor, unlike its
            // place in the method's parameter list.
            var result = await new CarsAggregatedInformation(
               accountId,
               dateTo, type, carIds,
               offset, limit,
               ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
               .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarsCurrentStateDTO>> CarsCurrentState(int accountId, int? offset, int? limit, CancellationToken cts)
        {
            // Paged counterpart of CarCurrentState for an account, with nullable offset and limit.
            var result = await new CarsCurrentState(
                 accountId,
                 offset, limit,
                 ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
                .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<CarTrackHistoryDTO>> CarTrackData(int carId, int userId, DateTime dateFrom, DateTime dateTo, List<string> @params, CancellationToken cts)
        {
            // As in CarAggregatedData, userId is passed before carId.
            var result = await new CarTrackHistory(
                userId, 
                carId, dateFrom, dateTo, @params, 
                ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
               .Execute<IObjectsData>(true);
            return result;

        }

        public async Task<RequestResult<CarTypesDTO>> CarTypes(CancellationToken cts)
        {
            // Takes no arguments beyond the shared configuration, the token storage and the
            // cancellation token.
            var result = await new CarTypes(
                 ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
                .Execute<IObjectsData>(true);
            return result;
        }

        public async Task<RequestResult<OlapDataDTO>> GetOlapPeriodData(int accountId, int[] olapPeriodIds, int[] olapIndicatorIds, int[] carIds, int? offset, int? limit, bool needData, CancellationToken cts)
        {
            // The three id arrays and needData are forwarded in the order received to the
            // OlapCarsData request.
            var result = await new OlapCarsData(
                 accountId, olapPeriodIds, olapIndicatorIds, carIds, 
                 offset, limit, needData, 
                 ConfigurationManager.RequestConfiguration, ConfigurationManager.AuthorizationTokenStorage, cts)
                .Execute<IObjectsData>(true);
            return result;
        }
    }
}
