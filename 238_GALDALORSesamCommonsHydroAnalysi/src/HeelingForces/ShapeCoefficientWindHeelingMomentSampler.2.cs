/*
 * Adapts a shape-coefficient integrator to the sampler base. For each sample it converts the
 * rotation axis azimuth to a wind azimuth and lets the integrator compute the moment. It then
 * stamps the rotation angle onto the result and replaces the heeling arm with the moment divided
 * by the displacement weight.
 */
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    public class ShapeCoefficientWindHeelingMomentSampler : WindHeelingForceSamplerBase<ShapeCoefficientWindHeelingMomentResult>
    {
        private readonly IShapeCoefficientWindHeelingMomentIntegrator integrator;

        public ShapeCoefficientWindHeelingMomentSampler(IShapeCoefficientWindHeelingMomentIntegrator shapeCoefficientWindHeelingMomentIntegrator,
            Action<HeelingForceResult> callback = null)
            : base(callback)
        {
            integrator = shapeCoefficientWindHeelingMomentIntegrator;
        }

        public double WindPressure { get; set; }

        protected override ShapeCoefficientWindHeelingMomentResult Sample(double rotationAxisAzimuthAngle, double rotationAngle, Matrix3D inputToGlobalTransform, double displacementWeight)
        {
            if (double.IsNaN(rotationAxisAzimuthAngle))
            {
                throw new ArgumentOutOfRangeException(nameof(rotationAxisAzimuthAngle), "The rotation axis angle must be specified.");
            }

            try
            {
                var windAzimuth = GetWindAzimuthAngle(rotationAxisAzimuthAngle);
                var heelingMoment = integrator.Integrate(inputToGlobalTransform, windAzimuth, rotationAngle);

                // This overwrites the integrator's moment-over-force arm, so the arm has the same
                // displacement-based definition as in the projected-area sampler.
                var heelingArm = heelingMoment.HeelingMoment / displacementWeight;

                heelingMoment.AngleOfRotation = rotationAngle;
                heelingMoment.HeelingArm = heelingArm;

                return heelingMoment;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory from the voxel grid is rethrown with advice to lower the grid
                // resolution; the original exception is not attached as an inner exception.
                throw new OutOfMemoryException("The memory is insufficient. Try a smaller grid resolution for shape coefficient wind heeling moments.");
            }
        }
    }
}
