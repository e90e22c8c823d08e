using System;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Helper
{
    /// <summary>
    /// Class with coordinate operations. Not intended for general use.
    /// </summary>
    public static class PointAlgorithms
    {
        /// <summary>
        /// Normalize vector.
        /// </summary>
        /// <param name="vec"></param>
        /// <returns>Normalized vector.</returns>
        public static IPoint Normalize(IPoint vec)
        {
            // The reciprocal is taken once and applied three times. A zero-length vector gives
            // non-finite components instead of an exception.
            var length = 1.0 / Length(vec);
            return PointFactory.Create(vec.X * length, vec.Y * length, vec.Z * length);
        }

        /// <summary>
        /// Vector length.
        /// </summary>
        /// <param name="vec"></param>
        /// <returns>Length</returns>
        public static double Length(IPoint vec)
        {
            // This is the Euclidean norm of the coordinates. No scaling is applied, so very large
            // components can overflow to infinity.
            return Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y + vec.Z * vec.Z);
        }
        /// <summary>
        /// Dot product between two vectors. 
        /// </summary>
        /// <param name="vec1"></param>
        /// <param name="vec2"></param>
        /// <returns>Scalar dot product value.</returns>
        public static double DotProduct(IPoint vec1, IPoint vec2)
        {
            return vec1.X * vec2.X + vec1.Y * vec2.Y + vec1.Z * vec2.Z;
        }
        /// <summary>
        /// Dot product between a vector and an array. 
        /// </summary>
        /// <param name="vec1"></param>
        /// <param name="vec2"></param>
        /// <returns>Scalar dot product value.</returns>
        public static double DotProduct(IPoint vec1, double[] vec2)
        {
            // vec2 must have at least 3 entries. Any further entries are ignored.
            return vec1.X * vec2[0] + vec1.Y * vec2[1] + vec1.Z * vec2[2];
        }
        /// <summary>
        /// Calculate cross product vec1 x vec2.
        /// </summary>
        /// <param name="vec1"></param>
        /// <param name="vec2"></param>
        /// <returns>Point values.</returns>
        public static IPoint CrossProduct(IPoint vec1, IPoint vec2)
        {
            // Right-handed cross product: x cross y gives z. Swapping the arguments negates the
            // result.
            return PointFactory.Create(vec1.Y * vec2.Z - vec1.Z * vec2.Y,
                vec1.Z * vec2.X - vec1.X * vec2.Z,
                vec1.X * vec2.Y - vec1.Y * vec2.X);
        }

        /// <summary>
        /// Point coordinate multiplied with transpose matrix T, i.e. p_g = T^T * p_l
        /// </summary>
        /// <param name="point">Point.</param>
        /// <param name="T">Transformation matrix where T = [v1 v2 v3] where v1, v2,, v3 are column vectors</param>
        /// <returns>Transformed point.</returns>
        public static IPoint TransformPoint(IPoint point, double[] T)
        {
            // With T = [v1 v2 v3] stored column-major, T^T*p gives p's components along v1, v2 and
            // v3, so each result coordinate is a dot product with one column.
            var p = MatVecOps.MatrixVectorMultiplyTransA(3, T, new[] { point.X, point.Y, point.Z });
            // The Id of the input point is carried over to the result, which only has new
            // coordinates.
            return PointFactory.Create(point.Id, p[0], p[1], p[2]);
        }

        /// <summary>
        /// Point coordinate multiplied with transpose matrix T, i.e. p_g = T^T * p_l
        /// </summary>        
        /// <param name="pointCoordinates">Point.</param>
        /// <param name="T">Transformation matrix where T = [v1 v2 v3] where v1, v2,, v3 are column vectors</param>
        /// <returns>Transformed point.</returns>
        public static double[] TransformPoint(double[] pointCoordinates, double[] T)
        {
            // pointCoordinates must have at least 3 entries, and the result always has exactly 3.
            return MatVecOps.MatrixVectorMultiplyTransA(3, T, pointCoordinates);
        }

        /// <summary>
        /// Direction cosines (n1,n2,n3)
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Direction cosines</returns>
        public static double[] DirectionCosines(IPoint startPoint, IPoint endPoint)
        {
            // Example: (0,0,0) to (3,4,0) gives a length of 5 and cosines (0.6, 0.8, 0).
            var length = Length(startPoint, endPoint);
            // Only exactly coincident points are rejected. A NaN length also fails this test and
            // throws. Tiny but nonzero distances pass and can give imprecise cosines.
            if (length > 0.0)
                return new[] { XDirection(startPoint, endPoint) / length,
                    YDirection(startPoint, endPoint) / length,
                    ZDirection(startPoint, endPoint) / length };
            throw new ApplicationException(
                "PointAlgorithms.DirectionCosines - The two points are too close. Distance = "
                + length.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Point distance.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double Length(IPoint startPoint, IPoint endPoint)
        {
            // The differences are signed from start to end, but the squares make the distance
            // independent of that order.
            var dx = endPoint.X - startPoint.X;
            var dy = endPoint.Y - startPoint.Y;
            var dz = endPoint.Z - startPoint.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        /// <summary>
        /// X-direction vector between the two points.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double XDirection(IPoint startPoint, IPoint endPoint)
        {
            // The result is signed: it is negative when the end point has the smaller X. XLength
            // gives the absolute value instead.
            return endPoint.X - startPoint.X;
        }
        /// <summary>
        /// Y-direction vector between the two points.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double YDirection(IPoint startPoint, IPoint endPoint)
        {
            return endPoint.Y - startPoint.Y;
        }
        /// <summary>
        /// Z-direction vector between the two points.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double ZDirection(IPoint startPoint, IPoint endPoint)
        {
            return endPoint.Z - startPoint.Z;
        }
        /// <summary>
        /// X-length vector between the two points.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double XLength(IPoint startPoint, IPoint endPoint)
        {
            // This is the absolute X separation, so swapping the two points gives the same value.
            return Math.Abs(endPoint.X - startPoint.X);
        }
        /// <summary>
        /// Y-length between the two points.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double YLength(IPoint startPoint, IPoint endPoint)
        {
            return Math.Abs(endPoint.Y - startPoint.Y);
        }
        /// <summary>
        /// Z-length between the two points.
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <returns>Distance between start point and end point.</returns>
        public static double ZLength(IPoint startPoint, IPoint endPoint)
        {
            return Math.Abs(endPoint.Z - startPoint.Z);
        }

    }
}
