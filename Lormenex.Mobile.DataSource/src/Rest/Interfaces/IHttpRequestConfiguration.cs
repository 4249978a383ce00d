namespace Lormenex.Mobile.DataSource.Rest.Interfaces;

/// <summary>
/// Settings shared by HTTP requests: base address, timeouts, execution count and user agent.
/// </summary>
public interface IHttpRequestConfiguration
{
    /// <summary>
    /// Root address that request paths are resolved against.
    /// </summary>
    string BaseAddress { get; }

    /// <summary>
    /// Gets the timeout.
    /// </summary>
    /// <value>
    /// The timeout.
    /// </value>
    int Timeout { get; }

    /// <summary>
    /// Gets the timeout between request.
    /// </summary>
    /// <value>
    /// The timeout between request.
    /// </value>
    int TimeoutBetweenRequest { get; }

    /// <summary>
    /// Gets the request execution count.
    /// </summary>
    /// <value>
    /// The request execution count.
    /// </value>
    int RequestCount { get; }

    /// <summary>
    /// Gets the user agent.
    /// </summary>
    /// <value>
    /// The user agent.
    /// </value>
    string UserAgent { get; }
}
