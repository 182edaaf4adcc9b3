using System;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class MissionJobTests
    {
        // A Standard (4) user: setInterfaceUserInfo opens MainPage, whose dashboard's mission button opens MyMissionPage
        // on today's missions, with the new mission badge popping up over it once.
        static JobHost StandardHost()
        {
            var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 010 4");
            host.Screen("Weekly body composition");
            host.Run("tap btnTotalMissionChange");
            Assert.Contains("#lblTitle \"3일 연속\"", host.Screen("BadgeDetailPage"));
            host.Run("tap btnHeaderLeft");
            host.Screen("> MyMissionPage");
            return host;
        }

        string Done(JobHost host, string mission, DateTime day) => host.Post("challenge_v3/GetMissionUserDetail",
            ("CUID", "5001"), ("MissionLibraryID", mission), ("MissionDate", day.ToString("yyyy-MM-dd")));

        // MyMissionPage shows today's missions: one is checked and unchecked, another day is shown; on the report
        // a mission is stopped and another's alarm days set; its calendar gives a day's missions (a day long past is
        // refused); the ranking.
        [Fact]
        public void My_missions_are_checked_stopped_and_ranked()
        {
            using var host = StandardHost();
            Assert.Contains("m_MyMissionTodayMissionView", host.Screen("Drink 8 glasses of water"));   // today's missions
            host.Run("tap Button 9", "wait 500");   // the check of the first row: done, then undone
            Assert.Contains("\"IsCompleted\":true", Done(host, "ML01", DateTime.Today));
            host.Run("tap Button 9", "wait 500");
            Assert.Contains("\"IsCompleted\":false", Done(host, "ML01", DateTime.Today));
            host.Run("tap btnDateTimeLeftBlank");
            Assert.Contains("Drink 8 glasses of water", host.Screen($"#lblDateTime \"{DateTime.Today.AddDays(-1):yy.MM.dd}"));
            host.Run("tap btnTab2");
            Assert.Contains("30 minutes of walking", host.Screen("20 squats"));
            host.Run("tap btnStopMission", "choose challenge_mission_mymission_11", "wait 1000");
            Assert.Contains("\"MissionStatus\":\"STOP\"", Done(host, "ML02", DateTime.Today));
            Assert.DoesNotContain("btnStopMission", host.Screen());   // no stop on the stopped ones (ML05 seeded so) nor the essential one
            host.Run("tap btnRepeatWeeks");   // the alarm days of the first card: tomorrow off
            host.Screen("EditMyMissionWeekPage");
            var tomorrow = DateTime.Today.AddDays(1).DayOfWeek;
            host.Run($"tap challenge_mission_mymission_{33 + (int)tomorrow} 1", "tap btnHeaderLeft", "wait 500");
            Assert.DoesNotMatch("\"MissionWeek\":\"[A-Z,]*" + tomorrow.ToString().ToUpper().Substring(0, 2), Done(host, "ML01", DateTime.Today));
            host.Run($"tap {DateTime.Today.Day}");
            Assert.Contains("MyMissionCalendarDetailPage", host.Screen("Drink 8 glasses of water"));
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

        // Today's list opens the mission library, whose add button opens a library mission; its week days
        // (unchecking every day is refused; the saved days open again) and times are set and the mission is
        // created in today's list, which the library closes on.
        [Fact]
        public void A_library_mission_is_added_with_its_week_and_times()
        {
            using var host = StandardHost();
            host.Screen("Drink 8 glasses of water");
            host.Run("tap btnAddViewMission");
            host.Screen("Sleep 7 hours");
            host.Run("tap btnAddViewMissionLibrary");   // "more", page by page: 11 missions, each card once
            host.Screen("Vegetables with every meal");
            host.Run("tap btnAddViewMissionLibrary");
            Assert.Equal(11, host.Screen("#pnlAddViewMission (hidden)").Split("#lblMissionName").Length - 1);
            host.Run("tap challenge_mission_missionlibrary_8 1");   // the second mission not yet mine: ML04
            Assert.Contains("#lblMissionName \"Sleep 7 hours\"", host.Screen("> AddMyMissionPage"));
            host.Run("tap btnRepeatWeeks");
            host.Screen("EditMyMissionWeekPage");
            int today = (int)DateTime.Today.DayOfWeek;
            for (int i = 1; i <= 7; i++)   // every day, today last
                host.Run($"tap challenge_mission_mymission_{33 + (today + i) % 7} 1");   // its label
            Assert.Contains("challenge_mission_mymission_21", host.Screen("challenge_mission_mymission_21"));
            host.Run("choose 0", "tap btnHeaderLeft", "tap btnRepeatWeeks");   // the saved days open again
            Assert.Contains("> EditMyMissionWeekPage", host.Screen("> EditMyMissionWeekPage"));
            host.Run("tap btnHeaderLeft", "tap btnRepeatTimes");
            host.Screen("EditMyMissionTimesPage_New");
            host.Run("pick girdswitchTimer1 0 7", "pick girdswitchTimer1 1 45", "pick girdswitchTimer1 2 common_string_6");   // 7:45 AM
            host.Run("tap btnHeaderLeft", "tap btnHeaderRight", "wait 1000");
            var code = DateTime.Today.DayOfWeek.ToString().ToUpper().Substring(0, 2);
            var list = host.Post("challenge_v3/GetMissionUserList", ("CUID", "5001"), ("ChallengeID", "101"), ("MissionDate", DateTime.Today.ToString("yyyy-MM-dd")));
            Assert.Contains("\"MissionLibraryID\":\"ML04\"", list);
            Assert.Contains($"\"MissionWeek\":\"{code}\",\"MissionTime\":\"07:45\"", list);
            host.Run("tap btnHeaderLeft");   // back to today's missions, the new one among them
            var todayList = host.Screen("\"Sleep 7 hours\"");
            Assert.Contains("> MyMissionPage", todayList);
            Assert.Contains("Sleep 7 hours", todayList);
        }

        // A user with no missions adds one from the report tab's add button, and the report lists it.
        [Fact]
        public void A_mission_added_from_the_report_tab_is_listed_on_the_report()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5000 100 \"\" M 34 010 0");
            host.Screen("btnTotalMissionChange");
            host.Run("wait 1000", "tap btnTotalMissionChange");
            host.Screen("> MyMissionPage");
            host.Run("tap btnTab2");
            host.Screen("#btnAddMission\n");
            host.Run("tap btnAddMission");
            host.Screen("Drink 8 glasses of water");
            host.Run("tap challenge_mission_missionlibrary_8");   // the first mission: ML01
            host.Screen("> AddMyMissionPage");
            host.Run("tap btnHeaderRight", "wait 1000", "tap btnHeaderLeft");
            var screen = host.Screen("MyMissionReportCardView");
            Assert.Contains("> MyMissionPage", screen);
            Assert.Contains("#lblMissionName \"Drink 8 glasses of water\"", screen);
        }

        // A row of today's list opens the mission's detail page, whose diary button opens MissionDiaryPage; a
        // cancelled photo adds none, a gallery photo and the text are saved, shown by the detail page and read back by
        // the diary page.
        [Fact]
        public void A_mission_diary_is_saved_with_its_photo_and_read_back()
        {
            using var host = StandardHost();
            var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mission-diary.png");
            System.IO.File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            host.Screen("Drink 8 glasses of water");
            host.Run("tap Button 8");   // the first row's detail
            host.Screen("btnAddMissionDiary");
            host.Run("tap btnAddMissionDiary");
            host.Screen("MissionDiaryPage");
            host.Run("wait 500", "photo \"\"", "tap BtnGetImage", "choose challenge_mission_diary_2");
            Assert.Contains("#gridFood1 (hidden)", host.Screen());
            host.Run($"photo {photo}", "tap BtnGetImage", "choose challenge_mission_diary_2");
            host.Screen("#imgFood1");
            host.Run("type editor \"Two glasses at lunch\"", "tap btnHeaderRight");
            var screen = host.Screen("#MyMissionDiary \"Two");
            Assert.Contains("> MissionDetailPage_New", screen);
            Assert.Contains("Label #MyMissionDiary \"Two glasses at lunch\"", screen);
            Assert.Matches("\"DiaryContents\":\"Two glasses at lunch\",\"DiaryImage1\":\"http://[^\"]+/img/", Done(host, "ML01", DateTime.Today));
            host.Run("tap btnEditMissionDiary", "choose common_string_3");   // edit: the diary page reads it back
            Assert.Contains("Editor #editor \"Two glasses at lunch\"", host.Screen("#editor \"Two"));
        }
    }
}
