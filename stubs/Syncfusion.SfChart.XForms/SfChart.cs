// Stand-in for the Syncfusion SfChart package (assembly and namespace Syncfusion.SfChart.XForms),
// which no registry here serves. Only the members that the project's XAML and code use: a chart
// view with its two axes (each with a line style), its series (a column series keeps its items,
// the names of the X and Y properties of an item, colours, width and selected point) and its
// annotations (a view annotation keeps its point, alignment and view). Every value set is kept and
// can be read back; the collections and line styles exist from the start.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        /// <summary>The horizontal axis (a CategoryAxis in the project's XAML).</summary>
        public ChartAxis PrimaryAxis { get; set; }

        /// <summary>The vertical axis (a NumericalAxis in the project's XAML).</summary>
        public ChartAxis SecondaryAxis { get; set; }

        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();

        public ChartAnnotationCollection ChartAnnotations { get; } = new ChartAnnotationCollection();
    }

    public abstract class ChartAxis : BindableObject
    {
        public ChartLineStyle AxisLineStyle { get; set; } = new ChartLineStyle();
    }

    /// <summary>An axis whose points are the X values of the items, in their order.</summary>
    public class CategoryAxis : ChartAxis
    {
    }

    /// <summary>An axis of numbers.</summary>
    public class NumericalAxis : ChartAxis
    {
    }

    public class ChartLineStyle : BindableObject
    {
        /// <summary>Lengths of dashes and gaps; null draws a solid line.</summary>
        public double[] StrokeDashArray { get; set; }
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public abstract class ChartSeries : BindableObject
    {
        /// <summary>The items; each is one data point.</summary>
        public IEnumerable ItemsSource { get; set; }

        /// <summary>Name of the item property that gives the X value.</summary>
        public string XBindingPath { get; set; }

        /// <summary>Name of the item property that gives the Y value.</summary>
        public string YBindingPath { get; set; }

        public Color Color { get; set; } = Color.Default;

        public bool EnableDataPointSelection { get; set; }

        /// <summary>Index of the selected data point, -1 for none.</summary>
        public int SelectedDataPointIndex { get; set; } = -1;

        public Color SelectedDataPointColor { get; set; } = Color.Default;
    }

    public class ColumnSeries : ChartSeries
    {
        /// <summary>Width of a column as a share (0 to 1) of the space of one point.</summary>
        public double Width { get; set; } = 0.8;
    }

    public class ChartAnnotationCollection : ObservableCollection<ChartAnnotation>
    {
    }

    public abstract class ChartAnnotation : BindableObject
    {
        /// <summary>X of the annotated point, in axis units.</summary>
        public double X1 { get; set; }

        /// <summary>Y of the annotated point, in axis units.</summary>
        public double Y1 { get; set; }

        public ChartAnnotationAlignment VerticalAlignment { get; set; } = ChartAnnotationAlignment.Center;
    }

    /// <summary>An annotation that shows a view at its point.</summary>
    public class ViewAnnotation : ChartAnnotation
    {
        public View View { get; set; }
    }

    public enum ChartAnnotationAlignment
    {
        Start,
        Center,
        End
    }
}
