/*
 * Requests the OLAP periods of one account that match a period type and whose start date lies in a
 * given range. Configurate builds a single filter expression from the stored type and dates and
 * adds it as filter[olapPeriod]. It then passes the inherited _parameters to
 * ICommonData.GetOlapPeriodData through MakeRequest.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Класс, описывающий запрос
    /// </summary>
    public class OlapDeriods : BaseRequest<OlapPeriodsDTO>
    {
        //Фильтр по периодам
        private const string FILTER_BY_PERIOD = "filter[olapPeriod]";

        //Параметры фильтра по периодам
        private const string FILTER_BY_PERIOD_PARAMETERS = "and(eq(PeriodType,'{period_type}'),and(gte(DateFrom,'{Tdate_fromZ}'),lte(DateFrom,'{Tdate_toZ}')))";

        //Пользователь, который запрашивает данные
        private int _accountId;

        //Начальное время
        private DateTime _from;

        //Конечное время
        private DateTime _to;

        //Тип периода
        private string _periodType;

        public OlapDeriods(int accountId, DateTime from, DateTime to, string periodType, 
            IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, 
            CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _from = from;
            _to = to;
            _periodType = periodType;
        }

        protected override async Task<RequestResult<OlapPeriodsDTO>> Configurate(object service, HttpClient client, HttpRequest<OlapPeriodsDTO> httpRequest, string token)
        {
            // Both bounds test DateFrom (gte for from, lte for to), so a period matches when its
            // start falls within the inclusive range, whatever its end. For type month, the first
            // clause reads eq(PeriodType,'month'). The dates are written by the ToISOFormat
            // extension.
            AddParameter(FILTER_BY_PERIOD, FILTER_BY_PERIOD_PARAMETERS
                .Replace("{period_type}", _periodType)
                    .Replace("{Tdate_fromZ}", _from.ToISOFormat())
                    .Replace("{Tdate_toZ}", _to.ToISOFormat()));
            // The filter is added before this call, so it is already in the parameters handed to
            // GetOlapPeriodData.
            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as ICommonData).GetOlapPeriodData(_accountId, _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
