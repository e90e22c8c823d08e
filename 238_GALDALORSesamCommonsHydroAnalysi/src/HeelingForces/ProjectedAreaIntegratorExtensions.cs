/*
 * Convenience overloads that build the projection matrix for Integrate. One composes an
 * input-to-global matrix with a plane transform, and the other derives that plane transform from
 * an azimuth in degrees.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using OBBEBEX.One.Geometry;

    public static class ProjectedAreaIntegratorExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ProjectedAreaIntegratorResults Integrate(
            this IProjectedAreaIntegrator integrator,
            Matrix3D inputToGlobalTransformation,
            Matrix3D xzToProjectionPlaneTransform)
        {
            // The input-to-global transformation comes first in the product, followed by the plane
            // transform.
            return integrator.Integrate(inputToGlobalTransformation * xzToProjectionPlaneTransform);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ProjectedAreaIntegratorResults Integrate(
            this IProjectedAreaIntegrator integrator,
            Matrix3D inputToGlobalTransformation,
            double projectionAzimuth)
        {
            // Turned about the global z axis so that the projection direction (degrees) lies along x.
            return integrator.Integrate(inputToGlobalTransformation, Matrix3D.Identity.Rotate(Vector3D.UnitZ, -projectionAzimuth * System.Math.PI / 180));
        }
    }
}
