/*
 * Fetches the news messages of one account. Configurate, called by the base request with the
 * service and the current token, passes the stored account id to GetNewsData inside MakeRequest
 * and returns the list result; no query parameters are added.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the news messages of an account.
    /// </summary>
    public class NewsData : BaseRequest<NewsDataDTO>
    {
        private readonly int _accountId;

        public NewsData(int accountId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
        }

        protected override async Task<RequestResult<NewsDataDTO>> Configurate(object service, HttpClient client, HttpRequest<NewsDataDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement ICommonData for this call to reach GetNewsData.
                return await (service as ICommonData).GetNewsData(_accountId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
