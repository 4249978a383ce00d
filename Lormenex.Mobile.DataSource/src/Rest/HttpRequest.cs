/*
 * MakeRequest runs the retry loop and hands each try to Run. Run awaits the caller's delegate and
 * turns the failures it catches into a status on a RequestResult instead of throwing. The retry
 * choice reads only that status, so Run's mapping decides what is tried again: a transport failure
 * becomes 503 and a client time-out becomes 408, and both are retried. ReadErrors parses the body
 * of an HTTP failure into the result's Errors list.
 */
using Lormenex.Mobile.DataSource.Rest.Interfaces;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Lormenex.Mobile.DataSource.Rest
{
    /// <summary>
    /// Runs one call up to RequestCount times, waiting TimeoutBetweenRequest milliseconds between
    /// tries, and turns its outcome into a RequestResult. Only a time-out, an unreachable server and
    /// a 5xx answer are tried again.
    /// </summary>
    public class HttpRequest<T> where T : class
    {
        private readonly IHttpRequestConfiguration _config;

        public HttpRequest(IHttpRequestConfiguration config)
        {
            _config = config;
        }

        public async Task<RequestResult<T>> MakeRequest(Func<CancellationToken, Task<T>> call, CancellationToken ct)
        {
            RequestResult<T> result = null;
            // attempt counts from 1 and the exit test runs after each try, so a RequestCount of 0
            // or 1 still makes one call; with 3 and every answer 503 there are three calls and two
            // waits.
            for (int attempt = 1; ; attempt++)
            {
                result = await Run(call, ct);
                // && binds before ||, so 408 is retried on its own, and the range clause covers
                // 500 up to, but not including, the Canceled code.
                var retry = result.Status == HttpStatusCode.RequestTimeout || result.Status >= HttpStatusCode.InternalServerError
                    && result.Status < (HttpStatusCode)RequestStatus.Canceled;
                if (!retry || attempt >= _config.RequestCount || ct.IsCancellationRequested)
                {
                    return result;
                }
                try
                {
                    // Negative settings become 0 because Task.Delay rejects negative delays other
                    // than -1; a cancel during the wait throws here.
                    await Task.Delay(Math.Max(0, _config.TimeoutBetweenRequest), ct);
                }
                catch (OperationCanceledException ex)
                {
                    return new RequestResult<T> { Status = (HttpStatusCode)RequestStatus.Canceled, Exception = ex };
                }
            }
        }

        private static async Task<RequestResult<T>> Run(Func<CancellationToken, Task<T>> call, CancellationToken ct)
        {
            var result = new RequestResult<T>();
            try
            {
                result.Data = await call(ct);
                result.Status = HttpStatusCode.OK;
            }
            catch (ApiException ex) when (ex.InnerException is System.Text.Json.JsonException)
            {
                // Refit wraps an answer it cannot read in an ApiException that carries the 2xx status.
                result.Exception = ex;
                // This clause comes before the general ApiException clause, so an unreadable
                // answer is not taken for an HTTP error, and its status falls outside the retry
                // range.
                result.Status = (HttpStatusCode)RequestStatus.SerializationError;
            }
            catch (ApiException ex)
            {
                result.Exception = ex;
                result.Status = ex.StatusCode;
                result.Errors = ReadErrors(ex.Content);
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex.InnerException is OperationCanceledException)
            {
                // Refit wraps transport failures in an ApiRequestException. The caller's token
                // means a cancel; otherwise HttpClient.Timeout ran out.
                result.Exception = ex;
                result.Status = ct.IsCancellationRequested ? (HttpStatusCode)RequestStatus.Canceled : HttpStatusCode.RequestTimeout;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex.InnerException is HttpRequestException)
            {
                result.Exception = ex;
                result.Status = HttpStatusCode.ServiceUnavailable;
            }
            return result;
        }

        private static List<RequestError> ReadErrors(string content)
        {
            try
            {
                // Empty or null content deserializes to null, and a body without an errors field
                // leaves Errors null; both end as an empty list, as does malformed JSON in the
                // catch below.
                return JsonConvert.DeserializeAnonymousType(content ?? string.Empty, new { Errors = new List<RequestError>() })?.Errors
                    ?? new List<RequestError>();
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return new List<RequestError>();
            }
        }
    }
}
