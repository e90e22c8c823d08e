/*
 * Sums wind force and heeling moment over the wind-exposed triangles on both sides of a body.
 * Integrate first moves the triangle sets into the global frame, then takes each side's results
 * from CalculateResults and adds them. CalculateWindForceAndMoment walks both triangle sets and
 * keeps only triangles whose cell classifies as Wind, weighed against the water, mass and
 * mass-shadow cells. For each kept triangle it accumulates a force built from WindPressure, the
 * shape and height coefficients and the triangle's area. Triangles are transformed in place, so
 * their positions carry over from one call to the next.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public class ShapeCoefficientWindHeelingMomentIntegrator : ShapeCoefficientWindHeelingMomentIntegratorBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ShapeCoefficientWindHeelingMomentResult Integrate(Matrix3D inputToGlobalTransformation, double projectionAzimuth, double rotationalAngle)
        {
            // The two calculation spaces are either both set or both null; in debug builds the
            // assert checks this pairing.
            Debug.Assert((positiveSideCalculationSpace == null) == (negativeSideCalculationSpace == null));

            var result = new ShapeCoefficientWindHeelingMomentResult();
            // With no calculation spaces the triangles are left untouched and a freshly
            // constructed result is returned.
            if (positiveSideCalculationSpace == null && negativeSideCalculationSpace == null)
            {
                return result;
            }

            // To align with the way the images are transformed by the integrator, we assume the wind direction is aligned with -input.X
            double windDirection = Math.PI;

            // Only transform each triangle once.
            foreach (var triangle in windZeroPositiveSide.Triangles)
            {
                // Every triangle is moved into the global frame before either side's results are
                // calculated below.
                TransformTriangle(inputToGlobalTransformation, windDirection, triangle);
            }

            // When both sides share one triangle set it has already been transformed above;
            // transforming it again would apply the transform a second time.
            if (!ReferenceEquals(windZeroNegativeSide, windZeroPositiveSide))
            {
                foreach (var triangle in windZeroNegativeSide.Triangles)
                {
                    TransformTriangle(inputToGlobalTransformation, windDirection, triangle);
                }
            }

            var (positiveSideWindForce, positiveSideWindHeelingMoment) = CalculateResults(positiveSideCalculationSpace);
            var (negativeSideWindForce, negativeSideWindHeelingMoment) = CalculateResults(negativeSideCalculationSpace);

            // The total force and moment are the plain sums of the two sides' contributions.
            result.WindForce = positiveSideWindForce + negativeSideWindForce;
            result.WindHeelingMoment = positiveSideWindHeelingMoment + negativeSideWindHeelingMoment;

            return result;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TransformTriangle(Matrix3D inputToGlobal, double windDirection, TriangleShape triangle)
        {
            triangle.Transform(inputToGlobal);
        }


        /// <summary>
        /// Example: pressure 500, shape coefficient 1.0, area 2 and height coefficient 1.1 give
        /// 500·1.0·2·1.1 = 1100. The shape type defaults to LargeFlatSurface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetWindForce(double height, double area, ShapeType shapeType = ShapeType.LargeFlatSurface)
        {
            // Force is pressure times shape coefficient times area times the height coefficient.
            // The height is measured above the waterline.
            return WindPressure * ShapeConstants.GetShapeCoefficient(shapeType) * area * ShapeConstants.GetHeightCoefficient(height);
        }


        /// <summary>
        /// Both outputs start at zero, so a space with no Wind cells yields zero force and zero
        /// moment. Each triangle's cell type is decided by GetCellType from the water, mass and
        /// mass-shadow cells of the same space.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateWindForceAndMoment(CalculationSpace calculationSpace, double underwaterAreaCenterZ, out double windForce, out double windHeelingMoment)
        {
            windForce = 0;
            windHeelingMoment = 0;

            foreach (var triangle in windZeroPositiveSide.Triangles)
            {
                if (calculationSpace[triangle].GetCellType(calculationSpace.Cells[SpaceCellType.Water], calculationSpace.Cells[SpaceCellType.Mass], calculationSpace.Cells[SpaceCellType.MassShadow]) == SpaceCellType.Wind)
                {
                    var area = triangle.Area;
                    // Triangles with an area of 1e-6 or less are skipped, so degenerate slivers
                    // add no force.
                    if (area > 1e-6)
                    {
                        var triangleCenterZ = triangle.Centroid.Z;

                        var force = GetWindForce(triangleCenterZ, triangle.Area);

                        // Force and moment are built up as negatives. The lever is the height
                        // above the underwater area centre.
                        windForce -= force;
                        // Example: a force of 1100 at centroid Z 12, with underwaterAreaCenterZ at
                        // 2, lowers the moment by 1100·10 = 11000.
                        windHeelingMoment -= force * (triangleCenterZ - underwaterAreaCenterZ);
                    }
                }
            }

            // The negative-side triangles are classified and summed in the same way as the
            // positive side.
            foreach (var triangle in windZeroNegativeSide.Triangles)
            {
                if (calculationSpace[triangle].GetCellType(calculationSpace.Cells[SpaceCellType.Water], calculationSpace.Cells[SpaceCellType.Mass], calculationSpace.Cells[SpaceCellType.MassShadow]) == SpaceCellType.Wind)
                {
                    var area = triangle.Area;
                    if (area > 1e-6)
                    {
                        var triangleCenterZ = triangle.Centroid.Z;

                        var force = GetWindForce(triangleCenterZ, triangle.Area);

                        windForce -= force;
                        windHeelingMoment -= force * (triangleCenterZ - underwaterAreaCenterZ);
                    }
                }
            }
        }
    }
}
