/*
 * Keeps one process-wide set of access token, refresh token, expiry time and account id.
 * Authorization fills this set, and callers read the token through GetAuthToken. Each GetAuthToken
 * call first runs RefreshToken, which takes a static lock and renews the pair through the
 * authentication service once the token is within the configured lead time before expiry. If every
 * renewal attempt fails, LogoutCompleted subscribers are notified once with the last error message
 * and Logout wipes the stored credentials. Init sets the lead time and account id on the shared
 * instance.
 */
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using Lormenex.Mobile.DataSource.Rest;
using static Lormenex.Mobile.Core.Services.DataService;
using System.Threading.Tasks;
using System;
using System.Linq;
using System.Threading;

namespace Lormenex.Mobile.Core
{
    /// <summary>
    /// Для работы с данными учетной записью. Реализует механизм обновления токенов авторизации, в том числе в фоновом режиме.
    /// </summary>
    public class AccountManager : IAuthorizationTokenStorage, IDisposable
    {

        /// <summary>
        /// Created on first access with thread-safe initialization; Init, GetInstance and
        /// RefreshToken all work on this same instance.
        /// </summary>
        private static Lazy<AccountManager> LazyInstance = new Lazy<AccountManager>(() => new AccountManager(), true);

        /// <summary>
        /// Serializes token renewal: a caller that waited on this lock re-checks expiry inside it
        /// and skips the request if an earlier caller has already renewed.
        /// </summary>
        private static object _locker = new object();

        /// <summary>
        /// Set once a logout notification has been raised, so repeated failures or a following
        /// Logout do not raise LogoutCompleted again; only a successful Authorization clears it.
        /// </summary>
        private bool _isExpired = false;

        // time для обновления токеного ключа
        // если до истечения токенного ключа осталась _timeToTokenExpire, то ключ обновляется
        private int _timeToTokenExpire;

        /// <summary>
        /// Access token handed out by GetAuthToken; it is an empty string after Logout.
        /// </summary>
        private string _token;
        // ключ обновления токена
        private string _refreshToken;
        // дата-время окончания срока действия токена
        private DateTime _expire;
        // идентификатор учетной записи
        public int AccountId { get; private set; }
        // кол-во попыток получения нового пакета токенов
        private const int TRY_COUNT = 5;

        /// <summary>
        /// Результат авторизации на сервере.
        /// </summary>
        public AuthorizationResult Result { get; private set; }

        /// <summary>
        /// Получить токен авторизации.
        /// </summary>
        public string GetAuthToken()
        {
            // The caller can be blocked here for the whole retry cycle in RefreshToken before the
            // current token is read.
            RefreshToken();
            return _token;
        }

        /// <summary>
        /// Первоначальная инициализация (для тестирования).
        /// </summary>
        public static void Init(int timeTiTokenExpire)
        {
            // Lead time in seconds, subtracted from the expiry time; until Init sets it, it stays
            // 0 and renewal starts only after the token has already expired.
            LazyInstance.Value._timeToTokenExpire = timeTiTokenExpire;
            // A zero account id keeps IsEmpty true until Authorization stores a real one, so no
            // refresh is attempted before login.
            LazyInstance.Value.AccountId = 0;
        }

        /// <summary>
        /// Доступ к объекту.
        /// </summary>
        public static AccountManager GetInstance()
        {
            return LazyInstance.Value;
        }

        /// <summary>
        /// Авторизация.
        /// </summary>
        /// <param name="login">Имя пользователя.</param>
        /// <param name="password">Пароль.</param>
        public async Task Authorization(string login, string password, System.Threading.CancellationToken ct)
        {
            // On a valid response all four credential fields are replaced and the logout flag is
            // cleared; on an invalid one the previous credentials are left as they were.
            var tmpReq = await AuthentificationDataService.Authentification(login, password, ct);

            if (tmpReq.IsValid)
            {
                this._token = tmpReq.Data.AccessToken;
                this._refreshToken = tmpReq.Data.RefreshToken;
                // ExpiresIn is taken as seconds from now in UTC, so 3600 received at 10:00 UTC
                // gives an expiry of 11:00 UTC.
                this._expire = DateTime.UtcNow.AddSeconds(tmpReq.Data.ExpiresIn);
                this.AccountId = tmpReq.Data.JWTTokenResponseDTO.AccountId;
                _isExpired = false;
            }

            // Only the first error is reported; with no errors the message, hint and title are all
            // empty strings.
            string tmpMessage =  tmpReq.Errors.Count() > 0 ? tmpReq.Errors[0].Message : string.Empty;
            string hint = tmpReq.Errors.Count() > 0 ? tmpReq.Errors[0].Hint : string.Empty;
            string errType = tmpReq.Errors.Count() > 0 ? tmpReq.Errors[0].Title : string.Empty;

            // Result is written on every call, so callers read it after awaiting to learn whether
            // the login succeeded.
            this.Result = new AuthorizationResult(tmpReq.IsValid, tmpMessage, errType, hint, tmpReq.Exception);
        }

        /// <summary>
        /// Деавторизация.
        /// </summary>
        public void Logout()
        {
            // Clearing these makes IsEmpty true, which keeps RefreshToken from contacting the
            // server until the next Authorization.
            this._token = string.Empty;
            this._refreshToken = string.Empty;
            this._expire = DateTime.MinValue;
            this.AccountId = 0;


            // When a failed refresh has already set the logout flag, this call raises nothing.
            RaiseLogoutEvent(string.Empty);
            // Detaches every subscriber, so handlers must be attached again after the next login.
            LogoutCompleted = null;
        }

        // признак того, что данные для отправки не инициализированы
        public bool IsEmpty
        {
            get
            {
                // True when any of expiry, account id, refresh token or access token is unset; a
                // refresh can run only when all four are present.
                return (this._expire == DateTime.MinValue || this.AccountId == 0 ||
                    string.IsNullOrWhiteSpace(this._refreshToken)) || String.IsNullOrWhiteSpace(this._token);
            }
        }

        // обновление токена
        private static void RefreshToken()
        {
            if (string.IsNullOrEmpty(LazyInstance.Value._refreshToken))
            {
                return;
            }

            
            // Both checks run before the lock, so a logged-out manager returns at once without
            // waiting on other callers.
            if (LazyInstance.Value.IsEmpty) return;
            
            bool lockTaken = false;
            // The lock is held for the whole retry loop, so other callers wait until renewal
            // succeeds or gives up.
            Monitor.Enter(_locker, ref lockTaken);
            try
            {
                // если нет токена или он не заполнен или не истек, или истекает сейчас, до окончания охватывается период, отводимый на refresh
                // то обновление токена не требуется
                if ((!string.IsNullOrEmpty(LazyInstance.Value._refreshToken)) &&
                     DateTime.UtcNow > LazyInstance.Value._expire.AddSeconds(-LazyInstance.Value._timeToTokenExpire))
                {
                    // Reached once the current UTC time passes expiry minus the lead time: with
                    // expiry at 12:00:00 and a lead time of 60, the first call after 11:59:00
                    // renews.
                    int trycount = 0;
                    bool refreshstatus = false;
                    // Попытки
                    string lastMessage = string.Empty;
                    do
                    {
                        RequestResult<Lormenex.Mobile.DataSource.DTO.AuthorizationResponseDTO> tmpRes = null;
                        // The async refresh call runs as a thread-pool task and task.Result waits
                        // for it synchronously, because this method and GetAuthToken are not
                        // async.
                        var task = Task.Run(async () =>
                        {
                            return await AuthentificationDataService.RefreshToken(LazyInstance.Value._refreshToken, default(CancellationToken));
                        });
                        tmpRes = task.Result;

                        // A null or invalid result counts as a failed attempt; for a failure only
                        // the first error message of the latest response is kept, for the logout
                        // notification.
                        if (tmpRes != null)
                        {
                            if (tmpRes.IsValid)
                            {
                                // The server also returns a new refresh token, so both tokens are
                                // replaced together with the expiry.
                                LazyInstance.Value._token = tmpRes.Data.AccessToken;
                                LazyInstance.Value._refreshToken = tmpRes.Data.RefreshToken;
                                LazyInstance.Value._expire = DateTime.UtcNow.AddSeconds(tmpRes.Data.ExpiresIn);
                                refreshstatus = true;
                            }
                            else
                            {
                                lastMessage = tmpRes.Errors.Count() > 0 ? tmpRes.Errors[0].Message : string.Empty;
                            }
                        }
                        // After each failed attempt, the last one included, the thread sleeps 5
                        // seconds, so five failures hold the lock for at least 25 seconds.
                        if (!refreshstatus) Thread.Sleep(5000);

                        trycount++;
                    } while (trycount < TRY_COUNT && !refreshstatus);

                    // если после нескольких попыток процесс не удался, то очищаем данные для валидации
                    if (!refreshstatus)
                    {
                        // The notification carries the server's message; the Logout that follows
                        // finds the flag already set and does not raise it a second time.
                        LazyInstance.Value.RaiseLogoutEvent(lastMessage);
                        LazyInstance.Value.Logout();
                    }
                }
            }
            finally
            {
                // lockTaken keeps the code from exiting a lock that Monitor.Enter did not acquire.
                if (lockTaken) Monitor.Exit(_locker);
            }
        }

        // deauthorization requested 
        public event Action<string> LogoutCompleted;
        /// <summary>
        /// Raises LogoutCompleted at most once between successful logins, guarded by _isExpired.
        /// </summary>
        private void RaiseLogoutEvent(string status)
        {
            if (!this._isExpired)
            {
                this._isExpired = true;
                LogoutCompleted?.Invoke(status);
            }
        }

        /// <summary>
        /// Disposing only clears credentials and handlers; GetInstance keeps returning this same
        /// object afterwards.
        /// </summary>
        public void Dispose()
        {
            Logout();
        }

        /// <summary>
        /// Результат авторизации.
        /// </summary>
        public struct AuthorizationResult
        {
            /// <summary>
            /// Built by Authorization from the service response; Authorized mirrors the response's
            /// validity and Exception is passed through from it.
            /// </summary>
            public AuthorizationResult(bool authorized, string message, string errType, string hint, Exception ex)
            {
                AuthorizationMessage = message;
                Authorized = authorized;
                Exception = ex;
                Hint = hint;
                ErrType = errType;
            }

            public string AuthorizationMessage { get; set; }
            public string Hint { get; set; }
            public string ErrType { get; set; }
            public Boolean Authorized { get; set; }
            public Exception Exception { get; set; }
        }
    }
}
