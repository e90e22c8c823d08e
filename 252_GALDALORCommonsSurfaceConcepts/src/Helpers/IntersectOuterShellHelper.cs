/*
 * Cuts a set of outer shell surfaces with an axis-aligned plane and turns the result into one
 * cleaned-up curve. CreateIntersectionCurve intersects the surfaces and picks a single curve.
 * Depending on the plane, it first drops short centre-line pieces or starboard-only pieces. It
 * then trims the curve to y ≥ 0. MakeFlatBottomAndFlatSideAccurate snaps the flat bottom and flat
 * side, and after that come point reduction and SimplifyStraightRegions. The flat-bottom search
 * relies on GetLastPointAtContinuousZero and GetLastPointAtZero. Both return a point only when the
 * first curve point lies within 0.01 of z = 0. Null is returned whenever no single curve can be
 * chosen.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public static class IntersectOuterShellHelper
    {
        /// <summary>
        /// The plane is coordinate = valueInMeter. yFlatBottomMax and breadthHalf are passed on
        /// only to MakeFlatBottomAndFlatSideAccurate.
        /// </summary>
        public static Curve CreateIntersectionCurve(
            IEnumerable<SurfaceConceptBase> _existingHull, EnumCoordinate coordinate,
            double valueInMeter, double? yFlatBottomMax = null, double? breadthHalf = null)
        {
            var allSurfaces = _existingHull.Select(s => s.Surface).ToList();

            var plane = new PlaneObject(coordinate, valueInMeter);
            // Gives the intersection routine a points-per-face budget based on how many faces the
            // plane crosses.
            var suggestedNumberPoints = GetSuggestedNumberOfPointsPerFace(allSurfaces, plane);
            // Cuts at constant Z use the keep-ends variant of best-fit sorting, and all other
            // planes use plain best fit.
            var sortCriterion = coordinate == EnumCoordinate.Z
                ? EnumSortCriterion.BestFitKeepEnds
                : EnumSortCriterion.BestFit;
            IntersectHelper.IntersectPlaneSurfaces(
                string.Empty, plane, allSurfaces, sortCriterion, null, null,
                suggestedNumberPoints, out var curves);
            // For the centre plane (y within Snap1D of 0), pieces spanning less than 80% of the
            // hull length are discarded before a curve is picked.
            if (coordinate == EnumCoordinate.Y && Math.Abs(valueInMeter) < Tolerance.Snap1D)
            {
                var outerShellBoundingBox = GetExistingHullBoundingBox(allSurfaces);
                RemoveShortCurves(curves, outerShellBoundingBox);
            }

            Curve intersectCurve = null;
            // If several centre-line curves remain, the lowest one is taken instead of failing.
            if (coordinate == EnumCoordinate.Y && Math.Abs(valueInMeter) < Tolerance.Snap1D &&
                curves?.Count > 1)
            {
                LogService.Warning(
                    Constants.LogServiceModellingCategory,
                    "Outer shell wizard: More than one centre line intersection found. The one with the lowest z value was picked.");

                // gets the centre line with lowest z value
                intersectCurve = curves.GetObjectWithMinValue(c => c.Curve.BoundingBox.MinPoint.Z)
                    .Curve;
            }
            else if (curves?.Count == 1)
            {
                // Any other plane that produces exactly one curve uses it directly.
                intersectCurve = curves.FirstOrDefault()?.Curve;
            }
            // If multiple curves are present at Z = 0.0, the curves at stbd should always
            // be removed.
            else if (coordinate == EnumCoordinate.Z && curves?.Count > 1)
            {
                // A curve is used only if exactly one remains after the starboard-only curves are
                // removed; otherwise the method returns null.
                RemoveCurvesCompletelyOnStarboard(curves);
                if (curves.Count == 1)
                    intersectCurve = curves[0].Curve;
            }

            if (intersectCurve == null)
                return null;

            // Segments are built here if the intersection did not provide them, before any
            // trimming or point edits.
            if (!intersectCurve.Segments.Any())
                intersectCurve.CreateCurveSegments();

            // Any point below -Snap1D in y means the curve crosses to starboard. It is trimmed to
            // the y > 0 part and then reversed, if needed, so that it runs from low z to high z.
            if (intersectCurve.CurvePoints.Any(
                    cp => cp.Y < -Tolerance.Snap1D))
            {
                intersectCurve.Trim(
                    EnumIntersectPlane.Y, 0,
                    GeometryRestrictions.GreaterThan);
                if (intersectCurve.CurvePoints.Last().Z <
                    intersectCurve.CurvePoints.First().Z)
                    intersectCurve.Reverse();
            }

            // Snapping runs before point reduction and straight-region simplification, so those
            // two steps work on the snapped points.
            MakeFlatBottomAndFlatSideAccurate(intersectCurve, yFlatBottomMax, breadthHalf);

            intersectCurve.ReduceCurvePoints(Tolerance.CurvePointReductionTolerance);

            SimplifyStraightRegions(intersectCurve, null);

            return intersectCurve;
        }

        /// <summary>
        /// Compares each curve's x span between its end points with the hull length. For example,
        /// on a 100 m hull a curve spanning 70 m gives 0.7 &lt; 0.8 and is removed. The loop runs
        /// backwards so RemoveAt does not shift indices that are still to be visited.
        /// </summary>
        private static void RemoveShortCurves(ListListFaceIntersectEntry curves,
            BoundingBox outerShellBoundingBox)
        {
            if (outerShellBoundingBox == null)
                return;

            var hullLength = outerShellBoundingBox.MaxPoint.X -
                             outerShellBoundingBox.MinPoint.X;

            for (var i = curves.Count - 1; i >= 0; i--)
            {
                if (Math.Abs(curves[i].Curve.CurvePoints.Last().X -
                             curves[i].Curve.CurvePoints.First().X) / hullLength < 0.8)
                    curves.RemoveAt(i);
            }
        }

        /// <summary>
        /// Reset prepares the box for accumulation. Updating with each surface's min and max
        /// corners then grows it into the union of all surface boxes.
        /// </summary>
        private static BoundingBox GetExistingHullBoundingBox(List<Surface> outerShell)
        {
            if (outerShell == null || !outerShell.Any())
                return null;

            var outerShellBoundingBox = new BoundingBox();
            outerShellBoundingBox.Reset();

            foreach (var surface in outerShell)
            {
                var boundingBox = surface.BoundingBox;
                outerShellBoundingBox.Update(boundingBox.MinPoint);
                outerShellBoundingBox.Update(boundingBox.MaxPoint);
            }

            return outerShellBoundingBox;
        }

        /// <summary>
        /// Removal runs backwards for the same index-shift reason as in RemoveShortCurves.
        /// </summary>
        private static void RemoveCurvesCompletelyOnStarboard(ListListFaceIntersectEntry curves)
        {
            if (curves == null)
                return;

            for (int i = curves.Count - 1; i >= 0; i--)
            {
                if (curves[i].Curve.IsOnStarBoardSide())
                    curves.RemoveAt(i);
            }
        }

        /// <summary>
        /// Works in place on the curve's points. Curves with fewer than two points are left
        /// unchanged.
        /// </summary>
        private static void MakeFlatBottomAndFlatSideAccurate(
            Curve curve, double? yFlatBottomMax,
            double? _breadthHalf)
        {
            if (curve == null || curve.CurvePoints.Count < 2)
                return;

            // Records whether any point changed, so that segments are rebuilt only once, at the
            // end.
            bool segementsCreated = false;

            // Set negative z values to exactly 0.0.
            foreach (var curvePoint in curve.CurvePoints)
            {
                if (curvePoint.Z < 0)
                {
                    curvePoint.Z = 0;
                    segementsCreated = true;
                }
            }

            // Find the position where the intersection may go from the flat bottom to the
            // hull's rounded side, and set the angleInCode to 2 (segments don't have a
            // circular transition).
            CurvePoint cpLastOnBottom;
            if (yFlatBottomMax.HasValue) // Useful on the bow and stern of the hull
            {
                // Takes the first point whose y is within Tolerance.Snap of yFlatBottomMax. If
                // there is no such point, nothing is snapped at the bottom.
                cpLastOnBottom = curve.CurvePoints.FirstOrDefault(
                    cp => Math.Abs(cp.Y - yFlatBottomMax.Value) < Tolerance.Snap);
                if (cpLastOnBottom != null)
                {
                    cpLastOnBottom.AngleInCode = EnumAngleCode.Free;
                    segementsCreated = true;
                }
            }
            else
            {
                // Without a given flat-bottom width, the bottom end is found from the z profile.
                cpLastOnBottom = FindLastPointAtFlatBottom(curve);
            }

            if (cpLastOnBottom != null)
            {
                // Points from index idxLastOnBottom down to 1 are removed, so the first point and
                // cpLastOnBottom end up adjacent. For example, with cpLastOnBottom at index 4,
                // indices 3, 2 and 1 are removed. At index 0 or 1, nothing is removed.
                var idxLastOnBottom = curve.CurvePoints.IndexOf(cpLastOnBottom) - 1;

                cpLastOnBottom.AngleInCode = EnumAngleCode.Free;

                // Remove all points before cpLastOnBottom, and set the first point to
                // z = 0, and the angleOutCode to 2 (segment doesn't have a circular
                // transition).
                for (var i = idxLastOnBottom; i > 0; i--)
                    curve.CurvePoints.RemoveAt(i);
                curve.CurvePoints.First().Z = 0;
                curve.CurvePoints.First().AngleOutCode = EnumAngleCode.Free;

                cpLastOnBottom.Z = 0;
                segementsCreated = true;
            }
            else
            {
                // When no bottom point was found, only small positive z values under 0.001 are
                // snapped to zero; negative values were already cleared above.
                foreach (var cp in curve.CurvePoints)
                {
                    if (cp.Z < 0.001 && cp.Z > 0)
                    {
                        cp.Z = 0;
                        segementsCreated = true;
                    }
                }
            }

            // Find the position where the intersection may go from the flat side into
            // crossing side and set the angleOutCode to 2 (segments doesn't have circular
            // transition)
            var cpFirstOnFlat = CreateOuterShellHelper.FindFirstPointAtFlatSide(curve);
            if (cpFirstOnFlat != null)
            {
                var orgY = cpFirstOnFlat.Y;
                // Example: a y of 7.4996 rounds to 7.5.
                var newY = Math.Round(cpFirstOnFlat.Y, 3);

                // If the calculated y is close to the provided semi breadth we
                // use the provided semi breadth.
                if (_breadthHalf > 0 && Math.Abs(orgY - (double)_breadthHalf) < 0.0015)
                {
                    newY = (double)_breadthHalf;
                }

                // Remove all points after cpFirst on flat ( except the very last point )
                var idxFirstOnFlat = curve.CurvePoints.IndexOf(cpFirstOnFlat);
                // Removes indices from Count - 2 down to idxFirstOnFlat + 1. For example, with 10
                // points and the flat-side point at index 5, indices 8, 7 and 6 go, leaving the
                // flat-side point next to the last point.
                for (var i = curve.CurvePoints.Count - 2; i > idxFirstOnFlat; i--)
                    curve.CurvePoints.RemoveAt(i);

                // Set Y for the very last point based on rounding onto 3 decimals
                // and set the angleInCode to 2 (segments doesn't have circular transition)
                curve.CurvePoints.Last().Y = newY;
                curve.CurvePoints.Last().AngleInCode = EnumAngleCode.Free;

                // Set Y for the point at flat side based on rounding onto 3 decimals
                // and set the angleOutCode to 2 (segments doesn't have circular transition)
                cpFirstOnFlat.AngleOutCode = EnumAngleCode.Free;
                cpFirstOnFlat.Y = newY;
                segementsCreated = true;
            }

            // A single rebuild makes the segments match all of the point edits above.
            if (segementsCreated)
                curve.CreateCurveSegments();
        }

        /// <summary>
        /// Compares two candidates: the end of the unbroken near-zero run at the start, and the
        /// last point with |z| &lt; 0.001. If any point between them rises above 0.015 in |z|, the
        /// hull leaves the bottom in between, so the run's end is returned. Otherwise the later
        /// point is returned.
        /// </summary>
        private static CurvePoint FindLastPointAtFlatBottom(Curve curve)
        {
            if (curve == null || curve.CurvePoints.Count <= 0)
                return null;

            var cpContinuousOnBottom = GetLastPointAtContinuousZero(curve, out var idxContinuous);
            if (cpContinuousOnBottom == null)
                return null;
            // This cannot be null here, because it uses the same first-point test that just
            // succeeded.
            var cpOnBottom = GetLastPointAtZero(curve, out var iAtPoint);

            var curvePoints = curve.CurvePoints;
            for (var i = idxContinuous + 1; i < iAtPoint; i++)
            {
                if (Math.Abs(curvePoints[i].Z) > 0.015)
                    return cpContinuousOnBottom;
            }

            return cpOnBottom;
        }

        /// <summary>
        /// Returns the point just before the first one with |z| &gt; 0.01, together with its index.
        /// If every point stays within 0.01, it returns the first point with index 0. If the first
        /// point is not near zero, it returns null with index -1.
        /// </summary>
        private static CurvePoint GetLastPointAtContinuousZero(Curve curve, out int iAtPoint)
        {
            var curvePoints = curve.CurvePoints;
            if (Math.Abs(curvePoints[0].Z) < 0.01)
            {
                for (var i = 1; i < curvePoints.Count; i++)
                {
                    if (Math.Abs(curvePoints[i].Z) > 0.01)
                    {
                        iAtPoint = i - 1;
                        return curvePoints[i - 1];
                    }
                }

                iAtPoint = 0;
                return curvePoints[0];
            }

            iAtPoint = -1;
            return null;
        }

        /// <summary>
        /// Scans all points after the first and keeps the index of the last one with |z| &lt;
        /// 0.001. If there is none, it falls back to index 0. A first point that is not within 0.01
        /// of zero gives null.
        /// </summary>
        private static CurvePoint GetLastPointAtZero(Curve curve, out int iAtPoint)
        {
            var curvePoints = curve.CurvePoints;
            iAtPoint = 0;
            if (Math.Abs(curvePoints[0].Z) < 0.01)
            {
                for (var i = 1; i < curvePoints.Count; i++)
                {
                    if (Math.Abs(curvePoints[i].Z) < 0.001)
                        iAtPoint = i;
                }

                return curvePoints[iAtPoint];
            }

            return null;
        }

        /// <summary>
        /// Counts faces crossing the plane within 0.1 and divides 100 by that count using integer
        /// division. For example, 30 crossing faces give 3, and more than 100 give 0. Empty inputs
        /// or no crossing faces also give 0.
        /// </summary>
        public static int GetSuggestedNumberOfPointsPerFace(
            List<Surface> surfaces, PlaneObject intersectionPlane)
        {
            if (intersectionPlane == null || surfaces == null || surfaces.Count <= 0)
                return 0;

            var allFaces = surfaces.SelectMany(s => s.Faces).ToList();
            if (allFaces.Count <= 0)
                return 0;

            var faceCount = allFaces.Count(f => f.IsCrossingPlane(intersectionPlane, 0.1));
            if (faceCount <= 0)
                return 0;

            return 100 / faceCount; // 100/22 = 4.5454 <=> 100 points on surface
        }

        /// <summary>
        /// Deletes the redundant points that DetectStraightRegions reports. A point joining exactly
        /// two segments is kept only when the map has an entry for it whose in and out properties
        /// differ. With a null map, every reported point is deleted, and segments are rebuilt
        /// afterwards.
        /// </summary>
        public static void SimplifyStraightRegions(
            Curve curve,
            Dictionary<CurvePoint, CurvePointSurfaceInfo> curvePointProperties)
        {
            // Returns early, without rebuilding segments, when no straight region or no redundant
            // point is found.
            if (!curve.DetectStraightRegions(out var redundantCurvePoints))
                return;

            if (!redundantCurvePoints.Any())
                return;

            List<double> segmentParameters = null;
            foreach (var cp in redundantCurvePoints)
            {
                if (curve.GetSegmentsAtPoint(cp, out segmentParameters)?.Count == 2)
                {
                    if (curvePointProperties == null ||
                        !curvePointProperties.TryGetValue(
                            cp, out var info) ||
                        info.InfoIn.PropertiesEqual(info.InfoOut))
                        curve.DeleteCurvePoint(cp);
                }
                else
                {
                    curve.DeleteCurvePoint(cp);
                }
            }

            curve.CreateCurveSegments();
        }
    }
}
