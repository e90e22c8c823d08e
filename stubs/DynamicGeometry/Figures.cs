// Stand-in for the DynamicGeometry figure library: the figures of a drawing (points, polylines, segments, Bézier
// curves, polygons, composite figures, labels), their dependencies and recalculation, drawn as WPF shapes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Linq;

namespace DynamicGeometry
{
    /// <summary>A figure of a drawing: it depends on other figures and is recalculated when they move.</summary>
    public interface IFigure
    {
        Drawing Drawing { get; set; }
        IList<IFigure> Dependencies { get; set; }
        IEnumerable<IFigure> Dependents { get; }
        bool Visible { get; set; }
        bool Selected { get; set; }
        bool Locked { get; set; }
        bool Enabled { get; set; }
        IFigureStyle Style { get; set; }
        string Name { get; set; }
        string ScriptId { get; set; }
        bool Exists { get; }
        int ZIndex { get; set; }
        object Tag { get; set; }
        Point Center { get; }
        void Recalculate();
        void UpdateVisual();
        IFigure HitTest(Point point);
        void OnAddingToDrawing(Drawing drawing);
        void OnRemovingFromDrawing(Drawing drawing);
        void OnAddingToCanvas(Canvas canvas);
        void OnRemovingFromCanvas(Canvas canvas);
        void ApplyStyle();
        void UpdateExistence();
        void ReadXml(XElement element);
        void WriteXml(XmlWriter writer);
        void GenerateNewNameIfNecessary(Drawing drawing, ICollection<string> usedNames);
    }

    /// <summary>A figure that can be dragged.</summary>
    public interface IMovable
    {
        Point Coordinates { get; }
        void MoveTo(Point position);
    }

    /// <summary>A point figure.</summary>
    public interface IPoint : IFigure
    {
        Point Coordinates { get; }
    }

    /// <summary>A figure along a curve, parameterised over GetParameterDomain().</summary>
    public interface ILinearFigure : IFigure
    {
        double GetNearestParameterFromPoint(Point point);
        Point GetPointFromParameter(double parameter);
        Tuple<double, double> GetParameterDomain();
    }

    public interface ILine : ILinearFigure
    {
        PointPair Coordinates { get; }
    }

    public interface ILengthProvider
    {
        double Length { get; }
    }

    public interface IAngleProvider
    {
        double Angle { get; }
    }

    /// <summary>A figure the pointer snaps to.</summary>
    public interface ISnapable
    {
    }

    /// <summary>A figure the dragged pointer snaps onto.</summary>
    public interface ISnapableFigure : IFigure
    {
    }

    public static class SnapableFigureExtensions
    {
        /// <summary>The direction (radians) of the figure where it passes nearest to the point; null for a figure without one.</summary>
        public static double? GetAngle(this ISnapableFigure figure, Point point)
        {
            if (!(figure is ILinearFigure linear)) return null;
            var t = linear.GetNearestParameterFromPoint(point);
            var domain = linear.GetParameterDomain();
            var step = (domain.Item2 - domain.Item1) / 1000;
            var a = linear.GetPointFromParameter(System.Math.Max(domain.Item1, t - step));
            var b = linear.GetPointFromParameter(System.Math.Min(domain.Item2, t + step));
            return a == b ? (double?)null : System.Math.Atan2(b.Y - a.Y, b.X - a.X);
        }
    }

    /// <summary>A list that tells when items come and go.</summary>
    public class CollectionWithEvents<T> : System.Collections.ObjectModel.Collection<T>
    {
        public event Action<T> ItemAdded;

        public event Action<T> ItemRemoved;

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items) Add(item);
        }

        public void ForEach(Action<T> action)
        {
            foreach (var item in this.ToList()) action(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            ItemAdded?.Invoke(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            ItemRemoved?.Invoke(item);
        }

        protected override void ClearItems()
        {
            var items = this.ToList();
            base.ClearItems();
            items.ForEach(i => ItemRemoved?.Invoke(i));
        }
    }

    public class FigureBase : IFigure, INotifyPropertyChanged
    {
        protected Drawing drawing;
        protected IList<IFigure> mDependencies = new List<IFigure>();
        protected bool mVisible = true;
        private bool selected;
        private IFigureStyle style;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual Drawing Drawing { get => drawing; set => drawing = value; }

        /// <summary>The figures this one is computed from.</summary>
        public virtual IList<IFigure> Dependencies
        {
            get => mDependencies;
            set
            {
                mDependencies = value ?? new List<IFigure>();
                OnDependenciesChanged();
            }
        }

        /// <summary>The figures of the drawing computed from this one.</summary>
        public IEnumerable<IFigure> Dependents =>
            Drawing == null ? Enumerable.Empty<IFigure>() : Drawing.Figures.Where(f => f.Dependencies.Contains(this)).ToList();

        public virtual bool Visible
        {
            get => mVisible;
            set { mVisible = value; UpdateExistence(); }
        }

        public virtual bool Selected
        {
            get => selected;
            set { selected = value; ApplyStyle(); }
        }

        public virtual bool Locked { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public virtual IFigureStyle Style
        {
            get => style;
            set { style = value; ApplyStyle(); }
        }

        public virtual string Name { get; set; }

        /// <summary>The figure's name in the drawing (scripts and saved drawings refer to figures by it).</summary>
        public string ScriptId { get; set; }

        /// <summary>Whether the figure is defined (its computed position is a real point).</summary>
        public bool Exists { get; set; } = true;

        /// <summary>Whether the pointer can hit the figure.</summary>
        public bool IsHitTestVisible { get; set; } = true;

        public virtual int ZIndex { get; set; }

        protected virtual int DefaultZOrder() => 0;

        public object Tag { get; set; }

        public virtual Point Center => Dependencies.OfType<IPoint>().Select(p => p.Coordinates).ToList().Midpoint();

        public virtual void Recalculate()
        {
        }

        public virtual void UpdateVisual()
        {
        }

        public virtual IFigure HitTest(Point point) => null;

        /// <summary>Recalculates and redraws the figures that depend on this one, directly or not.</summary>
        public void RecalculateAllDependents()
        {
            foreach (var f in DependencyAlgorithms.FindDescendants<IFigure>(x => x.Dependents, Dependents))
            {
                f.Recalculate();
                f.UpdateVisual();
            }
        }

        public void RecalculateAndUpdateVisual()
        {
            Recalculate();
            UpdateVisual();
        }

        /// <summary>How near, in drawing units, the pointer must come to a line of the given stroke thickness to hit it.</summary>
        public double GetHitTestToleranceOfLines(double strokeThickness) => CursorTolerance + ToLogical(strokeThickness / 2);

        /// <summary>Gives the figure a ScriptId of its type name and a number that the drawing and the given names do not use yet.</summary>
        public void GenerateNewNameIfNecessary(Drawing drawing, ICollection<string> usedNames)
        {
            if (ScriptId != null && drawing.Figures[ScriptId] == null && !usedNames.Contains(ScriptId)) return;
            var prefix = GetType().Name;
            for (int i = 1; ; i++)
            {
                var name = prefix + i;
                if (drawing.Figures[name] == null && !usedNames.Contains(name))
                {
                    ScriptId = name;
                    return;
                }
            }
        }

        /// <summary>The figure hit at the point that the filter accepts.</summary>
        public virtual IFigure HitTest(Point point, Predicate<IFigure> filter)
        {
            var hit = HitTest(point);
            return hit != null && filter(hit) ? hit : null;
        }

        /// <summary>The style shown and set in the property grid.</summary>
        public virtual IFigureStyle StyleDisplay
        {
            get => Style;
            set => Style = value;
        }

        /// <summary>Takes the figure off its drawing.</summary>
        public virtual void DeleteDisplay() => Actions.Remove(this);

        public virtual void OnAddingToDrawing(Drawing drawing) => this.drawing = drawing;

        public virtual void OnRemovingFromDrawing(Drawing drawing)
        {
        }

        public virtual void OnAddingToCanvas(Canvas canvas)
        {
        }

        public virtual void OnRemovingFromCanvas(Canvas canvas)
        {
        }

        public virtual void ApplyStyle()
        {
        }

        public virtual void UpdateExistence()
        {
        }

        protected virtual void OnDependenciesChanged()
        {
        }

        public virtual void ReadXml(XElement element) => ScriptId = (string)element.Attribute("Name") ?? ScriptId;

        public virtual void WriteXml(XmlWriter writer)
        {
            if (ScriptId != null) writer.WriteAttributeString("Name", ScriptId);
        }

        /// <summary>The coordinates of the i-th dependency, which is a point.</summary>
        public virtual Point Point(int index) => ((IPoint)Dependencies[index]).Coordinates;

        public Point ToPhysical(Point logical) => Drawing?.CoordinateSystem.ToPhysical(logical) ?? logical;

        public PointPair ToPhysical(PointPair logical) => new PointPair(ToPhysical(logical.P1), ToPhysical(logical.P2));

        public double ToPhysical(double logicalLength) => Drawing?.CoordinateSystem.ToPhysical(logicalLength) ?? logicalLength;

        public Point ToLogical(Point physical) => Drawing?.CoordinateSystem.ToLogical(physical) ?? physical;

        public double ToLogical(double physicalLength) => Drawing?.CoordinateSystem.ToLogical(physicalLength) ?? physicalLength;

        public double CursorTolerance => Drawing?.CoordinateSystem.CursorTolerance ?? Math.CursorTolerance;

        public void RaisePropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        protected void OnPropertyChanged(string name) => RaisePropertyChanged(name);

        public override string ToString() => Name ?? GetType().Name;
    }

    /// <summary>A figure drawn as one WPF element, created on first use.</summary>
    public abstract class ShapeBase<TShape> : FigureBase where TShape : FrameworkElement
    {
        protected TShape shape;

        public TShape Shape
        {
            get => shape ?? (shape = CreateShape());
            protected set => shape = value;
        }

        /// <summary>Shows or hides the shape as the figure is visible.</summary>
        protected void UpdateShapeVisibility() => UpdateExistence();

        /// <summary>Gives the figure the drawing's style of its kind when it has none.</summary>
        protected void EnsureStyleAssigned()
        {
            if (Style == null && Drawing != null)
            {
                Style = Drawing.StyleManager.GetCompatibleStyles(StyleManager.GetStyleType(GetType())).FirstOrDefault();
            }
        }

        /// <summary>Whether the point lies on the drawn shape (its rendered geometry, widened by the tolerance).</summary>
        protected IFigure HitTestShape(Point point) => HitTestShape(point, CursorTolerance) ? this : null;

        protected bool HitTestShape(Point point, double tolerance)
        {
            var physical = ToPhysical(point);
            var geometry = (Shape as Shape)?.RenderedGeometry;
            if (geometry == null) return false;
            var pen = new Pen(Brushes.Black, ToPhysical(tolerance) * 2);
            return geometry.StrokeContains(pen, physical) || geometry.FillContains(physical);
        }

        /// <summary>Draws the shape again with the figure's style (for example after hovering changed it).</summary>
        protected void UpdateShapeAppearance()
        {
            ApplyStyle();
            UpdateVisual();
        }

        protected abstract TShape CreateShape();

        public override void ApplyStyle()
        {
            if (Style != null) Shape.Apply(Style.GetWpfStyle());
        }

        public override void UpdateExistence()
        {
            Shape.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void OnAddingToCanvas(Canvas canvas)
        {
            if (!canvas.Children.Contains(Shape)) canvas.Children.Add(Shape);
            Panel.SetZIndex(Shape, ZIndex);
        }

        public override void OnRemovingFromCanvas(Canvas canvas) => canvas.Children.Remove(Shape);
    }

    /// <summary>A figure at one position, drawn as an element centred on it.</summary>
    public abstract class CoordinatesShapeBase<TShape> : ShapeBase<TShape>, IMovable where TShape : FrameworkElement
    {
        public virtual Point Coordinates { get; set; }

        public virtual void MoveTo(Point position)
        {
            MoveToCore(position);
            Recalculate();
        }

        public void MoveTo(double x, double y) => MoveTo(new Point(x, y));

        public virtual void MoveToCore(Point position) => Coordinates = position;

        public virtual void OnFinishedMoving()
        {
        }

        public override Point Center => Coordinates;

        public override void UpdateVisual()
        {
            var p = ToPhysical(Coordinates);
            Canvas.SetLeft(Shape, p.X - Shape.Width / 2);
            Canvas.SetTop(Shape, p.Y - Shape.Height / 2);
        }

        public override IFigure HitTest(Point point) => Visible && point.Distance(Coordinates) <= CursorTolerance ? this : null;
    }

    /// <summary>A point figure; its position is computed by Recalculate or set by dragging.</summary>
    public class PointBase : CoordinatesShapeBase<Shape>, IPoint
    {
        public bool ShowName { get; set; }

        public double X
        {
            get => Coordinates.X;
            set => Coordinates = new Point(value, Coordinates.Y);
        }

        public double Y
        {
            get => Coordinates.Y;
            set => Coordinates = new Point(Coordinates.X, value);
        }

        public bool ShowCoordinates { get; set; }

        protected override Shape CreateShape() => Factory.CreatePointShape();
    }

    /// <summary>A point at a distance (Magnitude) in a direction (Direction, radians) from the point it depends on.</summary>
    public class TranslatedPoint : PointBase
    {
        public double Magnitude { get; set; }

        public double Direction { get; set; }

        public IPoint Source => Dependencies.OfType<IPoint>().FirstOrDefault();

        public override void Recalculate()
        {
            if (Source != null) Coordinates = Source.Coordinates.GetTranslationPoint(Magnitude, Direction);
            Exists = Coordinates.Exists();
        }
    }

    /// <summary>A point placed by the user.</summary>
    public class FreePoint : PointBase
    {
        public override void MoveTo(Point position)
        {
            MoveToCore(position);
            foreach (var d in DependencyAlgorithms.FindDescendants<IFigure>(f => f.Dependents, new IFigure[] { this }))
            {
                d.Recalculate();
                d.UpdateVisual();
            }
        }
    }

    /// <summary>A polyline through its point dependencies, parameterised by vertex index.</summary>
    public class Polyline : ShapeBase<System.Windows.Shapes.Polyline>, ILinearFigure
    {
        protected override System.Windows.Shapes.Polyline CreateShape() => new System.Windows.Shapes.Polyline();

        /// <summary>The points the polyline runs through.</summary>
        public IList<IFigure> Vertices => Dependencies;

        public Point[] VertexCoordinates => Dependencies.ToPoints().ToArray();

        public double Length
        {
            get
            {
                var points = Dependencies.ToPoints();
                return points.Zip(points.Skip(1), (p, q) => p.Distance(q)).Sum();
            }
        }

        public override void UpdateVisual()
        {
            Shape.Points = new PointCollection(Dependencies.ToPoints().Select(ToPhysical));
        }

        public override IFigure HitTest(Point point) =>
            Visible && Math.IsPointOnPolygonalChain(Dependencies.ToPoints(), point, CursorTolerance) ? this : null;

        public virtual double GetNearestParameterFromPoint(Point point) =>
            Math.GetNearestParameterFromPointOnPolyline(Dependencies.ToPoints(), point);

        public virtual Point GetPointFromParameter(double parameter) =>
            Math.GetPointOnPolylineFromParameter(Dependencies.ToPoints(), parameter);

        public virtual Tuple<double, double> GetParameterDomain() => Tuple.Create(0.0, (double)(Dependencies.Count - 1));
    }

    /// <summary>A polygon through its point dependencies (the vertices, taken at each Recalculate).</summary>
    public class PolygonBase : ShapeBase<System.Windows.Shapes.Polygon>
    {
        protected IPoint[] vertices = new IPoint[0];
        protected Point[] vertexCoordinates = new Point[0];

        protected override System.Windows.Shapes.Polygon CreateShape() => new System.Windows.Shapes.Polygon();

        public IPoint[] Vertices => vertices;

        public Point[] VertexCoordinates => vertexCoordinates;

        /// <summary>The signed area (positive when the vertices run counter-clockwise).</summary>
        public double Area
        {
            get
            {
                double sum = 0;
                for (int i = 0; i < vertexCoordinates.Length; i++)
                {
                    var a = vertexCoordinates[i];
                    var b = vertexCoordinates[(i + 1) % vertexCoordinates.Length];
                    sum += a.X * b.Y - b.X * a.Y;
                }
                return sum / 2;
            }
        }

        public virtual List<Point> GetPoints() => vertexCoordinates.ToList();

        public override void Recalculate()
        {
            vertices = Dependencies.OfType<IPoint>().ToArray();
            vertexCoordinates = vertices.Select(v => v.Coordinates).ToArray();
        }

        public override void UpdateVisual() => Shape.Points = new PointCollection(GetPoints().Select(ToPhysical));

        public override IFigure HitTest(Point point) => Visible && Math.IsPointInPolygon(GetPoints(), point) ? this : null;
    }

    /// <summary>A filled polygon through its point dependencies.</summary>
    public class Polygon : PolygonBase
    {
    }

    /// <summary>A straight segment between two points, parameterised from 0 to 1.</summary>
    public class Segment : ShapeBase<Line>, ILine, ILengthProvider
    {
        protected override Line CreateShape() => new Line();

        public virtual PointPair Coordinates => new PointPair(Point(0), Point(1));

        public double Length => Coordinates.Length;

        public override void UpdateVisual()
        {
            var p1 = ToPhysical(Point(0));
            var p2 = ToPhysical(Point(1));
            Shape.X1 = p1.X;
            Shape.Y1 = p1.Y;
            Shape.X2 = p2.X;
            Shape.Y2 = p2.Y;
        }

        public override IFigure HitTest(Point point) =>
            Visible && Math.IsPointOnSegment(Coordinates, point, CursorTolerance) ? this : null;

        public double GetNearestParameterFromPoint(Point point) => Math.GetProjectionParameter(Coordinates, point);

        public Point GetPointFromParameter(double parameter) => Coordinates.GetPoint(parameter);

        public Tuple<double, double> GetParameterDomain() => Tuple.Create(0.0, 1.0);
    }

    /// <summary>
    /// A chain of cubic Bézier pieces: dependencies are end point, control, control, end point, control, ...
    /// Parameterised from 0 to the number of pieces.
    /// </summary>
    public class Bezier : ShapeBase<Path>, ILinearFigure
    {
        private Math.BezierInfo info;

        protected override Path CreateShape() => new Path();

        public Math.BezierInfo Info => info ?? (info = new Math.BezierInfo(Dependencies.ToPoints()));

        public override void Recalculate() => info = null;

        public override void UpdateVisual()
        {
            var points = Dependencies.ToPoints().Select(ToPhysical).ToList();
            var figure = new PathFigure { StartPoint = points.FirstOrDefault() };
            for (int i = 1; i + 2 < points.Count; i += 3)
            {
                figure.Segments.Add(new BezierSegment(points[i], points[i + 1], points[i + 2], true));
            }
            Shape.Data = new PathGeometry(new[] { figure });
        }

        public override IFigure HitTest(Point point) =>
            Visible && Info.Points.Length > 0 && point.Distance(GetPointFromParameter(GetNearestParameterFromPoint(point))) <= CursorTolerance ? this : null;

        public virtual double GetNearestParameterFromPoint(Point point) => Info.GetNearestParameterFromPoint(point);

        public virtual Point GetPointFromParameter(double parameter) => Info.GetPointFromParameter(parameter);

        public virtual Tuple<double, double> GetParameterDomain() => Tuple.Create(0.0, (double)((Dependencies.Count - 1) / 3));
    }

    /// <summary>A figure made of child figures, recalculated, drawn and hit together.</summary>
    public class CompositeFigure : FigureBase, IList<IFigure>
    {
        public CollectionWithEvents<IFigure> Children { get; } = new CollectionWithEvents<IFigure>();

        public override Drawing Drawing
        {
            get => base.Drawing;
            set
            {
                base.Drawing = value;
                foreach (var c in Children) c.Drawing = value;
            }
        }

        public override bool Visible
        {
            get => base.Visible;
            set
            {
                base.Visible = value;
                foreach (var c in Children) c.Visible = value;
            }
        }

        public override void Recalculate() => Children.ForEach(c => c.Recalculate());

        public override void UpdateVisual() => Children.ForEach(c => c.UpdateVisual());

        public override void ApplyStyle() => Children.ForEach(c => { c.Style = c.Style ?? Style; });

        public override IFigure HitTest(Point point) => Visible ? Children.Select(c => c.HitTest(point)).FirstOrDefault(f => f != null) : null;

        public override void OnAddingToCanvas(Canvas canvas) => Children.ForEach(c => c.OnAddingToCanvas(canvas));

        public override void OnRemovingFromCanvas(Canvas canvas) => Children.ForEach(c => c.OnRemovingFromCanvas(canvas));

        public IFigure this[int index] { get => Children[index]; set => Children[index] = value; }

        public int Count => Children.Count;

        public bool IsReadOnly => false;

        public virtual void Add(IFigure item)
        {
            item.Drawing = Drawing;
            Children.Add(item);
        }

        public void AddRange(IEnumerable<IFigure> items)
        {
            foreach (var item in items) Add(item);
        }

        public void Clear() => Children.Clear();

        public bool Contains(IFigure item) => Children.Contains(item);

        public void CopyTo(IFigure[] array, int arrayIndex) => Children.CopyTo(array, arrayIndex);

        public IEnumerator<IFigure> GetEnumerator() => Children.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public int IndexOf(IFigure item) => Children.IndexOf(item);

        public void Insert(int index, IFigure item) => Children.Insert(index, item);

        public bool Remove(IFigure item) => Children.Remove(item);

        public void RemoveAt(int index) => Children.RemoveAt(index);
    }

    /// <summary>A text figure placed at Coordinates.</summary>
    public abstract class LabelBase : CoordinatesShapeBase<TextBlock>
    {
        private string text;

        public virtual string Text
        {
            get => text;
            set
            {
                text = value;
                Shape.Text = value;
            }
        }

        protected override TextBlock CreateShape() => new TextBlock();

        public TextBlock TextBlock => Shape;

        /// <summary>The highlight of a selected label (here the text block's background).</summary>
        protected TextBlock selection => Shape;

        /// <summary>The text as shown (the Text with its expressions worked out; here the Text itself).</summary>
        public string ProcessedText
        {
            get => Text;
            set => Text = value;
        }

        public override void UpdateVisual()
        {
            var p = ToPhysical(Coordinates);
            Canvas.SetLeft(Shape, p.X);
            Canvas.SetTop(Shape, p.Y);
        }

        public override IFigure HitTest(Point point)
        {
            if (!Visible) return null;
            var p = ToPhysical(point);
            var left = Canvas.GetLeft(Shape);
            var top = Canvas.GetTop(Shape);
            return p.X >= left && p.X <= left + Shape.ActualWidth && p.Y >= top && p.Y <= top + Shape.ActualHeight ? this : null;
        }
    }

    /// <summary>A label placed at an offset from the point it depends on.</summary>
    public class LabelWithOffset : LabelBase
    {
        public Point Offset { get; set; }

        public override void Recalculate()
        {
            if (Dependencies.Count > 0) Coordinates = Point(0).Plus(Offset);
        }
    }

    /// <summary>A free text label.</summary>
    public class Label : LabelBase
    {
    }

    /// <summary>An ellipse through its centre and a point on it.</summary>
    public class Ellipse : ShapeBase<System.Windows.Shapes.Ellipse>
    {
        protected override System.Windows.Shapes.Ellipse CreateShape() => new System.Windows.Shapes.Ellipse();

        public double Radius => Point(0).Distance(Point(1));

        public override Point Center => Point(0);

        public override void UpdateVisual()
        {
            var c = ToPhysical(Point(0));
            var r = ToPhysical(Radius);
            Shape.Width = Shape.Height = 2 * r;
            Canvas.SetLeft(Shape, c.X - r);
            Canvas.SetTop(Shape, c.Y - r);
        }
    }

    /// <summary>Walks the dependency graph.</summary>
    public static class DependencyAlgorithms
    {
        /// <summary>The figures reached from the given ones through next (the given ones included), each once, parents first.</summary>
        public static List<T> FindDescendants<T>(Func<T, IEnumerable<T>> next, IEnumerable<T> roots)
        {
            var result = new List<T>();
            var seen = new HashSet<T>();
            var queue = new Queue<T>(roots);
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();
                if (!seen.Add(item)) continue;
                result.Add(item);
                foreach (var n in next(item)) queue.Enqueue(n);
            }
            return result;
        }

        /// <summary>The figures among the given ones that no other given one reaches through next.</summary>
        public static IEnumerable<T> FindRoots<T>(Func<T, IEnumerable<T>> next, IEnumerable<T> figures)
        {
            var all = figures.ToList();
            var reached = new HashSet<T>(all.SelectMany(f => FindDescendants(next, next(f))));
            return all.Where(f => !reached.Contains(f)).ToList();
        }
    }
}
