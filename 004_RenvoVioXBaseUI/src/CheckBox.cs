/*
 * Content view that shows only a fixed placeholder text label.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class CheckBox: ContentView
    {
        public CheckBox()
        {
            Content = new Label { Text = "Hello ContentView" };

        }
    }
}
