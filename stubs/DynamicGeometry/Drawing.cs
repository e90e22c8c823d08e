// Stand-in for the DynamicGeometry library (interactive geometry drawing): the drawing host a view places, its
// drawing with figures (free points, polylines, arcs), line styles, coordinate system and grid lines, and the
// pointer behaviour; it keeps what it is given and draws nothing itself.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DynamicGeometry
{
    /// <summary>A figure of a drawing.</summary>
    public interface IFigure
    {
        bool Visible { get; set; }
    }

    public class FigureBase : IFigure
    {
        public bool Visible { get; set; } = true;
    }

    public class FreePoint : FigureBase
    {
        public Point Coordinates { get; set; }
    }

    /// <summary>A figure through the given points, drawn as Shape.</summary>
    public class ShapeFigure : FigureBase
    {
        public ShapeFigure(IList<IFigure> dependencies) { Dependencies = dependencies.ToList(); }

        public List<IFigure> Dependencies { get; }

        public Shape Shape { get; } = new Path();
    }

    public class PolylineBase : ShapeFigure
    {
        public PolylineBase(IList<IFigure> points) : base(points) { }
    }

    public class Arc : ShapeFigure
    {
        public Arc(IList<IFigure> points) : base(points) { }
    }

    /// <summary>Creates the figures of a drawing.</summary>
    public static class Factory
    {
        public static FreePoint CreateFreePoint(Drawing drawing, Point coordinates) => new FreePoint { Coordinates = coordinates };

        public static PolylineBase CreatePolyline(Drawing drawing, IList<IFigure> points) => new PolylineBase(points);

        public static Arc CreateArc(Drawing drawing, IList<IFigure> points) => new Arc(points);
    }

    public interface IFigureStyle
    {
    }

    public class LineStyle : IFigureStyle
    {
        public double StrokeWidth { get; set; } = 1;

        public Color Color { get; set; } = Colors.Black;
    }

    public class StyleManager
    {
        private readonly List<IFigureStyle> _styles = new List<IFigureStyle> { new LineStyle() };

        /// <summary>The styles of the given style type (or derived from it).</summary>
        public IEnumerable<IFigureStyle> GetCompatibleStyles(Type styleType) => _styles.Where(styleType.IsInstanceOfType);
    }

    public class CoordinateSystem
    {
        public bool IsFlipX { get; set; }

        /// <summary>The extent shown: from -width to width across, 0 to height up (both sides when symmetric).</summary>
        public Rect Extent { get; private set; }

        public void ZoomExtend(bool symmetric, double width, double height)
        {
            Extent = symmetric ? new Rect(-width, 0, 2 * width, height) : new Rect(0, 0, width, height);
        }
    }

    /// <summary>The labelled grid lines across (Xgrid) and up (Ygrid); null shows none.</summary>
    public class GridLines
    {
        public List<KeyValuePair<double, string>> Xgrid { get; set; }

        public List<KeyValuePair<double, string>> Ygrid { get; set; }
    }

    public class CoordinateGrid
    {
        public GridLines GridLines { get; } = new GridLines();
    }

    public class Drawing
    {
        public ObservableCollection<IFigure> Figures { get; } = new ObservableCollection<IFigure>();

        public StyleManager StyleManager { get; } = new StyleManager();

        public CoordinateSystem CoordinateSystem { get; } = new CoordinateSystem();

        public CoordinateGrid CoordinateGrid { get; } = new CoordinateGrid();

        public Behavior Behavior { get; set; }

        public void Recalculate()
        {
        }

        /// <summary>The pointer behaviour becomes Behavior.Default.</summary>
        public void SetDefaultBehavior() => Behavior = Behavior.Default;
    }

    /// <summary>What the pointer does on a drawing.</summary>
    public class Behavior
    {
        public static Behavior Default { get; set; }
    }

    /// <summary>The pointer drags the free points.</summary>
    public class Dragger : Behavior
    {
    }

    public class DrawingControl
    {
        public Drawing Drawing { get; set; } = new Drawing();
    }

    /// <summary>The control showing a drawing.</summary>
    public class DrawingHost : Control
    {
        public DrawingControl DrawingControl { get; } = new DrawingControl();

        public Drawing CurrentDrawing => DrawingControl.Drawing;

        /// <summary>Starts a new, empty drawing.</summary>
        public void Clear() => DrawingControl.Drawing = new Drawing();
    }
}
