namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;
    /// <summary>
    /// Interface providing basic operations for 3D-orientated curves.
    /// </summary>
    public interface ICurveEvaluator
    {
        /// <summary>
        /// Returns the length of the 3D-curve.
        /// </summary>
        /// <returns>The length of the 3D-curve.</returns>
        double GetLength();
        /// <summary>
        /// Returns the parameter of the position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns>The parameter on the 3D-curve.</returns>
        Parameter1D GetParameter(Point3D position);

        /// <summary>
        /// Returns the position of the parameter.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>The point on the 3D-curve.</returns>
        Point3D GetPosition(Parameter1D parameter);

        /// <summary>
        /// Projects the point onto the curve.
        /// </summary>
        /// <param name="point">The point to be projected.</param>
        /// <returns>The projected point.</returns>
        Point3D Project(Point3D point);
        
        /// <summary>
        /// Returns the tangent vector at the given parameter.
        /// </summary>
        /// <param name="parameter">The one-dimensional parameter.</param>
        /// <returns>The tangent vector.</returns>
        Vector3D GetTangent(Parameter1D parameter);
    }
}
