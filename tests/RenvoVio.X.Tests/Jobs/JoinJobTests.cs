using System.Net.Http;
using RenvoVio.X.Base.Interface;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class JoinJobTests
    {
        // Choose a challenge and join it (MainView host), a taken nickname refused on the way; then a B2B challenge.
        [Fact]
        public void A_new_user_joins_a_challenge_through_intro_and_entry_and_gets_its_dashboard()
        {
            using var host = new JobHost();
            host.Run("getOnlineWelveTraChallengeView 0 0 1080 1920", "setInterfaceUserInfo 1003 \"\" 104 \"\" M 41 010 3",
                "setChallengeLanding \"\" \"\" \"\" CHALL_JOIN \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("Global WelveTra Challenge", host.Screen("Spring Body Challenge"));
            host.Run("tap \"Spring Body Challenge\"");
            host.Screen("IntroChallengePage");
            host.Run("tap ChallengeApply");
            host.Screen("challenge_main_mainview_13");
            host.Run("choose common_string_1");
            host.Screen("EntryChallengeView1"); // step 1 (terms) is set up half a second after the page
            host.Run("tap btnNext"); // the terms are not agreed yet: the page refuses
            host.Screen("challenge_main_entrychallengepage_39");
            host.Run("choose common_string_1", "tap OnCheckBoxAllChanged", "tap btnNext");
            var goal = host.Screen("Aim for");
            Assert.Contains("90.3", goal); // the first body data and the recommended goal, preselected
            Assert.Matches("CheckBox checked.*\n *Button \"BFM \\+ SMM\"", goal);
            host.Run("tap btnNext");
            host.Screen("txtlNickName");
            host.Screen("#overlay (hidden)"); // the user info is loaded
            host.Run("tap 주부", "type txtlNickName FitKim", "type editlResolution \"Lose 3 kg\"", "tap btnNext"); // a job other than the first (J03)
            host.Screen("challenge_main_entrychallengepage_26");
            host.Run("choose common_string_1", "type txtlNickName NewBie", "tap btnNext");
            host.Screen("challenge_main_entrychallengepage_29");
            host.Run("choose challenge_main_mainview_4", "wait 1500");
            Assert.Contains("InChallengeView_New", host.Screen("host showing MainView"));
            Assert.Contains(host.Broadcasts(), b => b.StartsWith("CHALL_SELECT_COMPLETE:{\"ChallengeID\":\"101\""));
            var cuid = ClsInterfaceSettings.getInstance().CUID; // the CUID the join returned
            Assert.Contains("\"UID\":\"1003\",\"NickName\":\"NewBie\",\"JobCode\":\"J03\"", host.Post("challenge_v3/GetChallengeUserInfo", ("CUID", cuid)));
            // B2B: with the company code "acme" entered (kept by the server), challenge 105 is listed; its code page
            // loads and its script's SUCCESS enables the apply, which goes on to the join.
            host.Post("challenge_v3/GetExtChallengeInputCode", ("UID", "1003"), ("B2BCode", "acme"));
            host.Run("setInterfaceUserInfo 1003 \"\" 104 \"\" M 41 010 3", "setChallengeLanding \"\" \"\" \"\" CHALL_JOIN \"\" \"\" \"\" \"\" \"\"");
            host.Screen("ACME Company Challenge");
            host.Run("tap \"ACME Company Challenge\"");
            host.Screen("IntroChallengePage");
            var intro = host.Screen("#overlay (hidden)");
            Assert.Contains("ChallengeApplyView?ChallengeID=105", intro);
            Assert.Contains("Button \"ChallengeApply\" (disabled)", intro);
            host.Run("callback WebViewAlertCallback SUCCESS", "choose 0", "tap ChallengeApply");
            host.Screen("challenge_main_mainview_13");
            host.Run("choose common_string_1");
            Assert.Contains("EntryChallengeView1", host.Screen("EntryChallengeView1"));
        }

        // The challenge info page, and the web landings acting on each view code (MainPage host).
        [Fact]
        public void Challenge_info_and_web_landings_act_on_their_view_codes()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 010 0", "setChallengeLanding 5001 \"\" 101 CHALL_INFO \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("ChallengeInfoView?CUID=5001&challengeID=101", host.Screen("ChallengeInfoPage"));
            Assert.Contains("ContentView #overlay (hidden)", host.Screen("#overlay (hidden)")); // the page loaded
            host.Run("back", "setChallengeInfoWebview '{\"ViewCode\":5,\"WebViewUrl\":\"" + host.Api + "/challenge_v3/ChallengeInfoView\",\"WebViewData\":\"{\\\"ChallengeName\\\":\\\"Spring Info\\\"}\"}'");
            var screen = host.Screen("\"Spring Info\""); // view code 5: the page is shown in MainPage's web area
            Assert.Contains("HybridWebView", screen);
            Assert.DoesNotContain("#gridChallengeWebView (hidden)", screen);
            host.Run("setChallengeInfoWebview \"\""); // no data hides the web area
            Assert.Contains("#gridChallengeWebView (hidden)", host.Screen());
            host.Run("setChallengeLanding 5001 \"\" 101 CHALL_SELECT \"\" \"\" \"\" \"\" '{\"ViewCode\":2,\"WebViewUrl\":\"" + host.Api + "/challenge_v3/ChallengeInfoView\"}'");
            Assert.Contains("CommonWebVewPageNew", host.Screen("CommonWebVewPageNew")); // view code 2: a web page on top
            host.Run("back", "setChallengeLanding 5001 \"\" 101 CHALL_JOIN \"\" \"\" \"\" \"\" \"\"");
            host.Screen("Global WelveTra Challenge"); // SelectChallengeNewPage: a challenge to apply to opens in the web area
            host.Run("tap Button 5");
            Assert.Contains("#lbltopTitle \"Global WelveTra Challenge\"", host.Screen("#lbltopTitle \"Global"));
            host.Run("setChallengeLanding 5001 \"\" 101 CHALL_JOIN \"\" \"\" \"\" \"\" \"\"");
            host.Screen("Winter Body Challenge");
            host.Run("tap Button 9"); // another of my challenges
            Assert.Contains(host.Broadcasts(), b => b.StartsWith("CHALL_SELECT_COMPLETE:{\"ChallengeID\":\"102\""));
        }

        // The ads of the online challenge, then its application (a taken nickname refused on the way).
        [Fact]
        public void The_online_challenge_shows_its_ads_and_takes_an_application()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1002 5005 104 \"\" F 29 010 3", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            host.Screen("#lblAD_D_Day \"D-"); // the ads are loaded
            host.Run("tap btnViewAll");
            Assert.Contains("#layoutAD", host.Screen("OnlineWelveTraChallengeAdvertiseAllPage"));
            host.Run("wait 300");   // the page's view is counted
            using (var client = new HttpClient())
                Assert.Contains("SetAdvertisingCount\tCUID=5005&ChallengeID=104&AdvertisingID=&UID=1002&Type=AD_ALL", client.GetStringAsync(host.Api + "/logs").Result);
            host.Run("tap btnHeaderLeft", "setOnlineWelveTraChallengeID 104", "setInterfaceUserInfo 1005 \"\" 104 \"\" M 38 010 3", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            // not yet in it: the challenge's start, D-day (to its end, as its ads') and ads, and the join layout
            var screen = host.Screen("#lblDDay \"D-22\"");
            Assert.Contains("#lblChallengeStartDate \"" + System.DateTime.Today.AddDays(-5).ToString("yyyy.MM.dd"), screen);
            Assert.Contains("#lblAD_D_Day \"D-22\"", screen);
            Assert.Contains("#gridNetworkError (hidden)", screen);
            Assert.Contains("StackLayout #layoutJoin\n", screen);
            host.Run("setChallengeLanding \"\" \"\" 104 ONINCHALL_APPLY \"\" \"\" \"\" \"\" ON");
            host.Screen("OnlineWelveTraChallengeApply");
            host.Run("tap btnApply");
            host.Screen("EntryChallengeView1");
            host.Run("tap OnCheckBoxAllChanged", "tap btnNext");
            host.Screen("txtlNickName");
            host.Screen("#overlay (hidden)");
            host.Run("type txtlNickName FitKim", "type editlResolution \"Win the contest\"", "tap btnNext");
            host.Screen("challenge_main_entrychallengepage_26");
            host.Run("choose common_string_1", "type txtlNickName Contester", "tap btnNext");
            host.Screen("online_welvetra_challenge_16");
            host.Run("choose challenge_main_mainview_4", "wait 1000");
            Assert.Contains("ONINCHALL_CLOSE:", host.Broadcasts());
            Assert.Contains("\"UID\":\"1005\",\"NickName\":\"Contester\"", host.Post("challenge_v3/GetChallengeUserInfo", ("CUID", ClsInterfaceSettings.getInstance().CUID)));
        }
    }
}
