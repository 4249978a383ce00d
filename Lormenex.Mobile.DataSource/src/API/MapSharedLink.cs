/*
 * Creates a shared map link for one account. The constructor builds the whole POST body once.
 * Configurate, which the base request calls with a service, client and token, passes that body and
 * the account id to CreateSharedLinkData inside MakeRequest, and returns the SharedLinkDTO result
 * whose MapLink carries the link.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Request that creates a link showing the listed cars on a map until validTo (UTC).
    /// </summary>
    public class MapSharedLink : BaseRequest<SharedLinkDTO>
    {
        private readonly int _accountId;

        private readonly SharedLinkParameters _sharedLink;

        public MapSharedLink(int accountId, string note, DateTime validTo, List<int> carIds, IHttpRequestConfiguration config,
            IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            // The body puts the note, validTo and car ids under data.attributes, with type
            // "spectator". The carIds list is stored by reference, not copied, so any change the
            // caller makes to it before the request runs is sent too.
            _sharedLink = new SharedLinkParameters()
            {
                Data = new SharedLinkParametersData()
                {
                    Type = "spectator",
                    Attributes = new SharedLinkParametersAttributes()
                    {
                        Note = note,
                        ValidTo = validTo,
                        CarIds = carIds
                    }
                }
            };
        }

        protected override async Task<RequestResult<SharedLinkDTO>> Configurate(object service, HttpClient client, HttpRequest<SharedLinkDTO> httpRequest, string token)
        {
            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as ICommonData).CreateSharedLinkData(_accountId, _sharedLink, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
