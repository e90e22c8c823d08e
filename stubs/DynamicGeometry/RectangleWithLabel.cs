// Stand-in for the DynamicGeometry figure library: the labelled rectangle (an axis-aligned rectangle spanned by its two
// corner points, with a text label at its centre) and the behaviour that draws one by dragging from corner to corner.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DynamicGeometry
{
    public class RectangleWithLabel : PolygonBase
    {
        public Label Label { get; } = new Label();

        public override List<Point> GetPoints()
        {
            if (Dependencies.Count < 2) return new List<Point>();
            Point a = Point(0), b = Point(1);
            return new List<Point> { a, new Point(b.X, a.Y), b, new Point(a.X, b.Y) };
        }

        public override void Recalculate()
        {
            base.Recalculate();
            Label.Drawing = Drawing;
            if (Dependencies.Count >= 2) Label.Coordinates = Math.Midpoint(Point(0), Point(1));
        }

        public override void UpdateVisual()
        {
            base.UpdateVisual();
            Label.UpdateVisual();
        }

        public override void OnAddingToCanvas(Canvas canvas)
        {
            base.OnAddingToCanvas(canvas);
            Label.OnAddingToCanvas(canvas);
        }

        public override void OnRemovingFromCanvas(Canvas canvas)
        {
            base.OnRemovingFromCanvas(canvas);
            Label.OnRemovingFromCanvas(canvas);
        }
    }

    /// <summary>A press puts the first corner, the drag moves the opposite one, the release leaves the rectangle.</summary>
    public class RectangleWithLabelCreator : Behavior
    {
        private FreePoint corner;

        public bool DisableSnapping { get; set; }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            var p = Coordinates(e, !DisableSnapping);
            corner = Factory.CreateFreePoint(Drawing, p);
            var rectangle = new RectangleWithLabel { Drawing = Drawing, Dependencies = new List<IFigure> { Factory.CreateFreePoint(Drawing, p), corner } };
            Actions.AddFigureAndDependencies(Drawing, rectangle);
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            corner?.MoveTo(Coordinates(e, !DisableSnapping));
        }

        public override void MouseUp(object sender, MouseButtonEventArgs e)
        {
            corner = null;
        }
    }
}
