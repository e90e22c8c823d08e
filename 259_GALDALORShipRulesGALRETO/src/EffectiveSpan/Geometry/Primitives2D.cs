/*
 * Provides immutable value types for plane geometry. A point moves by adding a vector, a vector
 * can be scaled or turned into a unit vector, and a circle pairs a center point with a radius.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan.Geometry
{
    /// <summary>
    /// Point in the bracket plane.
    /// </summary>
    public struct Point2D : IEquatable<Point2D>
    {
        public static readonly Point2D Origin2D = new Point2D(0, 0);

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        public double DistanceToOrigin => Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// The sum is a new point, since the struct has no setters.
        /// </summary>
        public static Point2D operator +(Point2D point, Vector2D vector) => new Point2D(point.X + vector.X, point.Y + vector.Y);
        public static bool operator ==(Point2D p1, Point2D p2) => p1.Equals(p2);
        public static bool operator !=(Point2D p1, Point2D p2) => !p1.Equals(p2);

        /// <summary>
        /// Coordinates are compared exactly, with no tolerance. Two points that differ only by
        /// rounding are not equal.
        /// </summary>
        public bool Equals(Point2D other) => X.Equals(other.X) && Y.Equals(other.Y);
        public override bool Equals(object obj) => obj is Point2D other && Equals(other);
        /// <summary>
        /// Scaling Y by 397 makes mirrored points such as (1, 2) and (2, 1) usually hash
        /// differently.
        /// </summary>
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397);
    }

    /// <summary>
    /// Direction in the bracket plane.
    /// </summary>
    public struct Vector2D
    {
        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        public double Length => Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// Each component is divided by Length; for example (3, 4) has length 5 and gives (0.6,
        /// 0.8). A zero vector gives NaN components.
        /// </summary>
        public Vector2D Unit() => new Vector2D(X / Length, Y / Length);

        public static Vector2D operator *(Vector2D vector, double factor) => new Vector2D(vector.X * factor, vector.Y * factor);
    }

    public struct Circle2D
    {
        public Circle2D(Point2D center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public Point2D Center { get; }
        public double Radius { get; }
    }
}
