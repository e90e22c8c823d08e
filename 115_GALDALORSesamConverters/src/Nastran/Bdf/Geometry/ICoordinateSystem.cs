using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry
{
    /// <summary>
    /// Converts local coordinates to global; points and vectors are handled by separate overloads.
    /// </summary>
    public interface ICoordinateSystem
    {
        /// <summary>
        /// Transforms point.
        /// </summary>
        /// <param name="point">Point in local system (source).</param>
        /// <returns>Transformed point (target).</returns>
        Point3D TransformFromLocalToGlobal(Point3D point);

        /// <summary>
        /// Transforms vector.
        /// </summary>
        /// <param name="vector">Vector in local system (source).</param>
        /// <returns>Transformed vector (target).</returns>
        Vector3D TransformFromLocalToGlobal(Vector3D vector);
    }
}
