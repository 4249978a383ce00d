/*
 * Signs in with a login and password, or renews tokens with a refresh token, each through an
 * Authorization request built from ConfigurationManager's client id, client secret and request
 * configuration. When the result is valid, the access token's payload is decoded and attached as
 * JWTTokenResponseDTO; invalid results are returned as they are.
 */
using Lormenex.Mobile.Core.Interfaces;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using Lormenex.Mobile.Additional.Helpers;
using Newtonsoft.Json;

namespace Lormenex.Mobile.Core.Services;

/// <summary>
/// Authentification data service.
/// </summary>
public class AuthentificationDataService : IAuthentificationDataService
{
    /// <summary>
    /// Calls the server.
    /// </summary>
    /// <returns>The server.</returns>
    /// <param name="login">Login.</param>
    /// <param name="password">Password.</param>
    /// <param name="cts">Cts.</param>
    public async Task<RequestResult<AuthorizationResponseDTO>> Authentification(
        string login, string password, CancellationToken cts)
    {
        var authRequest = new Authorization(login, password, ConfigurationManager.ClientSecret, ConfigurationManager.ClientId, ConfigurationManager.RequestConfiguration, cts);
        var result = await authRequest.Execute<IAuthorization>();

        if (result.IsValid)
        {
            // The access token is expected in header.payload.signature form; segment 1 is the
            // base64url-encoded JSON payload, and a token with no dot makes this index throw.
            var decodedTokenParts = result.Data.AccessToken.Split('.');
            var json = decodedTokenParts[1].Base64UrlDecode();
            result.Data.JWTTokenResponseDTO = JsonConvert.DeserializeObject<JWTTokenResponseDTO>(json);
        }

        return result;
    }

    public async Task<RequestResult<AuthorizationResponseDTO>> RefreshToken(
        string currentRefreshToken, CancellationToken cts)
    {
        // Same flow as Authentification, but uses the constructor overload that takes a refresh
        // token instead of credentials.
        var authRequest = new Authorization(currentRefreshToken, ConfigurationManager.ClientSecret, ConfigurationManager.ClientId, ConfigurationManager.RequestConfiguration, cts);
        var result = await authRequest.Execute<IAuthorization>();

        if (result.IsValid)
        {
            var decodedTokenParts = result.Data.AccessToken.Split('.');
            var json = decodedTokenParts[1].Base64UrlDecode();
            result.Data.JWTTokenResponseDTO = JsonConvert.DeserializeObject<JWTTokenResponseDTO>(json);
        }

        return result;
    }
}
