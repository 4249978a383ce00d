/*
 * Fetches the track of one car between two instants, with events of the named types on it. The
 * constructor only stores its arguments. Configurate adds the type names with AddTypes, formats
 * both bounds as ISO text, and calls IObjectsData.GetCarTrackHistory with _parameters and the
 * token.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the track of one car over a period, with the events of the given type names marked on it.
    /// </summary>
    public class CarTrackHistory : BaseRequest<CarTrackHistoryDTO>
    {
        private readonly int _userId;

        private readonly int _carId;

        private readonly DateTime _from;

        private readonly DateTime _to;

        /// <summary>
        /// Held by reference, so later changes the caller makes to this list before Configurate
        /// runs are what get sent.
        /// </summary>
        private readonly List<string> _eventTypeNames;

        public CarTrackHistory(int userId, int carId, DateTime from, DateTime to, List<string> eventTypeNames, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _userId = userId;
            _carId = carId;
            _from = from;
            _to = to;
            _eventTypeNames = eventTypeNames;
        }

        protected override async Task<RequestResult<CarTrackHistoryDTO>> Configurate(object service, HttpClient client, HttpRequest<CarTrackHistoryDTO> httpRequest, string token)
        {
            // This comes before MakeRequest so the type names are in _parameters when the lambda
            // hands them on.
            AddTypes(_eventTypeNames);

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // ToISOFormat labels the time Z without converting it, so _from and _to are
                // expected to be UTC already.
                return await (service as IObjectsData).GetCarTrackHistory(_userId, _carId, _from.ToISOFormat(), _to.ToISOFormat(), _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
