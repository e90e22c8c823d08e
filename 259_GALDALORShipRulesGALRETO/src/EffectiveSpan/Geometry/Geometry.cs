/*
 * Holds the 2D line and circle intersections used by the bracket and soft toe length calculations.
 * Line2D stores a line as A x + B y = C and is built from coefficients, from two points, or from a
 * point plus a direction vector. Intersection2D substitutes that form into the circle equation and
 * solves it with QuadraticEquation, and it solves two lines by Cramer's rule.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan.Geometry
{
    public static class Intersection2D
    {
        public static List<Point2D> Intersection(Line2D line, Circle2D circle)
        {
            var a2 = line.A * line.A;
            var b2 = line.B * line.B;
            var c2 = line.C * line.C;
            var x2 = circle.Center.X;
            var y2 = circle.Center.Y;
            var r2 = circle.Radius;
            
            IEnumerable<double> x_Y, Y_X;
            
            // It solves for the coordinate whose partner has the larger coefficient, so the
            // back-substitution divides by the bigger of A and B. This avoids dividing by a zero
            // coefficient on axis-parallel lines.
            if (Math.Abs(line.B) > Math.Abs(line.A))
            {
                x_Y = Algebra.QuadraticEquation.Solve(
                    a2/b2+1, 
                    2 * (y2*line.A/line.B - (line.A * line.C)/b2 -x2), 
                    ((c2/b2) - ((2*y2 * line.C)/line.B)) + (x2*x2) + (y2*y2) - (r2*r2));
                Y_X = x_Y.Select(x => (line.C - line.A * x) / line.B);
            }
            else
            {
                Y_X = Algebra.QuadraticEquation.Solve(
                    b2 / a2 + 1, 
                    2 * (x2 * line.B / line.A - (line.B * line.C) / a2 - y2), 
                    ((c2 / a2) - ((2 * x2 * line.C) / line.A)) + (x2 * x2) + (y2 * y2) - (r2 * r2));
                
                x_Y = Y_X.Select(y => (line.C - line.B * y) / line.A);
            }

            // Points are sorted ascending by DistanceToOrigin, so callers taking First() get the
            // one with the smallest value.
            return x_Y.Zip(Y_X, (x, y) => new Point2D(x, y)).OrderBy(p => p.DistanceToOrigin)
                .ToList();
        }

        public static List<Point2D> Intersection(Line2D l1, Line2D l2)
        {
            if (Math.Abs(l1.Slope - l2.Slope) <= 1e-323)
            {
                return new List<Point2D>();
            }
            // d is the negated determinant of the system, and both numerators carry the same sign,
            // so x and y still solve A x + B y = C for both lines.
            var d = l1.B * l2.A - l1.A * l2.B;
            var x = (l1.B * l2.C - l1.C * l2.B) / d;
            var y = (l1.C * l2.A - l1.A * l2.C) / d;
            return new List<Point2D> { new Point2D(x, y) };
        }
    }
    
    public struct Line2D
    {
        public double A { get; private set; }
        public double B { get; private set; }
        public double C { get; private set; }

        public double Slope
        {
            get
            {
                return -A / B;
            }
        }

        public Line2D(double a, double b, double c)
        {
            A = a;
            B = b;
            C = c;
        }

        public Line2D(Point2D p1, Point2D p2)
        {
            if (p1 == p2)
            {
                throw new ArgumentException("Two different points required.");
            }
            // Two points give A x + B y = C. For example, (0,0) and (1,0) give A=0, B=1, C=0,
            // which is the line y=0.
            A = p1.Y - p2.Y;
            B = p2.X - p1.X;
            C = -((p1.X - p2.X) * p1.Y + (p2.Y - p1.Y) * p1.X);
        }

        public Line2D(Point2D point, Vector2D vector) : this(point, point + vector)
        {

        }
    }
}
