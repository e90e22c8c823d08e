namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Convenience overloads that build the projection transform before integrating.
    /// </summary>
    public static class ProjectedAreaIntegratorExtensions
    {
        /// <summary>
        /// inputToGlobalTransformation is applied to the input before xzToProjectionPlaneTransform
        /// maps the XZ plane onto the projection plane.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ProjectedAreaIntegratorResults Integrate(
            this IProjectedAreaIntegrator integrator,
            Matrix3D inputToGlobalTransformation,
            Matrix3D xzToProjectionPlaneTransform)
        {
            return null;
        }

        /// <summary>
        /// This overload takes the projection plane as an azimuth angle instead of a matrix.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ProjectedAreaIntegratorResults Integrate(
            this IProjectedAreaIntegrator integrator,
            Matrix3D inputToGlobalTransformation,
            double projectionAzimuth)
        {
            return null;
        }
    }
}
