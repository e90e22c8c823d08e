/*
 * Chooses, from a set of geometry parts, the one to use as the global hull geometry, optionally at
 * a given longitudinal x position. Both public methods run one private search. It first tries the
 * workspace's current 3D model, if that model is among the candidates and passes the checks.
 * Otherwise it returns the first candidate that passes. IsGeometryPartOk rejects parts that have
 * no surfaces or whose bounding box misses the x position. When an outer shell is required, it
 * also collects the matching surfaces defined at that x. Any exception during a check is logged,
 * and that part is treated as unusable.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public static class GlobalGeometryHelper
    {
        /// <summary>
        /// Returns the chosen part and, through outerShellSurfaces, its outer shell surfaces at
        /// xPosInMeter. When no criterion is given, surfaces are selected by their OuterShell flag.
        /// </summary>
        public static GeometryPartConceptModel GetGlobalGeometryPartWithOuterShell(
            IEnumerable<GeometryPartConceptModel> availableParts, double? xPosInMeter,
            out List<SurfaceConceptBase> outerShellSurfaces,
            Func<SurfaceConceptBase, bool> customOuterShellCriterion = null)
        {
            return GetGlobalGeometryPart(
                availableParts, xPosInMeter, requireOuterShell: true, out outerShellSurfaces,
                customOuterShellCriterion);
        }

        /// <summary>
        /// Runs the same search without requiring an outer shell and discards the surface list.
        /// </summary>
        public static GeometryPartConceptModel GetGlobalGeometryPart(
            IEnumerable<GeometryPartConceptModel> availableParts, double? xPosInMeter)
        {
            return GetGlobalGeometryPart(
                availableParts, xPosInMeter, requireOuterShell: false, out _);
        }


        private static GeometryPartConceptModel GetGlobalGeometryPart(
            IEnumerable<GeometryPartConceptModel> availableParts, double? xPosInMeter,
            bool requireOuterShell,
            out List<SurfaceConceptBase> outerShellSurfaces,
            Func<SurfaceConceptBase, bool> customOuterShellCriterion = null)
        {
            // Null input gives a null surface list, while a search that finds no part gives an
            // empty list.
            if (availableParts == null)
            {
                outerShellSurfaces = null;
                return null;
            }

            // Materialised once because the candidates are enumerated twice, by Contains and by
            // the loop.
            var partArray = availableParts.ToArray();

            // The current model is preferred only when it is one of the candidates. If it fails
            // the checks, the loop below tests it again along with the rest.
            if (PluginWorkspace.CurrentInstance()?.Current3DModel is GeometryPartConceptModel currentPart &&
                partArray.Contains(currentPart) &&
                IsGeometryPartOk(
                    currentPart, xPosInMeter, requireOuterShell, out outerShellSurfaces,
                    customOuterShellCriterion))
            {
                return currentPart;
            }

            foreach (var geometryPart in partArray)
            {
                if (IsGeometryPartOk(
                    geometryPart, xPosInMeter, requireOuterShell, out outerShellSurfaces,
                    customOuterShellCriterion))
                {
                    return geometryPart;
                }
            }

            outerShellSurfaces = new();
            return null;
        }


        private static bool IsGeometryPartOk(
            GeometryPartConceptModel part, double? xPosInMeter, bool requireOuterShell,
            out List<SurfaceConceptBase> outerShellSurfaces,
            Func<SurfaceConceptBase, bool> customOuterShellCriterion = null)
        {
            outerShellSurfaces = null;
            try
            {
                if (part == null || part.Surfaces.Count <= 0)
                    return false;

                if (xPosInMeter.HasValue)
                {
                    var boundingBox = part.BoundingBox;
                    var xMaxSurfacePos = boundingBox.MaxPoint.X;
                    var xMinSurfacePos = boundingBox.MinPoint.X;
                    // Tolerance.Snap1D widens the box on both sides. For example, a box spanning x
                    // 10 to 50 rejects x = 55 because 50 < 55 - Snap1D.
                    if (xMinSurfacePos > xPosInMeter + Tolerance.Snap1D ||
                        xMaxSurfacePos < xPosInMeter - Tolerance.Snap1D)
                    {
                        return false;
                    }
                }

                // Applied after the x test, so the default criterion is used both here and in the
                // filter below.
                customOuterShellCriterion ??= s => s.OuterShell;
                if (requireOuterShell)
                {
                    // Null surfaces are skipped. A part qualifies only if at least one surface
                    // meets the criterion and is defined at the x position.
                    outerShellSurfaces = part.Surfaces.Where(
                            s => s != null && customOuterShellCriterion(s) &&
                                 IsSurfaceDefinedAtXPos(s, xPosInMeter))
                        .ToList();
                    if (outerShellSurfaces.Count <= 0)
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the part's surfaces or bounding boxes is reported as a
                // warning plus the logged exception, and the part is rejected instead of the error
                // being rethrown.
                LogService.WarningMessage(Constants.LogServiceCalculateCategory, "Unexpected crash when intersecting 3D hull form. Hull form is possibly corrupted. Calculations will be carried out without using the hull form.", true, false);
                LogService.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null x accepts every surface. Otherwise the tested point sits at the centre of the
        /// surface box in Y and Z, so in practice only the box's x extent, within Tolerance.Snap,
        /// decides the result.
        /// </summary>
        private static bool IsSurfaceDefinedAtXPos(SurfaceConceptBase surface, double? xPos)
        {
            if (xPos == null)
                return true;

            var bbox = surface.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
            return bbox.Includes(new Point3D(xPos.Value, (bbox.MinPoint.Y + bbox.MaxPoint.Y) / 2,
                (bbox.MinPoint.Z + bbox.MaxPoint.Z) / 2), Tolerance.Snap);
        }
    }
}
