/*
 * Loads the object groups of one account. The constructor keeps the account id and passes the
 * configuration, token storage and cancellation to BaseRequest, and Configurate calls
 * ICommonData.GetGroupData through MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    public class ObjectsGroups : BaseRequest<ObjectGroupsDTO>
    {
        private int _accountId;

        public ObjectsGroups(int accountId, IHttpRequestConfiguration config, IAuthorizationTokenStorage authHendler, CancellationToken cancellationToken) : base(config, authHendler, cancellationToken)
        {
            _accountId = accountId;
        }

        protected override async Task<RequestResult<ObjectGroupsDTO>> Configurate(object service, HttpClient client, HttpRequest<ObjectGroupsDTO> httpRequest, string token)
        {
            // No query parameters are added, so the request depends only on the account id and the
            // token.
            var result = await httpRequest.MakeRequest(async ct =>
            {
                return await (service as ICommonData).GetGroupData(_accountId, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
