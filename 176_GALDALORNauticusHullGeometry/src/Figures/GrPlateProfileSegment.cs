/*
 * Draws one plate's profile as a closed outline whose width is the plate thickness, built either
 * around a straight line or around a cubic Bezier curve. Each constructor stores the thickness and
 * Drawing, then builds a list of free points as Dependencies together with matching empty path
 * segments. UpdateVisual later walks those segments in order, taking one dependency point per line
 * end and three per Bezier, and converts them to physical coordinates. Hit testing uses the stored
 * centreline, either a point pair or Bezier data, with a band of half the thickness plus cursor
 * tolerance. Colour, fill and hover changes write to the WPF Path and mirror the result into
 * Style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using DynamicGeometry;
using static DynamicGeometry.Math;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public sealed class GrPlateProfileSegment : ShapeBase<Path>
    {
        public PathSegmentCollection Segments { get; set; }
        public PathFigure Figure { get; set; }

        private const double DefaultStrokeWidth = 1;
        private static readonly Color DefaultColor = Colors.Blue;
        private static readonly ShapeStyle DefaultFilledStyle = new ShapeStyle
        {
            IsFilled = true,
            Color = DefaultColor,
            StrokeWidth = DefaultStrokeWidth,
            Fill = new SolidColorBrush(DefaultColor)
        };
        private static readonly ShapeStyle DefaultOutlinedStyle = new ShapeStyle
        {
            IsFilled = true,
            Color = DefaultColor,
            StrokeWidth = DefaultStrokeWidth,
            Fill = Brushes.Transparent
        };

        private readonly double _plateThicknessInMeter;
        private bool _isFilled;
        private Color _restoreHoverColor = DefaultColor;
        /// <summary>
        /// Exactly one of BezierInfo and LineInfo is set, depending on which constructor ran;
        /// HitTest checks both.
        /// </summary>
        private BezierInfo? BezierInfo { get; set; }
        private PointPair? LineInfo { get; set; }

        public GrPlateProfileSegment(Drawing drawing, double plateThicknessInMeter,
            IPoint2D start, IPoint2D end, bool isFilled, int zindex)
        {
            // The thickness must be stored before CreateLineSegment, which reads it to place the
            // outline corners.
            _plateThicknessInMeter = plateThicknessInMeter;
            Drawing = drawing;
            CreateLineSegment(start, end);
            Style = isFilled ? DefaultFilledStyle : DefaultOutlinedStyle;
            IsFilled = isFilled;
            ZIndex = zindex;
        }

        public GrPlateProfileSegment(Drawing drawing, double plateThicknessInMeter,
            IBezierSegment bezSeg, bool isFilled, int zindex)
        {
            _plateThicknessInMeter = plateThicknessInMeter;
            Drawing = drawing;
            CreateBezierSegment(bezSeg);
            Style = isFilled ? DefaultFilledStyle : DefaultOutlinedStyle;
            IsFilled = isFilled;
            ZIndex = zindex;
        }

        /// <summary>
        /// The four corners form a rectangle centred on the line, each side pushed half the
        /// thickness along the normal (sin a, -cos a). Example: start (0,0), end (2,0), thickness
        /// 0.02 gives a = 0, displacement 0.01, and corners (0,-0.01), (2,-0.01), (2,0.01),
        /// (0,0.01). Segments must already exist here, since it is only assigned in CreateShape.
        /// </summary>
        private void CreateLineSegment(IPoint2D start, IPoint2D end)
        {
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            LineInfo = new PointPair(new Point(start.X, start.Y), new Point(end.X, end.Y));

            List<IFigure> dependencies = new List<IFigure>();
            double displacement = _plateThicknessInMeter / 2;
            dependencies.Add(Factory.CreateFreePoint(
                Drawing,
                new Point(
                    start.X + displacement * Math.Sin(angle),
                    start.Y - displacement * Math.Cos(angle)
                    )));
            dependencies.Add(Factory.CreateFreePoint(
                Drawing,
                new Point(
                    end.X + displacement * Math.Sin(angle),
                    end.Y - displacement * Math.Cos(angle)
                    )));
            dependencies.Add(Factory.CreateFreePoint(
                Drawing,
                new Point(
                    end.X - displacement * Math.Sin(angle),
                    end.Y + displacement * Math.Cos(angle)
                    )));
            dependencies.Add(Factory.CreateFreePoint(
                Drawing,
                new Point(
                    start.X - displacement * Math.Sin(angle),
                    start.Y + displacement * Math.Cos(angle)
                    )));

            // Three line segments plus the start point use all four corners; the closed figure
            // draws the fourth edge back to the start.
            Segments.Add(new LineSegment());
            Segments.Add(new LineSegment());
            Segments.Add(new LineSegment());
            Dependencies = dependencies;
        }

        /// <summary>
        /// Offsets the curve to the side chosen by the sign of displacement, by its absolute size,
        /// and keeps only the first segment returned by CreateOffset.
        /// </summary>
        private static void DisplaceBezier(
            IBezierSegment bezSeg, double displacement,
            out Point p0, out Point p1, out Point p2, out Point p3)
        {
            IBezierSegment offsetSegment = bezSeg.CreateOffset(displacement > 0, Math.Abs(displacement)).First();
            p0 = new Point(offsetSegment.P0.X, offsetSegment.P0.Y);
            p1 = new Point(offsetSegment.P1.X, offsetSegment.P1.Y);
            p2 = new Point(offsetSegment.P2.X, offsetSegment.P2.Y);
            p3 = new Point(offsetSegment.P3.X, offsetSegment.P3.Y);
        }

        private void CreateBezierInfo(IBezierSegment bezSeg)
        {
            Point p0 = new Point(bezSeg.P0.X, bezSeg.P0.Y);
            Point p1 = new Point(bezSeg.P1.X, bezSeg.P1.Y);
            Point p2 = new Point(bezSeg.P2.X, bezSeg.P2.Y);
            Point p3 = new Point(bezSeg.P3.X, bezSeg.P3.Y);
            BezierInfo = new BezierInfo(p0, p1, p2, p3);
        }

        /// <summary>
        /// The outline is the curve offset one way, then the curve offset the other way traced
        /// backwards, so the two sides join end to end without crossing. Points are p0, p1, p2, p3
        /// on one side, then p7, p6, p5, p4 on the other.
        /// </summary>
        private void CreateBezierSegment(IBezierSegment bezSeg)
        {
            List<IFigure> dependencies = new List<IFigure>();
            double displacement = _plateThicknessInMeter / 2;

            CreateBezierInfo(bezSeg);

            DisplaceBezier(bezSeg, displacement, out var p0, out var p1, out var p2, out var p3);
            dependencies.Add(Factory.CreateFreePoint(drawing, p0));
            dependencies.Add(Factory.CreateFreePoint(drawing, p1));
            dependencies.Add(Factory.CreateFreePoint(drawing, p2));
            dependencies.Add(Factory.CreateFreePoint(drawing, p3));

            // The reverse order below lets the line segment join p3 to p7, and the second Bezier
            // run from p7 back to p4 near the start.
            DisplaceBezier(bezSeg, -displacement, out var p4, out var p5, out var p6, out var p7);
            dependencies.Add(Factory.CreateFreePoint(drawing, p7));
            dependencies.Add(Factory.CreateFreePoint(drawing, p6));
            dependencies.Add(Factory.CreateFreePoint(drawing, p5));
            dependencies.Add(Factory.CreateFreePoint(drawing, p4));

            // Bezier, line and Bezier consume 3 + 1 + 3 points after the start point, which
            // matches the eight dependencies exactly.
            Segments.Add(new BezierSegment());
            Segments.Add(new LineSegment());
            Segments.Add(new BezierSegment());
            Dependencies = dependencies;
        }

        /// <summary>
        /// The index i walks Dependencies in the order the create methods added them: the start
        /// point first, then one point per LineSegment and three per BezierSegment. Changing the
        /// segment order in either create method without also changing the point order would
        /// misplace the outline.
        /// </summary>
        public override void UpdateVisual()
        {
            int i = 0;
            Figure.StartPoint = ToPhysical(Point(i++));

            foreach (PathSegment s in Segments)
            {
                if (s is LineSegment lineSegment)
                {
                    lineSegment.Point = ToPhysical(Point(i++));
                }
                if (s is BezierSegment bezierSegment)
                {
                    bezierSegment.Point1 = ToPhysical(Point(i++));
                    bezierSegment.Point2 = ToPhysical(Point(i++));
                    bezierSegment.Point3 = ToPhysical(Point(i++));
                }
            }

            // Fill is driven by Style, so a Style that is not a ShapeStyle turns fill off.
            Figure.IsFilled = Style is ShapeStyle shapeStyle && shapeStyle.IsFilled;
        }

        protected override Path CreateShape()
        {
            Segments = new PathSegmentCollection();
            Figure = new PathFigure
            {
                IsClosed = true,
                IsFilled = true,
                Segments = Segments
            };

            Path path;
            path = new Path();
            path.Data = new PathGeometry { Figures = new PathFigureCollection(new[] { Figure }) };
            path.Stroke = new SolidColorBrush(DefaultFilledStyle.Color);
            path.StrokeThickness = DefaultFilledStyle.StrokeWidth;
            // IsFilled here reads the field's value at the moment the shape is created; the setter
            // later keeps Shape.Fill in step.
            path.Fill = IsFilled ? new SolidColorBrush(DefaultFilledStyle.Color) : Brushes.Transparent;
            return path;
        }

        public override IFigure HitTest(Point point)
        {
            // The band is half the thickness in pixels, rounded up before halving, plus cursor
            // tolerance, then converted back to logical units. Example: a thickness of 5.2 px
            // gives ceil 6, so 3 px plus tolerance.
            double physSize = Math.Ceiling(ToPhysical(_plateThicknessInMeter)) / 2 + DynamicGeometry.Math.CursorTolerance;
            double selectionThreshold = ToLogical(physSize);
            ProjectionInfo? projInfo = BezierInfo?.GetProjection(point);
            if (projInfo.HasValue && projInfo.Value.DistanceToLine < selectionThreshold) return this;
            if (LineInfo.HasValue && DynamicGeometry.Math.IsPointOnSegment(LineInfo.Value, point, selectionThreshold)) return this;
            // When neither the centreline test matches, the test falls back to the rendered shape.
            return HitTestShape(point);
        }

        /// <summary>
        /// Copies the shape's current stroke width and brush into Style, so the filled case reuses
        /// the stroke brush as fill.
        /// </summary>
        public void AssignStyleFromShape(Color elementColor, bool isFilled)
        {
            Style = new ShapeStyle
            {
                IsFilled = true,
                Color = elementColor,
                StrokeWidth = Shape.StrokeThickness,
                Fill = isFilled ? Shape.Stroke : Brushes.Transparent
            };
        }

        /// <summary>
        /// Width is the default width of 1 plus the optional increment. The colour is saved so
        /// AssignHoverStyle can restore it when the mouse leaves.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            double strokeWidth = DefaultFilledStyle.StrokeWidth;
            if (incrementStrokeWidth != null)
            {
                strokeWidth += (double)incrementStrokeWidth;
            }

            _restoreHoverColor = elementColor;

            Shape.Stroke = new SolidColorBrush(elementColor);
            Shape.StrokeThickness = strokeWidth;
            Shape.Fill = IsFilled ? Shape.Stroke : Brushes.Transparent;
            AssignStyleFromShape(elementColor, IsFilled);
        }

        public bool IsFilled
        {
            get { return _isFilled; }
            set
            {
                // An unchanged value returns early, so Shape.Fill is only touched on a real
                // change.
                if (value == _isFilled) return;
                _isFilled = value;
                Shape.Fill = _isFilled ? Shape.Stroke : Brushes.Transparent;
            }
        }

        /// <summary>
        /// While hovered, the saved colour is inverted and the shape is always filled. On leave,
        /// the saved colour returns and fill follows IsFilled again.
        /// </summary>
        public void AssignHoverStyle(bool isMouseOver)
        {
            Color color;
            if (isMouseOver)
            {
                color = _restoreHoverColor.InvertColor();

                Shape.Stroke = new SolidColorBrush(color);
                // Stroke width falls back to 1 when Style is not a ShapeStyle.
                Shape.StrokeThickness = Style is ShapeStyle s ? s.StrokeWidth : 1;
                Shape.Fill = Shape.Stroke;

                AssignStyleFromShape(color, true);
            }
            else
            {
                Shape.Stroke = new SolidColorBrush(_restoreHoverColor);
                Shape.StrokeThickness = Style is ShapeStyle s ? s.StrokeWidth : 1;
                Shape.Fill = IsFilled ? Shape.Stroke : Brushes.Transparent;

                AssignStyleFromShape(_restoreHoverColor, IsFilled);
            }
        }

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                // After the base setter runs, fill is reapplied from IsFilled and the current
                // stroke brush.
                Shape.Fill = IsFilled ? Shape.Stroke : Brushes.Transparent;
            }
        }
    }
}
