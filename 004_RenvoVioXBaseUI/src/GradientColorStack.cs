/*
 * StackLayout subclass holding plain, non-bindable StartColor and EndColor; it draws nothing
 * itself.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class GradientColorStack : StackLayout
    {

        public Color StartColor { get; set; }
        public Color EndColor { get; set; }

        public GradientColorStack()
        {
        }
    }
}
