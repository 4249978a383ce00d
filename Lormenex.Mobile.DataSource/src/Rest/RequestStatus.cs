namespace Lormenex.Mobile.DataSource.Rest
{
    /// <summary>
    /// HTTP request status information.
    /// </summary>
    public enum RequestStatus
    {
        /// <summary>
        /// Not specified
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Values from 200 through 504 equal the matching HTTP status codes, so a response code can
        /// be cast directly. Unknown and NotImplement sit below the HTTP range, and values from
        /// 1001 upward sit above it, so these app-side states never collide with a real HTTP
        /// status. Keep new members outside 100–599 unless they mirror an HTTP code.
        /// </summary>
        NotImplement = 1,
        /// <summary>
        /// Ok
        /// </summary>
        Ok = 200,
        /// <summary>
        /// Not Modified
        /// </summary>
        NotModified = 304,
        /// <summary>
        /// Bad Request
        /// </summary>
        BadRequest = 400,
        /// <summary>
        ///  Unauthorized
        /// </summary>
        Unauthorized = 401,
        /// <summary>
        ///  Forbidden.
        /// </summary>
        Forbidden = 403,
        /// <summary>
        /// Not Found.
        /// </summary>
        NotFound = 404,
        /// <summary>
        /// Request Timeout.
        /// </summary>
        RequestTimeout = 408,
        /// <summary>
        /// Internal Server Error
        /// </summary>
        InternalServerError = 500,
        /// <summary>
        /// Service Unavailable.
        /// </summary>
        ServiceUnavailable = 503,
        /// <summary>
        ///  Gateway Timeout.
        /// </summary>
        GateWayTimeout = 504,
        /// <summary>
        /// Request Canceled.
        /// </summary>
        Canceled = 1001,
        /// <summary>
        ///  Missing or invalid request.
        /// </summary>
        InvalidRequest = 1002,
        /// <summary>
        /// Serialization Error.
        /// </summary>
        SerializationError = 1003,
        /// <summary>
        /// Database Error.
        /// </summary>
        DatabaseError = 1100,
        /// <summary>
        /// File Access Error
        /// </summary>
        FileAccessError = 2001
    }
}
