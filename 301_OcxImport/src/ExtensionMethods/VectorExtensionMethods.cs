/*
 * Converts a Vector's X and Y into a UV point, or into a Point3D built with the two-argument
 * constructor.
 */
namespace OcxImport.ExtensionMethods
{
    using OBBEBEX.One.Geometry;

    using GALDALOR.Commons.SurfaceGeometry;

    public static class VectorExtensionMethods
    {
        public static PointUV ToPoint2D(this Vector vector) => new PointUV(vector.X, vector.Y);

        public static Point3D ToPoint3D(this Vector vector) => new Point3D(vector.X, vector.Y);
    }
}
