/*
 * Serves the request tests as an in-process HTTP endpoint. The constructor picks a free loopback
 * port, starts an HttpListener on it and runs Serve in the background. Serve records each request
 * as a Seen, asks the answer function for a status and body, waits Delay and writes the reply. The
 * same object is passed to the request classes as their configuration and token source, so
 * Timeout, RequestCount, the fixed agent and the token set what the client sends and how often it
 * tries. Dispose closes the listener, which ends the loop.
 */
using System.Net;
using System.Net.Sockets;
using Lormenex.Mobile.DataSource.Rest.Interfaces;

namespace Lormenex.Mobile.Tests.DataSource;

/// <summary>
/// A loopback HTTP listener that records each request and answers with the status and body the
/// test gives (after an optional delay), plus the configuration and token storage the requests take.
/// </summary>
public sealed class LoopbackServer : IDisposable, IHttpRequestConfiguration, IAuthorizationTokenStorage
{
    public record Seen(string Method, string Url, string Authorization, string UserAgent, string ContentType, string Body);

    private readonly HttpListener _listener = new();
    private readonly Func<Seen, (int Status, string Body)> _answer;

    public List<Seen> Requests { get; } = new();
    public TimeSpan Delay { get; set; }

    public string BaseAddress { get; }
    public int Timeout { get; set; } = 5;
    public int TimeoutBetweenRequest => 1;
    public int RequestCount { get; set; } = 1;
    public string UserAgent => "test-agent/1.0";
    public string GetAuthToken() => "tok";

    public LoopbackServer(Func<Seen, (int Status, string Body)> answer)
    {
        _answer = answer;
        // Binding to port 0 lets the system choose a free port. The probe is stopped at once so
        // the HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        BaseAddress = $"http://{probe.LocalEndpoint}/";
        probe.Stop();
        _listener.Prefixes.Add(BaseAddress);
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public LoopbackServer(int status, string body) : this(_ => (status, body)) { }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContextAsync throws once the listener is closed, and that is how Serve returns
            // after Dispose.
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var rq = ctx.Request;
            // The URL is decoded so tests can compare brackets, commas and quotes exactly as
            // written.
            var seen = new Seen(rq.HttpMethod, WebUtility.UrlDecode(rq.RawUrl), rq.Headers["Authorization"], rq.UserAgent,
                rq.ContentType, await new StreamReader(rq.InputStream).ReadToEndAsync());
            // Serve runs on a pool thread while tests read the list, so each add is done under a
            // lock.
            lock (Requests) Requests.Add(seen);
            var (status, body) = _answer(seen);
            // The delay comes after recording, so a request that times out or is canceled still
            // shows up in Requests.
            await Task.Delay(Delay);
            ctx.Response.StatusCode = status;
            var bytes = System.Text.Encoding.UTF8.GetBytes(body);
            // Writing fails when the client has already given up. The error is dropped so the loop
            // keeps serving.
            try { await ctx.Response.OutputStream.WriteAsync(bytes); ctx.Response.Close(); } catch { }
        }
    }

    public void Dispose() => _listener.Close();
}
