/*
 * Builds an OLAP data request for chosen periods, indicators and cars. The constructor only stores
 * its arguments. Configurate turns them into query parameters (a with_data flag, optional paging
 * and a combined filter). It then passes the inherited _parameters dictionary to
 * IObjectsData.GetOlapData through MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using Lormenex.Mobile.DataSource.Rest;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Класс, описывающий запрос на получение детальных данных по передаваемому индикатору и машинам
    /// </summary>
    public class OlapCarsData : BaseRequest<OlapDataDTO>
    {
        private const string WITH_DATA = "with_data";

        private const string OLAP_FILTER = "filter[olapData]";

        //Шаблон для выставления параметров запроса
        private const string OLAP_INDICATOR_CARS_TEMPLATE = "and(in(Period,{period_ids}),and(in(Indicator,{indicator_ids}),in(Object,{object_ids})))";

        //Запрос оффсета
        private int? _offset;

        //Запрос количества записей на страницу
        private int? _limit;

        //Пользователь, который запрашивает данные
        private int _accountId;

        //Период
        private int[] _olapPeriodIds;

        //Индикатор
        private int[] _olapIndicatorIds;

        //Машины
        private int[] _carIds;

        //Требуются ли детали
        private bool _isNeedData;

        public OlapCarsData(int accountId, int[] olapPeriodIds, int[] olapIndicatorIds, int[] carIds,
            int? offset, int? limit, bool needData, IHttpRequestConfiguration config,
            IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _offset = offset;
            _limit = limit;
            _olapIndicatorIds = olapIndicatorIds;
            _olapPeriodIds = olapPeriodIds;
            _carIds = carIds;
            _isNeedData = needData;
        }

        protected override async Task<RequestResult<OlapDataDTO>> Configurate(
            object service, HttpClient client, HttpRequest<OlapDataDTO> httpRequest, string token)
        {
            // with_data is always added, as the literal text true or false rather than as a bool.
            AddParameter(WITH_DATA, _isNeedData ? "true" : "false");

            // The paging keys are added only when set; an offset or limit of 0 still counts as set
            // and is sent.
            if (_offset.HasValue)
            {
                AddParameter("page[offset]", _offset.Value);
            }

            if (_limit.HasValue)
            {
                AddParameter("page[limit]", _limit.Value);
            }

            // The filter is added only when all three id arrays are non-null and non-empty. If any
            // of them is missing, no filter is sent at all rather than a partial one.
            if (_carIds != null && _carIds.Length > 0 && _olapIndicatorIds != null && _olapIndicatorIds.Length > 0 && _olapPeriodIds != null && _olapPeriodIds.Length > 0)
            {
                // Each placeholder is replaced by a comma-joined id list. For example, periods
                // {3}, indicators {5,6} and cars {10,11} give
                // and(in(Period,3),and(in(Indicator,5,6),in(Object,10,11))).
                AddParameter(OLAP_FILTER, OLAP_INDICATOR_CARS_TEMPLATE
                                            .Replace("{period_ids}", string.Join(",", _olapPeriodIds))
                                            .Replace("{object_ids}", string.Join(",", _carIds))
                                            .Replace("{indicator_ids}", string.Join(",", _olapIndicatorIds)));
            }

            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as IObjectsData).GetOlapData(_accountId, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
