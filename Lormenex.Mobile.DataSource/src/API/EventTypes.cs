/*
 * Fetches the event types of one account. Configurate passes the account id and token to
 * ICommonData.GetEventTypesData with no query parameters. The returned names are what
 * CarEventHistory and CarTrackHistory accept as type filters.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request for the names, descriptions and colours of the event types of an account.
    /// </summary>
    public class EventTypes : BaseRequest<EventTypesDTO>
    {
        private readonly int _accountId;

        /// <summary>
        /// Only the account id is stored; the list comes unpaged in a single call.
        /// </summary>
        public EventTypes(int accountId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
        }

        protected override async Task<RequestResult<EventTypesDTO>> Configurate(object service, HttpClient client, HttpRequest<EventTypesDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The service must implement ICommonData; the as cast yields null otherwise and
                // the call throws.
                return await (service as ICommonData).GetEventTypesData(_accountId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
