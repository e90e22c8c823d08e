/*
 * Derives a maximum triangle area for a patch from its 3D area, its curvature and the global
 * accuracy settings, with higher accuracy and higher curvature giving smaller triangles.
 */
using GALDALOR.Commons.Plugin.Model;
using System;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    public class TessellationParameterProvider
    {
        private const double MinNumberOfTriangles = 15;
        private const double MinTriangleAreaInM = 0.0005;
        private const double BaseTriangleAreaInM = 0.5;
        private const double OverallAccuracyExponent = 10;
        private const double OverallAccuracyScaling = 1.35;
        private const double FinalAccuracyExponent = 2;
        private const double FinalAccuracyScaling = 2.5;

        /// <summary>
        /// For Area3d 1 and overall accuracy 0: minArea = min(1/15, 0.0005) = 0.0005 and
        /// areaLowerBound = min(1, 0.5) / 10^0 = 0.5. With a zero curvature term the divisor is
        /// 2^0, giving 0.5. When curvature times curvature accuracy equals 0.4, the exponent is 1
        /// and the result is 0.0005 + 0.4995/2 = 0.25025.
        /// </summary>
        public static double GetMaximumTriangleArea(PatchProperties patchProperties)
        {
            double minArea = Math.Min(patchProperties.Area3d / MinNumberOfTriangles, MinTriangleAreaInM);
            double areaLowerBound = Math.Min(patchProperties.Area3d, BaseTriangleAreaInM) / Math.Pow(OverallAccuracyExponent, DisplayOptions.TessellationOverallAccuracy * OverallAccuracyScaling);
            double minAreaLimitedToPatchArea = minArea + (areaLowerBound - minArea) / Math.Pow(FinalAccuracyExponent, patchProperties.Curvature * DisplayOptions.TessellationCurvatureAccuracy * FinalAccuracyScaling);
            return minAreaLimitedToPatchArea;
        }
    }
}
