/*
 * Fetches the about-page HTML. Configurate gets a service object and a token and passes the token
 * to ICommonData.GetAboutApplicationData inside MakeRequest, which is also given the stored
 * cancellation token.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the about page, an HTML text.
    /// </summary>
    public class AboutApplication : BaseRequest<string>
    {
        public AboutApplication(IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {

        }

        protected override async Task<RequestResult<string>> Configurate(object service, HttpClient client, HttpRequest<string> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement ICommonData: the as cast gives null for any other
                // object, and the call then throws NullReferenceException.
                return await (service as ICommonData).GetAboutApplicationData(token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
