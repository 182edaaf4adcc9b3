/*
 * Drives one static MyClass, built once on the UI thread for the whole class, and reads its
 * broadcasts from Host.Broadcasts. The instance and ClsInterfaceSettings carry over from test to
 * test, so each test sets what it asserts on. Landings go through Land, which varies only the
 * challenge id, code, mission date and data.
 */
using System.Linq;
using HeadlessAndroid;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Main.Droid;
using Xunit;

namespace RenvoVio.X.Tests.Part011
{
    // MyClass writes the shared settings and the shared screen: its tests run alone, after the others.
    [CollectionDefinition(nameof(MyClassTests), DisableParallelization = true)]
    public class MyClassCollection
    {
    }

    /// <summary>MyClass as the host drives it (see stubs/HostApp): each call on the UI thread,
    /// broadcasts to the host.</summary>
    [Collection(nameof(MyClassTests))]
    public class MyClassTests
    {
        /// <summary>
        /// LastBroadcast filters on this action and takes the latest match.
        /// </summary>
        const string Broadcast = "BROADCAST_ONLINEINBODYCHALLENGE";
        static readonly Android.App.Activity hostActivity = new Android.App.Activity();
        // Other tests may have started Forms already; the host's process has the Droid ILocalize by then.
        static readonly MyClass host = UiThread.Run(() =>
        {
            // Registered before MyClass is built so that its construction finds the Droid
            // ILocalize.
            Xamarin.Forms.DependencyService.Register<RenvoVio.X.Base.Resource.ILocalize, Localize>();
            return new MyClass(hostActivity);
        });

        static void Land(string challengeId, string code, string missionDate, string data) =>
            UiThread.Run(() => host.SetChallengeLanding("C1", "B2B", challengeId, code, "", missionDate, "", "", data));

        static Android.Content.Intent LastBroadcast()
        {
            // Lets broadcasts queued on the UI thread go out before the list is read.
            UiThread.WaitIdle();
            return Host.Broadcasts.LastOrDefault(i => i.Action == Broadcast);
        }

        [Theory]
        [InlineData("", false)]
        [InlineData("CH1", true)]
        public void A_landing_makes_a_challenge_user_only_with_a_challenge_id(string challengeId, bool challengeUser)
        {
            Land(challengeId, "CHALL_NOTI", "", "");
            // An empty challenge id leaves IsChallengeUser false; "CH1" makes it true.
            Assert.Equal(challengeUser, ClsInterfaceSettings.getInstance().IsChallengeUser);
        }

        [Theory]
        [InlineData("CHALL_TAKEPHOTO", "", "photo-data", "photo-data")]
        [InlineData("HEALTHREPORT", "2020-05-01", "other", "2020-05-01")]
        public void Host_landings_reach_the_host_as_a_broadcast(string code, string missionDate, string data, string expectedData)
        {
            // For HEALTHREPORT the broadcast's Data is expected to carry the mission date instead
            // of the data argument; CHALL_TAKEPHOTO passes the data through.
            Land("", code, missionDate, data);
            var intent = LastBroadcast();
            Assert.Equal(code, intent.GetStringExtra("RendingCode"));
            Assert.Equal(expectedData, intent.GetStringExtra("Data"));
        }

        [Fact]
        public void Back_on_the_main_page_closes_it_towards_the_host()
        {
            // Every call gets a failure reply, because only navigation is under test.
            using var server = new Part006.LoopbackServer { Answer = _ => System.Text.Encoding.UTF8.GetBytes("{\"IsSuccess\":false}") };
            UiThread.Run(() =>
            {
                // Both URL arguments point at the local server, so no call leaves the machine.
                host.SetInterfaceSettings("1", "1", "en", "US", server.Url, "0", "1.0", server.Url);
                host.GetView(hostActivity, 0, 0, 1080, 1920, null);
                ClsInterfaceSettings.getInstance().ChallengeTypeCode = CHALLENGE_TYPE.Premium;   // a MainPage type, whatever a job test left
                host.ShowMainPage();
            });
            UiThread.WaitIdle();
            Assert.Equal("MainPage", Screen.CurrentPage?.GetType().Name);

            // Back on MainPage is expected to broadcast CHALL_CLOSE to the host; CloseMyActivity
            // then ends the host activity.
            Screen.Back();
            Assert.Equal("CHALL_CLOSE", LastBroadcast().GetStringExtra("RendingCode"));
            UiThread.Run(host.CloseMyActivity);
        }

        [Fact]
        public void Logging_out_clears_the_stored_settings()
        {
            using var server = new Part006.LoopbackServer();
            UiThread.Run(() =>
            {
                host.SetInterfaceSettings("1", "1", "en", "US", server.Url, "0", "1.0", server.Url);
                host.SetChallengeID("CH7");
                host.DeleteInterfaceInfo();
            });
            // After DeleteInterfaceInfo, the country API, the stored challenge id and
            // GetChallengeID are all expected to be empty.
            Assert.Equal(new[] { "", "", "" }, new[] { Settings.GeneralSettingsCountryAPI, Settings.GeneralSettingsChallengeID, host.GetChallengeID() });
        }
    }
}
