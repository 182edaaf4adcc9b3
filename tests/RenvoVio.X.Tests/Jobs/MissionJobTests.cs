using System;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class MissionJobTests
    {
        // The host type that routes the mission landings to MainView (getOnlineWelveTraChallengeView).
        static JobHost OnlineHost()
        {
            var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 010 4", "getOnlineWelveTraChallengeView 0 0 1080 1920");
            return host;
        }

        string Done(JobHost host, string mission, DateTime day) => host.Post("challenge_v3/GetMissionUserDetail",
            ("CUID", "5001"), ("MissionLibraryID", mission), ("MissionDate", day.ToString("yyyy-MM-dd")));

        // Job 9: CHALL_MS_TODAY opens MyMissionPage on today's missions; on the report a mission is stopped and another's alarm days
        // set; its calendar gives a day's missions to check and uncheck (a day long past is refused); the ranking.
        [Fact]
        public void My_missions_are_checked_stopped_and_ranked()
        {
            using var host = OnlineHost();
            host.Run("setChallengeLanding 5001 \"\" 101 CHALL_MS_TODAY \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("#lblTitle \"3일 연속\"", host.Screen("BadgeDetailPage"));   // the new mission badge pops up once
            host.Run("tap btnHeaderLeft");
            host.Screen("> MyMissionPage");   // the dashboard under it shows the missions too
            Assert.Contains("m_MyMissionTodayMissionView", host.Screen("Drink 8 glasses of water"));   // today's missions
            host.Run("tap btnTab2");
            Assert.Contains("30 minutes of walking", host.Screen("20 squats"));
            host.Run("tap btnStopMission", "choose challenge_mission_mymission_11", "wait 1000");
            Assert.Contains("\"MissionStatus\":\"STOP\"", Done(host, "ML02", DateTime.Today));
            host.Run("tap btnRepeatWeeks");   // the alarm days of the first card: tomorrow off
            host.Screen("EditMyMissionWeekPage");
            var tomorrow = DateTime.Today.AddDays(1).DayOfWeek;
            host.Run($"tap challenge_mission_mymission_{33 + (int)tomorrow} 1", "tap btnHeaderLeft", "wait 500");
            Assert.DoesNotMatch("\"MissionWeek\":\"[A-Z,]*" + tomorrow.ToString().ToUpper().Substring(0, 2), Done(host, "ML01", DateTime.Today));
            host.Run($"tap {DateTime.Today.Day}");
            Assert.Contains("MyMissionCalendarDetailPage", host.Screen("Drink 8 glasses of water"));
            host.Run("tap Button 4", "wait 500");   // the check of the first row: done, then undone
            Assert.Contains("\"IsCompleted\":true", Done(host, "ML01", DateTime.Today));
            host.Run("tap Button 4", "wait 500");
            Assert.Contains("\"IsCompleted\":false", Done(host, "ML01", DateTime.Today));
            var past = DateTime.Today.AddDays(-2);
            if (past.Month == DateTime.Today.Month)
            {
                host.Run("tap btnHeaderLeft", $"tap {past.Day}");
                host.Screen("Drink 8 glasses of water");
                host.Run("tap Button 4");
                Assert.Contains("challenge_mission_mymission_7", host.Screen("challenge_mission_mymission_7"));
                host.Run("choose 0");
            }
            host.Run("tap btnHeaderLeft", "tap btnTab3");
            Assert.Contains("RunLee", host.Screen("YogaPark"));
        }

        // Job 10: CHALL_MS_LIBRARY_ADD opens a library mission; its week days (unchecking every day is
        // refused) and times are set and the mission is created in today's list; CHALL_MS_LIBRARY opens the
        // library over today's list, which shows it.
        [Fact]
        public void A_library_mission_is_added_with_its_week_and_times()
        {
            using var host = OnlineHost();
            host.Run("setChallengeLanding 5001 \"\" 101 CHALL_MS_LIBRARY_ADD ML04 \"\" \"\" \"\" \"\"");
            Assert.Contains("AddMyMissionPage", host.Screen("Sleep 7 hours"));
            host.Run("tap btnRepeatWeeks");
            host.Screen("EditMyMissionWeekPage");
            int today = (int)DateTime.Today.DayOfWeek;
            for (int i = 1; i <= 7; i++)   // every day, today last
                host.Run($"tap challenge_mission_mymission_{33 + (today + i) % 7} 1");   // its label
            Assert.Contains("challenge_mission_mymission_21", host.Screen("challenge_mission_mymission_21"));
            host.Run("choose 0", "tap btnHeaderLeft", "tap btnRepeatTimes");
            host.Screen("EditMyMissionTimesPage_New");
            host.Run("tap btnHeaderLeft", "tap btnHeaderRight", "wait 1000");
            var code = DateTime.Today.DayOfWeek.ToString().ToUpper().Substring(0, 2);
            var list = host.Post("challenge_v3/GetMissionUserList", ("CUID", "5001"), ("ChallengeID", "101"), ("MissionDate", DateTime.Today.ToString("yyyy-MM-dd")));
            Assert.Contains("\"MissionLibraryID\":\"ML04\"", list);
            Assert.Contains($"\"MissionWeek\":\"{code}\",\"MissionTime\":\"22:30\"", list);
            host.Run("setChallengeLanding 5001 \"\" 101 CHALL_MS_LIBRARY \"\" \"\" \"\" \"\" \"\"");
            // the new mission badge pops up over MyMissionPage too, over or under the library (whichever loads first)
            bool badgeOnTop = host.Screen("(modal 2)").Contains("> BadgeDetailPage");
            if (badgeOnTop)
                host.Run("tap btnHeaderLeft");
            host.Screen("MissionLibraryPage_New");
            host.Run("tap btnHeaderLeft");   // back to today's missions, the new one among them
            if (!badgeOnTop)
            {
                host.Screen("> BadgeDetailPage");
                host.Run("tap btnHeaderLeft");
            }
            var todayList = host.Screen("m_MyMissionTodayMissionView");
            Assert.DoesNotContain("MissionLibraryPage_New", todayList);
            Assert.Contains("Sleep 7 hours", todayList);
        }

        // Job 11: CHALL_MS_DIARY opens MissionDiaryPage; a cancelled photo adds none, a gallery photo and
        // the text are saved, read back by the diary page and shown by the mission detail page.
        [Fact]
        public void A_mission_diary_is_saved_with_its_photo_and_read_back()
        {
            using var host = OnlineHost();
            var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mission-diary.png");
            System.IO.File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            const string diary = "setChallengeLanding 5001 \"\" 101 CHALL_MS_DIARY ML01 \"\" \"\" \"\" \"\"";
            host.Run(diary);
            host.Screen("MissionDiaryPage");
            host.Run("wait 500", "photo \"\"", "tap BtnGetImage", "choose challenge_mission_diary_2");
            Assert.Contains("#gridFood1 (hidden)", host.Screen());
            host.Run($"photo {photo}", "tap BtnGetImage", "choose challenge_mission_diary_2");
            host.Screen("#imgFood1");
            host.Run("type editor \"Two glasses at lunch\"", "tap btnHeaderRight");
            Assert.Contains("host showing MainView", host.Screen("host showing MainView"));
            Assert.Matches("\"DiaryContents\":\"Two glasses at lunch\",\"DiaryImage1\":\"http://[^\"]+/img/", Done(host, "ML01", DateTime.Today));
            host.Run(diary);
            Assert.Contains("Two glasses at lunch", host.Screen("/img/"));
            host.Run("tap btnHeaderLeft", "setChallengeLanding 5001 \"\" 101 CHALL_MS_TODAY \"\" \"\" \"\" \"\" \"\"");
            host.Screen("BadgeDetailPage");
            host.Run("tap btnHeaderLeft");
            host.Screen("> MyMissionPage");
            host.Run("tap btnTab2");
            host.Screen("20 squats");
            host.Run($"tap {DateTime.Today.Day}");
            host.Screen("Drink 8 glasses of water");
            host.Run("tap Button 3");   // the first row's detail
            Assert.Contains("Label #MyMissionDiary \"Two glasses at lunch\"", host.Screen("#MyMissionDiary \"Two"));
        }
    }
}
