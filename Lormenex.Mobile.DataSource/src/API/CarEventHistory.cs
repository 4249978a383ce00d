/*
 * Fetches the events of one car between two instants, filtered by event type names. The
 * constructor only stores its arguments. Configurate adds the type names through AddTypes, formats
 * both bounds with ToISOFormat, and sends everything with the token to
 * IObjectsData.CarEventHistory.
 */
using Lormenex.Mobile.Additional.Extentions;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the events of one car over a period, limited to the given event type names.
    /// </summary>
    public class CarEventHistory : BaseRequest<CarEventHistoryDTO>
    {
        private readonly int _userId;

        private readonly int _carId;

        private readonly DateTime _from;

        private readonly DateTime _to;

        /// <summary>
        /// The caller's list is kept by reference, not copied. Whatever it holds when Configurate
        /// runs is what gets added, not what it held at construction.
        /// </summary>
        private readonly List<string> _eventTypeNames;

        public CarEventHistory(int userId, int carId, DateTime from, DateTime to, List<string> eventTypeNames, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _userId = userId;
            _carId = carId;
            _from = from;
            _to = to;
            _eventTypeNames = eventTypeNames;
        }

        protected override async Task<RequestResult<CarEventHistoryDTO>> Configurate(object service, HttpClient client, HttpRequest<CarEventHistoryDTO> httpRequest, string token)
        {
            // This runs before MakeRequest so the type filter is already in _parameters when the
            // lambda passes them to the service.
            AddTypes(_eventTypeNames);

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // Both bounds get a literal Z without any conversion, so _from and _to are
                // expected in UTC.
                return await (service as IObjectsData).CarEventHistory(_userId, _carId, _from.ToISOFormat(), _to.ToISOFormat(), _parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
