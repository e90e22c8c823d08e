/*
 * Contract for integrating a body's projected area under a given projection transform.
 */
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public interface IProjectedAreaIntegrator
    {
        ProjectedAreaIntegratorResults Integrate(Matrix3D projectionTransform);
    }
}
