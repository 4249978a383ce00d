/*
 * Refit contract that posts the authorization parameters as a JSON body to the OAuth token
 * endpoint and deserializes the reply into the authorization response.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Refit;

namespace Lormenex.Mobile.DataSource.API
{
    [Headers("Content-Type: application/json")]
    public interface IAuthorization
    {
        [Post("/v2.1/oauth/token")]
        Task<AuthorizationResponseDTO> Authorization([Body(BodySerializationMethod.Json)] AuthorizationDataParameters parameters, CancellationToken cancelletionToken);
    }
}
