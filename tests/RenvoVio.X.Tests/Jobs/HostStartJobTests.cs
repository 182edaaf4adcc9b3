using RenvoVio.X.Base.Interface;
using Xunit;

namespace RenvoVio.X.Tests.Jobs
{
    [Collection(nameof(JobHost))]
    public class HostStartJobTests
    {
        // Job 2: the main dashboard of the user's challenge type, filled from the server.
        [Fact]
        public void The_main_page_shows_the_premium_dashboard_from_the_server()
        {
            using var host = new JobHost();
            host.Run("setInterfaceUserInfo 1001 5002 102 \"\" M 34 01000000000 1");
            var screen = host.Screen("dashboard_102.png");
            Assert.Contains("MainPage", screen);
            Assert.Contains("dashboard_102.png", screen);
        }
    }
}
