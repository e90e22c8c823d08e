// Stand-in for the DynamicGeometry figure library: the drawing (its figures, coordinate system, grid, styles and
// pointer behaviour), the drawing host a view places, and the factory of figures and point shapes.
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
    /// <summary>The figures of a drawing, in drawing order; it hits the topmost figure first.</summary>
    public class RootFigureList : ObservableCollection<IFigure>
    {
        /// <summary>The figure of that ScriptId, or null.</summary>
        public IFigure this[string scriptId] => this.FirstOrDefault(f => f.ScriptId == scriptId);

        public IFigure HitTest(Point point) => HitTestMany(point).FirstOrDefault();

        public IFigure HitTest(Point point, Predicate<IFigure> filter) => HitTestMany(point).FirstOrDefault(f => filter(f));

        /// <summary>The topmost figure of type T at the point.</summary>
        public T HitTest<T>(Point point) where T : class, IFigure => HitTestMany(point).OfType<T>().FirstOrDefault();

        public void Remove(IEnumerable<IFigure> figures)
        {
            foreach (var f in figures.ToList()) Remove(f);
        }

        public void ClearSelection()
        {
            foreach (var f in this.Where(f => f.Selected).ToList()) f.Selected = false;
        }

        public IEnumerable<IFigure> HitTestMany(Point point) =>
            this.Reverse().Where(f => f.Visible).Select(f => f.HitTest(point)).Where(f => f != null).ToList();
    }

    /// <summary>Maps drawing (logical) coordinates, y up, to canvas (physical) ones, y down.</summary>
    public class CoordinateSystem : IMovable
    {
        public bool IsFlipX { get; set; }

        /// <summary>Canvas units per drawing unit.</summary>
        public double UnitLength { get; set; } = 50;

        /// <summary>The canvas position of the drawing's origin.</summary>
        public Point Origin { get; set; } = new Point(400, 300);

        public double ZoomFactor => UnitLength;

        /// <summary>The extent shown: from -width to width across, 0 to height up (both sides when symmetric).</summary>
        public Rect Extent { get; private set; }

        public Size ViewportSize { get; set; } = new Size(800, 600);

        public double CursorTolerance => Math.CursorTolerance;

        /// <summary>The corners of the view in drawing coordinates: top left, top right, bottom right, bottom left.</summary>
        public Point[] LogicalViewportVertices => new[]
        {
            ToLogical(new Point(0, 0)), ToLogical(new Point(ViewportSize.Width, 0)),
            ToLogical(new Point(ViewportSize.Width, ViewportSize.Height)), ToLogical(new Point(0, ViewportSize.Height)),
        };

        public Point Coordinates => Origin;

        public void MoveTo(Point position) => Origin = position;

        public Point ToPhysical(Point logical) =>
            new Point(Origin.X + (IsFlipX ? -logical.X : logical.X) * UnitLength, Origin.Y - logical.Y * UnitLength);

        public double ToPhysical(double length) => length * UnitLength;

        public Point ToLogical(Point physical)
        {
            var x = (physical.X - Origin.X) / UnitLength;
            return new Point(IsFlipX ? -x : x, (Origin.Y - physical.Y) / UnitLength);
        }

        public double ToLogical(double length) => length / UnitLength;

        public Rect ToLogical(Rect physical) => new Rect(ToLogical(physical.TopLeft), ToLogical(physical.BottomRight));

        /// <summary>The corners of the view in drawing coordinates, to show the same part again with SetPreviousViewport.</summary>
        public Point[] GetPositionCoordinates() => LogicalViewportVertices;

        public void SetPreviousViewport(Point[] viewport)
        {
            Extent = new Rect(viewport[0], viewport[2]);
            Fit();
        }

        /// <summary>
        /// Fits the view to the extent shown: from -width to width across, 0 to height up (both sides when symmetric);
        /// without width and height, the extent set before. The margins, in per cent of its height, widen it above and below.
        /// </summary>
        public void ZoomExtend(bool symmetric = true, double width = 0, double height = 0, double marginTop = 0, double marginBottom = 0)
        {
            if (width > 0 && height > 0) Extent = symmetric ? new Rect(-width, 0, 2 * width, height) : new Rect(0, 0, width, height);
            var e = Extent.IsEmpty ? new Rect(-1, 0, 2, 1) : Extent;
            var h = e.Height == 0 ? 1 : e.Height;
            Extent = new Rect(e.X, e.Y - h * marginBottom / 100, e.Width, h * (1 + (marginTop + marginBottom) / 100));
            Fit();
        }

        private void Fit()
        {
            if (Extent.Width <= 0 || Extent.Height <= 0) return;
            UnitLength = System.Math.Min(ViewportSize.Width / Extent.Width, ViewportSize.Height / Extent.Height);
            var centre = new Point(Extent.X + Extent.Width / 2, Extent.Y + Extent.Height / 2);
            Origin = new Point(ViewportSize.Width / 2 - (IsFlipX ? -centre.X : centre.X) * UnitLength, ViewportSize.Height / 2 + centre.Y * UnitLength);
        }
    }

    /// <summary>Which grid lines the pointer snaps to.</summary>
    public enum GridSnapFilter
    {
        BOTH,
        ONLY_X,
        ONLY_Y,
        UseXAndY,
        SnapGridOnly,
        SnapPanelReferenceOnly,
        SnapBoth,
    }

    public class CoordinateGrid
    {
        public RectangularGridLinesCollection GridLines { get; } = new RectangularGridLinesCollection();

        /// <summary>Whether the view is locked against panning.</summary>
        public bool Locked { get; set; }

        /// <summary>Further lines drawn with the grid.</summary>
        public VectorLineList VectorLines { get; } = new VectorLineList();
    }

    /// <summary>Lines drawn with the grid (for example the lines of a mapped vector image).</summary>
    public class VectorLineList : CompositeFigure
    {
        public void AddChildrenList(CollectionWithEvents<IFigure> figures) => AddRange(figures);
    }

    public class Drawing
    {
        /// <summary>A drawing shown on the given canvas; the flag tells whether it draws its coordinate grid.</summary>
        public Drawing(Canvas canvas, bool showGrid) : this()
        {
            Canvas = canvas;
            CoordinateGrid.GridLines.Visible = showGrid;
        }

        public Drawing()
        {
            Figures.CollectionChanged += (s, e) =>
            {
                foreach (IFigure f in e.NewItems ?? new IFigure[0])
                {
                    f.Drawing = this;
                    f.OnAddingToDrawing(this);
                    f.OnAddingToCanvas(Canvas);
                    f.Recalculate();
                    f.UpdateVisual();
                }
                foreach (IFigure f in e.OldItems ?? new IFigure[0])
                {
                    f.OnRemovingFromCanvas(Canvas);
                    f.OnRemovingFromDrawing(this);
                }
            };
        }

        public RootFigureList Figures { get; } = new RootFigureList();

        private Canvas canvas;

        public Canvas Canvas
        {
            get => canvas ?? (canvas = new Canvas());
            private set => canvas = value;
        }

        public double ZoomFactor => CoordinateSystem.ZoomFactor;

        public StyleManager StyleManager { get; } = new StyleManager();

        public CoordinateSystem CoordinateSystem { get; } = new CoordinateSystem();

        public CoordinateGrid CoordinateGrid { get; } = new CoordinateGrid();

        /// <summary>The undoable edits done on the drawing.</summary>
        public GuiLabs.Undo.ActionManager ActionManager { get; } = new GuiLabs.Undo.ActionManager();

        public event Action<Behavior> BehaviorChanged;

        /// <summary>Raised when the drawing's canvas changes size.</summary>
        public event System.Windows.SizeChangedEventHandler SizeChanged
        {
            add => Canvas.SizeChanged += value;
            remove => Canvas.SizeChanged -= value;
        }

        /// <summary>The stand-in keeps no removed figures, so there is no recycle bin to stop or empty.</summary>
        public void StopRecycleBin()
        {
        }

        public void EmptyRecycleBin()
        {
        }

        /// <summary>Raised after figures were dragged to new coordinates.</summary>
        public event EventHandler<FigureCoordinatesChangedEventArgs> FigureCoordinatesChanged;

        public void RaiseFigureCoordinatesChanged(IEnumerable<IFigure> figures) =>
            FigureCoordinatesChanged?.Invoke(this, new FigureCoordinatesChangedEventArgs { Figures = figures.ToList() });

        public class FigureCoordinatesChangedEventArgs : EventArgs
        {
            public IList<IFigure> Figures { get; set; }
        }

        public void AddFigureAndDependencies(IFigure figure) => Actions.AddFigureAndDependencies(this, figure);

        public void RemoveMany(IEnumerable<IFigure> figures) => Actions.RemoveMany(this, figures);

        private Behavior behavior;

        /// <summary>What the pointer does; setting it stops the former one.</summary>
        public Behavior Behavior
        {
            get => behavior;
            set
            {
                behavior?.Stopping();
                behavior = value;
                if (behavior != null) behavior.Drawing = this;
                BehaviorChanged?.Invoke(behavior);
            }
        }

        /// <summary>The marker shown at the midpoint of the segment the pointer snaps to.</summary>
        public FreePoint GuiderMidPoint { get; } = new FreePoint { Visible = false };

        public bool WaterLinesVisible { get; set; }

        public bool IceWaterLinesVisible { get; set; }

        public bool IceRegionsVisible { get; set; }

        public event EventHandler SelectionChanged;

        public IEnumerable<IFigure> GetSelectedFigures() => Figures.Where(f => f.Selected).ToList();

        public void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Tells that the selection is now the given figures (the listeners read it back from the drawing).</summary>
        public void RaiseSelectionChanged(IEnumerable<IFigure> selection) => RaiseSelectionChanged();

        /// <summary>Recalculates and redraws every figure, dependencies first.</summary>
        public void Recalculate()
        {
            foreach (var f in Figures.ToList())
            {
                f.Recalculate();
                f.UpdateVisual();
            }
        }

        /// <summary>The pointer behaviour becomes Behavior.Default.</summary>
        public void SetDefaultBehavior() => Behavior = Behavior.Default;

        /// <summary>Reads a number typed into a dialog.</summary>
        public CompileResult CompileExpression(string text)
        {
            var ok = double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value);
            return new CompileResult { IsSuccess = ok, Expression = () => value };
        }

        public class CompileResult
        {
            public bool IsSuccess { get; set; }

            public Func<double> Expression { get; set; }
        }
    }

    public class DrawingControl
    {
        private Drawing drawing = new Drawing();

        /// <summary>Setting another drawing detaches the old one and attaches the new one.</summary>
        public Drawing Drawing
        {
            get => drawing;
            set
            {
                DrawingDetach?.Invoke(drawing);
                drawing = value;
                DrawingAttach?.Invoke(value);
            }
        }

        public event Action<Drawing> DrawingAttach;

        public event Action<Drawing> DrawingDetach;

        /// <summary>Attaches a new drawing when the control has lost its drawing.</summary>
        public void SetDrawingIfNeeded()
        {
            if (drawing == null) Drawing = new Drawing();
        }
    }

    /// <summary>The control showing a drawing.</summary>
    public class DrawingHost : Control
    {
        public DrawingControl DrawingControl { get; } = new DrawingControl();

        public Drawing CurrentDrawing => DrawingControl.Drawing;

        public bool ShowGridLines
        {
            get => CurrentDrawing.CoordinateGrid.GridLines.Visible;
            set => CurrentDrawing.CoordinateGrid.GridLines.Visible = value;
        }

        /// <summary>Starts a new, empty drawing.</summary>
        public void Clear() => DrawingControl.Drawing = new Drawing();
    }

    /// <summary>Creates the figures of a drawing and the shapes of points.</summary>
    public static class Factory
    {
        public static FreePoint CreateFreePoint(Drawing drawing, Point coordinates) => new FreePoint { Drawing = drawing, Coordinates = coordinates };

        public static Polyline CreatePolyline(Drawing drawing, IList<IFigure> points) => new Polyline { Drawing = drawing, Dependencies = points };

        public static Arc CreateArc(Drawing drawing, IList<IFigure> points) => new Arc { Drawing = drawing, Dependencies = points };

        public static Bezier CreateBezier(Drawing drawing, IList<IFigure> points) => new Bezier { Drawing = drawing, Dependencies = points };

        public static Segment CreateSegment(Drawing drawing, IList<IFigure> points) => new Segment { Drawing = drawing, Dependencies = points };

        public static Polygon CreatePolygon(Drawing drawing, IList<IFigure> points) => new Polygon { Drawing = drawing, Dependencies = points };

        public static Ellipse CreateEllipse(Drawing drawing, IList<IFigure> points) => new Ellipse { Drawing = drawing, Dependencies = points };

        public static Label CreateLabel(Drawing drawing) => new Label { Drawing = drawing };

        public static Shape CreatePointShape() => new System.Windows.Shapes.Ellipse { Width = 10, Height = 10, Fill = Brushes.Yellow, Stroke = Brushes.Black };

        public static Shape CreateDependentPointShape() => new System.Windows.Shapes.Ellipse { Width = 8, Height = 8, Fill = Brushes.LightGray, Stroke = Brushes.Black };

        public static Shape CreateCircleShape() => new System.Windows.Shapes.Ellipse { Stroke = Brushes.Black };

        public static Shape CreateSquareShape() => new Rectangle { Width = 10, Height = 10, Stroke = Brushes.Black };

        public static Line CreateLineShape() => new Line { Stroke = Brushes.Black };
    }

    /// <summary>A circular arc through its centre, start and end points (counter-clockwise).</summary>
    public class Arc : ShapeBase<Path>
    {
        protected override Path CreateShape() => new Path();

        public override Point Center => Point(0);

        public override void UpdateVisual()
        {
            var c = Point(0);
            var r = c.Distance(Point(1));
            var end = Math.GetDilationPoint(Point(2), c, r / System.Math.Max(c.Distance(Point(2)), Math.Epsilon));
            var figure = new PathFigure { StartPoint = ToPhysical(Point(1)) };
            figure.Segments.Add(new ArcSegment(ToPhysical(end), new Size(ToPhysical(r), ToPhysical(r)), 0,
                Math.OAngle(Point(1), c, end) > Math.PI, SweepDirection.Counterclockwise, true));
            Shape.Data = new PathGeometry(new[] { figure });
        }
    }
}
