using OBBEBEX.One.Geometry;
using System;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// Calculates the horizontal angle of the vector. Angle is measured between 0 and 2PI
        /// relative to the positive X axis.
        /// </summary>
        /// <param name="vector">The vector to get the azimuth angle of.</param>
        /// <returns>Angle in radians between 0 and 2PI.</returns>
        public static double ToAzimuth(this Vector3D vector)
        {
            // Atan2 gives a result in (-PI, PI]. Negative results are shifted up, for example
            // -PI/2 becomes 3PI/2.
            var angle = Math.Atan2(vector.Y, vector.X);
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
        /// <summary>
        /// The rotation is multiplied on the right of the existing transform, so the order in which
        /// calls are chained matters.
        /// </summary>
        public static Matrix3D Rotate(this Matrix3D transform, Vector3D rotationAxis, double rotationAngle)
        {
            var angle = Algebra.Normalize(rotationAngle);
            var rotation = Algebra.MakeRotation(rotationAxis, angle);
            return transform * rotation;
        }

        /// <summary>
        /// Multiplies on the right, the same as Rotate, so a chain of calls applies in the order
        /// written.
        /// </summary>
        public static Matrix3D Translate(this Matrix3D transform, Vector3D offset)
        {
            return transform * Matrix3D.Translation(offset);
        }
    }
}
