/*
 * Code-behind for a XAML page whose constructor only loads the content defined in markup.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Badge
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
