/*
 * Computes wind force and heeling moment at one heeled position from projected area. The
 * integrator's projected area times WindPressure gives the force. The area times the negated
 * VerticalDistanceFromCOG from Param, times WindPressure, gives the moment. Each coordinate of the
 * centre of lateral resistance is the matching moment of area divided by the projected area.
 */
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public class ProjectedAreaWindHeelingMomentSampler : WindHeelingForceSamplerBase<ProjectedAreaWindHeelingMomentResult>
    {
        /// <summary>
        /// Gets or sets the wind pressure.
        /// </summary>
        /// <value>
        /// The wind pressure.
        /// </value>
        public double WindPressure { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ProjectedAreaWindHeelingMomentResult Sample(double rotationAxisAzimuthAngle, double rotationAngle, Matrix3D inputToGlobalTransform, double displacementWeight)
        {
            // The displaced transform serves as the projection, so the area is taken in the heeled
            // position being sampled.
            var integrationResults=Integrator.Integrate(inputToGlobalTransform);


            // Here AngleOfAttack holds the axis azimuth. A zero projected area makes every centre
            // coordinate a division by zero, which gives an infinite or NaN value.
            return new ProjectedAreaWindHeelingMomentResult
            {
                Angle = rotationAngle,
                AngleOfAttack = rotationAxisAzimuthAngle,
                RotationAngle = rotationAngle,
                LoadCase = null,
                WindForce=integrationResults.ProjectedArea*WindPressure ,
                WindHeelingMoment=ComputeHeelingMoment(integrationResults,inputToGlobalTransform,out double z)*WindPressure ,
                Weight=displacementWeight,
                CenterOfLateralResistance=new Point3D( integrationResults.CoLR_XMomentOfArea / integrationResults.ProjectedArea, integrationResults.CoLR_YMomentOfArea / integrationResults.ProjectedArea, z / integrationResults.ProjectedArea),
                };
        }

        /// <summary>
        /// The moment arm comes only from Param and the transform is not read. z receives the raw Z
        /// moment of area so that the caller can divide it by the area, as it does for X and Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ComputeHeelingMoment(ProjectedAreaIntegratorResults integrationResult, Matrix3D inputToGlobalTransform, out double z)
        {
            z = integrationResult.CoLR_ZMomentOfArea;

            return integrationResult.ProjectedArea * -Param.VerticalDistanceFromCOG;
        }
    }
}
