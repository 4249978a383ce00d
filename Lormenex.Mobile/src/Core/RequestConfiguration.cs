using Lormenex.Mobile.DataSource.Rest.Interfaces;

namespace Lormenex.Mobile.Core;

/// <summary>
/// Request configuration.
/// </summary>
public class RequestConfiguration : IHttpRequestConfiguration
{
    /// <summary>
    /// Gets or sets the base address.
    /// </summary>
    /// <value>The base address.</value>
    public string BaseAddress { get; set; }

    /// <summary>
    /// Gets or sets the timeout.
    /// </summary>
    /// <value>The timeout.</value>
    public int Timeout { get; set; }

    /// <summary>
    /// Gets or sets the timeout between request.
    /// </summary>
    /// <value>The timeout between request.</value>
    public int TimeoutBetweenRequest { get; set; }

    /// <summary>
    /// Gets or sets the request count.
    /// </summary>
    /// <value>The request count.</value>
    public int RequestCount { get; set; }

    /// <summary>
    /// Gets or sets the user agent.
    /// </summary>
    /// <value>The user agent.</value>
    public string UserAgent { get; set; }
}
