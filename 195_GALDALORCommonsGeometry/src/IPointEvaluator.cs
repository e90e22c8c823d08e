namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Interface providing basic operations for 3D points.
    /// </summary>
    public interface IPointEvaluator
    {
        /// <summary>
        /// Returns the position of the point.
        /// </summary>
        /// <returns>A point.</returns>
        Point3D GetPosition();
    }
}
