// Stand-in for the CardsView package (namespace PanCardView), which no registry here serves. The
// project names two of its types only, as the parameter types of a handler that nothing wires
// (009 InChallengeView_OnlineWelveTraChallenge.xaml.cs), and calls no member of them.
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : View
    {
    }
}

namespace PanCardView.EventArgs
{
    public class ItemAppearingEventArgs : System.EventArgs
    {
    }
}
