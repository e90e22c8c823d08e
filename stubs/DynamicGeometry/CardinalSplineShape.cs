// Stand-in for the DynamicGeometry figure library: the geometry of a cardinal spline through a list of points
// (a smooth curve through each point, its tangent there parallel to the chord of its neighbours).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DynamicGeometry
{
    public class CardinalSplineShape
    {
        public List<Point> Points { get; } = new List<Point>();

        /// <summary>How tight the curve bends: 0 gives straight lines, 0.5 a Catmull-Rom spline.</summary>
        public double Tension { get; set; } = 0.5;

        /// <summary>The spline as cubic Bézier pieces, one between each two neighbouring points.</summary>
        public Geometry Geometry
        {
            get
            {
                var figure = new PathFigure { StartPoint = Points.Count > 0 ? Points[0] : new Point() };
                for (int i = 0; i + 1 < Points.Count; i++)
                {
                    var c = ControlPoints(i);
                    figure.Segments.Add(new BezierSegment(c[0], c[1], Points[i + 1], true));
                }
                return new PathGeometry(new[] { figure });
            }
        }

        /// <summary>The two inner control points of the piece from point i to point i + 1.</summary>
        public Point[] ControlPoints(int i)
        {
            var p0 = Points[i > 0 ? i - 1 : i];
            var p1 = Points[i];
            var p2 = Points[i + 1];
            var p3 = Points[i + 2 < Points.Count ? i + 2 : i + 1];
            var t = Tension / 3;
            return new[]
            {
                new Point(p1.X + t * (p2.X - p0.X), p1.Y + t * (p2.Y - p0.Y)),
                new Point(p2.X - t * (p3.X - p1.X), p2.Y - t * (p3.Y - p1.Y)),
            };
        }
    }
}
