/*
 * ViewCell subclass that adds a bindable SelectedBackgroundColor defaulting to Color.Default; the
 * cell never reads it itself.
 */
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    public class ExtendedViewCell : ViewCell
    {


        /// <summary>
        /// Borrowed From TK-CustomTable
        /// http://forums.xamarin.com/discussion/8353/customisable-gray-highlight-color-of-viewcell
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create("SelectedBackgroundColor", typeof(Color), typeof(ExtendedViewCell), Color.Default);

        /// <summary>
        /// Wraps the bindable property, so bindings, styles and direct sets all share one stored
        /// value.
        /// </summary>
        public Color SelectedBackgroundColor
        {
            get
            {
                return (Color)GetValue(SelectedBackgroundColorProperty);
            }
            set
            {
                SetValue(SelectedBackgroundColorProperty, value);
            }
        }

        public ExtendedViewCell()
        {
        }
    }
}
