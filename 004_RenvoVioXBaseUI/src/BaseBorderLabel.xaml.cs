/*
 * Wraps a text label inside a bordered frame and forwards each bindable property to the label or
 * the border from the markup through a propertyChanged handler. Colours come in two forms, a Color
 * and a hex string, and both setters of a pair write the same target, so whichever is set last
 * wins. Font size shapes the border as well as the text, so corner radius and side padding stay in
 * step with it. Dispose runs its cleanup once, guarded by a flag.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace RenvoVio.X.Base.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseBorderLabel : ContentView, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls do nothing.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Copies each new value into the inner label; the handler runs only on a change, so the
        /// label keeps its markup text until Text is first set.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as BaseBorderLabel).label.Text = newValue as string;
        });
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The font size also sets the border's corner radius and its left and right padding, with
        /// fixed top 1 and bottom 2; for FontSize 14 the border gets CornerRadius 14 and Padding
        /// (14, 1, 14, 2). The handler does not run for the default size, so until a different size
        /// is set the border keeps the shape given in the markup.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(BaseBorderLabel), Device.GetNamedSize(NamedSize.Default, typeof(Label)), propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as BaseBorderLabel).label.FontSize = (double)newValue;
            (bindable as BaseBorderLabel).border.CornerRadius = float.Parse(newValue.ToString());
            (bindable as BaseBorderLabel).border.Padding = new Thickness(float.Parse(newValue.ToString()), 1, float.Parse(newValue.ToString()), 2);
        });
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// A Color; a bound hex string such as "#FF0000" is converted to Color on the way in.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as BaseBorderLabel).label.TextColor = (Color)newValue;
        });
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
        /// <summary>
        /// Parses the hex string with Color.FromHex and writes the label's text colour, the same
        /// target that TextColor uses.
        /// </summary>
        public static readonly BindableProperty TextColorHexProperty = BindableProperty.Create("TextColorHex", typeof(string), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as BaseBorderLabel).label.TextColor = Color.FromHex(newValue as string);
        });
        public string TextColorHex
        {
            get => (string)GetValue(TextColorHexProperty);
            set => SetValue(TextColorHexProperty, value);
        }
        /// <summary>
        /// A Color, as TextColor. A failure in the handler is swallowed, so it leaves the previous
        /// border colour in place instead of throwing during binding.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            try
            {
                if (newValue != null)
                {
                    (bindable as BaseBorderLabel).border.BorderColor = (Color)newValue;
                }

            }
            catch (System.Exception)
            {

            }
        });
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }
        /// <summary>
        /// Hex counterpart of BorderColor; a null string leaves the border colour as it was.
        /// </summary>
        public static readonly BindableProperty BorderColorHexProperty = BindableProperty.Create("BorderColorHex", typeof(string), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            try
            {
                if (newValue != null)
                {
                    (bindable as BaseBorderLabel).border.BorderColor = Color.FromHex(newValue as string);
                }

            }
            catch (System.Exception)
            {

            }
        });
        public string BorderColorHex
        {
            get => (string)GetValue(BorderColorHexProperty);
            set => SetValue(BorderColorHexProperty, value);
        }

        /// <summary>
        /// The fill goes to both the border and the label background, so the label area shows the
        /// same colour as the rest of the border.
        /// </summary>
        public static readonly BindableProperty BorderFillColorProperty = BindableProperty.Create("BorderFillColor", typeof(Color), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            try
            {
                if (newValue != null)
                {
                    (bindable as BaseBorderLabel).border.BackgroundColor = (Color)newValue;
                    (bindable as BaseBorderLabel).label.BackgroundColor = (Color)newValue;
                }
            }
            catch (System.Exception)
            {

            }
        });
        public Color BorderFillColor
        {
            get => (Color)GetValue(BorderFillColorProperty);
            set => SetValue(BorderFillColorProperty, value);
        }

        /// <summary>
        /// Hex counterpart of BorderFillColor, parsed once for each of the two targets.
        /// </summary>
        public static readonly BindableProperty BorderFillColorHexProperty = BindableProperty.Create("BorderFillColorHex", typeof(string), typeof(BaseBorderLabel), propertyChanged: (bindable, oldValue, newValue) =>
        {
            try
            {
                if (newValue != null)
                {
                    (bindable as BaseBorderLabel).border.BackgroundColor = Color.FromHex(newValue as string);
                    (bindable as BaseBorderLabel).label.BackgroundColor = Color.FromHex(newValue as string);
                }
            }
            catch (System.Exception)
            {

            }
        });
        public string BorderFillColorHex
        {
            get => (string)GetValue(BorderFillColorHexProperty);
            set => SetValue(BorderFillColorHexProperty, value);
        }
        public BaseBorderLabel()
        {
            // Creates the label, border and root layout from the markup; every property handler
            // writes to them, so they must exist before any property is set.
            InitializeComponent();
        }

        /// <summary>
        /// Only the first call passes the root layout StackLayoutMainView to
        /// CommonUtils.RemoveSubview, with null as its second argument; the flag is set before that
        /// call, so a throw from it does not lead a later call to try again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                CommonUtils.RemoveSubview(StackLayoutMainView, null);

            }
        }
        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 'Dispose(bool disposing)' 메서드에 정리 코드를 입력합니다.
            Dispose(true);
        }
    }
}
