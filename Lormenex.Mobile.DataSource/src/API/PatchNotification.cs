/*
 * Marks one notification as read and attaches a user comment. The constructor stores the account
 * id, the long notification id and the comment. Configurate wraps them in a patch body and sends
 * it through INotificationData.PatchNotification inside MakeRequest.
 */
using Lormenex.Mobile.DataSource.DTO;
using Lormenex.Mobile.DataSource.Parameters;
using Lormenex.Mobile.DataSource.Rest;
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using System.Net.Http;

namespace Lormenex.Mobile.DataSource.API
{
    /// <summary>
    /// Класс, описывающий запрос на обновление статуса уведомления
    /// </summary>
    public class PatchNotification : BaseRequest<PatchNotificationParametersDTO>
    {
        //Id пользователя, который запрашивает обновления
        private readonly int _accountId;

        //Id уведомления
        private readonly long _notificationId;

        //Комментарий пользователя об уведомлении, который надо отобразить в статусе
        private readonly string _comment;

        public PatchNotification(int accountId, long notificationId, string comment, IHttpRequestConfiguration config,
            IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
            : base(config, authTokenStorage, cancellationToken)
        {
            _accountId = accountId;
            _notificationId = notificationId;
            _comment = comment;
        }

        protected override async Task<RequestResult<PatchNotificationParametersDTO>> Configurate(object service, HttpClient client, HttpRequest<PatchNotificationParametersDTO> httpRequest, string token)
        {
            // The body repeats the notification id from the route, fixes the type to notification
            // and the status to read, and puts the stored comment next to the status. Whether a
            // null comment is written depends on the configured serializer.
            var parameters = new PatchNotificationParameters()
            {
                Data = new PatchNotificationParametersData()
                {
                    Id = _notificationId,
                    Type = "notification",
                    Attributes = new PatchNotificationParametersAttributes()
                    {
                        Status = "read",
                        Comment = _comment
                    }
                }
            };

            var result = await httpRequest.MakeRequest(async ct =>
            {
                // The account and notification ids fill the route, and the same parameters object
                // is serialized as the body.
                return await (service as INotificationData).PatchNotification(_accountId, _notificationId, parameters, token, ct);
            }, _cancellationToken);
            return result;
        }
    }
}
