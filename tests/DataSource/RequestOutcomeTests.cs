/*
 * Drives one request class, the car sensor query, against a LoopbackServer set up for a different
 * outcome in each test. Each test checks the RequestResult it returns: status, validity, parsed
 * errors, exception, and how many times the server was called. The call counts show the retry
 * rule: a 401 and a caller cancel reach the server once, a 500 is sent RequestCount times, and a
 * 503 followed by a 200 stops at the second call. Timeouts, cancels and unreadable bodies come
 * back as status codes, some of them cast from RequestStatus, rather than as thrown exceptions.
 */
using System.Net;
using Lormenex.Mobile.DataSource.API;
using Lormenex.Mobile.DataSource.Rest;

namespace Lormenex.Mobile.Tests.DataSource;

/// <summary>
/// Each outcome of a call becomes a RequestResult with its status; only passing failures are tried again.
/// </summary>
public class RequestOutcomeTests
{
    /// <summary>
    /// The server is passed twice, once as the request configuration and once as the token storage.
    /// </summary>
    private static Task<RequestResult<Lormenex.Mobile.DataSource.DTO.CarSensorDTO>> Sensors(LoopbackServer server, CancellationToken ct = default) =>
        new CarSensorInformation(server, server, ct).Execute<ICarSensorInformation>();

    [Fact]
    public async Task UnauthorizedCarriesTheErrorListAndIsNotRetried()
    {
        // The JSON:API error body is still parsed into result.Errors even though the call failed.
        using var server = new LoopbackServer(401, """{"errors":[{"status":"401","title":"auth","message":"Wrong password","hint":"retry"}]}""")
            { RequestCount = 3 };

        var result = await Sensors(server);

        Assert.Equal((HttpStatusCode.Unauthorized, false, 1), (result.Status, result.IsValid, server.Requests.Count));
        var error = Assert.Single(result.Errors);
        Assert.Equal(("auth", "Wrong password", "retry"), (error.Title, error.Message, error.Hint));
    }

    [Fact]
    public async Task ServerErrorIsRetriedRequestCountTimes()
    {
        // With three tries allowed, all three reach the server. The plain-text body leaves Errors
        // empty.
        using var server = new LoopbackServer(500, "oops") { RequestCount = 3 };

        var result = await Sensors(server);

        Assert.Equal((HttpStatusCode.InternalServerError, 3), (result.Status, server.Requests.Count));
        Assert.Empty(result.Errors);
    }

    [Fact]
    public async Task RetryStopsAtTheFirstAnswer()
    {
        var calls = 0;
        // Only the first call gets 503. The second gets 200 with an empty data list, so a third
        // call is never sent.
        using var server = new LoopbackServer(_ => (++calls == 1 ? 503 : 200, """{"data":[]}"""))
            { RequestCount = 3 };

        var result = await Sensors(server);

        Assert.Equal((true, 2), (result.IsValid, server.Requests.Count));
    }

    [Fact]
    public async Task SlowAnswerIsATimeOut()
    {
        // A Timeout of 1 against a three-second delay ends the call; the result carries
        // RequestTimeout together with the exception that caused it.
        using var server = new LoopbackServer(200, """{"data":[]}""") { Timeout = 1, Delay = TimeSpan.FromSeconds(3) };

        var result = await Sensors(server);

        Assert.Equal(HttpStatusCode.RequestTimeout, result.Status);
        Assert.NotNull(result.Exception);
    }

    [Fact]
    public async Task CallerCancelIsCanceled()
    {
        // The token fires after 200 ms, while the first reply is still held back. A request count
        // of one shows that a cancel is not retried.
        using var server = new LoopbackServer(200, """{"data":[]}""") { Delay = TimeSpan.FromSeconds(3), RequestCount = 3 };
        using var cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));

        var result = await Sensors(server, cts.Token);

        Assert.Equal(((HttpStatusCode)RequestStatus.Canceled, 1), (result.Status, server.Requests.Count));
    }

    [Fact]
    public async Task UnreadableAnswerIsASerializationError()
    {
        using var server = new LoopbackServer(200, "<html>not json</html>");

        var result = await Sensors(server);

        Assert.Equal(((HttpStatusCode)RequestStatus.SerializationError, false), (result.Status, result.IsValid));
    }

    [Fact]
    public async Task UnreachableServerIsServiceUnavailable()
    {
        // Disposing the server before the call leaves nothing listening on the port, which the
        // client reports as ServiceUnavailable.
        var server = new LoopbackServer(200, "");
        server.Dispose();

        var result = await Sensors(server);

        Assert.Equal((HttpStatusCode.ServiceUnavailable, false), (result.Status, result.IsValid));
    }
}
