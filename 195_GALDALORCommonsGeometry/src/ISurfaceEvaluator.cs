namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;
    /// <summary>
    /// Provides services associated with parametrizing a surface and evaluating its geometric properties.
    /// </summary>
    public interface ISurfaceEvaluator
    {
        /// <summary>
        /// Gets the normal of the surface at a supplied 2D parameter.
        /// </summary>
        Vector3D GetNormal(Parameter2D parameter);

        /// <summary>
        /// Gets the normal of the surface at a supplied 3D point. The location is first projected onto 
        /// underlying surface before the normal is evaluated.
        /// </summary>
        Vector3D GetNormal(Point3D point);

        /// <summary>
        /// Gets the parameter of the surface at a specified 3D point. The point is first projected onto the 
        /// surface before the parametrization is performed with a default heuristic used for the initial guess
        /// which is performed in an unspeceified way.
        /// </summary>
        Parameter2D GetParameter(Point3D point);

        /// <summary>
        /// Gets the parameter of the surface at a specified 3D point. The point is first projected onto the 
        /// surface before the parametrization is performed using a point hint, in a surface specific manner,
        /// as an initial guess for the location of the corresponding parametrization parameters.
        /// </summary>
        Parameter2D GetParameter(Point3D point, Parameter2D hint);

        /// <summary>
        /// Gets the position of the surface at a supplied 2D parameter.
        /// </summary>
        Point3D GetPosition(Parameter2D parameter);

        /// <summary>
        /// Gets the position of the surface closest to the supplied 3D point.
        /// </summary>
        Point3D Project(Point3D point);

        /// <summary>
        /// Returns a flag indicating whether the surface is periodic along its local U direction.
        /// </summary>
        bool IsPeriodicU();

        /// <summary>
        /// Returns a flag indicating whether the surface is periodic along its local V direction.
        /// </summary>
        bool IsPeriodicV();
    }
}
