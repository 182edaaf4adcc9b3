/*
 * Checks two badge clients against a LoopbackServer that answers every request with the same
 * two-badge list: the new badge check, which only posts when a CUID is set, and
 * ChallengerBadgePage, which requests the challenger's badges on construction and shows them in
 * its grid. Both tests point the country API setting at the server so the requests reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Badge;
using RenvoVio.X.Challenge.UI.Base;
using RenvoVio.X.Tests.Part006;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part005
{
    public class BadgeTests
    {
        /// <summary>
        /// B1 counts as gained once, B2 as not gained.
        /// </summary>
        const string TwoBadges = "{\"IsSuccess\":true,\"Data\":[{\"BadgeID\":\"B1\",\"BadgeNameKor\":\"First\",\"GainCount\":\"1\"},{\"BadgeID\":\"B2\",\"BadgeNameKor\":\"Second\",\"GainCount\":\"0\"}]}";

        /// <summary>
        /// Races the task against a ten second delay; Assert.Same fails if the delay wins, and
        /// Result is read only once the task has completed.
        /// </summary>
        static async Task<T> Wait<T>(TaskCompletionSource<T> done)
        {
            Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(10000)));
            return done.Task.Result;
        }

        [Fact]
        public async Task CheckNewBadge_posts_the_screen_code_only_with_a_CUID_and_reports_the_badges()
        {
            Xamarin.Forms.Forms.Init(null, null);
            using var server = new LoopbackServer { Answer = _ => Encoding.UTF8.GetBytes(TwoBadges) };
            Settings.GeneralSettingsCountryAPI = server.Url;

            ClsInterfaceSettings.getInstance().CUID = "";
            // With an empty CUID the view model is not busy right after construction, so no
            // request is under way.
            Assert.False(new CheckNewBadgeViewModel(CheckNewBadgeViewModel.DASHBOARD).IsBusy);

            ClsInterfaceSettings.getInstance().CUID = "77";
            var done = new TaskCompletionSource<List<BadgeListModel>>();
            var viewModel = new CheckNewBadgeViewModel(CheckNewBadgeViewModel.MISSION);
            viewModel.EvtCheckNewBadge += (s, list) => done.TrySetResult(list);

            var badges = await Wait(done);
            Assert.Equal(new[] { "B1", "B2" }, badges.Select(b => b.BadgeID));
            // Exactly one request goes to CheckNewBadge, and its form fields name the CUID and the
            // Mission code.
            var request = Assert.Single(server.Requests, r => r.Path == "/challenge_v3/CheckNewBadge");
            Assert.Contains("CUID=77", request.Body);
            Assert.Contains("Code=Mission", request.Body);
        }

        [Fact]
        public async Task ChallengerBadgePage_asks_for_the_challengers_badges_and_lists_them()
        {
            Xamarin.Forms.Forms.Init(null, null);
            using var server = new LoopbackServer { Answer = _ => Encoding.UTF8.GetBytes(TwoBadges) };
            Settings.GeneralSettingsCountryAPI = server.Url;

            var profile = new ClsChallengeProfile { CUID = "42" };
            var page = new ChallengerBadgePage(profile);
            var grid = page.FindByName<Grid>("gridBadgeView");
            var shown = new TaskCompletionSource<bool>();
            // The handler catches the grid turning visible once the list has loaded; the check
            // below covers a grid that was already visible before the handler was attached.
            grid.PropertyChanged += (s, e) => { if (grid.IsVisible) shown.TrySetResult(true); };
            if (grid.IsVisible) shown.TrySetResult(true);
            await Wait(shown);

            var request = Assert.Single(server.Requests, r => r.Path == "/challenge_v3/GetBadgeTotalList");
            Assert.Contains("CUID=42", request.Body);
            var tiles = Assert.IsType<GridClickableView>(Assert.Single(grid.Children));
            Assert.Equal(new[] { "B1", "B2" }, tiles.ItemsSource.Cast<BadgeListModel>().Select(b => b.BadgeID));
            Assert.False(page.FindByName<View>("overlay").IsVisible);
        }
    }
}
