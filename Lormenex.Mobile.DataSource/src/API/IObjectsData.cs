using Lormenex.Mobile.DataSource.DTO;
using Refit;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.DataSource.API;

/// <summary>
/// Objects data API interface.
/// </summary>
/// <seealso cref="IAuthorizationData" />
[Headers("Accept: application/vnd.api+json", "Content-Type: application/json")]
public interface IObjectsData
{
    /// <summary>
    /// Over Cars is being iterated and get data from car to create object <see cref="CarLogicX"/>.
    /// </summary>
    /// <param name="account_id">The account.</param>
    /// <param name="parameters">The parameters:
    /// fields - clear syntax (list of fields<br/>
    /// expand - [ history ]<br/>
    /// filter - (by_last_activity, lost_gsm_signal, lost_gsm_signal_ago, ignition_on, ignition_on_ago, speed_min, speed_max, speed_ago, street, region_id, residence_id, city_id).
    /// </param>
    /// <param name="token">The token.</param>
    /// <param name="cancelletionToken">The cancellation token.</param>
    /// <returns>Task<CarsInformationDTO>.</returns>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars")]
    Task<CarsInformationDTO> CarsInformation([AliasAs("account_id")] int accountId, [Query] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Requests the current state of all cars data.
    /// </summary>
    /// <param name="account_id">The account identifier.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="token">The token.</param>
    /// <returns>Task.</returns> 
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars/states")]
    Task<CarsCurrentStateDTO> CarsCurrentState([AliasAs("account_id")] int accountId, [Query] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Requests the current state of the car data.
    /// </summary>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars/states/{car_id}")]
    Task<CarCurrentStateDTO> CarCurrentState([AliasAs("account_id")] int accountId, [AliasAs("car_id")] int carId, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Gets the cars aggregated information. The reserved request must be shorter than two month.
    /// </summary>
    /// <param name="account_id">The account_id.</param>
    /// <param name="date_from">The date_from.</param>
    /// <param name="type">aggr_types[hour, daily, weekly, monthly]. If 'type' = 'hour' then request must be in hour cycle.</param>
    /// <param name="parameters">car_ids, date_to types, weekdays, only_last.</param>
    /// <param name="token">The token.</param>
    /// <param name="cancelletionToken">The cancellation token.</param>
    /// <returns>Task.</returns>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars/aggregated/{date_from}/{type}")]
    Task<CarsAggregatedInformationDTO> GetCarsAggregatedInformation([AliasAs("account_id")] int accountId, [AliasAs("date_from")] string dateFrom, [AliasAs("type")] string type,
                        [Query] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Gets the car aggregated information. The reserved request must be shorter than two month.
    /// </summary>
    /// <param name="account_id">The account identifier.</param>
    /// <param name="car_id">The car identifier.</param>
    /// <param name="date_from">The date_from.</param>
    /// <param name="date_to">The date to.</param>
    /// <param name="token">The token.</param>
    /// <returns>Task.</returns>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars/{car_id}/history/aggregated/{date_from}/{date_to}")]
    Task<CarAggregatedInformationDTO> GetCarAggregatedInformation([AliasAs("account_id")] int accountId, [AliasAs("car_id")] int carId, [AliasAs("date_from")] string dateFrom, [AliasAs("date_to")] string dateTo, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Gets the car track history information. The reserved request must be shorter than two month.
    /// </summary>
    /// <param name="account_id">The account_id.</param>
    /// <param name="car_id">The car_id.</param>
    /// <param name="date_from">The date_from.</param>
    /// <param name="date_to">The date_to.</param>
    /// <param name="parameters">The parameters: simplified, accelerations.</param>
    /// <param name="token">The token.</param>
    /// <param name="cancelletionToken">The cancellation token.</param>
    /// <returns>Task.</returns>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars/{car_id}/history/track/{date_from}/{date_to}")]
    Task<CarTrackHistoryDTO> GetCarTrackHistory([AliasAs("account_id")] int accountId, [AliasAs("car_id")] int carId, [AliasAs("date_from")] string dateFrom, [AliasAs("date_to")] string dateTo,
                     [Query] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Car types information <see cref="CarTypeDataDTO"/>
    /// </summary>
    /// <param name="token">The token.</param>
    /// <param name="cancelletionToken">The cancellation token.</param>
    /// <returns>Task.</returns>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/carsTypes")]
    Task<CarTypesDTO> GetCarTypes([Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Gets the car event history. The reserved request must be shorter than one day.
    /// </summary>
    /// <param name="account_id">The account identifier.</param>
    /// <param name="car_id">The car identifier.</param>
    /// <param name="datetime_from">The datetime from.</param>
    /// <param name="datetime_to">The datetime to.</param>
    /// <param name="parameters">The parameters: format[clear], types.</param>
    /// <param name="token">The token.</param>
    /// <param name="cancelletionToken">The cancellation token.</param>
    /// <returns>Task.</returns>
    [Headers("Authorization: Bearer")]
    [Get("/v2.1/user/{account_id}/cars/{car_id}/history/events/{datetime_from}/{datetime_to}")]
    Task<CarEventHistoryDTO> CarEventHistory([AliasAs("account_id")] int accountId, [AliasAs("car_id")] int carId, [AliasAs("datetime_from")] string dateFrom, [AliasAs("datetime_to")] string dateTo,
                        [Query] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);

    /// <summary>
    /// Gets the olap data.
    /// object_id is car_id is multidim_id is date<br/>
    /// multidim_id<br/>
    /// hour<br/>
    /// daily<br/>
    /// weekdays<br/>
    /// monthly<br/>
    /// yearly<br/>
    /// allTime<br/>
    /// hour<br/>
    /// object_id<br/>
    /// multidim_id<br/>
    /// value[distance,motoHours,drivingTimeNoStops,driverOffDuration,driverOnDuration,driverOnAloneDuration,beginDuration,endDuration,idlingDuration,stopDuration,driveWithIdlingDuration,driveWithStopDuration]
    /// </summary>
    /// <param name="account_id">The account identifier.</param>
    /// <param name="parameters">The parameters:<br/>
    /// filter.carOrGroup.carId[]<br/>
    /// filter.carOrGroup.groupId[]<br/>
    /// measurement.units<br/>
    /// (conversions - All conversions in the olap represent a value in meters, liters)<br/>
    /// filter.dateTime.date_from<br/>
    /// filter.dateTime.date_to<br/>
    /// filter.multidimId[hour, daily, weekdays, monthly, yearly, allTime].</param>
    /// <param name="token">The token.</param>
    /// <param name="cancelletionToken">The cancellation token.</param>
    /// <returns>Task.</returns>
    [Headers("Authorization: Bearer", "Accept: application/vnd.api+json")]
    [Get("/v2.1/user/{account_id}/olap/cars")]
    Task<OlapDataDTO> GetOlapData([AliasAs("account_id")] int accountId, [Query] Dictionary<string, object> parameters, [Authorize("Bearer")] string token, CancellationToken cancelletionToken);
}
