/*
 * Helpers for surface concept commands. One call rebuilds a single surface and notifies its part.
 * Another rebuilds many surfaces in parallel: it switches off immediate intersection-reference
 * updates during the build, then updates trim curves one surface at a time and notifies the part
 * once. Others copy a point input into a PointConcept, check that points lie in one plane with a
 * readable error, and format a coordinate as a frame expression or as millimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using Point = System.Windows.Point;
using IPanel = GALDALOR.Commons.Plugin.Interfaces.IPanel;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public static class SurfaceGeometryConceptsCommands
    {
        /// <summary>
        /// Rebuilds when forced or when the surface has no faces yet. Notification depends only on
        /// the faces present afterwards, so with forceRebuild false a surface that already has four
        /// faces is not rebuilt but its part is still notified.
        /// </summary>
        public static void OnSurfaceCreated(this SurfaceConceptBase? surface, bool forceRebuild = true)
        {
            if (forceRebuild || (surface is not null && surface.Surface!.Faces.Count <= 0))
            {
                surface?.BuildGeometry(GeometryAsyncService.Service);
            }
            if (surface is not null && surface.Surface!.Faces.Count > 0)
            {
                surface.ParentPart?.OnGeometryChanged(new List<SurfaceConceptBase> { surface });
            }
        }
        /// <summary>
        /// Unlike the single-surface call, this one notifies the part only when at least one
        /// surface was actually rebuilt here and ended up with faces.
        /// </summary>
        internal static void OnIndependentSurfacesCreated(GeometryPartConceptModel? part, IEnumerable<SurfaceConceptBase>? surfaces, bool forceRebuild = true)
        {
            if (surfaces is null)
            {
                return;
            }
            var surfArray = surfaces.ToArray();
            bool[] results = new bool[surfArray.Length];

            // Builds skip free-edge limit-curve adjustment, defer error logging and do not build
            // girders from wizard properties.
            var buildOptions = new BuildGeometryOptions(adjustFreeEdgeLimitCurves: false, logErrorsImmediately: false, buildGirdersFromWizardProperties: false, null);
            // This static flag is global while the parallel loop runs; the finally block turns it
            // back on even if a build throws.
            SurfaceObject.UpdateIntersectionReferencesOnOtherSurfacesImmediately = false;
            try
            {
                Parallel.For(0, surfArray.Length, new SurfaceGeometryParallelOptions(), (iSurf) =>
                {
                    var surf = surfArray[iSurf];
                    if (forceRebuild || (surf is not null && surf.Surface!.Faces.Count <= 0))
                    {
                        surf?.BuildGeometry(GeometryAsyncService.Service, buildOptions);
                        // Each iteration writes only its own slot. Skipped surfaces record false,
                        // so a batch in which nothing was rebuilt leaves the part unnotified.
                        results[iSurf] = surf is not null && surf.Surface!.Faces.Count > 0;
                    }
                    else
                    {
                        results[iSurf] = false;
                    }
                });
            }
            finally
            {
                SurfaceObject.UpdateIntersectionReferencesOnOtherSurfacesImmediately = true;
            }

            // Update trim curves
            foreach (var surfObject in surfArray.OfType<SurfaceObjectConcept>())
            {
                // Runs sequentially after immediate updates are back on, settling the intersection
                // references that the parallel builds deferred.
                surfObject.SurfaceObject.HandleIntersectionReferencesOnCurvesOnOtherSurfaces();
            }


            //Mark the part as changed
            if (results.Any(r => r))
            {
                part?.OnGeometryChanged();
            }
        }

        /// <summary>
        /// A referencing input makes the concept follow the referenced point; otherwise the three
        /// length parameters are copied onto it.
        /// </summary>
        internal static void DefinePointConceptFromPointInput(PointConcept concept, PointInput input)
        {
            if (input.PointConcept != null)
            {
                concept.Definition = new PointReferencePointDefinition()
                {
                    Point = input.PointConcept
                };
            }
            else
            {
                concept.X = input.X;
                concept.Y = input.Y;
                concept.Z = input.Z;
            }
        }
        internal static bool ArePointsOnPlanarSurfaceValid(this IList<PointInput> pointsOnFacet, out string? error)
        {
            // Points are compared in meters through the explicit Point3D conversion.
            bool isPlanar = Point3DExtensions.ArePointsInPlane(pointsOnFacet.Select(p => (Point3D)p).ToArray(), out var plane, out var indexFaultyPoint);
            if (!isPlanar)
            {
                error = "Surface will not be a plane surface.";
                if (indexFaultyPoint is not null)
                {
                    var point3D = (Point3D)pointsOnFacet[indexFaultyPoint.Value];
                    // The distance is converted from meters to millimetres, e.g. 0.0123 m gives
                    // "12.3 mm". When no faulty index is returned, only the general message is
                    // given.
                    var distanceFromPlane = Math.Abs(plane.GetPlane().DistanceTo(point3D) * 1000.0);
                    error += "\r\nThe first failing point is " +
                        pointsOnFacet[indexFaultyPoint.Value].ToErrorMessageString() +
                        "\r\nThe distance from this point to the plane is " +
                        distanceFromPlane.ToString("0.#") + " mm.";
                }
                return false;
            }
            error = null;
            return true;
        }

        /// <summary>
        /// Creates a string representation of point input. If it is made by frame no expression, format will be Frame#,
        /// else it will be in meters.
        /// Coordinate is used to determine how to handle point position.
        /// </summary>
        /// <param name="valueInMeter">Position of point expecting a length value.</param>
        /// <param name="coordinate">Coordinate expects to be of type enum coordinate.</param>
        /// <returns>String representation of point input.</returns>
        public static string GetStringFromDouble(double valueInMeter, EnumCoordinate coordinate)
        {
            // For X, the position is turned into a frame number and written as a frame expression
            // whenever the workspace has a frame table.
            var valueInMm = valueInMeter * 1000;

            if (coordinate == EnumCoordinate.X && TryGetFrameTable(out var ft))
            {
                return HullExpression.FrameToFrameExpression(ft!.GetFrameNoAtPos(valueInMm));
            }
            // Invariant culture keeps the dot as the decimal separator, e.g. 1.23456 m gives
            // "1234.6mm".
            return valueInMm.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "mm";
        }

        private static bool TryGetFrameTable(out IFrameTable ft)
        {
            // Takes the first IFrameTable among the current workspace's children; ft is null when
            // none exists.
            var ws = PluginWorkspace.CurrentInstance();
            ft = ws.Children.OfType<IFrameTable>().FirstOrDefault(); 
            return ft != null;
        }
    }
}
