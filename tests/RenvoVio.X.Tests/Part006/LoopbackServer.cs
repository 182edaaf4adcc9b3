/*
 * Serves HTTP on a free loopback port, records each request's path and URL-decoded body, then
 * replies with Answer's bytes and Status after DelayMs. One background loop takes requests one at
 * a time until Dispose closes the listener. Answer, Status and DelayMs are read per request, so a
 * test may set them after construction. Any exception inside a request is swallowed and the loop
 * goes on while the listener is open.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RenvoVio.X.Tests.Part006
{
    /// <summary>An HTTP server on 127.0.0.1 that answers every request with Answer(path) (after DelayMs, with
    /// Status) and keeps what it got.</summary>
    sealed class LoopbackServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public string Url { get; }
        public Func<string, byte[]> Answer = _ => Encoding.UTF8.GetBytes("{\"IsSuccess\":true}");
        public int Status = 200, DelayMs;
        public readonly ConcurrentQueue<(string Path, string Body)> Requests = new ConcurrentQueue<(string, string)>();

        public LoopbackServer()
        {
            // Port 0 lets the system pick a free port. The probe is stopped so the HttpListener
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            // HttpListener prefixes must end with a slash.
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var ctx = await listener.GetContextAsync();
                        var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        // The request is queued before the reply is written, so seeing it in
                        // Requests does not mean the response has been sent.
                        Requests.Enqueue((ctx.Request.Url.AbsolutePath, WebUtility.UrlDecode(body)));
                        var bytes = Answer(ctx.Request.Url.AbsolutePath);
                        await Task.Delay(DelayMs);
                        ctx.Response.StatusCode = Status;
                        await ctx.Response.OutputStream.WriteAsync(bytes);
                        ctx.Response.Close();
                    }
                    catch (Exception) { }
                }
            });
        }

        public void Dispose() => listener.Close();
    }
}
