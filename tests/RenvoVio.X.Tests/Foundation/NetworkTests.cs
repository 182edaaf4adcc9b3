using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenvoVio.X.Base.Interface;
using Xunit;

namespace RenvoVio.X.Tests.Foundation
{
    public class NetworkTests
    {
        // Answers each request with the status and body given, after the delay given.
        static (string url, Task<string> served) Serve(int status, string body, int delayMs = 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var served = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                var received = await new System.IO.StreamReader(ctx.Request.InputStream).ReadToEndAsync();
                await Task.Delay(delayMs);
                ctx.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(body);
                try { await ctx.Response.OutputStream.WriteAsync(bytes); ctx.Response.Close(); } catch (Exception) { }
                listener.Stop();
                return received;
            });
            return ($"http://127.0.0.1:{port}", served);
        }

        [Fact]
        public async Task HttpRequestAPI_posts_to_country_api_path_and_reads_the_answer()
        {
            var (url, served) = Serve(200, "{\"IsSuccess\":true,\"ErrorMsg\":\"\",\"Data\":{\"CUID\":\"7\"}}");
            Settings.GeneralSettingsCountryAPI = url;
            // the pages dispose the content without awaiting the request
            var content = new StringContent("a=1");
            var request = new Base.Network.Network().HttpRequestAPI("GetMyChallenge", content);
            content.Dispose();
            var answer = await request;
            Assert.True(answer.IsSuccess);
            Assert.Equal("a=1", await served);
            Assert.Equal(url + "/challenge_v3/GetMyChallenge", answer.URL);
            Assert.Equal("7", ((JObject)answer.Data)["CUID"].ToString());
        }

        [Theory]
        [InlineData(500, 0, 10000)]   // a non-2xx answer
        [InlineData(200, 3000, 300)]  // a timeout
        public async Task HttpRequestAPIFullURL_turns_failures_into_IsSuccess_false(int status, int delay, double timeout)
        {
            var (url, served) = Serve(status, "{\"IsSuccess\":true}", delay);
            var answer = await new Base.Network.Network().HttpRequestAPIFullURL(url + "/x", new StringContent(""), timeout);
            Assert.False(answer.IsSuccess);
            Assert.Equal(url + "/x", answer.URL);
            Assert.Null(answer.Data);
        }
    }
}
