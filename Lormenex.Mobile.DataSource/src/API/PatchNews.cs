/*
 * Marks one info message as viewed. The constructor stores the account and news ids, and
 * Configurate builds a JSON:API-shaped patch body and sends it with ICommonData.PatchNewsData
 * through MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Класс, описывающий запрос для обновления статуса новостей на "прочитано"
    /// </summary>
    public class PatchNews : BaseRequest<PatchNewsDataDTO>
    {
        //Id пользователя
        private readonly int _accountId;

        //Id новости
        private readonly int _newsId;

        public PatchNews(int accountId, int newsId, IHttpRequestConfiguration config,
            IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _newsId = newsId;
        }

        protected override async Task<RequestResult<PatchNewsDataDTO>> Configurate(object service, HttpClient client, HttpRequest<PatchNewsDataDTO> httpRequest, string token)
        {
            // The body carries the same id as the route, with type infoMessage and status viewed;
            // no other attribute is set, so the status is the only field sent.
            var patch = new PatchNewsDataParameters()
            {
                Data = new PatchNewsDataParametersData()
                {
                    Id = _newsId,
                    Type = "infoMessage",
                    Attributes = new PatchNewsDataParametersAttrebutes()
                    {
                        Status = "viewed"
                    }
                }
            };

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The int _newsId widens implicitly to the long notificationId parameter and fills
                // info_message_id in the route.
                return await (service as ICommonData).PatchNewsData(_accountId, _newsId, patch, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
