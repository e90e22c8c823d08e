/*
 * Splits, trims and reconnects curves of a Surface when a new curve is added or when curves
 * overlap existing ones. AddCurveAndPrepare is the entry point shown here. It asks
 * GetIntersectionsWithExistingCurves for the crossing points and stores them as intersection
 * references on both curves. It can trim the new curve to the part inside the surface's
 * BoundingBox, then registers the result with AddCurve and rebuilds the mesh. The static helpers
 * split an existing curve between two points, pick the piece on a given interval, copy
 * intersection references between split pieces and keep a dictionary from each new curve to the
 * older curves it replaced, while AdjustEndToEndConnectionsInOverlappingCurves snaps overlap
 * points so neighbouring overlapping curves share an end; all distance tests compare squared
 * distances with squared tolerances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        /// Works on the overlap records in place. An overlap point is a candidate when it lies
        /// within tolerance of one of its own curve's ends. For each candidate, the curves after it
        /// in the list are searched for a candidate of their own. When the two curve ends are
        /// closer to each other than to their overlap points, both overlap points are set to the
        /// first curve's end. Afterwards, curves whose T parameter length is under twice the
        /// tolerance are moved to the front of the list.
        /// </summary>
        private void AdjustEndToEndConnectionsInOverlappingCurves(List<OverlappingCurve> existingCurves, double tolerance)
        {
            // The loop stops one short of the last curve because that curve has no later curve to
            // be matched with.
            for (int i = 0; i < existingCurves.Count - 1; i++)
            {
                var existingCurveInfo = existingCurves[i];
                foreach (var overlap in existingCurveInfo.Overlaps)
                {
                    if (overlap.OverlapStart != null)
                    {
                        CurvePoint existingCurveEndPoint;
                        CurvePoint existingCurveStartPoint;
                        // The curve end nearer to OverlapStart is treated as its end point and the
                        // other end as its start point; on a tie the last curve point is chosen.
                        if (existingCurveInfo.Curve.CurvePoints[0].DistanceToSquared(overlap.OverlapStart.Value) < existingCurveInfo.Curve.CurvePoints[^1].DistanceToSquared(overlap.OverlapStart.Value))
                        {
                            existingCurveEndPoint = existingCurveInfo.Curve.CurvePoints[0];
                            existingCurveStartPoint = existingCurveInfo.Curve.CurvePoints[^1];
                        }
                        else
                        {
                            existingCurveEndPoint = existingCurveInfo.Curve.CurvePoints[^1];
                            existingCurveStartPoint = existingCurveInfo.Curve.CurvePoints[0];
                        }
                        // Squared distance is compared with tolerance squared, so a tolerance of
                        // 0.01 accepts an end up to 0.0001 away in squared distance. An overlap
                        // that does not begin at a curve end is not matched with other curves.
                        if (existingCurveEndPoint.DistanceToSquared(overlap.OverlapStart.Value) < tolerance * tolerance)
                        {
                            bool isAdjusted = false;
                            // Only curves after index i are searched, so each pair of curves is
                            // examined from the earlier curve's side.
                            for (int j = i + 1; j < existingCurves.Count; j++)
                            {
                                var existingCurve2Info = existingCurves[j];
                                foreach (OverlapInfo existingOverlap2 in existingCurve2Info.Overlaps)
                                {
                                    if (existingOverlap2.OverlapStart != null)
                                    {
                                        CurvePoint existingCurveEndPoint2;
                                        CurvePoint existingCurveStartPoint2;
                                        // The same end choice is made for the later curve,
                                        // measured against its own overlap start.
                                        if (existingCurve2Info.Curve.CurvePoints[0].DistanceToSquared(existingOverlap2.OverlapStart.Value) < existingCurve2Info.Curve.CurvePoints[^1].DistanceToSquared(existingOverlap2.OverlapStart.Value))
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                        }
                                        else
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                        }
                                        if (existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapStart.Value) < tolerance * tolerance)
                                        {
                                            // dist is the squared gap between the end of the
                                            // earlier curve and the end of the later curve.
                                            var dist = existingCurveEndPoint.DistanceToSquared(existingCurveEndPoint2);
                                            // The two ends must be nearer to each other than at
                                            // least one of them is to its own overlap point, so
                                            // the snap brings an overlap point toward a real curve
                                            // end.
                                            if (dist < existingCurveEndPoint.DistanceToSquared(overlap.OverlapStart.Value) || dist < existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapStart.Value))
                                            {
                                                // The end-to-end gap must also be the smallest of
                                                // the four end pairings, or the curves would meet
                                                // start-to-end or start-to-start instead. Example:
                                                // with dist 0.000001 and every pairing that involves
                                                // a start point about 1.0, the test passes.
                                                if (dist < existingCurveEndPoint.DistanceToSquared(existingCurveStartPoint2) && dist < existingCurveEndPoint2.DistanceToSquared(existingCurveStartPoint) && dist < existingCurveStartPoint.DistanceToSquared(existingCurveStartPoint2))
                                                {
                                                    // Both overlap points are set to the earlier curve's
                                                    // end, so the later curve's overlap moves onto a
                                                    // point of the earlier curve.
                                                    overlap.OverlapStart = existingCurveEndPoint.Point3D;
                                                    existingOverlap2.OverlapStart = existingCurveEndPoint.Point3D;
                                                    isAdjusted = true;
                                                    // continue moves on to the next overlap of the later
                                                    // curve and skips the OverlapEnd test for this
                                                    // overlap.
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    // The same matching is applied to an overlap of the later
                                    // curve that ends at one of that curve's ends.
                                    if (existingOverlap2.OverlapEnd != null)
                                    {
                                        CurvePoint existingCurveEndPoint2;
                                        CurvePoint existingCurveStartPoint2;
                                        if (existingCurve2Info.Curve.CurvePoints[0].DistanceToSquared(existingOverlap2.OverlapEnd.Value) < existingCurve2Info.Curve.CurvePoints[^1].DistanceToSquared(existingOverlap2.OverlapEnd.Value))
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                        }
                                        else
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                        }
                                        if (existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapEnd.Value) < tolerance * tolerance)
                                        {
                                            var dist = existingCurveEndPoint.DistanceToSquared(existingCurveEndPoint2);
                                            if (dist < existingCurveEndPoint.DistanceToSquared(overlap.OverlapStart.Value) || dist < existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapEnd.Value))
                                            {
                                                if (dist < existingCurveEndPoint.DistanceToSquared(existingCurveStartPoint2) && dist < existingCurveEndPoint2.DistanceToSquared(existingCurveStartPoint) && dist < existingCurveStartPoint.DistanceToSquared(existingCurveStartPoint2))
                                                {
                                                    overlap.OverlapStart = existingCurveEndPoint.Point3D;
                                                    existingOverlap2.OverlapEnd = existingCurveEndPoint.Point3D;
                                                    isAdjusted = true;
                                                }
                                            }
                                        }
                                    }

                                    // After an adjustment, this check and the one after the
                                    // overlap loop stop the search over the later curves.
                                    if (isAdjusted)
                                    {
                                        break;
                                    }
                                }
                                if (isAdjusted)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // The OverlapEnd of the same overlap goes through the same search, so both
                    // points of one overlap can be snapped.
                    if (overlap.OverlapEnd != null)
                    {
                        CurvePoint existingCurveEndPoint;
                        CurvePoint existingCurveStartPoint;
                        if (existingCurveInfo.Curve.CurvePoints[0].DistanceToSquared(overlap.OverlapEnd.Value) < existingCurveInfo.Curve.CurvePoints[^1].DistanceToSquared(overlap.OverlapEnd.Value))
                        {
                            existingCurveEndPoint = existingCurveInfo.Curve.CurvePoints[0];
                            existingCurveStartPoint = existingCurveInfo.Curve.CurvePoints[^1];
                        }
                        else
                        {
                            existingCurveEndPoint = existingCurveInfo.Curve.CurvePoints[^1];
                            existingCurveStartPoint = existingCurveInfo.Curve.CurvePoints[0];
                        }
                        // This mirrors the OverlapStart branch, with OverlapEnd as the point being
                        // snapped.
                        if (existingCurveEndPoint.DistanceToSquared(overlap.OverlapEnd.Value) < tolerance * tolerance)
                        {
                            bool isAdjusted = false;
                            for (int j = i + 1; j < existingCurves.Count; j++)
                            {
                                var existingCurve2Info = existingCurves[j];
                                foreach (OverlapInfo existingOverlap2 in existingCurve2Info.Overlaps)
                                {
                                    if (existingOverlap2.OverlapStart != null)
                                    {
                                        CurvePoint existingCurveEndPoint2;
                                        CurvePoint existingCurveStartPoint2;
                                        if (existingCurve2Info.Curve.CurvePoints[0].DistanceToSquared(existingOverlap2.OverlapStart.Value) < existingCurve2Info.Curve.CurvePoints[^1].DistanceToSquared(existingOverlap2.OverlapStart.Value))
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                        }
                                        else
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                        }
                                        if (existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapStart.Value) < tolerance * tolerance)
                                        {
                                            var dist = existingCurveEndPoint.DistanceToSquared(existingCurveEndPoint2);
                                            if (dist < existingCurveEndPoint.DistanceToSquared(overlap.OverlapEnd.Value) || dist < existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapStart.Value))
                                            {
                                                if (dist < existingCurveEndPoint.DistanceToSquared(existingCurveStartPoint2) && dist < existingCurveEndPoint2.DistanceToSquared(existingCurveStartPoint) && dist < existingCurveStartPoint.DistanceToSquared(existingCurveStartPoint2))
                                                {
                                                    overlap.OverlapEnd = existingCurveEndPoint.Point3D;
                                                    existingOverlap2.OverlapStart = existingCurveEndPoint.Point3D;
                                                    isAdjusted = true;
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    if (existingOverlap2.OverlapEnd != null)
                                    {
                                        CurvePoint existingCurveEndPoint2;
                                        CurvePoint existingCurveStartPoint2;
                                        if (existingCurve2Info.Curve.CurvePoints[0].DistanceToSquared(existingOverlap2.OverlapEnd.Value) < existingCurve2Info.Curve.CurvePoints[^1].DistanceToSquared(existingOverlap2.OverlapEnd.Value))
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                        }
                                        else
                                        {
                                            existingCurveEndPoint2 = existingCurve2Info.Curve.CurvePoints[^1];
                                            existingCurveStartPoint2 = existingCurve2Info.Curve.CurvePoints[0];
                                        }
                                        if (existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapEnd.Value) < tolerance * tolerance)
                                        {
                                            var dist = existingCurveEndPoint.DistanceToSquared(existingCurveEndPoint2);
                                            if (dist < existingCurveEndPoint.DistanceToSquared(overlap.OverlapEnd.Value) || dist < existingCurveEndPoint2.DistanceToSquared(existingOverlap2.OverlapEnd.Value))
                                            {
                                                if (dist < existingCurveEndPoint.DistanceToSquared(existingCurveStartPoint2) && dist < existingCurveEndPoint2.DistanceToSquared(existingCurveStartPoint) && dist < existingCurveStartPoint.DistanceToSquared(existingCurveStartPoint2))
                                                {
                                                    overlap.OverlapEnd = existingCurveEndPoint.Point3D;
                                                    existingOverlap2.OverlapEnd = existingCurveEndPoint.Point3D;
                                                    isAdjusted = true;
                                                }
                                            }
                                        }
                                    }

                                    if (isAdjusted)
                                    {
                                        break;
                                    }
                                }
                                if (isAdjusted)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Short curves are collected here and then moved to the front of existingCurves.
            var existingNotIntersectedCurvesToAddToTop = new List<OverlappingCurve>();
            // Iterating backwards keeps each removal from shifting indices that are not yet
            // visited.
            for (int i = existingCurves.Count - 1; i >= 0; i--)
            {
                var existingCurve = existingCurves[i];
                if (existingCurve.Curve.GetTParameterLength() < tolerance * 2)
                {
                    existingNotIntersectedCurvesToAddToTop.Add(existingCurve);
                    existingCurves.Remove(existingCurve);
                }
            }
            // Curves were collected in reverse order and each is inserted at index 0, so they keep
            // their original relative order. Example: short curves at indices 1 and 3 are
            // collected as [3, 1], and the list then starts with 1, 3.
            foreach (OverlappingCurve overlappingCurve in existingNotIntersectedCurvesToAddToTop)
            {
                existingCurves.Insert(0, overlappingCurve);
            }
        }

        /// <summary>
        /// Moves startPoint and endPoint onto curveToSplit when they lie off it by more than
        /// Tolerance.Snap but within tolerance, and writes the moved points back through ref. Each
        /// accepted move is also stored as a tolerant point, tied to curveToSplit. It is stored on
        /// the intersection reference of overlappingCurve that lies at the original point.
        /// </summary>
        private static void GetStartAndEndPointOnSplitCurve(Curve overlappingCurve, Curve curveToSplit, double tolerance, ref Point3D startPoint, ref Point3D endPoint)
        {
            // When tolerance is at or below Tolerance.Snap the points are left as given, since the
            // on-curve test below already uses Tolerance.Snap.
            if (tolerance > Tolerance.Snap)
            {
                if (!curveToSplit.IsCurvePointOnCurve(new CurvePoint(startPoint), Tolerance.Snap))
                {
                    var start = startPoint;
                    // NearestPointOnCurve gets tolerance as its limit; the distance check below
                    // still decides whether the move is kept.
                    startPoint = curveToSplit.NearestPointOnCurve(start, tolerance);

                    // A projection further than tolerance from the original point is rejected.
                    if (startPoint.DistanceToSquared(start) > tolerance * tolerance)
                    {
                        startPoint = start; // Use the original start point instead
                    }
                    else
                    {
                        // The intersection reference is looked up at the original, unprojected
                        // point, since that is where it was recorded on overlappingCurve.
                        CurvePoint intersectionPoint = overlappingCurve.IntersectionReferences.FirstOrDefault(c => c.DistanceToSquared(start) < Tolerance.SnapSquared);
                        if (intersectionPoint == null)
                        {
                            // Keep the adjustments if no precise intersection point exists.
                        }
                        else
                        {
                            // The moved point is stored as a tolerant alternative of that
                            // intersection. The copy step in
                            // AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess
                            // can then find it on curveToSplit.
                            intersectionPoint.TolerantPoints.AddIfValueNotExisting(new CurvePoint(startPoint) { Curve = curveToSplit });
                        }
                    }
                }

                // The end point is handled independently of the start point, under the same rules.
                if (!curveToSplit.IsCurvePointOnCurve(new CurvePoint(endPoint), Tolerance.Snap))
                {
                    var end = endPoint;
                    endPoint = curveToSplit.NearestPointOnCurve(end, tolerance);
                    if (endPoint.DistanceToSquared(end) > tolerance * tolerance)
                    {
                        endPoint = end; // Use the original end point instead
                    }
                    else
                    {
                        CurvePoint intersectionPoint = overlappingCurve.IntersectionReferences.FirstOrDefault(c => c.DistanceToSquared(end) < Tolerance.SnapSquared);

                        // Returning here only ends the method early, since the end point is the
                        // last one handled.
                        if (intersectionPoint == null)
                        {
                            // Keep the adjustments if no precise intersection point exists.
                            return;
                        }

                        intersectionPoint.TolerantPoints.AddIfValueNotExisting(new CurvePoint(endPoint) { Curve = curveToSplit });
                    }
                }
            }
        }

        /// <summary>
        /// Snaps start and end onto curveToSplit, splits the curve at them and returns the pieces.
        /// The caller's start and end hold the snapped positions afterwards.
        /// </summary>
        private static List<Curve> SplitCurveAtNearestPoints(Curve curveToSplit, Curve overlappingCurve, ref Point3D start, ref Point3D end, double tolerance)
        {
            GetStartAndEndPointOnSplitCurve(overlappingCurve, curveToSplit, tolerance, ref start, ref end);
            var points = new List<Point3D>() { start, end };

            // For a closed curve, the pieces pass through
            // SurfaceHelper.MergeClosedCurveConnectedEndsAfterSplit before they are returned.
            if (curveToSplit.IsClosedCurve())
            {
                var splitCurvesOnFace = curveToSplit.Split(points, true);
                return SurfaceHelper.MergeClosedCurveConnectedEndsAfterSplit(curveToSplit, splitCurvesOnFace, tolerance);
            }
            return curveToSplit.Split(points, true);
        }

        /// <summary>
        /// For every vertex reference whose point belongs to a different curve, adds that point to
        /// this curve's intersection references through AddIfValueNotExisting. A null reference
        /// does nothing.
        /// </summary>
        private static void MakeImplicitIntersectionReferencesExplicit(CurveReference curveRef)
        {
            if (curveRef == null)
            {
                return;
            }

            foreach (var vr in curveRef.VertexReferences.Where(vr => !ReferenceEquals(vr.Point.Curve, curveRef.Curve)))
            {
                curveRef.Curve.IntersectionReferences.AddIfValueNotExisting(vr.Point);
            }
        }

        /// <summary>
        /// Returns the first curve in curveList whose ends match startPoint and endPoint within
        /// Tolerance.Snap, or null when none does.
        /// </summary>
        protected static Curve FindSplitCurveOnInterval(List<Curve> curveList, Point3D startPoint, Point3D endPoint, Curve overlappingCurve = null)
        {
            CurvePoint previousCurvePoint = null;

            // Some checks for the intervals around the middle of the a curve if it was "split" into two equal lenghts, so it has a previous known intersection point.
            if (overlappingCurve != null && curveList.Count == 2 && (curveList[0].CurvePoints.First().DistanceToSquared(curveList[1].CurvePoints.First()) < Tolerance.SnapSquared && curveList[0].CurvePoints.Last().DistanceToSquared(curveList[1].CurvePoints.Last()) < Tolerance.SnapSquared || curveList[0].CurvePoints.First().DistanceToSquared(curveList[1].CurvePoints.Last()) < Tolerance.SnapSquared && curveList[0].CurvePoints.Last().DistanceToSquared(curveList[1].CurvePoints.First()) < Tolerance.SnapSquared))
            {
                // Two curves whose ends coincide, in the same or reversed direction, both match
                // any pair of those end points. This happens when a closed curve is cut into two
                // pieces at two points. The midpoint of overlappingCurve at T 0.5 then picks the
                // piece that actually contains it.
                previousCurvePoint = new CurvePoint(overlappingCurve.GetPointAtT(0.5));
            }

            foreach (Curve curve in curveList)
            {
                if (curve.ArePointsOnCurveStartAndEnd(startPoint, endPoint, Tolerance.Snap))
                {
                    // Without a midpoint any end match is accepted; with one, the curve must also
                    // pass through it.
                    if (previousCurvePoint == null || curve.IsCurvePointOnCurve(previousCurvePoint, Tolerance.Snap))
                    {
                        return curve;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Returns the part of curve between startPoint and endPoint. If curve already runs from
        /// one point to the other within tolerance, it is returned unchanged and otherSplitCurves
        /// stays null. Otherwise curve is split at both points. Null is returned when the split
        /// gives fewer than two pieces or when no piece spans the interval.
        /// </summary>
        private static Curve EvaluateOverlappingCurves_SplitTheExistingCurves_KeepExistingCurves(Curve curve, Point3D startPoint, Point3D endPoint, double tolerance, bool removeNotNeededPartsOfExistingCurves, out List<Curve> otherSplitCurves)
        {
            otherSplitCurves = null;
            if (curve.ArePointsOnCurveStartAndEnd(startPoint, endPoint, tolerance))
            {
                return curve;
            }
            List<Point3D> intersectionPoints = new List<Point3D>() { startPoint, endPoint };
            var splitCurves = curve.Split(intersectionPoints, true);
            if (splitCurves.Count < 2)
            {
                return null;
            }
            // No overlapping curve is passed, so there is no midpoint check and the first piece
            // with matching ends is chosen.
            Curve curveOnInterval = FindSplitCurveOnInterval(splitCurves, startPoint, endPoint);
            if (curveOnInterval != null)
            {
                // When removeNotNeededPartsOfExistingCurves is set and both ends of the chosen
                // piece touch curves outside this split, only that piece gets its segments. It is
                // returned with otherSplitCurves left null, so the remaining pieces are not
                // reported.
                if (removeNotNeededPartsOfExistingCurves)
                {
                    // Only split the curve if it is alone on the side, since multible split curve references (two curve points) makes the face not connect correctly andis checked in Plate model.
                    if (curveOnInterval.CurvePoints[0].IntersectionCurves.Count(c => !splitCurves.Contains(c)) > 0)
                    {
                        if (curveOnInterval.CurvePoints[^1].IntersectionCurves.Count(c => !splitCurves.Contains(c)) > 0)
                        {
                            // Add the remaining part of the curve and edit the references, since the curve is cut, and keep the "previous curve", since here there is no check of duplicate curves.
                            curveOnInterval.CreateCurveSegments();
                            return curveOnInterval;
                        }
                    }
                }

                // In every other case each piece gets its segments, and all pieces except the
                // chosen one are handed back through otherSplitCurves.
                foreach (var splitCurve in splitCurves)
                {
                    splitCurve.CreateCurveSegments();
                }

                otherSplitCurves = new List<Curve>();
                otherSplitCurves.AddRange(splitCurves.Where(c => c != curveOnInterval));
            }

            return curveOnInterval;
        }

        /// <summary>
        /// Records in oldCurvesAlongIntersections that newCurve replaces existingCurve. If
        /// existingCurve was itself a key, its old curves move to newCurve and its entry is
        /// removed, so only the newest curve keeps the history. Example: after A is replaced by B
        /// the map is {B: [A]}; replacing B by C gives {C: [B, A]}, and B is no longer a key.
        /// </summary>
        private static void AddToExistingCurveDictionary(Dictionary<Curve, List<Curve>> oldCurvesAlongIntersections, Curve newCurve, Curve existingCurve)
        {
            if (oldCurvesAlongIntersections.TryGetValue(newCurve, out var oldCurves))
            {
                // existingCurve is added to a key's list only once.
                if (!oldCurves.Contains(existingCurve))
                {
                    oldCurves.Add(existingCurve);
                }
            }
            else
            {
                oldCurves = new List<Curve>() { existingCurve };
                oldCurvesAlongIntersections.Add(newCurve, oldCurves);
            }

            if (oldCurvesAlongIntersections.TryGetValue(existingCurve, out var oldCurves2))
            {
                // Indexing by newCurve is valid here because the block above always leaves an
                // entry for it.
                oldCurvesAlongIntersections[newCurve].AddRange(oldCurves2);
                oldCurvesAlongIntersections.Remove(existingCurve);
            }
        }
        /// <summary>
        /// Does the same bookkeeping when existingCurve is replaced by several pieces. Each new
        /// curve lists existingCurve and inherits its old curves. The entry for existingCurve is
        /// removed only after every new curve has copied it.
        /// </summary>
        private static void AddToExistingCurveDictionary(Dictionary<Curve, List<Curve>> oldCurvesAlongIntersections, List<Curve> newCurves, Curve existingCurve)
        {
            foreach (Curve newCurve in newCurves)
            {
                if (oldCurvesAlongIntersections.TryGetValue(newCurve, out var oldCurves))
                {
                    if (!oldCurves.Contains(existingCurve))
                    {
                        oldCurves.Add(existingCurve);
                    }
                }
                else
                {
                    oldCurves = new List<Curve>() { existingCurve };
                    oldCurvesAlongIntersections.Add(newCurve, oldCurves);
                }
            }

            if (oldCurvesAlongIntersections.TryGetValue(existingCurve, out var oldCurves2))
            {
                foreach (Curve newCurve in newCurves)
                {
                    oldCurvesAlongIntersections[newCurve].AddRange(oldCurves2);
                }
                oldCurvesAlongIntersections.Remove(existingCurve);
            }
        }

        /// <summary>
        /// Returns null, with otherSplitCurves null, unless both click points are given. Each click
        /// is projected onto curve with Tolerance.SnapClickPoint. The piece between the two
        /// projections is then cut out with removeNotNeededPartsOfExistingCurves set, so the rules
        /// of EvaluateOverlappingCurves_SplitTheExistingCurves_KeepExistingCurves apply.
        /// </summary>
        private static Curve SplitCurveAtClickPoints(Curve curve, Point3D? clickStartPoint, Point3D? clickEndPoint, out List<Curve> otherSplitCurves)
        {
            otherSplitCurves = null;
            if (!clickStartPoint.HasValue || !clickEndPoint.HasValue)
            {
                return null;
            }

            var nearestStartPoint = curve.NearestPointOnCurve(clickStartPoint.Value, Tolerance.SnapClickPoint);
            var nearestEndPoint = curve.NearestPointOnCurve(clickEndPoint.Value, Tolerance.SnapClickPoint);

            var splitCurveAfterClickProcess = EvaluateOverlappingCurves_SplitTheExistingCurves_KeepExistingCurves(curve, nearestStartPoint, nearestEndPoint, Tolerance.SnapClickPoint, true, out otherSplitCurves);
            return splitCurveAfterClickProcess;
        }

        /// <summary>
        /// Applies the single-curve overload to each curve in curvesToUpdate.
        /// </summary>
        private static void AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(List<Curve> curvesToUpdate, Curve currentSplitCurve)
        {
            foreach (Curve existingCurveToUpdate in curvesToUpdate)
            {
                AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(existingCurveToUpdate, currentSplitCurve);
            }
        }
        /// <summary>
        /// Does nothing when the curve of existingCurve has no entry in curveDictToUpdate;
        /// otherwise updates every curve listed under it.
        /// </summary>
        private static void AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(Dictionary<Curve, List<Curve>> curveDictToUpdate, OverlappingCurve existingCurve, Curve currentSplitCurve)
        {
            if (curveDictToUpdate.TryGetValue(existingCurve.Curve, out var curveToUpdateDict))
            {
                AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(curveToUpdateDict, currentSplitCurve);
            }
        }

        /// <summary>
        /// Does the same lookup for the curve of an OverlapInfo.
        /// </summary>
        private static void AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(Dictionary<Curve, List<Curve>> curveDictToUpdate, OverlapInfo existingCurve, Curve currentSplitCurve)
        {
            if (curveDictToUpdate.TryGetValue(existingCurve.Curve, out var curveToUpdateDict))
            {
                AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(curveToUpdateDict, currentSplitCurve);
            }
        }

        /// <summary>
        /// Copies each intersection reference of currentSplitCurve that lies on curveToUpdate
        /// within Tolerance.Snap, as a new CurvePoint tied to curveToUpdate. A reference that
        /// misses the curve is replaced by any of its tolerant points that lie on it, such as
        /// points moved by GetStartAndEndPointOnSplitCurve.
        /// </summary>
        private static void AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(Curve curveToUpdate, Curve currentSplitCurve)
        {
            foreach (CurvePoint splitCurvePoint in currentSplitCurve.IntersectionReferences)
            {
                if (curveToUpdate.IsCurvePointOnCurve(splitCurvePoint, Tolerance.Snap))
                {
                    var curvePointOnCurve = new CurvePoint(splitCurvePoint) { Curve = curveToUpdate };
                    curveToUpdate.IntersectionReferences.AddIfValueNotExisting(curvePointOnCurve);
                }
                else if (splitCurvePoint.TolerantPoints.Count > 0)
                {
                    foreach (CurvePoint intersectionTolerantPoint in splitCurvePoint.TolerantPoints)
                    {
                        if (curveToUpdate.IsCurvePointOnCurve(intersectionTolerantPoint, Tolerance.Snap))
                        {
                            var curvePointOnCurve = new CurvePoint(intersectionTolerantPoint) { Curve = curveToUpdate };
                            curveToUpdate.IntersectionReferences.AddIfValueNotExisting(curvePointOnCurve);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has to be internal for now, since it is used in many other places. Should, however, be made private when possible.
        /// </summary>
        internal bool AddCurveAndPrepare(Curve curve, out bool surfaceWasUpdated, bool allowFullUpdate = true, bool cutCurveOutsideOfExistingSurface = false, bool allowCurveOutsideOfExistingSurface = true)
        {
            // surfaceWasUpdated stays false unless a face gets an inner boundary or the full
            // update runs.
            surfaceWasUpdated = false;

            // With more than one combined surface, the curve is passed to each produced surface
            // and true is returned without changing this surface.
            // allowCurveOutsideOfExistingSurface is not passed on, so each call uses its default
            // of true.
            if (SurfacesToCombine.Count > 1)
            {
                foreach (TransformedSurface combinedSurface in SurfacesToCombine)
                {
                    combinedSurface.ProducedSurface.AddCurveAndPrepare(curve, out bool combinedSurfaceWasUpdated, allowFullUpdate, cutCurveOutsideOfExistingSurface);
                }
                return true;
            }

            // The list is null only when crossing the boundary is disallowed and detected, and the
            // check below returns before the null list is used.
            var curveIntersections = GetIntersectionsWithExistingCurves(curve, allowCurveOutsideOfExistingSurface, out var isCrossingBoundary);

            if (!allowCurveOutsideOfExistingSurface && isCrossingBoundary)
            {
                return false;
            }

            // True when at least one existing curve has an intersection with the new curve.
            var curveIsCrossingExistingCurves = curveIntersections.Any(ci => ci.Item2.Any());

            foreach (var existingCurveInfo in curveIntersections)
            {
                // Each intersection point is stored on both the existing curve and the new curve,
                // so both sides hold the shared point.
                foreach (var intersectionPoint in existingCurveInfo.Item2)
                {
                    existingCurveInfo.Item1.IntersectionReferences.AddIfValueNotExisting(intersectionPoint);
                    curve.IntersectionReferences.AddIfValueNotExisting(intersectionPoint);
                }
            }

            var allNewCurves = new List<Curve>();

            // Trim the curve to keep only the part inside the existing surface inside (partly ourtside) the existing surface, if possible.
            // If the curve is outside the the existing surface, and in process where it is allowed, keep it as it is to extend the surface.
            if (allowCurveOutsideOfExistingSurface && cutCurveOutsideOfExistingSurface && curveIsCrossingExistingCurves)
            {
                // The new curve's intersection references are ordered along it as vertex
                // references, each carrying a segment index and a T value.
                var vr = curve.PointsToSortedList(curve.IntersectionReferences).ToList();

                // An open curve with two or more crossings is trimmed in place to the span between
                // its first and last crossing.
                if (!curve.IsClosedCurve() && vr.Count > 1)
                {
                    curve.Trim(vr.First().Point, vr.Last().Point, false);
                    allNewCurves.Add(curve);
                }
                else if (curve.IsClosedCurve() && vr.Count > 1)
                {
                    // Closed Curve, Trim the Curve.
                    var pointCombinations = new List<Tuple<VertexReference, VertexReference>>();
                    VertexReference prevStart = null;
                    VertexReference prevEnd = null;
                    // Walks each arc between consecutive crossings, with the last crossing paired
                    // to the first, and tests the arc's midpoint against BoundingBox. An inside
                    // arc opens a span at its first point, and an outside arc closes the open span
                    // at its first point. Each closed span becomes a start/end pair, and the next
                    // span starts at the following crossing. Example: with arcs p0-p1 inside,
                    // p1-p2 outside, p2-p3 inside and p3-p0 outside, the spans are (p0, p1) and
                    // (p2, p3).
                    for (int i = vr.Count, j = 0; j < i; j++)
                    {
                        var point = vr[j];
                        int x = j == i - 1 ? 0 : j + 1;
                        var nextPoint = vr[x];

                        // This is the point halfway, at 0.5, between the segment positions of
                        // point and nextPoint.
                        var midTest = curve.GetPointAtT(point.IndexSegment, nextPoint.IndexSegment, point.T, nextPoint.T, 0.5);
                        if (!BoundingBox.Includes(midTest, Tolerance.Snap))
                        {
                            prevEnd = point;
                        }
                        else
                        {
                            if (prevStart == null)
                            {
                                prevStart = point;
                                prevEnd = null;
                            }
                            else if (i - 1 == j)
                            {
                                // On the last arc, if it is still inside, the span ends at the
                                // wrap-around crossing vr[0].
                                prevEnd = nextPoint;
                            }
                        }

                        if (prevStart != null && prevEnd != null)
                        {
                            pointCombinations.Add(new Tuple<VertexReference, VertexReference>(prevStart, prevEnd));
                            prevStart = nextPoint;
                            prevEnd = null;
                        }
                    }

                    // A single span trims the closed curve itself. Several spans each get a
                    // trimmed copy named with an _index suffix. With no span, nothing is added.
                    if (pointCombinations.Count == 1)
                    {
                        prevStart = pointCombinations[0].Item1;
                        prevEnd = pointCombinations[0].Item2;
                        curve.TrimClosedCurve(prevStart.Point, prevEnd.Point, prevStart.IndexSegment, prevEnd.IndexSegment, prevStart.T, prevEnd.T);
                        allNewCurves.Add(curve);
                    }
                    else // Make the closed curve into two (for simplicity) un-closed curves
                    {
                        for (int i = 0; i < pointCombinations.Count; i++)
                        {
                            var newCurve = pointCombinations[i];
                            prevStart = newCurve.Item1;
                            prevEnd = newCurve.Item2;

                            // Each copy is trimmed, so the original curve keeps its full shape for
                            // the next span.
                            var partCurve = curve.CreateCopy();
                            partCurve.Name = partCurve.Name + "_" + i;
                            partCurve.TrimClosedCurve(prevStart.Point, prevEnd.Point, prevStart.IndexSegment, prevEnd.IndexSegment, prevStart.T, prevEnd.T);
                            allNewCurves.Add(partCurve);
                        }
                    }
                }
                else
                {
                    // With fewer than two crossings there is nothing to trim between, so the curve
                    // is kept whole.
                    allNewCurves = new List<Curve> { curve };
                }
            }
            else if (curveIsCrossingExistingCurves || !CurveReferences.Any())
            {
                // Without trimming, the curve is kept whole only if it crosses something or the
                // surface has no curves yet. Otherwise allNewCurves stays empty.
                allNewCurves = new List<Curve> { curve };
            }

            if (curve.IsClosedCurve() && !curveIsCrossingExistingCurves)
            {
                // A closed curve that crosses nothing is added, and it becomes an inner boundary
                // of the face that surrounds it, if there is one.
                var curRef = AddCurve(curve);
                var faceFound = FindFaceSurroundingCurve(curRef);
                if (faceFound != null)
                {
                    faceFound.InternalBoundaries.Add(curRef);
                    if (faceFound.Geometry != null)
                    {
                        // The face's mesh is cleared because the new inner boundary changes it;
                        // the method returns here without running PrepareSurfaceMesh.
                        faceFound.Geometry.Mesh = null;
                    }
                    surfaceWasUpdated = true;
                    return true;
                }
            }

            // A curve that crosses nothing is added only when the surface has no curves yet. In
            // that case allNewCurves holds just that curve.
            if (curveIsCrossingExistingCurves || !CurveReferences.Any())
            {
                foreach (Curve newCurve in allNewCurves)
                {
                    AddCurve(newCurve);
                }
            }

            // PrepareSurfaceMesh runs only when allowFullUpdate is true, and only then is
            // surfaceWasUpdated set at this point.
            if (allowFullUpdate)
            {
                PrepareSurfaceMesh();
                surfaceWasUpdated = true;
            }

            // True when any curve, trimmed or whole, was produced; every such curve was passed to
            // AddCurve above.
            return allNewCurves.Count > 0;
        }

        /// <summary>
        /// Intersects newCurve with every existing curve reference and returns one entry per
        /// existing curve, with an empty point list when the two do not meet. When
        /// allowCrossingBoundary is false and newCurve meets a boundary curve, or meets any curve
        /// at a point on a boundary edge, it stops at once. It then sets isCrossingBoundary and
        /// returns null.
        /// </summary>
        private List<Tuple<Curve, List<CurvePoint>>> GetIntersectionsWithExistingCurves(Curve newCurve, bool allowCrossingBoundary, out bool isCrossingBoundary)
        {
            var curveIntersections = new List<Tuple<Curve, List<CurvePoint>>>();
            GetBoundary(out List<Curve> boundaryCurves, out List<Edge> boundaryEdges);
            // A HashSet gives fast membership tests for boundary curves inside the loop.
            var boundary = new HashSet<Curve>(boundaryCurves);
            foreach (CurveReference existingCurveReference in CurveReferences)
            {
                var intersections = existingCurveReference.Curve.IntersectCurveCurve(newCurve, int.MaxValue, 2, Tolerance.Intersect, true);
                if (!allowCrossingBoundary && intersections.Any())
                {
                    if (boundary.Contains(existingCurveReference.Curve))
                    {
                        isCrossingBoundary = true;
                        return null;
                    }

                    // boundaryEdges may be null or empty, and the null-conditional count then
                    // skips the edge test.
                    if (boundaryEdges?.Count > 0)
                    {
                        foreach (var intersection in intersections)
                        {
                            if (boundaryEdges.Any(e => e.IsPointOnEdge(intersection.Point3D, Tolerance.Snap)))
                            {
                                isCrossingBoundary = true;
                                return null;
                            }
                        }
                    }
                }
                curveIntersections.Add(new Tuple<Curve, List<CurvePoint>>(existingCurveReference.Curve, intersections));
            }
            isCrossingBoundary = false;
            return curveIntersections;
        }
    }
}
