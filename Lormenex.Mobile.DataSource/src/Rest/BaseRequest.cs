using Lormenex.Mobile.DataSource.Rest.Interfaces;
using Refit;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.DataSource.Rest
{
    /// <summary>
    /// One call of a Refit interface. Execute builds the client from the configuration (base
    /// address, Timeout in seconds, user agent), takes the token from the storage when there is one,
    /// and lets the subclass make the call in Configurate.
    /// </summary>
    public abstract class BaseRequest<T> : IHttpRequest<T> where T : class
    {
        /// <summary>
        /// Refit's System.Text.Json defaults: camelCase names, case-insensitive reading, numbers
        /// readable from strings, enums as camelCase text.
        /// </summary>
        private static readonly RefitSettings Settings = new RefitSettings(
            new SystemTextJsonContentSerializer(SystemTextJsonContentSerializer.GetDefaultJsonSerializerOptions()));

        private readonly IHttpRequestConfiguration _config;

        private readonly IAuthorizationTokenStorage _authTokenStorage;

        protected readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        protected readonly CancellationToken _cancellationToken;

        protected BaseRequest(IHttpRequestConfiguration config, IAuthorizationTokenStorage authTokenStorage, CancellationToken cancellationToken)
        {
            _config = config;
            _authTokenStorage = authTokenStorage;
            _cancellationToken = cancellationToken;
        }

        /// <summary>
        /// For calls that carry no token, such as sign-in.
        /// </summary>
        protected BaseRequest(IHttpRequestConfiguration config, CancellationToken cancellationToken)
            : this(config, null, cancellationToken)
        {
        }

        protected void AddParameter(string name, object value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// page[offset] and page[limit], each only when given, so the server's paging applies
        /// otherwise.
        /// </summary>
        protected void AddPaging(int? offset, int? limit)
        {
            if (offset.HasValue)
            {
                AddParameter("page[offset]", offset.Value);
            }
            if (limit.HasValue)
            {
                AddParameter("page[limit]", limit.Value);
            }
        }

        /// <summary>
        /// Event type names as one comma-separated "types" value, left out when there are none.
        /// </summary>
        protected void AddTypes(List<string> typeNames)
        {
            if (typeNames != null && typeNames.Count > 0)
            {
                AddParameter("types", string.Join(",", typeNames));
            }
        }

        /// <summary>
        /// serilize is not needed: Refit hands a string answer over as it came.
        /// </summary>
        public async Task<RequestResult<T>> Execute<TRequest>(bool serilize = true) where TRequest : class
        {
            using var client = new HttpClient
            {
                BaseAddress = new Uri(_config.BaseAddress),
                Timeout = _config.Timeout > 0 ? TimeSpan.FromSeconds(_config.Timeout) : System.Threading.Timeout.InfiniteTimeSpan
            };
            if (!string.IsNullOrEmpty(_config.UserAgent))
            {
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", _config.UserAgent);
            }
            var service = RestService.For<TRequest>(client, Settings);
            // GetAuthToken may refresh the token, and blocks while it does.
            var token = _authTokenStorage == null ? null : await Task.Run(_authTokenStorage.GetAuthToken);
            return await Configurate(service, client, new HttpRequest<T>(_config), token);
        }

        protected abstract Task<RequestResult<T>> Configurate(object service, HttpClient client, HttpRequest<T> httpRequest, string token);
    }
}
