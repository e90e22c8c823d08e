/*
 * Treats a fixed set of volume integrators as one body. Its bounds are the union of the parts'
 * bounds, and an integration is the sum of every part's result for the same plane and options.
 */
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Integrates several bodies as one: each part is integrated against the same plane and the
    /// results are summed.
    /// </summary>
    public class CompositeVolumeIntegrator : IVolumeIntegrator
    {
        private readonly IList<IVolumeIntegrator> integrators;

        public CompositeVolumeIntegrator(IEnumerable<IVolumeIntegrator> integrators)
        {
            // Copied into a list once, so later changes to the passed sequence do not reach the
            // composite.
            this.integrators = integrators.ToList();
        }

        public Rect3D GetBounds()
        {
            var bounds = Rect3D.Empty;
            foreach (var integrator in integrators)
            {
                // Starts from Rect3D.Empty, so with no parts the bounds stay empty.
                Rect3D.Union(ref bounds, integrator.GetBounds());
            }
            return bounds;
        }

        public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            var result = new VolumeIntegrationResult(options.CenterOfIntegration);
            foreach (var integrator in integrators)
            {
                result.Add(integrator.Integrate(plane, options));
            }
            return result;
        }
    }
}
