// Stand-in for CircleImage of the Xam.Plugins.Forms.ImageCircle package, which no registry here
// serves: an Image shown inside a circle. The round clip is a Xamarin.Forms ellipse clip that
// follows the view's size; BorderColor and BorderThickness are kept for a renderer to draw.
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleImage), Color.White);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(float), typeof(CircleImage), 0f);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public float BorderThickness
        {
            get => (float)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0 && height > 0)
                Clip = new EllipseGeometry(new Point(width / 2, height / 2), width / 2, height / 2);
        }
    }
}
