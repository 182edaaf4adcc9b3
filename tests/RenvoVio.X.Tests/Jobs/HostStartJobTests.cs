using System.Linq;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class HostStartJobTests
    {
        // The main dashboard of the user's challenge type (premium here), filled from the server:
        // its daily and weekly missions; a second showMainPage while it shows starts no second activity.
        [Fact]
        public void The_main_page_shows_the_premium_dashboard_from_the_server()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 01000000000 1");
            var screen = host.Screen("Weekly body composition");
            Assert.Contains("MyActivity > MainPage", screen);
            Assert.Contains("dashboard_102.png", screen);
            Assert.Contains("Breakfast photo", screen);
            Assert.Contains("Workout photo", screen);
            host.Run("showMainPage");
            Assert.Single(HeadlessAndroid.Host.Activities.OfType<RenvoVio.X.Main.Droid.MyActivity>());
            // the overseas dashboard shows the server's change texts
            host.Run("setInterfaceUserInfo 1002 5004 103 \"\" M 34 01000000000 2");
            screen = host.Screen("#lblBFM_ChangeRatioText \"30.0%\"");
            Assert.Contains("#lblBFM_ChangeRatioText \"30.0%\"", screen);
            Assert.Contains("#lblDiffSMMMent \"Muscle is going up\"", screen);
        }
    }
}
