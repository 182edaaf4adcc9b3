// Stand-in for the Syncfusion SfGauge package (assembly and namespace Syncfusion.SfGauge.XForms),
// which no registry here serves. Only the members that the project's XAML and code use: a circular
// gauge view holding its scales, each scale its range, angles, visibility flags and pointers, and a
// range pointer its value, colour and thickness. Every value set is kept and can be read back.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public class SfCircularGauge : View
    {
        /// <summary>The scales of the gauge; XAML adds to it, so it exists from the start.</summary>
        public ObservableCollection<Scale> Scales { get; } = new ObservableCollection<Scale>();
    }

    /// <summary>A circular scale from StartValue to EndValue, drawn from StartAngle over SweepAngle degrees.</summary>
    public class Scale : BindableObject
    {
        public double StartValue { get; set; } = 0;

        public double EndValue { get; set; } = 100;

        public double StartAngle { get; set; } = 135;

        public double SweepAngle { get; set; } = 270;

        public bool ShowRim { get; set; } = true;

        public bool ShowLabels { get; set; } = true;

        public bool ShowTicks { get; set; } = true;

        /// <summary>The pointers on the scale; XAML adds to it, so it exists from the start.</summary>
        public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();
    }

    public abstract class Pointer : BindableObject
    {
        /// <summary>The value on the scale that the pointer shows.</summary>
        public double Value { get; set; }
    }

    /// <summary>A band along the scale from its StartValue up to Value.</summary>
    public class RangePointer : Pointer
    {
        public Color Color { get; set; } = Color.Default;

        public double Thickness { get; set; } = 10;
    }
}
