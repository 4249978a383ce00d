/*
 * Declares login by credentials and the token refresh, both asynchronous and cancellable, and both
 * return an AuthorizationResponseDTO wrapped in RequestResult.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.Core.Interfaces
{
    public interface IAuthentificationDataService
    {
        Task<RequestResult<AuthorizationResponseDTO>> Authentification(string login, string password, CancellationToken cts);
        /// <summary>
        /// Takes only the current refresh token, so a caller can renew access without sending the
        /// password again.
        /// </summary>
        Task<RequestResult<AuthorizationResponseDTO>> RefreshToken(string currentRefreshToken, CancellationToken cts);
    }
}
