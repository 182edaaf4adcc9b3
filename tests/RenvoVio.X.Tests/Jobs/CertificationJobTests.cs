using System;
using System.IO;
using System.Linq;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class CertificationJobTests
    {
        // a 1x1 PNG: the photo the host's camera took
        static string Photo()
        {
            var path = Path.Combine(Path.GetTempPath(), "renvovio-cert.png");
            File.WriteAllBytes(path, Convert.FromBase64String(PhotoBase64));
            return path;
        }
        const string PhotoBase64 = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==";

        // the dump from the card's list cell up to its title
        static string Card(string screen, string title)
        {
            int end = screen.IndexOf('"' + title + '"');
            return screen.Substring(screen.LastIndexOf("InChallengePremiumListViewCell", end), end - screen.LastIndexOf("InChallengePremiumListViewCell", end));
        }

        // the visible buttons above the card's title (as `tap Button N` counts them)
        static int ButtonsBefore(string screen, string title) => screen.Substring(0, screen.IndexOf('"' + title + '"')).Split('\n')
            .Count(l => (l.Trim() == "Button" || l.Trim().StartsWith("Button ")) && !l.Contains("(hidden)"));

        // A paid mission's photo button hands the camera to the host (Android); the host certifies and
        // returns the photo; the mission detail list, the certificate rule page and the checkbox web view open.
        [Fact]
        public void A_paid_mission_is_certified_with_the_hosts_photo_and_its_pages_open()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 01000000000 1");
            var screen = host.Screen("Workout photo");
            Assert.Contains("Not yet", Card(screen, "Workout photo"));
            // the card's photo button: the second button of the card (buttons are counted as `tap Button N` does)
            int before = ButtonsBefore(screen, "Workout photo");
            host.Run($"tap Button {before + 1}");
            Assert.Contains(host.Broadcasts(), b => b.StartsWith("CHALL_TAKEPHOTO:") && b.Contains("\"MissionCode\":2") && b.Contains("TAKEPHOTO_MISSOIN"));
            // the user leaves the host's camera without a photo: nothing is certified
            host.Run("setCapturedImage TAKEPHOTO_MISSOIN \"\"", "wait 1500");
            Assert.Contains("Not yet", Card(host.Screen("Workout photo"), "Workout photo"));
            // the host certifies the photo with the mission code it got, then hands the photo back
            Assert.Contains("\"IsSuccess\":true", host.Post("ChargedChallenge/SetChargedMissionExecution", ("CUID", "5002"), ("ChallengeID", "102"), ("MissionCode", "2"), ("ImageData", PhotoBase64)));
            host.Run($"setCapturedImage TAKEPHOTO_MISSOIN {Photo()}", "wait 1500");
            screen = host.Screen("#btnTabBlank (hidden)"); // loaded: the tab blank no longer counts among the buttons
            Assert.Contains("Certified", Card(screen, "Workout photo"));
            // the certified card's action sheet: view its photo, then edit it
            before = ButtonsBefore(screen, "Workout photo");
            host.Run($"tap Button {before + 1}", "choose common_string_45");
            Assert.Contains("#imgCertificateMission source=" + host.Api + "/img/", host.Screen("#imgCertificateMission source="));
            host.Run("back", $"tap Button {before + 1}", "choose common_string_44");
            var edit = host.Screen("#ImgCamera source=");
            Assert.Contains("#ImgCamera source=", edit);
            Assert.Contains("CertificateCheckboxListViewCell", edit);
            host.Run("back");
            Assert.Contains("\"SuccessCount\":2", host.Post("ChargedChallenge/GetChargedMissionInfo", ("CUID", "5002"), ("MissionCategoryCode", "2")));

            host.Run("setChallengeLanding 5002 \"\" 102 CHALL_MS_CARD '{\"MissionCode\":3,\"MissionCategoryCode\":3}' \"\" \"\" \"\" \"\"");
            Assert.Contains("MissionWelveTraDetailListFeedItemView", host.Screen("MissionWelveTraDetailListFeedItemView"));
            host.Run("tap btnSegmentedControl2_Blank");
            Assert.Contains("MissionDetailListMyFeedWebView", host.Screen("MissionDetailListMyFeedWebView"));
            host.Run("tap btnSegmentedControl3_Blank");
            Assert.Contains("MissionDetailListTotalFeedWebView", host.Screen("MissionDetailListTotalFeedWebView"));
            host.Run("back", "wait 500", "setChallengeLanding 5002 \"\" 102 CHALL_MS_CERTIFICATERULE \"\" \"\" \"\" \"\" '{\"MissionCode\":2,\"MissionCategoryCode\":2,\"CertificateMissionImageURL\":\"" + host.Api + "/art/rule_2.png\"}'");
            Assert.Contains("rule_2.png", host.Screen("MissionCertificateRulePage"));
            host.Run("tap btnClose", "wait 500", "setChallengeLanding 5002 \"\" 102 CHALL_MSCHECKBOX_WEBVIEW \"\" \"\" \"\" \"\" '{\"ChallengeMissionCertificateCheckboxText\":\"Followed the guide\",\"WebViewUrl\":\"" + host.Api + "/ChargedChallenge/CheckListView\"}'");
            Assert.Contains("\"Followed the guide\"", host.Screen("CommonWebVewPageNew"));
        }

        // The weekly reports; a week the challenge has no report for shows the first week; another week is
        // chosen on the report list page.
        [Fact]
        public void The_weekly_report_opens_and_another_week_is_chosen_from_the_list()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 01000000000 1", "wait 1500");
            host.Post("challenge_v3/GetChallengeReportWeek", ("CUID", "5002"));   // a week has ended: the server gives the report badge
            host.Run("setChallengeLanding 5002 \"\" 102 CHALL_REPORT \"\" \"\" \"\" 9 \"\"");
            Assert.Contains("#lblTitle \"첫 리포트\"", host.Screen("BadgeDetailPage"));   // the new report badge pops up once
            host.Run("tap btnHeaderLeft", "wait 1000");   // the page loads its weeks again on appearing
            host.Screen("#overlay (hidden)");
            var screen = host.Screen("ReportWeek=1");
            Assert.Contains("ViewReportPage", screen);
            Assert.Contains("#lbltopTitle \"Week 1\"", screen);
            host.Run("tap btnSelectChallengeList");
            Assert.Contains("TextCell \"Week 2\"", host.Screen("TextCell \"Week 2\""));
            Assert.Contains("#listSelectWelveTraResult items=2", host.Screen());   // each week once
            host.Run("tap \"Week 2\"", "tap btnHeaderLeft");
            screen = host.Screen("ReportWeek=2");
            Assert.Contains("#lbltopTitle \"Week 2\"", screen);
            Assert.Contains("report_week_2.png", screen);
        }

        // The guide landing opens the guide page, or the intro and its survey (saved) from its data; with
        // no data the dashboard's GuideNoMessage shows; the survey does not start without a body-composition goal.
        [Fact]
        public void The_guide_landing_opens_the_guide_or_its_intro_and_the_survey_is_saved()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 01000000000 1", "wait 1500");
            host.Run("setChallengeLanding 5002 \"\" 102 CHALL_GUIDE \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("No guide for this challenge yet", host.Screen("No guide for this challenge yet"));
            host.Run("choose 0", "setChallengeLanding 5002 \"\" 102 CHALL_GUIDE \"\" \"\" \"\" \"\" '{\"IsFirst\":false}'");
            Assert.Contains("HybridWebView", host.Screen("NutritionExerciseGuidePage"));
            host.Run("back", "setChallengeLanding 5002 \"\" 102 CHALL_GUIDE \"\" \"\" \"\" \"\" '{\"IsFirst\":true,\"HasWelvetraGoal\":false}'", "tap btnStart");
            Assert.Contains("challenge_main_NutritionExerciseGuide_4", host.Screen("challenge_main_NutritionExerciseGuide_4"));
            host.Run("choose 0", "back", "setChallengeLanding 5002 \"\" 102 CHALL_GUIDE \"\" \"\" \"\" \"\" '{\"IsFirst\":true,\"HasWelvetraGoal\":true}'", "tap btnStart");
            host.Screen("survey_q_3_a_1");
            host.Run("tap survey_q_4_a_1", "tap survey_q_5_a_1", "tap survey_q_1_1_a_1", "tap survey_q_1_2_a_1", "tap survey_q_1_3_a_1", "tap survey_q_2_a_1", "tap survey_q_3_a_1", "tap btnComplete");
            Assert.Contains("NutritionExerciseGuidePage", host.Screen("NutritionExerciseGuidePage"));
            Assert.Contains("\"QuestionNumber\":\"2\"", host.Post("DietGuide/GetGuideSurvey", ("UID", "1001")));
        }

        // The body contest on the online dashboard: the open week's photo goes to the host's camera (a week
        // not open yet does nothing) and the host's reload after the upload reaches the dashboard; the info page
        // withdraws the candidacy on the server and the dashboard follows.
        [Fact]
        public void The_body_contest_hands_the_open_weeks_photo_to_the_host_and_the_info_page_withdraws()
        {
            using var host = new JobHost();
            host.Run("setOnlineWelveTraChallengeID 104", "setInterfaceUserInfo 1002 5005 104 \"\" M 34 01000000000 3",
                "getOnlineWelveTraChallengeView 0 0 1080 1920");
            Assert.Contains("lblPeriod2 \"2주차", host.Screen("lblPeriod2 \"2주차"));
            host.Run("tap btnAddPhotoWeek2", "tap btnAddPhotoWeek1");
            var photo = Assert.Single(host.Broadcasts(), b => b.StartsWith("ONINCHALL_TAKEPHOTO:"));
            Assert.Contains("\"Week\":1", photo);
            Assert.Contains("\"CUID\":\"5005\"", photo);
            Assert.Contains("\"ImageStatus\":\"OPEN\"", photo);
            Assert.Contains("\"IsSuccess\":true", host.Post("OnlineWelveTraChallenge/SetBodyContestPhoto", ("CID", "104"), ("UID", "5005"), ("Week", "1"), ("ImgUrl", host.Api + "/art/week1.png")));
            host.Run("reloadChallengeMainDash", "wait 1000", "tap btnAddPhotoWeek1");
            Assert.Contains(host.Broadcasts(), b => b.StartsWith("ONINCHALL_TAKEPHOTO:") && b.Contains("\"ImageStatus\":\"REGIST\""));
            host.Run("tap BtnViewDetail");
            Assert.Contains("online_welvetra_challenge_12", host.Screen("BodyContestInfoPage"));
            host.Screen("#overlay (hidden)");   // the page's own request for the status it opened with is answered
            host.Run("tap StackLayoutMainView");
            Assert.Contains("#chkCandidateStatus \"online_welvetra_challenge_11\"", host.Screen("online_welvetra_challenge_11"));
            Assert.Contains("\"CandidateStatus\":\"NONE\"", host.Post("OnlineWelveTraChallenge/GetOnlineWelveTraChallengeInfo", ("CUID", "5005"), ("ChallengeID", "104")));
            host.Run("tap btnHeaderLeft");
            var screen = host.Screen("screen: host showing MainView");
            Assert.Contains("#chkCandidateStatus \"online_welvetra_challenge_11\"", screen);
            Assert.Contains("#btnBodyContestResult (hidden)", screen);
            // the dashboard's own box applies again
            host.Run("tap StackLayoutMainView");
            Assert.Contains("#chkCandidateStatus \"online_welvetra_challenge_12\"", host.Screen("online_welvetra_challenge_12"));
            Assert.Contains("\"CandidateStatus\":\"APPLY\"", host.Post("OnlineWelveTraChallenge/GetOnlineWelveTraChallengeInfo", ("CUID", "5005"), ("ChallengeID", "104")));
            // a contest that has ended: its vote pops up, and the dashboard opens the result page
            host.Run("setOnlineWelveTraChallengeID 106", "setInterfaceUserInfo 1002 5008 106 \"\" M 34 01000000000 3",
                "getOnlineWelveTraChallengeView 0 0 1080 1920");
            Assert.Contains("> BodyContestVotePage", host.Screen("> BodyContestVotePage"));
            host.Run("wait 1000", "closeMyActivity");   // the user info and the view each load the dashboard: the vote pops up from both
            host.Screen("#btnBodyContestResult\n");   // shown once the ended contest's dashboard is set
            host.Run("tap btnBodyContestResult");
            Assert.Contains("> BodyContestResultPage", host.Screen("> BodyContestResultPage"));
        }
    }
}
