/*
 * Builds one of two token requests and sends it through the authorization service. Each
 * constructor fills a single AuthorizationDataParameters object with the fields its grant type
 * needs. Configurate then passes that object, and no bearer token, to IAuthorization.Authorization
 * inside MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Sign-in request: a password grant with login and password, or a refresh grant with the
    /// refresh token. It carries no bearer token.
    /// </summary>
    public class Authorization : BaseRequest<AuthorizationResponseDTO>
    {
        /// <summary>
        /// Set once by whichever constructor ran. The two grants fill different fields: the
        /// password form has no RefreshToken, and the refresh form has no Username or Password.
        /// </summary>
        private readonly AuthorizationDataParameters _authParameters;

        /// <summary>
        /// This uses the base constructor that takes no token storage, unlike the other requests
        /// here.
        /// </summary>
        public Authorization(string login, string password, string clientSecret, string clientId,
            IHttpRequestConfiguration config, CancellationToken cancellationToken)
            : base(config, cancellationToken)
        {
            _authParameters = new AuthorizationDataParameters()
            {
                GrantType = "password",
                Username = login,
                Password = password,
                ClientId = clientId,
                ClientSecret = clientSecret
            };
        }

        public Authorization(string refreshToken, string clientSecret, string clientId,
            IHttpRequestConfiguration config, CancellationToken cancellationToken)
            : base(config, cancellationToken)
        {
            // The refresh grant sends the stored refresh token in place of login and password.
            // ClientId and ClientSecret are sent with both grants.
            _authParameters = new AuthorizationDataParameters()
            {
                GrantType = "refresh_token",
                RefreshToken = refreshToken,
                ClientId = clientId,
                ClientSecret = clientSecret
            };
        }

        /// <summary>
        /// The token argument is ignored. Only _authParameters goes to the service.
        /// </summary>
        protected override async Task<RequestResult<AuthorizationResponseDTO>> Configurate(object service, HttpClient client, HttpRequest<AuthorizationResponseDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as IAuthorization).Authorization(_authParameters, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
