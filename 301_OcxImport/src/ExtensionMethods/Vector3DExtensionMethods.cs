/*
 * Converts a Vector3D to a Point3D keeping X, Y and Z, or to a UV point keeping only X and Y.
 */
namespace OcxImport.ExtensionMethods
{
    using OBBEBEX.One.Geometry;

    using GALDALOR.Commons.SurfaceGeometry;

    public static class Vector3DExtensionMethods
    {
        public static Point3D ToPoint3D(this Vector3D vector) => new Point3D(vector.X, vector.Y, vector.Z);

        public static PointUV ToPointUv(this Vector3D vector) => new PointUV(vector.X, vector.Y);
    }
}
