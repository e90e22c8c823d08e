/*
 * Trims this surface's curves against the intersection curves of its limit surfaces, and trims the
 * limit curves against one another. Limit intersection curves join the surface as boundary curves.
 * Owner curves that cross a limit once or twice are added, marked for graphics, linked to the
 * limit through intersection references and collected into a set. TrimSurfaceCurves then splits,
 * trims or removes such curves. State shared across the methods includes CurveReferences, the
 * _ownerCopy surface, the list of split originals and the closed-loop flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry;

public partial class SurfaceObject : Surface
{
    /// <summary>
    /// Removes curves that a split replaced, unless _ownerCopy still references them. Owner-copy
    /// curves that were split, lie on a limit and are missing here are returned as curves to add.
    /// Limit names then pass from the replaced curve to every split piece whose Item2 is that
    /// curve, so the pieces keep the limits of their parent.
    /// </summary>
    private void UpdateLimitCurvesFromEvaluatedSplitsAndCopyLimitNames(
      List<Curve> curvesOnLimits,
      SurfaceEvaluateSplit_CurvesAddedAndRemoved addedAndRemovedCurve,
      out List<Curve> curvesToRemove,
      out List<Curve> curvesToAdd)
    {
        curvesToAdd = new List<Curve>();
        curvesToRemove = new List<Curve>();
        // Both out lists are created before this check, so null input yields two empty lists
        // rather than nulls.
        if (curvesOnLimits == null || addedAndRemovedCurve == null)
            return;
        foreach (CurveReference existingCurve in this.CurveReferences)
        {
            if (addedAndRemovedCurve.SplitCurvesOnNewCurve.Exists(t => t.Item1 == existingCurve.Curve))
            {
                // The owner-copy loop below runs again for each matching existing curve, so both
                // this Contains check and the one on curvesToAdd keep the lists free of
                // duplicates.
                if (!curvesToRemove.Contains(existingCurve.Curve) && !this._ownerCopy.CurveReferences.Exists(c => c.Curve == existingCurve.Curve))
                    curvesToRemove.Add(existingCurve.Curve);
                foreach (CurveReference ownerCopyCurveReference in this._ownerCopy.CurveReferences)
                {
                    if (addedAndRemovedCurve.SplitCurvesOnNewCurve.Exists(t => t.Item1 == ownerCopyCurveReference.Curve) && curvesOnLimits.Contains(ownerCopyCurveReference.Curve) && !this.CurveReferences.Exists(c => c.Curve == ownerCopyCurveReference.Curve))
                    {
                        if (!curvesToAdd.Contains(ownerCopyCurveReference.Curve))
                            curvesToAdd.Add(ownerCopyCurveReference.Curve);
                        foreach (string limitName in existingCurve.Curve.LimitNames)
                        {
                            foreach (Tuple<Curve, Curve> tuple in addedAndRemovedCurve.SplitCurvesOnNewCurve)
                            {
                                // Contains keeps a limit name from being copied twice when several
                                // parent curves share it.
                                if (tuple.Item2 != null && tuple.Item2 == existingCurve.Curve && !tuple.Item1.LimitNames.Contains(limitName))
                                    tuple.Item1.LimitNames.Add(limitName);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Repoints intersection references on limit curves that still name a removed curve. Any
    /// reference or tolerant point on any limit curve within Tolerance.Intersect of such a stale
    /// point is set to the limit curve that held the stale point, and so is the stale point itself.
    /// </summary>
    private void UpdateIntersectionReferencesOnLimitCurvesOverlappingOwnerCurves(
      List<Curve> limitCurves,
      HashSet<Curve> removedCurves)
    {
        // Squared distances are compared with a squared tolerance, so no square root is needed; a
        // tolerance of 0.01 becomes 0.0001.
        double intersectToleranceSquared = Tolerance.Intersect * Tolerance.Intersect;
        // Stale points are all gathered before any are repointed. Repointing changes Curve, and
        // that would hide later points from the removedCurves test.
        Dictionary<Curve, List<CurvePoint>> dictionary = new Dictionary<Curve, List<CurvePoint>>();
        foreach (Curve limitCurve in limitCurves)
        {
            List<CurvePoint> curvePointList = new List<CurvePoint>();
            foreach (CurvePoint intersectionReference in limitCurve.IntersectionReferences)
            {
                if (intersectionReference.Curve != null && removedCurves.Contains(intersectionReference.Curve))
                    curvePointList.Add(intersectionReference);
                foreach (CurvePoint tolerantPoint in intersectionReference.TolerantPoints)
                {
                    if (tolerantPoint.Curve != null && removedCurves.Contains(tolerantPoint.Curve))
                        curvePointList.Add(tolerantPoint);
                }
            }
            if (curvePointList.Count > 0)
                dictionary[limitCurve] = curvePointList;
        }
        foreach (KeyValuePair<Curve, List<CurvePoint>> keyValuePair in dictionary)
        {
            foreach (CurvePoint removedCurvePoint in keyValuePair.Value)
            {
                foreach (Curve limitCurve in limitCurves)
                {
                    foreach (CurvePoint intersectionReference in limitCurve.IntersectionReferences)
                    {
                        // The stale point is also among the references scanned here, at distance
                        // zero, so it always ends up pointing to the limit curve that holds it.
                        if (intersectionReference.DistanceToSquared(removedCurvePoint) < intersectToleranceSquared)
                        {
                            intersectionReference.Curve = keyValuePair.Key;
                            removedCurvePoint.Curve = intersectionReference.Curve;
                        }
                        else if (intersectionReference.TolerantPoints.Count > 0)
                        {
                            foreach (CurvePoint tolerantPoint in intersectionReference.TolerantPoints)
                            {
                                if (tolerantPoint.DistanceToSquared(removedCurvePoint) < intersectToleranceSquared)
                                {
                                    tolerantPoint.Curve = keyValuePair.Key;
                                    removedCurvePoint.Curve = tolerantPoint.Curve;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds each limit intersection curve whose bounding box is not wholly outside a limit, flagged
    /// as a boundary curve.
    /// </summary>
    private void AddLimitCurves()
    {
        foreach (SurfaceLimit limitSurface in this.LimitSurfaces)
        {
            foreach (Curve intersectionCurve in limitSurface.IntersectionCurves)
            {
                if (!this.IsBoundingBoxCompletelyOutsideALimit(intersectionCurve.BoundingBox))
                    this.AddCurve(intersectionCurve).OnBoundary = true;
            }
        }
    }

    /// <summary>
    /// Intersects each owner curve with each intersection curve of one limit. An owner curve that
    /// meets the limit at one point, or at two points without coinciding with the limit between
    /// them, is treated as crossing it. It is collected for trimming, added to the surface if
    /// absent and shown in graphics.
    /// </summary>
    private void UpdateIntersectionReferencesOnLimitCurve(
      SurfaceLimit currentLimit,
      List<CurveReference> ownerCurvesToIntersect,
      HashSet<Curve> ownerCurvesToTrim)
    {
        if (!this.ShouldAddOwnerCurves())
            return;
        // This list grows as owner curves are added below, so later post-processing calls see
        // curves added earlier in the same loop.
        var surfaceCurves = this.CurveReferences.Select(cr => cr.Curve).ToList();
        foreach (Curve limitCurve in currentLimit.IntersectionCurves)
        {
            foreach (CurveReference curveReference in ownerCurvesToIntersect)
            {
                List<CurvePoint> allIntersectionPoints;
                List<CurvePoint> intersectionPoints;
                // Curve limits on a surface that has trimmed-patch faces and is not piecewise
                // planar use the implicit post-processing path, which can return extra points
                // besides the plain intersections.
                if (currentLimit.IsCurveLimit() && this.OwnerSurface.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch) && !this.OwnerSurface.IsPiecewisePlane())
                {
                    List<CurvePoint> additionalPoints;
                    SurfaceHelper.PostProcessImplicitCurveIntersectionsAddPoints(
                      this.CurveReferences.FirstOrDefault(c => c.Curve == limitCurve)?.Curve,
                      curveReference.Curve,
                      surfaceCurves,
                      out intersectionPoints,
                      out additionalPoints);
                    // The extra points count toward the crossing test, but only intersectionPoints
                    // receive references further down.
                    allIntersectionPoints = intersectionPoints.Select(it => it)
                        .Concat(additionalPoints.Select(it => it)).ToList();
                }
                else
                {
                    intersectionPoints = curveReference.Curve.IntersectCurveCurve(limitCurve, 100);
                    allIntersectionPoints = intersectionPoints.Select(it => it).ToList();
                }
                
                // && binds tighter than ||, so this reads count == 1 || (count == 2 && not equal
                // on the interval). Zero points, or more than two, leave the owner curve
                // untouched.
                if (allIntersectionPoints.Count == 1 || allIntersectionPoints.Count == 2 && !limitCurve.IsEqualToOnInterval(curveReference.Curve, allIntersectionPoints[0], allIntersectionPoints[1]))
                {
                    ownerCurvesToTrim.Add(curveReference.Curve);
                    if (!this.ContainsCurve(curveReference))
                    {
                        this.AddCurve(curveReference.Curve).OnBoundary = curveReference.OnBoundary;
                        surfaceCurves.Add(curveReference.Curve);
                    }
                    curveReference.Curve.IncludeInGraphics = true;
                    AddReferenceToCommonIntersectionPoints(intersectionPoints, limitCurve, curveReference.Curve);
                }
            }
        }
    }

    /// <summary>
    /// Grouped version of UpdateIntersectionReferencesOnLimitCurve. The key is the limit curve, and
    /// each intersection tuple carries its own curve, so references are attached to that curve
    /// rather than to the key.
    /// </summary>
    private void UpdateIntersectionReferencesOnGroupedLimitCurve(
      KeyValuePair<Curve, List<Tuple<int, Curve>>> currentLimit,
      List<CurveReference> ownerCurvesToIntersect,
      HashSet<Curve> ownerCurvesToTrim)
    {
        if (!this.ShouldAddOwnerCurves())
            return;
        foreach (CurveReference curveReference in ownerCurvesToIntersect)
        {
            List<Tuple<CurvePoint, Curve>> intersectionPointTuples;
            List<Tuple<CurvePoint, Curve>> additionalPointTuples;
            // The surface curve list is rebuilt on every iteration, so a curve added by an earlier
            // iteration is included.
            SurfaceHelper.PostProcessImplicitGroupedCurveIntersectionsAddPoints(currentLimit, curveReference.Curve, this.CurveReferences.Select(cr=>cr.Curve).ToList(), out intersectionPointTuples, out additionalPointTuples);
            List<CurvePoint> allIntersectionPoints = intersectionPointTuples.Select(it => it.Item1)
                .Concat(additionalPointTuples.Select(it => it.Item1)).ToList();
            if (allIntersectionPoints.Count == 1 || allIntersectionPoints.Count == 2 && !currentLimit.Key.IsEqualToOnInterval(curveReference.Curve, allIntersectionPoints[0], allIntersectionPoints[1]))
            {
                ownerCurvesToTrim.Add(curveReference.Curve);
                if (!this.ContainsCurve(curveReference))
                    this.AddCurve(curveReference.Curve).OnBoundary = curveReference.OnBoundary;
                curveReference.Curve.IncludeInGraphics = true;
                foreach (Tuple<CurvePoint, Curve> tuple in intersectionPointTuples)
                    AddReferenceToCommonIntersectionPoints([tuple.Item1], tuple.Item2, curveReference.Curve);
            }
        }
    }

    /// <summary>
    /// Nothing is done for a null set, or for a single-face owner surface that already has a closed
    /// limit loop.
    /// </summary>
    private void TrimSurfaceCurves(IEnumerable<Curve> ownerCurvesToTrim)
    {
        if (ownerCurvesToTrim == null || this.OwnerSurface.Faces.Count == 1 && this._hasClosedLimitLoop)
            return;
        foreach (Curve ownerCurve in ownerCurvesToTrim)
        {
            Curve limitCurveIncludingEntireOwnerCurve = null;
            bool removeOwnerCurveRef;
            List<Curve> newSplitCurves;
            this.TrimOrSplitSurfaceCurveAgainstLimits(ownerCurve, out removeOwnerCurveRef, out newSplitCurves);
            // Because || short-circuits, the overlap test runs only when trimming did not already
            // mark the curve for removal. In that case limitCurveIncludingEntireOwnerCurve stays
            // null and _ownerCopy is not touched.
            if (removeOwnerCurveRef || this.IsLimitOverlappingCurve(ownerCurve, 0.5, out limitCurveIncludingEntireOwnerCurve))
            {
                this.RemoveCurve(ownerCurve);
                if (limitCurveIncludingEntireOwnerCurve != null)
                {
                    
                        // The curve leaves _ownerCopy only when the covering limit curve has
                        // references at both of its ends and already holds all of its intersection
                        // references.
                        if (limitCurveIncludingEntireOwnerCurve.IntersectionReferences.Any(cp =>
                                cp.DistanceToSquared(ownerCurve.CurvePoints.First()) < Tolerance.SnapSquared) &&
                            limitCurveIncludingEntireOwnerCurve.IntersectionReferences.Any(cp =>
                                cp.DistanceToSquared(ownerCurve.CurvePoints.Last()) < Tolerance.SnapSquared) &&
                            ownerCurve.IntersectionReferences.All(ir =>
                                limitCurveIncludingEntireOwnerCurve.IntersectionReferences.ContainsValue(ir)))
                        {
                            this._ownerCopy.RemoveCurve(ownerCurve);
                        }
                }
            }
            // Split pieces are added whether or not the original was removed.
            this.AddCurves(newSplitCurves);
        }
    }

    /// <summary>
    /// Returns true when a limit intersection curve overlaps the owner curve within ten times
    /// Tolerance.Snap. That happens either across the whole curve, which also returns that limit
    /// curve, or across at least the given fraction of its arc length. Example: an overlap of 3 on
    /// a curve of length 5 gives 0.6, which passes at 0.5.
    /// </summary>
    private bool IsLimitOverlappingCurve(
      Curve ownerCurve,
      double requiredOverlapLengthPercentage,
      out Curve limitCurveIncludingEntireOwnerCurve)
    {
        limitCurveIncludingEntireOwnerCurve = null;
        foreach (SurfaceLimit limitSurface in this.LimitSurfaces)
        {
            foreach (Curve intersectionCurve in limitSurface.IntersectionCurves)
            {
                Point3D p0;
                Point3D p1;
                bool overlapFlag;
                double sortArcLength;
                if (intersectionCurve.IsOverlapping(ownerCurve, Tolerance.Snap * 10.0, Tolerance.Snap * 10.0, out p0, out p1, out overlapFlag, out sortArcLength))
                {
                    // Both overlap ends lie at the curve's own ends, so the limit covers all of
                    // it.
                    if (ownerCurve.IsPointOnCurveStartOrEnd(p0, Tolerance.Snap) && ownerCurve.IsPointOnCurveStartOrEnd(p1, Tolerance.Snap))
                    {
                        limitCurveIncludingEntireOwnerCurve = intersectionCurve;
                        return true;
                    }
                    double tolerance = 0.1;
                    double overlapDistance = GetDistanceOnCurve(intersectionCurve, p0, p1, tolerance);
                    double arcLength = ownerCurve.GetArcLength();
                    // Overlap and arc length must each exceed 0.1 before the ratio is taken, which
                    // avoids dividing by a near-zero length.
                    if (overlapDistance > tolerance && arcLength > tolerance && overlapDistance / arcLength >= requiredOverlapLengthPercentage)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns 0 if either point is not found on the curve within tolerance. Otherwise the points
    /// are ordered by segment and then by parameter, and the parameter spans are summed. Example:
    /// start at 0.4 on segment 1 with TLength 1.0 and end at 0.3 on segment 2 gives 0.6 + 0.3 =
    /// 0.9. Within a single segment it is endParameter minus startParameter.
    /// </summary>
    private static double GetDistanceOnCurve(Curve curve, Point3D start, Point3D end, double tolerance)
    {
        CurvePoint startCurvePoint = new CurvePoint(start);
        CurvePoint endCurvePoint = new CurvePoint(end);
        double startParameter;
        int startSegment;
        int endSegment;
        double endParameter;
        int unusedIndex;
        if (!curve.ICurvePointOnCurve(startCurvePoint, out startParameter, out unusedIndex, out startSegment, tolerance) || !curve.ICurvePointOnCurve(endCurvePoint, out endParameter, out unusedIndex, out endSegment, tolerance))
            return 0.0;
        if (startSegment > endSegment || startSegment == endSegment && startParameter > endParameter)
        {
            int swapSegment = endSegment;
            endSegment = startSegment;
            startSegment = swapSegment;
            double swapParameter = endParameter;
            endParameter = startParameter;
            startParameter = swapParameter;
        }
        double distanceOnCurve = 0.0;
        for (int seg = startSegment; seg <= endSegment; ++seg)
        {
            CurveSegment segment = curve.Segments[seg];
            double segmentStart = seg == startSegment ? startParameter : 0.0;
            double segmentEnd = seg == endSegment ? endParameter : segment.TLength;
            distanceOnCurve += segmentEnd - segmentStart;
        }
        return distanceOnCurve;
    }

    /// <summary>
    /// The owner curve is marked for removal when it is trimmed away completely, or when it splits
    /// into more than one piece. In the split case the original is also recorded in
    /// _originalCurvesSplitWhenIntersectingLimits.
    /// </summary>
    private void TrimOrSplitSurfaceCurveAgainstLimits(Curve ownerCurve, out bool removeOwnerCurveRef, out List<Curve> newSplitCurves)
    {
        removeOwnerCurveRef = false;
        newSplitCurves = null;
        bool completelyTrimmedAway;
        this.TrimCurveCrossingLimits(ownerCurve, out completelyTrimmedAway, out newSplitCurves);
        if (completelyTrimmedAway)
        {
            removeOwnerCurveRef = true;
        }
        else
        {
            // A null list makes the lifted comparison false, so null, zero or one piece all return
            // with the curve kept.
            if (!(newSplitCurves?.Count > 1))
                return;
            this._originalCurvesSplitWhenIntersectingLimits.Add(ownerCurve);
            removeOwnerCurveRef = true;
        }
    }
    
    /// <summary>
    /// Sets AlwaysKeepVertex on every intersection reference of the limit curves, and on each of
    /// their curve points that touches another curve.
    /// </summary>
    private void SetVerticesToKeep()
    {
        foreach (SurfaceLimit limitSurface in this.LimitSurfaces)
        {
            foreach (Curve intersectionCurve in limitSurface.IntersectionCurves)
            {
                foreach (CurvePoint intersectionReference in intersectionCurve.IntersectionReferences)
                    intersectionReference.AlwaysKeepVertex = true;
                foreach (CurvePoint curvePoint in intersectionCurve.CurvePoints)
                {
                    if (curvePoint.IntersectionCurves.Count > 0)
                        curvePoint.AlwaysKeepVertex = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Recomputes the intersections between limit curves, trims the limits and checks that they
    /// close into a loop. It returns false only when a closed loop is needed, none is found, and
    /// both HasOuterContour and requireClosedLimitLoop hold. Other loop failures are logged and
    /// still return true.
    /// </summary>
    private bool TrimLimitCurves(bool requireClosedLimitLoop)
    {
        // Clearing first means the intersection passes below rebuild the references instead of
        // adding to stale ones.
        if (this._useIntersectionReferenceMethodForTrimmingLimitCurves)
            this.ClearIntersectionReferencesOnLimitCurves();
        List<Tuple<Curve, Curve>> tupleList;
        // The tuples found through intersection entries and planes are handed to the regular
        // intersection pass.
        this.IntersectLimitCurves_UsingIntersectionEntriesAndPlanes(out tupleList);
        this.IntersectLimitCurves_UsingRegularCurveIntersection(tupleList);
        this.CleanupIntRefTolerantPoints();
        this.TrimLimitsAgainstLimitBoundingPoints();
        this.TrimLimitsAgainstLimitBoundingBox();
        if (!this.HasWellDefinedClosedLimitLoop())
        {
            if (this.IsClosedLimitLoopNeeded())
            {
                if (!this.HasUniqueClosedLimitLoop_UsingTempSurfaceMethod())
                {
                    // The non-short-circuit & evaluates both sides, and for bools it gives the
                    // same result as &&.
                    if (this.HasOuterContour & requireClosedLimitLoop)
                        return false;
                    this.LogClosedLimitLoopError();
                }
                else
                {
                    if (this.ContainsUnNaturalLongCurves())
                        this.LogClosedLimitLoopError();
                }
            }
            else
                this.TrimLimitCurves_WhenNotClosedLimitLoop();
        }
        return true;
    }

    /// <summary>
    /// Clears the intersection references on the first curve of each limit-curve tuple.
    /// </summary>
    private void ClearIntersectionReferencesOnLimitCurves()
    {
        this.GetLimitCurves().ForEach(lc => lc.Item1.IntersectionReferences.Clear());
    }
}
