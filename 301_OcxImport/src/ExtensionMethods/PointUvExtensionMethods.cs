/*
 * Converts a UV point to other geometry types by mapping U to X and V to Y. The forms with a third
 * coordinate set it to 0. DistanceTo is the square root of the squared distance, so points (0,0)
 * and (3,4) give 5.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace OcxImport.ExtensionMethods
{
    public static class PointUvExtensionMethods
    {
        public static Point3D ToPoint3D(this PointUV point)
        {
            return new Point3D(point.U, point.V);
        }

        public static Point3DS ToPoint3DS(this PointUV point)
        {
            return new Point3DS(point.U, point.V, 0);
        }

        public static Vector ToVector(this PointUV point)
        {
            return new Vector(point.U, point.V);
        }

        public static Vector3D ToVector3D(this PointUV point)
        {
            return new Vector3D(point.U, point.V, 0);
        }

        public static double DistanceTo(this PointUV point1, PointUV point2)
        {
            return System.Math.Sqrt(point1.DistanceBetweenSquared(point2));
        }

    }
}
