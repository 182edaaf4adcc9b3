/*
 * Tests the network layer against a local LoopbackServer that records each request's path and body
 * and returns a set status, delay and JSON answer. Each test first points the static country API
 * setting, or a full URL, at that server, since Settings is shared by every caller. The tests then
 * check the recorded request and the ResponseCode parsed from the answer. Failure cases check that
 * an error status or a timeout becomes IsSuccess false rather than an exception.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Tests.Part006;
using Xunit;

namespace RenvoVio.X.Tests.Foundation
{
    public class NetworkTests
    {
        [Fact]
        public async Task HttpRequestAPI_posts_to_country_api_path_and_reads_the_answer()
        {
            using var server = new LoopbackServer { Answer = _ => Encoding.UTF8.GetBytes("{\"IsSuccess\":true,\"ErrorMsg\":\"\",\"Data\":{\"CUID\":\"7\"}}") };
            Settings.GeneralSettingsCountryAPI = server.Url;
            // the pages dispose the content without awaiting the request
            var content = new StringContent("a=1");
            // The request starts before the content is disposed, so the body "a=1" that the server
            // records shows the content was read early enough.
            var request = new Base.Network.Network().HttpRequestAPI("GetMyChallenge", content);
            content.Dispose();
            var answer = await request;
            Assert.True(answer.IsSuccess);
            // The method name is appended under /challenge_v3/ on the configured base URL.
            Assert.Equal(("/challenge_v3/GetMyChallenge", "a=1"), server.Requests.Single());
            Assert.Equal(server.Url + "/challenge_v3/GetMyChallenge", answer.URL);
            // Data comes back as a JObject parsed from the answer's Data field.
            Assert.Equal("7", ((JObject)answer.Data)["CUID"].ToString());
        }

        [Fact]
        public async Task NetworkAPI_hands_the_answer_back_with_the_sender_name()
        {
            using var server = new LoopbackServer { Answer = _ => Encoding.UTF8.GetBytes("{\"IsSuccess\":true,\"ErrorMsg\":\"\",\"Data\":{\"CUID\":\"7\"}}") };
            Settings.GeneralSettingsCountryAPI = server.Url;
            // Bridges the EvtNetworkAPI event to an awaitable task.
            var answered = new TaskCompletionSource<(string, Base.Network.Models.ResponseCode)>();
            var api = new Base.Network.NetworkAPI();
            api.EvtNetworkAPI += (sender, answer) => answered.SetResult((sender, answer));
            api.NetworkAPI_GetChallengeUser("profile", new StringContent("a=1"));
            // WaitAsync bounds the wait to ten seconds, so the test fails if the event is never
            // raised.
            var (name, response) = await answered.Task.WaitAsync(System.TimeSpan.FromSeconds(10));
            Assert.Equal("profile", name);
            Assert.Equal("7", ((JObject)response.Data)["CUID"].ToString());
            Assert.Equal("/challenge_v3/GetChallengeUser", server.Requests.Single().Item1);
        }

        /// <summary>
        /// In the first case the server answers 500 at once; in the second its 3000 ms delay
        /// outlasts the 300 timeout.
        /// </summary>
        [Theory]
        [InlineData(500, 0, 10000)]   // a non-2xx answer
        [InlineData(200, 3000, 300)]  // a timeout
        public async Task HttpRequestAPIFullURL_turns_failures_into_IsSuccess_false(int status, int delay, double timeout)
        {
            using var server = new LoopbackServer { Status = status, DelayMs = delay };
            var answer = await new Base.Network.Network().HttpRequestAPIFullURL(server.Url + "/x", new StringContent(""), timeout);
            Assert.False(answer.IsSuccess);
            Assert.Equal(server.Url + "/x", answer.URL);
            Assert.Null(answer.Data);
        }
    }
}
