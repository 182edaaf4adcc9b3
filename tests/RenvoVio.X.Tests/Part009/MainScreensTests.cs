/*
 * Runs challenge view models and MainPage headlessly against a LoopbackServer whose URL replaces
 * Settings.GeneralSettingsCountryAPI, then checks the requests sent and the state reached. Work is
 * started on the UI thread with UiThread.Run, and assertions read results only after the UI thread
 * is idle. Opened URIs are seen through HeadlessPlatformServices.UriOpened, whose handler is
 * removed in finally so later tests do not record into this test's variable.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using HeadlessAndroid;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Challenge.UI.Main;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part009
{
    public class MainScreensTests
    {
        // The Droid host measures text; here a character is half the font size wide.
        class TextMeter : RenvoVio.X.Base.UI.Shared.ITextUtils
        {
            /// <summary>
            /// Width is length times half the font size, so "abcd" at size 14 measures 28; a null
            /// text measures 0.
            /// </summary>
            public double GetTextSize(string text, double maxWidth, double fontSize, string fontName) => (text ?? "").Length * fontSize / 2;
            public double GetTextSizeHeight(string text, double dWidth, double fontSize, string fontName) => fontSize;
        }

        /// <summary>
        /// Runs for every test instance; Headless.Init registers its ILocalize only when none is
        /// present.
        /// </summary>
        public MainScreensTests()
        {
            Part010.Headless.Init();
            RenvoVio.X.Base.Network.ServerLoger.Init();
            RenvoVio.X.Base.UI.Shared.TextUtils.Init(new TextMeter());
        }

        /// <summary>
        /// Polls every 20 ms until done() holds or ms elapse. It then waits for the UI thread to go
        /// idle and tests done() once more, so a condition that becomes true at the deadline still
        /// counts. Returns false on timeout.
        /// </summary>
        static bool Until(Func<bool> done, int ms = 5000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (!done() && DateTime.UtcNow < end)
                Thread.Sleep(20);
            UiThread.WaitIdle();
            return done();
        }

        static Part006.LoopbackServer Server(Func<string, string> answer)
        {
            var server = new Part006.LoopbackServer { Answer = path => Encoding.UTF8.GetBytes(answer(path)) };
            // CountryAPI is process-wide, so the app calls whichever server was set last; the
            // assembly-wide non-parallel setting keeps tests from overwriting each other's server.
            Settings.GeneralSettingsCountryAPI = server.Url;
            return server;
        }

        [Theory]
        [InlineData("{\"ApplicableChallengeList\":[{\"ChallengeName\":\"A\"},{\"ChallengeName\":\"\"}],\"MyChallengeInfoList\":[{\"ChallengeName\":\"M\"}]}", 2, 1)]
        [InlineData("{}", 0, 0)]
        public void SelectChallengeNew_splits_GetMyChallengeV2_into_applicable_and_my_challenges(string data, int applicable, int mine)
        {
            // Every reply wraps the case's data in a success envelope; "{}" carries no lists, so
            // both counts are expected to be 0.
            using var server = Server(_ => "{\"IsSuccess\":true,\"Data\":" + data + "}");
            bool loaded = false;
            var vm = UiThread.Run(() =>
            {
                var model = new SelectChallengeNewPageViewModel(new ContentPage());
                // The flag is set when ApplicableChallengeList is raised, which marks the end of
                // loading that Until waits on.
                model.PropertyChanged += (s, e) => loaded |= e.PropertyName == nameof(model.ApplicableChallengeList);
                return model;
            });

            Assert.True(Until(() => loaded));
            Assert.Contains(server.Requests, r => r.Path == "/challenge_v4/GetMyChallengeV2");
            Assert.Equal(applicable, vm.ApplicableChallengeList.Count);
            Assert.Equal(mine, vm.MyChallengeInfoList.Count);
            Assert.Equal(applicable == 0, vm.IsNotApplyView);
            Assert.Equal(mine == 0, vm.IsNotMyView);
            Assert.EndsWith("(" + applicable + ")", vm.ApplyViewText);
            // The challenge with an empty name is expected to come out as a single space.
            if (applicable > 0)
                Assert.Equal(new[] { "A", " " }, vm.ApplicableChallengeList.Select(c => c.ChallengeName));
        }

        [Theory]
        [InlineData(3, true)]
        [InlineData(2, true)]
        [InlineData(1, true)]
        [InlineData(1, false)]
        public void ChallengeListApply_acts_on_the_view_code_of_GetIsAvailableChallenge(int viewCode, bool withTarget)
        {
            // ViewCode picks the action: 3 opens OutLinkURL, 2 pushes a modal web page, and 1
            // raises EvtTimeLineLanding with RendingCode and RendingData. Without the target
            // fields no marketing log is expected.
            var answer = new JObject { ["ViewCode"] = viewCode, ["Result"] = "APPLY", ["RendingData"] = "7" };
            if (withTarget)
            {
                answer["OutLinkURL"] = "http://127.0.0.1/out";
                answer["WebViewUrl"] = "http://127.0.0.1/web";
                answer["RendingCode"] = "CHALL_MAIN";
            }
            // Paths other than GetIsAvailableChallenge get a bare success, which also covers the
            // marketing log call.
            using var server = Server(path => path.EndsWith("GetIsAvailableChallenge") ? "{\"IsSuccess\":true,\"Data\":" + answer + "}" : "{\"IsSuccess\":true}");
            Uri opened = null;
            Action<Uri> onUri = u => opened = u;
            HeadlessPlatformServices.UriOpened += onUri;
            string[] landing = null;
            var page = new ContentPage();
            try
            {
                UiThread.Run(() =>
                {
                    // Only the page is real, because its ModalStack is checked for the web page.
                    var vm = new ChallengeListApplyViewModel(null, page, false, null, null, null);
                    vm.EvtTimeLineLanding += (s, e) => landing = e;
                    vm.CheckChallengeApplyPossible("1", "7", new ChallengeListApplyModel("7", "", "", "", "", "", new ChallengeInfoModel()), true);
                });
                Assert.True(Until(() => server.Requests.Any(r => r.Path == "/challenge_v3/GetIsAvailableChallenge")));
                // When no log is expected, the wait is cut to 500 ms so the negative case does not
                // take the full 5 s.
                bool logged = Until(() => server.Requests.Any(r => r.Path == "/ChargedChallenge/SetMarketingLog"), withTarget ? 5000 : 500);

                Assert.Equal(withTarget, logged);
                Assert.Equal(viewCode == 3 ? "http://127.0.0.1/out" : null, opened?.OriginalString);
                Assert.Equal(viewCode == 2, page.Navigation.ModalStack.LastOrDefault() is CommonWebVewPageNew);
                Assert.Equal(viewCode == 1 && withTarget ? new[] { "CHALL_MAIN", "7" } : null, landing);
            }
            finally
            {
                HeadlessPlatformServices.UriOpened -= onUri;
            }
        }

        [Theory]
        [InlineData(0, "BFM")]
        [InlineData(1, "SMM")]
        [InlineData(2, "SMM_BFM")]
        public void EntryChallengeView2_posts_the_goal_of_the_chosen_radio_button(int radio, string goalCode)
        {
            // A failure reply is enough, because the test inspects only the request bodies.
            using var server = Server(_ => "{\"IsSuccess\":false}");
            UiThread.Run(() =>
            {
                var vm = new EntryChallengeView2ViewModel(new ContentPage(), new ChallengeInfoModel(), new ChallengeGoalModel { GoalCode = "" }, (s, e) => { });
                vm.OnRadioButtonChanged(radio);
            });

            // Two recommend-goal requests are expected: one before and one after the radio change.
            // The chosen goal code must be in one of them: 0 maps to BFM, 1 to SMM and 2 to
            // SMM_BFM.
            Assert.True(Until(() => server.Requests.Count(r => r.Path == "/challenge_v3/GetChallengeRecomendGoal") == 2));
            // Bodies are parsed as JSON after the server has URL-decoded them.
            var bodies = server.Requests.Where(r => r.Path == "/challenge_v3/GetChallengeRecomendGoal").Select(r => (string)JObject.Parse(r.Body)["GoalCode"]);
            Assert.Contains(goalCode, bodies);
        }

        [Theory]
        [InlineData(ChallengeViewCode.DEFAULT, false)]
        [InlineData(ChallengeViewCode.OutLink, false)]
        [InlineData(ChallengeViewCode.MOBILE_WEB, true)]
        [InlineData(ChallengeViewCode.ParentWebView, true)]
        public void MainPage_SetChallengeInfoWebview_shows_the_challenge_page_by_view_code(ChallengeViewCode viewCode, bool shown)
        {
            Uri opened = null;
            Action<Uri> onUri = u => opened = u;
            HeadlessPlatformServices.UriOpened += onUri;
            try
            {
                // The view code alone decides the branch, because both URLs are always filled.
                var data = JsonConvert.SerializeObject(new ApplicableChallengeModel { ViewCode = viewCode, OutLinkURL = "https://127.0.0.1/out", WebViewUrl = "http://127.0.0.1/web" });
                var page = UiThread.Run(() => new MainPage());
                UiThread.Run(() => page.SetChallengeInfoWebview(data));
                // Lets work queued by SetChallengeInfoWebview finish before the page is read.
                UiThread.WaitIdle();

                // The web grid is expected only for MOBILE_WEB, which also pushes a modal page,
                // and ParentWebView, which embeds a HybridWebView on WebViewUrl. OutLink only
                // opens its URI.
                Assert.Equal(shown, UiThread.Run(() => page.FindByName<Grid>("gridChallengeWebView").IsVisible));
                Assert.Equal(viewCode == ChallengeViewCode.OutLink, opened?.OriginalString == "https://127.0.0.1/out");
                Assert.Equal(viewCode == ChallengeViewCode.MOBILE_WEB, page.Navigation.ModalStack.LastOrDefault() is CommonWebVewPageNew);
                var web = UiThread.Run(() => page.FindByName<ContentView>("WebContent").Content as HybridWebView);
                Assert.Equal(viewCode == ChallengeViewCode.ParentWebView ? "http://127.0.0.1/web" : null, web?.Uri);
            }
            finally
            {
                HeadlessPlatformServices.UriOpened -= onUri;
            }
        }
    }
}
