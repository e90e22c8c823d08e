/*
 * Converts a 3D point to other geometry types. The vector and Point3DS forms keep X, Y and Z.
 * ToPointUv drops Z and maps X to U and Y to V.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace OcxImport.ExtensionMethods
{
    public static class Point3DExtensionMethods
    {
        public static Vector3D ToVector3D(this Point3D point)
        {
            return new Vector3D(point.X, point.Y, point.Z);
        }

        public static PointUV ToPointUv(this Point3D point)
        {
            return new PointUV(point.X, point.Y);
        }

        public static Point3DS ToPoint3DS(this Point3D point)
        {
            return new Point3DS(point.X, point.Y, point.Z);
        }
    }
}
