/*
 * Downloads the SVG icon of one car type by its image id. Configurate passes only the id and the
 * cancellation token to ICommonData.GetCarImage.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the SVG icon of a car type; the route takes no token.
    /// </summary>
    public class CarIcon : BaseRequest<string>
    {
        private readonly int _imageId;

        /// <summary>
        /// The token storage goes to the base constructor as in the other requests, even though
        /// nothing here uses a token.
        /// </summary>
        public CarIcon(int imageId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _imageId = imageId;
        }

        /// <summary>
        /// The token argument is received but never passed on.
        /// </summary>
        protected override async Task<RequestResult<string>> Configurate(object service, HttpClient client, HttpRequest<string> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as ICommonData).GetCarImage(_imageId, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
