/*
 * Defines a 2D point with settable coordinates that maps to a 3D world point, plus distance and
 * tolerance-equality helpers. Each distance overload reduces to the squared form on raw x and y,
 * and the plain distance takes its square root.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    using System;

    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Describe a two dimentniw point.
    /// </summary>
    public partial interface IPoint2D
    {
        /// <summary>Gets or sets the x coordinate.</summary>
        double X { get; set; }

        /// <summary>Gets or sets the y coordinate.</summary>
        double Y { get; set; }

        /// <summary>
        /// Gets the wolrd point.
        /// </summary>
        /// <returns></returns>
        Point3D Get3DPoint();

    }

    public static class IPoint2DExtensions
    {
        public static double DistanceTo(this IPoint2D point, IPoint2D otherPoint)
        {
            return Math.Sqrt(DistanceToSquared(point, otherPoint));
        }
        public static double DistanceToSquared(this IPoint2D point, IPoint2D otherPoint)
        {
            return DistanceToSquared(point, otherPoint.X, otherPoint.Y);
        }
        public static double DistanceTo(this IPoint2D point, double x, double y)
        {
            return Math.Sqrt(DistanceToSquared(point, x, y));
        }
        /// <summary>
        /// Skips the square root, so comparing distances this way is cheaper and keeps the same
        /// order. Example: from (1, 2) to (4, 6) gives 3*3 + 4*4 = 25, and DistanceTo gives 5.
        /// </summary>
        public static double DistanceToSquared(this IPoint2D point, double x, double y)
        {
            double deltaX = x - point.X;
            double deltaY = y - point.Y;
            return deltaX * deltaX + deltaY * deltaY;
        }


        /// <summary>
        /// Both axes must differ by strictly less than precision, so a precision of zero or less
        /// never matches, even for identical points.
        /// </summary>
        public static bool EqualsWithTolerance(this IPoint2D point, IPoint2D other, double precision)
        {
            return point.X.EqualsWithTolerance(other.X, precision) && point.Y.EqualsWithTolerance(other.Y, precision);
        }

        private static bool EqualsWithTolerance(this double value, double center, double precision)
        {
            return Math.Abs(value - center) < precision;
        }

    }
}
