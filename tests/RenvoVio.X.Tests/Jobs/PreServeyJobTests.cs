using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class PreServeyJobTests
    {
        // The host starts the pre-survey flow with the guide landing's data: with an image the intro opens,
        // its start opens the survey (saved), completing it the guide ext page, which closes; without an image the
        // guide ext page opens at once; empty data shows nothing.
        [Fact]
        public void The_pre_survey_flow_runs_from_its_intro_to_the_guide_and_closes()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 01000000000 1", "wait 1500", "closeMyActivity");
            host.Run("showPreServey '{\"ChallengeID\":102,\"CUID\":5002,\"ImageUrl\":\"" + host.Api + "/art/rule_2.png\"}'");
            Assert.Contains("rule_2.png", host.Screen("> PreServeyIntroPage"));
            host.Run("tap btnStart");
            host.Screen("survey_q_3_a_1");
            host.Run("tap survey_q_4_a_1", "tap survey_q_5_a_1", "tap survey_q_1_1_a_1", "tap survey_q_1_2_a_1", "tap survey_q_1_3_a_1", "tap survey_q_2_a_1", "tap survey_q_3_a_1", "tap btnComplete");
            Assert.Contains("HybridWebView", host.Screen("> NutritionExerciseGuideExtPage"));
            Assert.Contains("\"QuestionNumber\":\"2\"", host.Post("DietGuide/GetGuideSurvey", ("UID", "1001")));
            host.Run("tap BackButton");
            Assert.Contains("screen: host showing", host.Screen("screen: host showing"));
            host.Run("showPreServey '{\"ChallengeID\":102,\"CUID\":5002}'");
            Assert.Contains("> NutritionExerciseGuideExtPage", host.Screen("> NutritionExerciseGuideExtPage"));
            host.Run("tap BackButton", "showPreServey \"\"", "wait 500");
            Assert.Contains("screen: host showing", host.Screen());
        }
    }
}
