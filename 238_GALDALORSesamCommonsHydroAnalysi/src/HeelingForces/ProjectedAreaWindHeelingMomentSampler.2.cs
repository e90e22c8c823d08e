/*
 * Computes a wind heeling moment from a constant wind pressure acting on the projected lateral
 * area above the waterline. For each sample, the base class supplies a rotation axis azimuth, a
 * rotation angle, an input-to-global transform and a displacement weight. Sample turns the azimuth
 * into a wind direction, asks the injected projected-area integrator for the areas and area
 * centers, and passes them to ComputeHeelingMoment. The moment divided by the displacement weight
 * gives the heeling arm, and the integrator's areas, centers and bitmap are copied into the
 * result.
 */
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    public class ProjectedAreaWindHeelingMomentSampler : WindHeelingForceSamplerBase<ProjectedAreaWindHeelingMomentResult>
    {
        /// <summary>
        /// Default value that the constructor gives to WindPressure; callers may overwrite
        /// WindPressure afterwards.
        /// </summary>
        public const double NominalWindPressure = 504; // Pa

        private readonly IProjectedAreaIntegrator projectedAreaIntegrator;

        public ProjectedAreaWindHeelingMomentSampler(IProjectedAreaIntegrator areaIntegrator, Action<ProjectedAreaWindHeelingMomentResult> callback = null)
            : base(callback)
        {
            WindPressure = NominalWindPressure;
            projectedAreaIntegrator = areaIntegrator;
        }

        public double WindPressure { get; set; }

        protected override ProjectedAreaWindHeelingMomentResult Sample(
            double rotationAxisAzimuthAngle, double rotationAngle, Matrix3D inputToGlobalTransform, double displacementWeight)
        {
            // NaN marks an unspecified azimuth and is rejected before any integration work is
            // done.
            if (double.IsNaN(rotationAxisAzimuthAngle))
            {
                throw new ArgumentOutOfRangeException(nameof(rotationAxisAzimuthAngle), "The rotation axis azimuth angle must be specified.");
            }

            var windAzimuth = GetWindAzimuthAngle(rotationAxisAzimuthAngle);
            var integratorResult = projectedAreaIntegrator.Integrate(inputToGlobalTransform, windAzimuth);
            
            var heelingMoment = ComputeHeelingMoment(integratorResult, inputToGlobalTransform, out var v);
            // Example: a moment of 252000 with a displacement weight of 50000 gives an arm of
            // 5.04, in units of moment per weight.
            var heelingArm = heelingMoment / displacementWeight;

            // The integrator's center of the area below is in input coordinates; the result stores
            // it both as given and transformed to global.
            var heelingArmPoint = inputToGlobalTransform.Transform(integratorResult.CenterOfAreaBelow);

            return new ProjectedAreaWindHeelingMomentResult
                       {
                           AngleOfRotation = rotationAngle,
                           HeelingArm = heelingArm,
                           HeelingMoment = heelingMoment,
                           ProjectedAreaAbove = integratorResult.AreaAbove,
                           ProjectedAreaBelow = integratorResult.AreaBelow,
                           CenterOfAreaAbove = integratorResult.CenterOfAreaAbove,
                           CenterOfLateralResistance = integratorResult.CenterOfAreaBelow, 
                           CenterOfLateralResistanceGlobal = heelingArmPoint,
                           LeverToCenterOfLateralResistance = v,
                           Bitmap = integratorResult.Bitmap,
                           BitmapToInputTransform = integratorResult.BitmapToInputTransform
                       };
        }

        private double ComputeHeelingMoment(ProjectedAreaIntegratorResults integrationResult, Matrix3D inputToGlobalTransform, out double v)
        {
            var pressure = WindPressure;
            var area = integrationResult.AreaAbove;
            // The lever is the Z component, after transformation, of the offset from the center of
            // the area below to the center of the area above, so it is measured vertically in the
            // global frame.
            var areaCenterInGlobal = inputToGlobalTransform.Transform(integrationResult.CenterOfAreaAbove - integrationResult.CenterOfAreaBelow);
            var arm = areaCenterInGlobal.Z;
            v = arm;
            // Example: pressure 504, area above 100 and lever 5 give 504 * 100 * 5 = 252000.
            return pressure * area * arm;
        }
    }
}
