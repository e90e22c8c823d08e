/*
 * Samples wind force and heeling moment at one heeled position. It calls the shape-coefficient
 * integrator and scales both of its outputs by the LargeFlatSurface shape coefficient.
 */
using System;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public class ShapeCoefficientWindHeelingMomentSampler : WindHeelingForceSamplerBase<ShapeCoefficientWindHeelingMomentResult>
    {
        public double WindPressure
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get;
            [MethodImpl(MethodImplOptions.NoInlining)] set;
        }


        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ShapeCoefficientWindHeelingMomentResult Sample(double rotationAxisAzimuthAngle, double rotationAngle, Matrix3D inputToGlobalTransform, double displacementWeight)
        {
            // Math.Sign gives −1, 0 or +1. This sign multiplies the rotation angle passed to the
            // integrator, so a zero Row3.Z passes an angle of zero.
            var sign = Math.Sign(inputToGlobalTransform.Row3.Z);

            // The azimuth is negated before it reaches the integrator.
            var integrationResults = Integrator.Integrate(inputToGlobalTransform, -rotationAxisAzimuthAngle, sign * rotationAngle);

            // AngleOfAttack repeats the rotation angle here, and no centre of lateral resistance
            // is set.
            return new ShapeCoefficientWindHeelingMomentResult
            {
                Angle = rotationAngle,
                AngleOfAttack = rotationAngle,
                RotationAngle = rotationAngle,
                LoadCase = null,
                WindForce = integrationResults.WindForce * ShapeConstants.GetShapeCoefficient(ShapeType.LargeFlatSurface),
                WindHeelingMoment = integrationResults.WindHeelingMoment * ShapeConstants.GetShapeCoefficient(ShapeType.LargeFlatSurface),
                Weight = displacementWeight,
            };
        }
    }
}
