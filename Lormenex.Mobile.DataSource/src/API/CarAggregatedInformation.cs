/*
 * Asks the objects-data service for one car's aggregated figures between two instants. The
 * constructor only stores the user, the car and the bounds. Configurate turns the bounds into ISO
 * text when the request is made and sends them with the token.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the totals of one car over a period; both bounds go into the path in ISO format.
    /// </summary>
    public class CarAggregatedInformation : BaseRequest<CarAggregatedInformationDTO>
    {
        private readonly int _userId;

        private readonly int _carId;

        private readonly DateTime _dateFrom;

        private readonly DateTime _dateTo;

        /// <summary>
        /// Nothing here checks that dateFrom comes before dateTo; the pair is sent as given.
        /// </summary>
        public CarAggregatedInformation(int userId, int carId, DateTime dateFrom, DateTime dateTo, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _userId = userId;
            _carId = carId;
            _dateFrom = dateFrom;
            _dateTo = dateTo;
        }

        protected override async Task<RequestResult<CarAggregatedInformationDTO>> Configurate(object service, HttpClient client, HttpRequest<CarAggregatedInformationDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // ToISOFormat appends the Z suffix without converting the time. A local time would
                // therefore be sent as if it were UTC, off by the device's offset, so the stored
                // dates need to be UTC already.
                return await (service as IObjectsData).GetCarAggregatedInformation(_userId, _carId, _dateFrom.ToISOFormat(), _dateTo.ToISOFormat(), token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
