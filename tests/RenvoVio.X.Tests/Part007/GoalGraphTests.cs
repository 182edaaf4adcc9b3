using System.Linq;
using RenvoVio.X.Challenge.UI.WelveTra;
using Syncfusion.SfGauge.XForms;
using Xamarin.Forms;
using Xunit;

namespace RenvoVio.X.Tests.Part007
{
    public class GoalGraphTests
    {
        // The goal view's three rings, in columns muscle / total / fat: the total ring shows the
        // grade, a "-" rate shows "-", and each colour code 1..5 picks its grade colour.
        [Fact]
        public void Goal_rings_show_grade_rates_and_colour_codes()
        {
            Part010.Headless.Init();
            var view = new ChallengeWelveTraGoalAchieveGraphView(400, 200, "A", "55", "20", "-", 5, 1, 3);
            var rings = view.FindByName<Grid>("gridAchieveGraph").Children.OrderBy(Grid.GetColumn).ToList();

            string Value(View ring) => ring.FindByName<Span>("sfGaugeValueGridPercentValue").Text;
            Color Pointer(View ring) => ring.FindByName<RangePointer>("sfGaugeValuePointer").Color;

            Assert.Equal(new[] { "", "A", "-" }, rings.Select(Value));
            Assert.Equal(new[] { Color.FromRgb(213, 0, 0), Color.FromRgb(76, 175, 80), Color.FromRgb(255, 193, 7) }, rings.Select(Pointer));
        }
    }
}
