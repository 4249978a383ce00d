/*
 * Fetches aggregated figures for an account's cars over one calendar period around a date. Either
 * constructor only stores state; the shorter one chains with a null car list. Configurate adds
 * paging and any car filter to _parameters, turns the period enum into its wire text, and calls
 * IObjectsData.GetCarsAggregatedInformation with the date in ISO form and the token.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the totals of all the account's cars, or of the listed ones, for the day, week or
    /// month that holds the date.
    /// </summary>
    public class CarsAggregatedInformation : BaseRequest<CarsAggregatedInformationDTO>
    {
        private readonly int _accountId;

        private readonly DateTime _date;

        private readonly CarAggregatedDateType _type;

        /// <summary>
        /// Null and an empty list both mean "no filter": Configurate checks for both before adding
        /// car_ids.
        /// </summary>
        private readonly List<int> _carIds;

        private readonly int? _offset;

        private readonly int? _limit;

        /// <summary>
        /// Passing null for carIds lands in the check in Configurate that skips car_ids.
        /// </summary>
        public CarsAggregatedInformation(int accountId, DateTime date, CarAggregatedDateType type, int? offset, int? limit,
            IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : this(accountId, date, type, null, offset, limit, config, authTokenStorage, cancellationToken)
        {
        }

        public CarsAggregatedInformation(int accountId, DateTime date, CarAggregatedDateType type, List<int> carIds, int? offset, int? limit,
            IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _date = date;
            _type = type;
            _carIds = carIds;
            _offset = offset;
            _limit = limit;
        }

        /// <summary>
        /// The type goes into the path as its EnumMember text (day, week, month); car_ids only when
        /// cars are listed.
        /// </summary>
        protected override async Task<RequestResult<CarsAggregatedInformationDTO>> Configurate(object service, HttpClient client, HttpRequest<CarsAggregatedInformationDTO> httpRequest, string token)
        {
            AddPaging(_offset, _limit);
            if (_carIds != null && _carIds.Count > 0)
            {
                // The ids are joined with commas and no spaces, e.g. ids 3, 7 and 12 give
                // "3,7,12".
                AddParameter("car_ids", string.Join(",", _carIds));
            }
            // The enum value is looked up as a field by its name and its EnumMember text is read.
            // A value that is not a named member makes GetField return null, and a member without
            // EnumMember makes GetCustomAttribute return null. Either way this line throws
            // NullReferenceException.
            var type = typeof(CarAggregatedDateType).GetField(_type.ToString()).GetCustomAttribute<EnumMemberAttribute>().Value;

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // _date gets a literal Z with no conversion. The server picks the day, week or
                // month from it, so it should be UTC already.
                return await (service as IObjectsData).GetCarsAggregatedInformation(_accountId, _date.ToISOFormat(), type, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
