namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Transforms that the hydro thruster models take from the geometry library.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// The inverse of the transform, the transform itself left unchanged.
        /// </summary>
        public static Matrix3D Inversed(this Matrix3D transform)
        {
            return transform.Inverse();
        }

        /// <summary>
        /// The point seen from the origin, taken back through the rotation of the transform only (as a normal is):
        /// the inverse rotation of (point - origin).
        /// </summary>
        public static Point3D ReverseTransformNormal(this Point3D point, Point3D origin, Matrix3D transform)
        {
            var v = transform.Inverse().Transform(new Vector3D(point.X - origin.X, point.Y - origin.Y, point.Z - origin.Z));
            return new Point3D(v.X, v.Y, v.Z);
        }
    }
}
