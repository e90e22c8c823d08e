using System;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Angle and rotation helpers.
    /// </summary>
    public static class Algebra
    {
        /// <summary>
        /// The angle (radians) brought into [0, 2PI).
        /// </summary>
        public static double Normalize(double angle)
        {
            var a = angle % (2 * Math.PI);
            return a < 0 ? a + 2 * Math.PI : a;
        }

        /// <summary>
        /// Right-handed rotation by angle (radians) about an axis through the origin.
        /// </summary>
        public static Matrix3D MakeRotation(Vector3D axis, double angle)
        {
            var k = axis.Normalized();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            return new Matrix3D(
                c + t * k.X * k.X, t * k.X * k.Y + s * k.Z, t * k.X * k.Z - s * k.Y, 0,
                t * k.X * k.Y - s * k.Z, c + t * k.Y * k.Y, t * k.Y * k.Z + s * k.X, 0,
                t * k.X * k.Z + s * k.Y, t * k.Y * k.Z - s * k.X, c + t * k.Z * k.Z, 0,
                0, 0, 0, 1);
        }
    }
}
