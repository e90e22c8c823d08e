/*
 * Vector helpers: the angle in degrees between 3D vectors, point distances, and perpendiculars in
 * 2D and 3D, the 3D one built from the shared UnitZ and UnitY axes.
 */
using System;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    public static class VectorExtensions
    {
        internal static Vector3D UnitY = new Vector3D(0, 1, 0);
        internal static Vector3D UnitZ = new Vector3D(0, 0, 1);

        public static double AngleBetween(Vector3D v1, Vector3D v2)
        {
            v1.Normalize();
            v2.Normalize();

            // Clamping stops rounding from pushing the dot past ±1, where Math.Acos gives NaN.
            var dot_product = Math.Max(-1.0, Math.Min(1.0, Vector3D.DotProduct(v1, v2)));

            return Math.Acos(dot_product) / Math.PI * 180.0;
        }

        public static double DistanceTo(this Point3D p1, Point3D p2)
        {
            return (p2 - p1).Length;
        }

        public static double DistanceTo(this Point p1, Point p2)
        {
            return (p2 - p1).Length;
        }

        public static Vector3D Perpendicular(this Vector3D v)
        {
            // 2 tries: 1. cross with z, 2. cross with y
            Vector3D cross = Vector3D.CrossProduct(v, UnitZ);

            // For unit v this is 1 minus v.Z squared, so v within 45° of Z falls back to Y;
            // v=(0,0,1) yields (-1,0,0), unnormalized.
            if (cross.LengthSquared < 1f / 2f)
            {
                cross = Vector3D.CrossProduct(v, UnitY);
            }

            return cross;
        }

        public static Vector Perpendicular(this Vector v)
        {
            // (x, y) becomes (y, -x), so (1,0) turns into (0,-1).
            return new Vector(v.Y, -v.X);
        }
    }
}
