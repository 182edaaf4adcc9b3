using System;
using System.IO;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class ProfileJobTests
    {
        // The profile shows the user, the body map's change and the challenges; the edit page refuses an
        // empty nickname, then saves nickname, job, promise and a camera photo, read back on return; a cancelled photo
        // choice keeps it; the photo is removed.
        [Fact]
        public void The_profile_edit_saves_nickname_job_promise_and_photo()
        {
            using var host = new JobHost();
            var photo = Path.Combine(Path.GetTempPath(), "profile-job.png");
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 01000000000 0", "setChallengeLanding 5001 \"\" 101 CHALL_PRF \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("\"Winter Body Challenge\"", host.Screen("Winter Body Challenge"));
            Assert.Contains("#lblGoalWT \"-1.9kg\"", host.Screen("-1.9kg"));
            var screen = host.Screen("#lblFramePromise \"Six-pack by summer\"");
            Assert.Contains("#lblNickName \"FitKim\"", screen);
            Assert.Contains($"Image source={host.Api}/art/badge_B04_S.png", host.Screen("badge_B04_S.png"));   // the body fat badge
            host.Run("tap btnHeaderRight", "type txtlNickName \"\"", "tap btnHeaderRight");
            Assert.Contains("dialog \"challenge_main_entrychallengepage_25\" \"challenge_main_entrychallengepage_41\"", host.Screen());
            host.Run("choose 0", "type txtlNickName KimFit", "type editPromise \"Ten kilos down\"", "tap btnSelectJob");
            host.Screen("학생");
            host.Run("tap 학생", "tap btnHeaderLeft", "tap btnEditPhoto", "choose challenge_main_editprofile_11");
            Assert.Contains("CHALL_TAKEPHOTO:TAKEPHOTO_PROFILE", host.Broadcasts());
            host.Run($"setCapturedImage TAKEPHOTO_PROFILE {photo}", "tap btnHeaderRight");
            screen = host.Screen("#lblNickName \"KimFit\"");
            Assert.Contains("#lblFramePromise \"Ten kilos down\"", screen);
            Assert.Contains("CHALL_PRF_CHANGE:", host.Broadcasts());
            var user = host.Post("challenge_v3/GetChallengeUserInfo", ("CUID", "5001"));
            Assert.Contains("\"JobCode\":\"J02\"", user);
            Assert.Contains("\"PhotoFilePath\":\"http", user);
            host.Run("tap btnHeaderRight");
            Assert.Contains("#lblJobName \"Student\"", host.Screen("EditProfilePage"));
            host.Run("tap btnEditPhoto", "choose challenge_main_entrychallengepage_30", "tap btnHeaderRight");   // cancelled: the photo stays
            host.Screen("ChallengerProfilePage_New");
            Assert.Contains("\"PhotoFilePath\":\"http", host.Post("challenge_v3/GetChallengeUserInfo", ("CUID", "5001")));
            host.Run("tap btnHeaderRight");
            host.Screen("EditProfilePage");
            host.Run("tap btnEditPhoto", "choose challenge_main_editprofile_10", "tap btnHeaderRight");   // the photo removed
            host.Screen("ChallengerProfilePage_New");
            Assert.Contains("\"PhotoFilePath\":\"\"", host.Post("challenge_v3/GetChallengeUserInfo", ("CUID", "5001")));
        }

        // A new badge pops up over the profile once (the next check finds none), the badge list shows
        // every badge (a badge gained with its _M image, one not gained with its _GM image), a badge not gained
        // shows without sharing, and the badge landing loads its badge.
        [Fact]
        public void Badges_pop_up_once_list_all_and_open_from_the_landing()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1002 5004 103 \"\" F 29 01000000000 2", "setChallengeLanding 5004 \"\" 103 CHALL_PRF \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("#lblTitle \"근육 증가\"", host.Screen("BadgeDetailPage"));
            host.Run("tap btnHeaderLeft", "wait 500");
            Assert.Contains("> ChallengerProfilePage_New", host.Screen());
            host.Run("tap btnAddViewBadge");
            var screen = host.Screen("첫 리포트");
            Assert.Contains("\"첫 리포트\"", screen);
            Assert.Contains($"Image source={host.Api}/art/badge_B03_M.png", screen);
            Assert.Contains($"Image source={host.Api}/art/badge_B02_GM.png", screen);
            host.Run("tap BadgeListItemView 1");
            screen = host.Screen("BadgeDetailPage");
            Assert.Contains("#lblTitle \"3일 연속\"", screen);
            Assert.Contains("Button #btnShareSNS (hidden)", screen);
            host.Run("setChallengeLanding 5004 \"\" 103 CHALL_BADGE_POPUP \"\" \"\" B04 \"\" \"\"");
            screen = host.Screen("체지방 감소");
            Assert.Contains("#lblSubTitle \"Lose 1 kg of body fat\"", screen);
            Assert.Contains("art/badge_B04_L.png", screen);
        }

        // The body composition page: summary, map with another result chosen, ranking with its filter;
        // a user with no goal gets the goal setting first, and the saved goal opens the summary.
        [Fact]
        public void Body_composition_shows_summary_map_ranking_and_sets_a_missing_goal()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5001 101 \"\" M 34 01000000000 0", "setChallengeLanding 5001 \"\" 101 CHALL_BC \"\" \"\" \"\" \"\" \"\"");
            Assert.Contains("#lblRecentWTText \"80.6kg\"", host.Screen("80.6kg"));
            var console = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(console);
            host.Run("tap btnTab2");
            Assert.Contains("#lblGoalWT \"-1.9kg\"", host.Screen("-1.9kg"));
            Console.SetOut(stdout);
            Assert.DoesNotContain("DrawWelveTraMap", console.ToString()); // the map draws its current-point marker
            host.Run("tap btnSelectDateTime");
            host.Screen("SelectWelveTraResultPage");
            host.Run("tap ViewCell 1", "tap btnHeaderLeft");
            Assert.Contains("#lblGoalWT \"-1.1kg\"", host.Screen("-1.1kg"));
            host.Run("tap btnTab3");
            Assert.Contains("\"RunLee\"", host.Screen("RunLee"));
            Assert.Contains("#lblFilter \"challenge_main_challengeinbodyranking_11 / challenge_main_challengeinbodyranking_20(30~40", host.Screen());   // the user's gender and age range
            host.Run("tap btnFilter", "tap challenge_main_challengeinbodyranking_10", "tap btnHeaderLeft");
            Assert.Contains("#lblFilter \"challenge_main_challengeinbodyranking_10 /", host.Screen("#lblFilter \""));

            host.Run("setInterfaceUserInfo 1004 5006 102 \"\" F 25 01000000000 1", "wait 1500", "setChallengeLanding 5006 \"\" 102 CHALL_WELVETRA_CHANGE \"\" \"\" \"\" \"\" \"\"");
            host.Screen("btnStart");
            host.Run("tap btnStart");
            Assert.Contains("\"-1.5kg\"", host.Screen("Recommended for the 3 weeks left"));
            host.Run("wait 300", "tap btnGoalSMM");   // another goal type than the recommended one
            host.Screen("\"-0.0kg\"");
            host.Run("tap btnSave");
            Assert.Contains("#lblRecentWTText \"57.8kg\"", host.Screen("57.8kg"));
            Assert.Contains("\"IsSuccess\":true", host.Post("ChargedChallenge/GetChargedWelveTraChangeV2", ("CUID", "5006")));
            Assert.Contains("\"GoalCode\":\"SMM\"", host.Post("ChargedChallenge/GetChallengeRecomendGoal", ("CUID", "5006"), ("GoalCode", "0")));
        }
    }
}
