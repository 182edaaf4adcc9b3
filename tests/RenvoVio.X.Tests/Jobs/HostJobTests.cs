using System;
using System.IO;
using System.Net.Http;
using HeadlessAndroid;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Resource.Resx;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class HostJobTests
    {
        static ClsVariableSettings Current => ClsInterfaceSettings.getInstance();

        // The host's settings and user are stored and read back; an empty challenge ID takes the stored one.
        [Fact]
        public void The_host_start_stores_the_settings_and_the_user()
        {
            using var host = new JobHost("ko", "0", "1");
            try
            {
                Assert.Equal(("ko", "ko-KR", host.Api, host.Api), (Settings.GeneralSettingsLanguage, Settings.GeneralServerLanguage, Settings.GeneralSettingsCountryAPI, Settings.GeneralSettingsLogServerAPI));
                Assert.Equal(("lbs", "cm"), (Current.UnitKg, Current.UnitCm));
                host.Run("setChallengeID 102", "setInterfaceUserInfo 1001 5002 \"\" \"\" M 34 010 1");
                Assert.Equal(("102", "102", "5002", "1001"), (Settings.GeneralSettingsChallengeID, Current.ChallengeID, Current.CUID, Current.UID));
                Assert.Contains("MainPage", host.Screen("dashboard_102.png"));
            }
            finally
            {
                host.Run("deleteInterfaceInfo");
            }
            Assert.Equal(("", ""), (Settings.GeneralSettingsChallengeID, Settings.GeneralSettingsLanguage));
        }

        // The online challenge view the host embeds (type 3: no MainPage opens behind it, its landings reach
        // MainView); a dead API address falls back to the cached dashboard.
        [Fact]
        public void The_online_view_shows_its_dashboard_and_the_cached_one_offline()
        {
            using var host = new JobHost();
            host.Run("setOnlineWelveTraChallengeID 104", "setInterfaceUserInfo 1002 5005 104 \"\" F 29 010 3",
                "getOnlineWelveTraChallengeView 0 0 1080 1920");
            host.Screen("lblAD_Page \"1 / 2\"");
            var screen = host.Screen("lblBFM_ChangeRatioText \"24.0%\"");
            Assert.Contains("screen: host showing MainView", screen);
            Assert.Contains("#gridOfflineMode (hidden)", screen);
            Assert.Contains("#gridNetworkError (hidden)", screen);
            Assert.Contains("lblDiffSMMMent \"Muscle is going up\"", screen);
            Assert.Contains("lblAD_Page \"1 / 2\"", screen);
            Assert.DoesNotContain("#layoutChallenge (hidden)", screen);
            host.Run("setChallengeLanding 5005 \"\" 104 CHALL_BC \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("> ChallengeWelveTraPage", host.Screen("> ChallengeWelveTraPage"));
            host.Run("tap btnHeaderLeft");
            Assert.StartsWith("screen: host showing MainView", host.Screen("screen: host showing MainView"));
            host.Run("setChallengeLanding 5005 \"\" 104 CHALL_INFO \"\" \"\" \"\" \"\" \"\"");   // the info page's close button leaves it
            host.Screen("> ChallengeInfoPage");
            host.Run("tap BackButton");
            Assert.StartsWith("screen: host showing MainView", host.Screen("screen: host showing MainView"));

            host.Run($"setInterfaceSettings 1 1 en US http://127.0.0.1:1 0 1.0.0 {host.Api}", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            screen = host.Screen("Grid #gridOfflineMode\n");
            Assert.Contains("Grid #gridOfflineMode\n", screen);
            Assert.Contains("lblBFM_ChangeRatioText \"24.0%\"", screen);

            // type 0 (its MainPage closed): MainView's InChallengeView_New loads the dashboard of its timeline day; a day back
            // loads that day; its mission button opens MyMissionPage
            host.Run($"setInterfaceSettings 1 1 en US {host.Api} 0 1.0.0 {host.Api}", "setInterfaceUserInfo 1001 5001 101 \"\" M 34 010 0",
                "closeMyActivity", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            screen = host.Screen("Button \"Drink 8 glasses of water\"");
            Assert.Contains("InChallengeView_New #m_InChallengeView", screen);
            Assert.Contains("#gridNetworkError (hidden)", screen);
            Assert.Contains("lblDiffBFM_Start \" /-2.1\"", screen);
            Assert.Contains("lblMissionToday \"0\"", screen);
            host.Run("tap btnTimeLineDateTimeLeft");
            Assert.Contains("lblMissionToday \"1\"", host.Screen("lblMissionToday \"1\""));
            host.Run("tap btnAddViewMission");   // the dashboard's mission button opens my missions, the new mission badge over it
            host.Screen("> BadgeDetailPage");
            host.Run("tap btnHeaderLeft");
            Assert.Contains("ChallengeMissionSummaryView", host.Screen("ChallengeMissionSummaryView"));
        }

        // A crash is kept in the CSV log and sent by the next getView; ServerLog lines reach the log server.
        [Fact]
        public void Logs_and_the_crash_log_reach_the_log_server()
        {
            using var host = new JobHost();
            var csv = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "crashlog.csv");
            var hourBefore = DateTime.Now.ToString("HH");
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => throw new InvalidOperationException("crash before the next start"));
            UiThread.WaitIdle();
            Assert.True(File.Exists(csv));
            // the host gives no tab list: the code logs it
            host.Run("getView 0 0 1080 1920", "setInterfaceChallengeInfo \"\" \"\" \"\" \"\" \"\"", "wait 1000");
            Assert.False(File.Exists(csv));
            using var client = new HttpClient();
            var logs = client.GetStringAsync(host.Api + "/logs").Result;
            Assert.Contains("\"State\":\"Abnormal\"", logs);
            Assert.Contains("crash before the next start", logs);
            Assert.Contains("TabInfo is null.", logs);
            // the device time of both records on the 24-hour clock: an hour of the clock read before and after them
            var hours = "\"OSDatetimes\":\"\\S+ (" + hourBefore + "|" + DateTime.Now.ToString("HH") + "):[^\\n]*";
            Assert.Matches(hours + "\"State\":\"Abnormal\"", logs);
            Assert.Matches(hours + "TabInfo is null", logs);
        }

        // The codes that only broadcast, a photo handed to the open page, back and the tabs closing to the host.
        [Fact]
        public void Close_tabs_and_host_messages_reach_the_host_and_the_page()
        {
            using var host = new JobHost();
            var photo = Path.Combine(Path.GetTempPath(), "job19-photo.png");
            File.WriteAllBytes(photo, new byte[] { 137, 80, 78, 71 });
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 010 1");
            host.Screen("dashboard_102.png");
            host.Run("setChallengeLanding 5002 \"\" 102 HEALTHREPORT \"\" 2026-12-13 \"\" \"\" \"\"", "setChallengeLanding 5002 \"\" 102 CHALL_NOTI \"\" \"\" \"\" \"\" n1",
                "setChallengeLanding 5002 \"\" 102 CHALL_PRF \"\" \"\" \"\" \"\" \"\"");
            host.Screen("lblGoalWT");
            host.Run("tap btnHeaderRight");
            host.Screen("btnEditPhoto");
            // the camera comes back with no photo: the page keeps none
            host.Run("tap btnEditPhoto", "choose challenge_main_editprofile_11", "setCapturedImage TAKEPHOTO_PROFILE \"\"");
            Assert.Contains("CircleImage #imgProfile\n", host.Screen());
            host.Run($"setCapturedImage TAKEPHOTO_PROFILE {photo}");
            Assert.Contains("CircleImage #imgProfile source=stream", host.Screen());
            host.Run("back", "back");
            Assert.DoesNotContain(host.Broadcasts(), b => b.StartsWith("CHALL_CLOSE"));
            host.Run("back", "setChallengeLanding 5002 \"\" 102 CHALL_LOADINGMAINVIEW \"\" \"\" \"\" \"\" \"\"", "tap Button");
            Assert.DoesNotContain("CHALL_CLOSE:0", host.Broadcasts());
            host.Run("setChallengeLanding 5002 \"\" 102 CHALL_LOADEDMAINVIEW \"\" \"\" \"\" \"\" \"\"", "tap Button");
            var sent = host.Broadcasts();
            foreach (var expected in new[] { "HEALTHREPORT:2026-12-13", "CHALL_NOTI:n1", "CHALL_TAKEPHOTO:TAKEPHOTO_PROFILE", "CHALL_CLOSE:", "CHALL_CLOSE:0" })
                Assert.Contains(expected, sent);
            Assert.StartsWith("screen: host", host.Screen("screen: host"));
            // back on a page opened from MainView closes it as its close button does: type 3, then type 0 once its MainPage
            // (one close per back over MainView) is closed and MainView shown again
            host.Run("setOnlineWelveTraChallengeID 104", "setInterfaceUserInfo 1002 5005 104 \"\" F 29 010 3", "getOnlineWelveTraChallengeView 0 0 1080 1920",
                "setChallengeLanding 5005 \"\" 104 CHALL_INFO \"\" \"\" \"\" \"\" \"\"");
            host.Screen("> ChallengeInfoPage");
            host.Run("back");
            Assert.StartsWith("screen: host showing MainView", host.Screen("screen: host showing MainView"));
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 010 0", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            host.Screen("> MainPage");
            Host.ClearBroadcasts();
            host.Run("back", "closeMyActivity", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            Assert.Single(host.Broadcasts(), b => b == "CHALL_CLOSE:");
            host.Screen("Button \"Drink 8 glasses of water\"");
            host.Run("tap btnAddViewMission");
            host.Screen("> BadgeDetailPage");
            host.Run("tap btnHeaderLeft");
            host.Screen("> MyMissionPage");
            host.Run("back");
            Assert.StartsWith("screen: host showing MainView", host.Screen("screen: host showing MainView"));
        }

        // Back in a contest challenge closes the activity and tells the host.
        [Fact]
        public void Back_in_a_contest_challenge_sends_close_to_the_host()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 010 8", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            host.Screen("MainPage");
            host.Run("back");
            Assert.Contains("CHALL_CLOSE:", host.Broadcasts());
            Assert.StartsWith("screen: host", host.Screen("screen: host"));
        }

        // The language picks the resource table and the server's texts; "0" picks lbs and inch,
        // anything else (an empty value too) kg and cm; an unknown language takes the English table.
        [Theory]
        [InlineData("ko", "0", "AppResources_ko_KR", "-4.2lbs", "inch", "회사원")]
        [InlineData("zh", "1", "AppResources_zh_CN", "-1.9kg", "cm", "上班族")]
        [InlineData("en", "0", "AppResources_en_US", "-4.2lbs", "inch", "Office worker")]
        [InlineData("ja", "\"\"", "AppResources_en_US", "-1.9kg", "cm", "会社員")]
        public void Language_and_units_show_in_the_profile(string language, string unit, string table, string goalWeight, string cm, string job)
        {
            using var host = new JobHost(language, unit, unit);
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 010 1", "setChallengeLanding 5002 \"\" 102 CHALL_PRF \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains($"lblGoalWT \"{goalWeight}\"", host.Screen($"lblGoalWT \"{goalWeight}\""));
            Assert.Equal(cm, Current.UnitCm);
            host.Run("tap btnHeaderRight");
            Assert.Contains($"lblJobName \"{job}\"", host.Screen("lblJobName \""));
            // the table is picked when the culture is read (as the challenge list does); the process keeps it otherwise
            Assert.NotNull(AppResources.Culture);
            Assert.EndsWith(table, AppResources.ResourceManager.BaseName);
        }
    }
}
