using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Globalization;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the addresses of points, each a (latitude, longitude) pair. The form carries
    /// account_id, lat[i] and lon[i]; the answer lists the addresses in the same order.
    /// </summary>
    public class Geocoding : BaseRequest<GeocodingResponseDTO>
    {
        private readonly int _accountId;

        private readonly List<Tuple<double, double>> _coordinates;

        public Geocoding(int accountId, List<Tuple<double, double>> coordinates, IHttpRequestConfiguration config,
            IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _coordinates = coordinates;
        }

        protected override async Task<RequestResult<GeocodingResponseDTO>> Configurate(object service, HttpClient client, HttpRequest<GeocodingResponseDTO> httpRequest, string token)
        {
            AddParameter("account_id", _accountId);
            for (int i = 0; i < _coordinates.Count; i++)
            {
                // Invariant text, so a decimal comma of the phone's culture never reaches the form.
                AddParameter($"lat[{i}]", _coordinates[i].Item1.ToString(CultureInfo.InvariantCulture));
                AddParameter($"lon[{i}]", _coordinates[i].Item2.ToString(CultureInfo.InvariantCulture));
            }

            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as ICommonData).Geocoding(_parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
