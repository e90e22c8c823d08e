/*
 * Prepares boundary points and patch properties for a patch and hands them to a tessellator. For
 * trimmed patches, trim points are sampled coarsely first, with finer sampling as a fallback when
 * too few points result or the properties look degenerate. Degenerate or collapsed patches get an
 * empty mesh. Absolute curvature then picks the curved or planar tessellator. Plane patches pass
 * their stored 3D point list straight to the planar tessellator.
 */
using System;
using GALDALOR.Commons.Plugin;
using Service = GALDALOR.Commons.Plugin.Service;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Services.Helpers;
using TriangleTessellator.Meshing;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle
{
    public class Triangle
    {
        /// <summary>
        /// The coarse edge length for the first ordered sampling; MaxLengthOfTrimEdge is the ten
        /// times finer length used by the fallbacks.
        /// </summary>
        private const double InitialMaxLengthOfTrimEdge = 0.3;
        private const double MaxLengthOfTrimEdge = 0.03;
        private const double MinUvRange = 0.0001;
        private const int MinNumberOfPatchProbingSamples = 15;
        private const int NumberOfCurvePoints = 30;
        private const double MinCurvatureForCurvedTessellation = 0.001;

        public static void Tessellate(SurfaceTrimmedPatch patch)
        {
            PatchProperties patchProperties;
            List<Point3DS> curvePts = null;

            // Both accuracy settings raise the probe count. For example, 0.5 and 0.5 give 15 + 1.0
            // × 25 = 40, and the cast truncates any fraction.
            int minNumberOfSamples = (int)(MinNumberOfPatchProbingSamples + (DisplayOptions.TessellationOverallAccuracy + DisplayOptions.TessellationCurvatureAccuracy) * 25);

            if (patch.TrimCurves?.Count > 0)
            {
                Tuple<double, double> tuple;
                // An exception here is swallowed, leaving curvePts at whatever was last assigned,
                // null if the first call threw. The next block then falls back.
                try
                {
                    curvePts = TriangleMeshHelper.OrderTrimCurvesPoints(patch, InitialMaxLengthOfTrimEdge, out tuple);
                    curvePts = RemoveEqualPoints(curvePts, 0.00001);
                }
                catch (Exception)
                { }

                try
                {
                    // Fewer than three points, including null, switches to the finer sampling
                    // before the properties are computed.
                    if (!(curvePts?.Count > 2))
                    {
                        curvePts = TriangleMeshHelper.GetTrimCurvesPoints(patch, MaxLengthOfTrimEdge, out tuple);
                        curvePts = RemoveEqualPoints(curvePts, 0.00001);
                    }

                    patchProperties = PatchPropertiesProvider.GetProperties(patch, curvePts, minNumberOfSamples, minNumberOfSamples);
                    // Degenerate properties after the first attempt trigger one more fine sampling
                    // and property computation, applying the same test used later.
                    if (!(curvePts?.Count > 1) || patchProperties == null || (patchProperties.URange < MinUvRange && patchProperties.VRange < MinUvRange))
                    {
                        curvePts = TriangleMeshHelper.GetTrimCurvesPoints(patch, MaxLengthOfTrimEdge, out tuple);
                        curvePts = RemoveEqualPoints(curvePts, 0.00001);
                        patchProperties = PatchPropertiesProvider.GetProperties(patch, curvePts, minNumberOfSamples, minNumberOfSamples);
                    }
                }
                catch (Exception)
                {
                    Service.LogService.WarningMessage("Meshing", $"Error when getting curve points and patch properties for patch {patch.Face?.Name}");
                    patch.Mesh = new MeshTriangles(patch);
                    return;
                }

                // If the retry still fails the test, the patch gets an empty mesh rather than
                // being tessellated.
                if (!(curvePts?.Count > 1) || patchProperties == null || (patchProperties.URange < MinUvRange && patchProperties.VRange < MinUvRange))
                {
                    Service.LogService.WarningMessage("Meshing", $"Invalid curve points or patch properties for patch {patch.Face?.Name}. Graphics may be incomplete.");
                    patch.Mesh = new MeshTriangles(patch);
                    return;
                }
            }
            else
            {
                // An untrimmed patch uses 30 sampled points along the surface's own boundary,
                // deduplicated with a tighter tolerance than trim points.
                curvePts = PatchHelper.GetBoundaryPoints(patch.NurbsSurface, NumberOfCurvePoints);
                curvePts = RemoveEqualPoints(curvePts, 0.000001);
                patchProperties = PatchPropertiesProvider.GetProperties(patch, curvePts, minNumberOfSamples, minNumberOfSamples);
            }

            // A zero-area surface gets an empty mesh with a warning, whichever branch produced the
            // properties.
            if (patchProperties.IsCollapsedToCurve)
            {
                Service.LogService.WarningMessage("Meshing", $"Surface collapses to a curve (zero area) for patch {patch.Face?.Name}");
                patch.Mesh = new MeshTriangles(patch);
                return;
            }

            // Create tessellator
            QualityOptions options = new QualityOptions();
            ITessellator tessellator;
            // The sign of the curvature is ignored; only a magnitude above 0.001 selects the
            // curved tessellator.
            if (Math.Abs(patchProperties.Curvature) > MinCurvatureForCurvedTessellation)
            {
                tessellator = new CurvedSurfacesTessellator(patch, patchProperties, curvePts, options);
            }
            else
            {
                tessellator = new PlanarSurfacesTessellator(patch, null, patchProperties, curvePts, options);
            }
            tessellator.Tessellate();
        }

        /// <summary>
        /// Each point is compared with the last kept point, not its original neighbour, so a run of
        /// close points collapses to its first. With tolerance 1e-5 and x = 0, 4e-6, 8e-6, 1.2e-5,
        /// only 0 and 1.2e-5 survive. A closing point equal to the first one is kept. Null or empty
        /// input returns a new empty list.
        /// </summary>
        private static List<Point3DS> RemoveEqualPoints(List<Point3DS> points, double tolerance)
        {
            var result = new List<Point3DS>();
            if (!(points?.Count > 0))
            {
                return result;
            }

            var tolSq = tolerance * tolerance;
            result.Add(points[0]);
            for (int i = 1; i < points.Count; i++)
            {
                if (result.Last().DistanceToSquared(points[i]) >= tolSq)
                {
                    result.Add(points[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the trimmed overload, fewer than three points only logs a warning and returns
        /// without assigning any mesh.
        /// </summary>
        public static void Tessellate(SurfacePlanePatch patch)
        {
            List<Point3DS> curvePts;
            if (patch.PointList3D.Count > 2)
            {
                curvePts = patch.PointList3D;
            }
            else
            {
                Service.LogService.WarningMessage("Meshing", $"Missing trim curves for patch {patch.Face?.Name}");
                return;
            }

            // Create tessellator
            QualityOptions options = new QualityOptions();
            ITessellator tessellator = new PlanarSurfacesTessellator(null, patch, null, curvePts, options);
            tessellator.Tessellate();
        }
    }
}
