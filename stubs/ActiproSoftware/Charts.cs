// Stand-in for ActiproSoftware's WPF Charts (not served by a registry): the XY chart with its axes, ranges and line and
// scatter series, markers, legend placement and palette style selector, only the members callers use. It keeps what it
// is given and draws nothing itself.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Charts.Primitives;

namespace ActiproSoftware.Windows.Controls.Charts
{
    public enum AxisPosition { Left, Right, Top, Bottom }

    public enum LegendHorizontalPosition { Left, Center, Right, BottomRight }

    public enum LegendVerticalPosition { Top, Center, Bottom }

    public enum ChartMarkerShapeKind { Circle, Square, Diamond, Triangle, SolidDiamond, Hexagon, Ellipse, Pentagon, Star, Trapezoid, Cross }

    /// <summary>When the labels of data points show.</summary>
    public enum LabelVisibility { Never, Always, Hover }

    /// <summary>Where a data point's label stands next to it.</summary>
    public enum LabelPositioningMode { TopRight, Top, Right, Center }

    /// <summary>Which data points of a series show their marker.</summary>
    [Flags]
    public enum ChartMarkerVisibility
    {
        None = 0,
        Marker0 = 1,
        Marker1 = 2,
        Marker2 = 4,
        Marker3 = 8,
        Marker4 = 16,
        Marker5 = 32
        ,
        All = Marker0 | Marker1 | Marker2 | Marker3 | Marker4 | Marker5
    }

    /// <summary>Gives the style of each series of a chart.</summary>
    public interface ISeriesStyleSelector
    {
    }

    /// <summary>The marker drawn at a data point, of the shape ShapeKind.</summary>
    public class ChartMarker : Control
    {
        public static readonly DependencyProperty ShapeKindProperty = DependencyProperty.Register("ShapeKind", typeof(ChartMarkerShapeKind), typeof(ChartMarker));
    }

    /// <summary>A chart of series over X and Y axes, with an optional legend.</summary>
    public class XYChart : Control
    {
        public static readonly DependencyProperty SeriesStyleSelectorProperty = DependencyProperty.Register("SeriesStyleSelector", typeof(ISeriesStyleSelector), typeof(XYChart));

        public ObservableCollection<XYAxisBase> XAxes { get; } = new ObservableCollection<XYAxisBase>();

        public ObservableCollection<XYAxisBase> YAxes { get; } = new ObservableCollection<XYAxisBase>();

        public ObservableCollection<SeriesBase> Series { get; } = new ObservableCollection<SeriesBase>();

        public bool IsLegendVisible { get; set; }

        public LegendHorizontalPosition LegendHorizontalPosition { get; set; }

        public LegendVerticalPosition LegendVerticalPosition { get; set; }

        public Thickness PaddingPercentage { get; set; }
    }

    /// <summary>A band of an axis between Minimum and Maximum.</summary>
    public class XYRange : Control
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(XYRange));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(XYRange));

        public Orientation Orientation { get; set; }
    }

    /// <summary>A numeric axis from Minimum to Maximum with major and minor tick intervals.</summary>
    public class XYDoubleAxis : XYAxisBase
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(XYDoubleAxis));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(XYDoubleAxis));
        public static readonly DependencyProperty TickMajorIntervalProperty = DependencyProperty.Register("TickMajorInterval", typeof(double), typeof(XYDoubleAxis));
        public static readonly DependencyProperty TickMinorIntervalProperty = DependencyProperty.Register("TickMinorInterval", typeof(double), typeof(XYDoubleAxis));

        public double Baseline { get; set; }

        public ObservableCollection<XYRange> Ranges { get; } = new ObservableCollection<XYRange>();
    }

    public class LineSeries : LineSeriesBase
    {
    }

    public class ScatterSeries : LineSeriesBase
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Charts.Primitives
{
    /// <summary>An axis of a chart: its title, tick visibility and side.</summary>
    public class XYAxisBase : Control
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(XYAxisBase));
        public static readonly DependencyProperty AreMajorTicksVisibleProperty = DependencyProperty.Register("AreMajorTicksVisible", typeof(bool), typeof(XYAxisBase));
        public static readonly DependencyProperty AreMinorTicksVisibleProperty = DependencyProperty.Register("AreMinorTicksVisible", typeof(bool), typeof(XYAxisBase));

        public AxisPosition Position { get; set; }
    }

    /// <summary>A series of a chart, drawn from the items of ItemsSource.</summary>
    public class SeriesBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(SeriesBase));

        public System.Collections.IEnumerable ItemsSource { get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    }

    /// <summary>A series over X and Y, with its description and marker styles.</summary>
    public class XYSeriesBase : SeriesBase
    {
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(object), typeof(XYSeriesBase));
        public static readonly DependencyProperty MarkerStyleProperty = DependencyProperty.Register("MarkerStyle", typeof(Style), typeof(XYSeriesBase));
        public static readonly DependencyProperty LegendMarkerStyleProperty = DependencyProperty.Register("LegendMarkerStyle", typeof(Style), typeof(XYSeriesBase));

        public object Description { get => GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }

        public LabelVisibility LabelVisibility { get; set; }

        public LabelPositioningMode LabelPositioningMode { get; set; }

        /// <summary>The members of an item giving its X and Y.</summary>
        public string XPath { get; set; }

        public string YPath { get; set; }

        /// <summary>The Y axis the series is drawn against.</summary>
        public XYAxisBase YAxis { get; set; }

        /// <summary>Gives the label of a data point.</summary>
        public Func<object, object, object, object, object, string> LabelFunc { get; set; }
    }

    public class LineSeriesBase : XYSeriesBase
    {
        public static readonly DependencyProperty MarkerVisibilityProperty = DependencyProperty.Register("MarkerVisibility", typeof(ChartMarkerVisibility), typeof(LineSeriesBase));

        public ChartMarkerVisibility MarkerVisibility { get => (ChartMarkerVisibility)GetValue(MarkerVisibilityProperty); set => SetValue(MarkerVisibilityProperty, value); }
    }
}

namespace ActiproSoftware.Windows.Controls.Charts.Palettes
{
    public enum ColorSelectionHint { Default, Soft, Strong, Automatic }

    /// <summary>How a palette's colors are taken: uncategorized cycles them without repeating one.</summary>
    public enum PaletteKind { Default, UnCategorized }

    public enum SeriesBrushKind { BaseColor, Gradient }

    /// <summary>The base colors series take in turn.</summary>
    public class Palette
    {
        public Collection<Color> BaseColors { get; } = new Collection<Color>();

        public ColorSelectionHint ColorSelectionHint { get; set; }

        public PaletteKind Kind { get; set; }
    }

    /// <summary>Styles the series with the colors of a palette, in turn.</summary>
    public class SeriesPaletteStyleSelector : ISeriesStyleSelector
    {
        public Palette Palette { get; set; }

        public SeriesBrushKind LineBrushKind { get; set; }

        public SeriesBrushKind MarkerBrushKind { get; set; }
    }
}
