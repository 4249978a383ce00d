using System;
using System.Collections.Generic;
using System.Net;

namespace Lormenex.Mobile.DataSource.Rest
{
    /// <summary>
    /// Outcome of one request. Status is the HTTP status of the answer; outcomes that have none carry
    /// a RequestStatus value cast to HttpStatusCode (Canceled, SerializationError, RequestTimeout,
    /// ServiceUnavailable when the server cannot be reached).
    /// </summary>
    public class RequestResult<T> where T : class
    {
        public bool IsValid => Status == HttpStatusCode.OK && Data != null;

        public T Data { get; set; }

        /// <summary>
        /// The "errors" list of a JSON:API error answer; empty when there is none.
        /// </summary>
        public List<RequestError> Errors { get; set; } = new List<RequestError>();

        public Exception Exception { get; set; }

        public HttpStatusCode Status { get; set; }
    }

    /// <summary>
    /// One item of an error answer: {"errors":[{"status":"401","title":"...","message":"...","hint":"..."}]}.
    /// </summary>
    public class RequestError
    {
        public string Status { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Hint { get; set; }
    }
}
