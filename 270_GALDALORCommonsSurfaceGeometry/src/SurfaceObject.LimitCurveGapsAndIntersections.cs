/*
 * Detects and repairs the joints between a surface's limit curves, where each joint is recorded as
 * a CurvePoint in the IntersectionReferences of both curves that meet.
 * GetLooseIntersectionReferences marks references with no partner and, optionally, peels away
 * curves left with fewer than two usable references. The two
 * AllLimitCurvesHaveTwoIntersectionPoints overloads then test whether every remaining curve joins
 * exactly two others. TryCloseGapsToFreeEdgeCurveLimits and TryCloseGapsBetweenLimitCurves snap
 * free-edge curve ends onto neighbouring curves and add the matching references.
 * IntersectLimitCurves_UsingIntersectionEntriesAndPlanes intersects every pair of limit curves
 * through a cascade of strategies and records the pairs it cannot intersect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using OBBEBEX.One.Geometry;


namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Marks nothing on the curves themselves; it only fills two dictionaries the caller can
        /// act on: intersection references to drop, each mapped to its curve, and, when
        /// checkLooseCurves is true, limit curves to drop, each mapped to its SurfaceLimit.
        /// </summary>
        private void GetLooseIntersectionReferences(
            out Dictionary<Curve, SurfaceLimit> limitCurvesToRemove,
            out Dictionary<CurvePoint, Curve> intersectionReferencesToRemove,
            bool checkLooseCurves = true,
            double? tolerance = null)
        {
            // An explicit tolerance is squared so it can be compared with DistanceToSquared, e.g.
            // 0.01 gives 0.0001; without one, Tolerance.SnapSquared is used.
            var toleranceSquared = (tolerance.HasValue && tolerance.HasValue) ? (tolerance * tolerance) ?? Tolerance.SnapSquared : Tolerance.SnapSquared;
            limitCurvesToRemove = new Dictionary<Curve, SurfaceLimit>();
            var intRefsToRemove = new Dictionary<CurvePoint, Curve>();

            // 1) Remove internal limit curves with IntersectionReferences>=2 which have IR in common 
            var limitCurves = GetLimitCurves();
            foreach (var curve in limitCurves.Select(tup => tup.Item1))
            {
                if (curve == null)
                    continue;

                // Pairs each of this curve's still-unmarked references with an empty list that
                // collects matching references found on the other curves.
                var intersectionRefs = curve.IntersectionReferences.Where(ir => !intRefsToRemove.ContainsKey(ir)).Select(ir => new Tuple<CurvePoint, List<CurvePoint>>(ir, new List<CurvePoint>())).ToList();
                foreach (var curve2 in limitCurves.Select(tup => tup.Item1))
                {
                    if (curve2 == null || curve2 == curve)
                        continue;
                    
                    // References already marked while handling earlier curves are left out, so
                    // they never count as a partner; the order of the curves can therefore change
                    // which references are marked.
                    foreach (var ir in curve2.IntersectionReferences.Where(ir => !intRefsToRemove.ContainsKey(ir)).ToList())
                    {
                        // A single reference on the other curve can match several of this curve's
                        // references if they lie within tolerance of each other.
                        var foundIntersectionRefs = intersectionRefs.Where(tup => tup.Item1.DistanceToSquared(ir) < toleranceSquared).ToList();
                        foreach (var tup in foundIntersectionRefs)
                        {
                            tup.Item2.Add(ir);
                        }
                    }
                }

                foreach (var tup in intersectionRefs)
                {
                    // A reference that no other limit curve touches is loose, e.g. the free end of
                    // a curve that ends in open space.
                    if (tup.Item2?.Count == 0)
                    {
                        intRefsToRemove.Add(tup.Item1, curve);
                    }
                }
            }

            // With checkLooseCurves false, only the references from step 1 are returned and
            // limitCurvesToRemove stays empty.
            if (!checkLooseCurves)
            {
                intersectionReferencesToRemove = intRefsToRemove;
                return;
            }

            // 2) Remove external limit curves and the IR they have in common between other limitcurves (shared edge not needed if realized
            // as intersecting endpoints). 
            bool repeatCheck;
            // Each pass that sets repeatCheck has added at least one new curve to
            // limitCurvesToRemove, and those curves are skipped afterwards, so the loop ends after
            // at most one pass per curve plus one.
            do
            {
                repeatCheck = false;
                var singleIRInommonToBeRemovedAtSecondLoop = new List<CurvePoint>();
                foreach (var tup in limitCurves)
                {
                    var curve = tup.Item1;
                    var limit = tup.Item2;
                    if (limitCurvesToRemove.ContainsKey(curve))
                        continue;

                    var intersectionRefsNotTagedToRemove = curve.IntersectionReferences.Where(ir => !intRefsToRemove.ContainsKey(ir)).ToList();
                    // A curve needs two usable references to be part of a loop; with zero or one
                    // it is marked for removal.
                    if (intersectionRefsNotTagedToRemove.Count < 2)
                    {
                        limitCurvesToRemove.Add(curve, limit);
                        // For an open chain A-B-C whose outer ends were marked in step 1, C keeps
                        // one reference, so it is removed and its shared reference with B is
                        // recorded here; the next pass then removes B, and so on.
                        if (intersectionRefsNotTagedToRemove.Count == 1)
                        {
                            // This stores the single remaining reference that is not yet marked.
                            singleIRInommonToBeRemovedAtSecondLoop.AddIfValueNotExisting(intersectionRefsNotTagedToRemove[0]);
                            repeatCheck = true;
                        }
                    }
                }

                if (repeatCheck)
                {
                    // Maps each recorded reference to the references on other curves that lie
                    // within tolerance of it, together with the curve that holds them.
                    var irDict = singleIRInommonToBeRemovedAtSecondLoop.ToDictionary(s => s, s => new List<Tuple<CurvePoint, Curve>>());
                    foreach (var curve in limitCurves.Select(tup => tup.Item1))
                    {
                        // Closed curves and curves already marked for removal are never treated as
                        // partners.
                        if (curve == null || limitCurvesToRemove.ContainsKey(curve) || curve.IsClosedCurve())
                            continue;

                        foreach (var ir in curve.IntersectionReferences.Where(ir => !intRefsToRemove.ContainsKey(ir)).ToList())
                        {
                            // A partner reference is assigned to the first recorded reference
                            // within tolerance, even if it is also close to another one.
                            CurvePoint foundKeyValue = singleIRInommonToBeRemovedAtSecondLoop.FirstOrDefault(key => key.DistanceToSquared(ir) < toleranceSquared);
                            List<Tuple<CurvePoint, Curve>> foundList;
                            if (foundKeyValue != null && irDict.TryGetValue(foundKeyValue, out foundList))
                            {
                                foundList.Add(new Tuple<CurvePoint, Curve>(ir, curve));
                            }
                        }
                    }

                    foreach (var kvp in irDict)
                    {
                        // Only a recorded reference with exactly one partner has that partner
                        // marked, which lowers that curve's usable count for the next pass.
                        if (kvp.Value?.Count == 1)
                        {
                            intRefsToRemove.Add(kvp.Value[0].Item1, kvp.Value[0].Item2);
                        }
                    }

                }

            } while (repeatCheck);



            intersectionReferencesToRemove = intRefsToRemove;
        }

        /// <summary>
        /// Returns whatever _hasClosedLimitLoop holds after the called method runs; clearing it
        /// first keeps a value from an earlier call from carrying over when that method does not
        /// set it.
        /// </summary>
        private bool HasUniqueClosedLimitLoop_UsingTempSurfaceMethod()
        {
            _hasClosedLimitLoop = false;
            // Creates "HasClosedLimitLoop" if the limitcurves form a closed loop 
            TryFindClosedLimitLoopBasedOnTempSurface_AndTrimLimitCurves();

            return _hasClosedLimitLoop;
        }

        /// <summary>
        /// Returns true only when there are at least two curves, each open with exactly two
        /// references, and every joint position is shared by exactly two curves. A triangle of
        /// three curves gives three joints counted twice each and passes; an open chain leaves end
        /// joints counted once and fails.
        /// </summary>
        private static bool AllLimitCurvesHaveTwoIntersectionPoints(IEnumerable<Curve> limitCurves)
        {
            List<CurvePoint> irList = new List<CurvePoint>();
            var irToCountDic = new Dictionary<CurvePoint, int>();
            int count = 0;

            foreach (var curve in limitCurves)
            {
                // Any null, closed or wrongly referenced curve rejects the whole set at once.
                if (curve == null || curve.IsClosedCurve() || curve.IntersectionReferences.Count != 2)
                {
                    return false;
                }

                count++; // count non-null (and non-closed) curves 

                foreach (var ir in curve.IntersectionReferences)
                {
                    // References are merged into one joint when they lie within snap tolerance, or
                    // when any of the new reference's TolerantPoints does, so each joint is
                    // counted under the first reference seen for it.
                    var existingIR = irList.FirstOrDefault(p => p.DistanceToSquared(ir) < Tolerance.SnapSquared || ir.TolerantPoints.Any(a => a.DistanceToSquared(p) <  Tolerance.SnapSquared));
                    if (existingIR == null)
                    {
                        irList.Add(ir);
                        existingIR = ir;
                    }

                    if (irToCountDic.ContainsKey(existingIR))
                    {
                        irToCountDic[existingIR]++;
                        // A third curve reaching the same joint means a branch, which rejects the
                        // set immediately.
                        if (irToCountDic[existingIR] <= 2)
                            continue;
                        else
                            return false;
                    }

                    irToCountDic.Add(existingIR, 1);
                }
            }

            // A single curve can never close a loop through two joints, so it is rejected even if
            // its counts would match.
            if (count > 1)
                return irToCountDic.All(a => a.Value == 2);

            return false;
        }

        /// <summary>
        /// Same test as the first overload, but it ignores the curves and references that
        /// GetLooseIntersectionReferences marked for removal, so it can check the set as it would
        /// be after those removals. Null curves are skipped here rather than rejecting the set.
        /// </summary>
        private static bool AllLimitCurvesHaveTwoIntersectionPoints(IEnumerable<Curve> limitCurves, Dictionary<Curve, SurfaceLimit> limitCurvesToRemove, Dictionary<CurvePoint, Curve> intersectionReferencesToRemove)
        {
            List<CurvePoint> irList = new List<CurvePoint>();
            var irToCountDic = new Dictionary<CurvePoint, int>();
            int count = 0;

            foreach (var curve in limitCurves)
            {
                if (curve == null)
                    continue;

                if (limitCurvesToRemove.ContainsKey(curve))
                    continue;

                if (curve.IsClosedCurve())
                {
                    return false;
                }
                count++; // count non-null (and non-closed) curves 

                // Only unmarked references count, so a curve keeping exactly two of them after
                // step 1 still qualifies.
                List<CurvePoint> gooodIRs = curve.IntersectionReferences.Where(ir => !intersectionReferencesToRemove.ContainsKey(ir)).ToList();

                if (gooodIRs.Count != 2)
                {
                    return false;
                }

                foreach (var ir in gooodIRs)
                {
                    // Unlike the first overload, tolerant matching here checks the stored
                    // reference's TolerantPoints against the new reference.
                    var existingIR = irList.FirstOrDefault(p => p.DistanceToSquared(ir) < Tolerance.SnapSquared || p.TolerantPoints.Any(tp => tp.DistanceToSquared(ir) < Tolerance.SnapSquared));
                    if (existingIR == null)
                    {
                        irList.Add(ir);
                        existingIR = ir;
                    }

                    if (irToCountDic.ContainsKey(existingIR))
                    {
                        irToCountDic[existingIR]++;
                        if (irToCountDic[existingIR] <= 2)
                            continue;
                        else
                            return false;
                    }

                    irToCountDic.Add(existingIR, 1);
                }
            }

            if (count > 1)
                return irToCountDic.All(a => a.Value == 2); 
            
            return false;          
        }

        /// <summary>
        /// Tries to connect curves that still have fewer than two references, then reports whether
        /// all curves now form joints shared by exactly two curves. Curves are changed in place, so
        /// even a false result may leave moved endpoints and new references.
        /// </summary>
        private static bool TryCloseGapsToFreeEdgeCurveLimits(List<Tuple<Curve, SurfaceLimit>> limitCurveTuples)
        {
            const double freeEdgeCurveAdjustTolerance = 3.0E-3;

            // 1) Add IRs to each other
            for (int i = 0; i < limitCurveTuples.Count - 1; i++)
            {
                var curveTup1 = limitCurveTuples[i];
                // Counts are read live, so a curve that gained its second reference from an
                // earlier pair is skipped for later pairs.
                if (curveTup1.Item1.IntersectionReferences.Count >= 2)
                    continue;

                for (int j = i + 1; j < limitCurveTuples.Count; j++)
                {
                    var curveTup2 = limitCurveTuples[j];

                    if (curveTup2.Item1.IntersectionReferences.Count >= 2)
                        continue;

                    var commonIRs = GetCommonIntersectionReferences(curveTup1.Item1, curveTup2.Item1);
                    int sol = 0;

                    // With exactly two curves a loop needs two joints between them: none shared
                    // yet means two to make, one shared means one more. With more curves, a pair
                    // is only joined once and only if it shares nothing yet.
                    if (limitCurveTuples.Count == 2)
                    {
                        if (commonIRs.Count == 0)
                            sol = 2;
                        else if (commonIRs.Count == 1)
                            sol = 1;
                    }
                    else if (commonIRs.Count == 0)
                    {
                        sol = 1;
                    }
                                                         
                    // Only a pair where at least one side is a curve limit is handled; that side
                    // is the curve whose end gets moved, and the other counts as a split curve
                    // when it is not a curve limit.
                    if (sol > 0)
                    {
                        var existingIR = (commonIRs.Count == 0) ? null : commonIRs[0];
                        if (curveTup1.Item2.IsCurveLimit())
                        {
                            TryCloseGapsBetweenLimitCurves(curveTup1.Item1, curveTup2.Item1, !curveTup2.Item2.IsCurveLimit(), existingIR, sol,
                                freeEdgeCurveAdjustTolerance);
                        }
                        else if (curveTup2.Item2.IsCurveLimit())
                        {
                            TryCloseGapsBetweenLimitCurves(curveTup2.Item1, curveTup1.Item1, !curveTup1.Item2.IsCurveLimit(), existingIR, sol,
                                freeEdgeCurveAdjustTolerance);
                        }
                    }
                }
            }

            // Closure is judged by the first overload, so any curve still lacking two references
            // makes the result false.
            return AllLimitCurvesHaveTwoIntersectionPoints(limitCurveTuples.Select(tup => tup.Item1));

        }

        /// <summary>
        /// Joins up to solMax ends of the free-edge curve to the end points of the other curve that
        /// lie within gapTolerance of them. sol tracks which end was used last, 1 for start and 2
        /// for end, so a second pass can only attach the opposite end.
        /// </summary>
        private static void TryCloseGapsBetweenLimitCurves (Curve freeEdgeCurveLimit, Curve otherLimitCurve, bool otherCurveIsSplitCurve,
            CurvePoint existingIntersection, int solMax, double gapTolerance, bool allowModify = true)
        {
            // An existing shared reference at the free-edge start or end blocks that end, so only
            // the other end is tried.
            int sol = -1;
            if (existingIntersection != null)
            {
                if (freeEdgeCurveLimit.IsPointOnCurveStart(existingIntersection, gapTolerance))
                    sol = 1;
                else if (freeEdgeCurveLimit.IsPointOnCurveEnd(existingIntersection, gapTolerance))
                    sol = 2;
            }
            for (int i = 0; i < solMax; i++)
            {
                bool hasGap = false;
                // The other curve's first point is tried against both free-edge ends before its
                // last point is tried.
                var otherCurvePoint = otherLimitCurve.CurvePoints[0];
                if (sol != 1 && freeEdgeCurveLimit.IsPointOnCurveStart(otherCurvePoint, gapTolerance))
                {
                    sol = 1;
                    hasGap = true;  
                }
                else if (sol != 2 && freeEdgeCurveLimit.IsPointOnCurveEnd(otherCurvePoint, gapTolerance))
                {
                    sol = 2;
                    hasGap = true;
                }
                else
                {
                    otherCurvePoint = otherLimitCurve.CurvePoints[otherLimitCurve.CurvePoints.Count -1];
                    if (sol != 1 && freeEdgeCurveLimit.IsPointOnCurveStart(otherCurvePoint, gapTolerance))
                    {
                        sol = 1;
                        hasGap = true;
                    }
                    else if (sol != 2 && freeEdgeCurveLimit.IsPointOnCurveEnd(otherCurvePoint, gapTolerance))
                    {
                        sol = 2;
                        hasGap = true;
                    }
                }

                // hasGap is true when an end point of the other curve was found within
                // gapTolerance of the selected free-edge end.
                if (hasGap)
                {
                    if (sol == 1)
                    {
                        // With allowModify, the free-edge end is moved onto the other curve's
                        // point and its segments are rebuilt so the geometry matches the new end
                        // point.
                        if (allowModify)
                        {
                            freeEdgeCurveLimit.CurvePoints[0].Point3D = new Point3D(otherCurvePoint.Point3D.X, otherCurvePoint.Point3D.Y, otherCurvePoint.Point3D.Z);
                            freeEdgeCurveLimit.CreateCurveSegments();
                        }

                        // Both curves receive their own new CurvePoint at the joint, each pointing
                        // at the partner curve, and neither gets a duplicate.
                        freeEdgeCurveLimit.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(otherCurvePoint) { Curve = otherLimitCurve });
                        otherLimitCurve.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(otherCurvePoint) { Curve = freeEdgeCurveLimit });
                    }
                    else if (sol == 2)
                    {
                        if (allowModify)
                        {
                            freeEdgeCurveLimit.CurvePoints[freeEdgeCurveLimit.CurvePoints.Count - 1].Point3D = new Point3D(otherCurvePoint.Point3D.X, otherCurvePoint.Point3D.Y, otherCurvePoint.Point3D.Z);
                            freeEdgeCurveLimit.CreateCurveSegments();
                        }

                        freeEdgeCurveLimit.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(otherCurvePoint) { Curve = otherLimitCurve });
                        otherLimitCurve.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(otherCurvePoint) { Curve = freeEdgeCurveLimit });
                    }
                }
                else
                {
                    // Check for swap of split curves
                    if (otherCurveIsSplitCurve)
                    {
                        // When no end points match, the free-edge ends are compared with the
                        // nearest points on the other curve itself, so an end can meet the other
                        // curve away from its end points.
                        Point3D p1 = otherLimitCurve.NearestPointOnCurve(freeEdgeCurveLimit.CurvePoints[0].Point3D, gapTolerance);
                        Point3D p2 = otherLimitCurve.NearestPointOnCurve(freeEdgeCurveLimit.CurvePoints[freeEdgeCurveLimit.CurvePoints.Count - 1].Point3D, gapTolerance);
                        // Only one end is updated per pass, the start taking priority; no
                        // intersection references are added on this path.
                        if (freeEdgeCurveLimit.CurvePoints[0].DistanceToSquared(p1) < gapTolerance * gapTolerance)
                        {
                            freeEdgeCurveLimit.UpdatePointCoordinatesFromIntersectingCurve(otherLimitCurve, new CurvePoint(p1), freeEdgeCurveLimit.CurvePoints[0]);
                        }
                        else if (freeEdgeCurveLimit.CurvePoints[freeEdgeCurveLimit.CurvePoints.Count - 1].DistanceToSquared(p2) < gapTolerance * gapTolerance)
                        {
                            freeEdgeCurveLimit.UpdatePointCoordinatesFromIntersectingCurve(otherLimitCurve, new CurvePoint(p2), freeEdgeCurveLimit.CurvePoints[freeEdgeCurveLimit.CurvePoints.Count - 1]);
                        }

                    }
                }
            }
        }



        /// <summary>
        /// Intersects every pair of limit curves once (i less than j) and collects the pairs for
        /// which no intersection strategy applies.
        /// </summary>
        private void IntersectLimitCurves_UsingIntersectionEntriesAndPlanes(out List<Tuple<Curve, Curve>> curvePairsNotPossibleToIntersect) 
        {
            curvePairsNotPossibleToIntersect = new List<Tuple<Curve, Curve>>();
            var curves = GetLimitCurves();
            for (int i = 0; i < curves.Count; i++)
            {
                var tuple1 = curves[i];
                if (tuple1 == null)
                    continue;

                var curve1 = tuple1.Item1;
                var limit1 = tuple1.Item2;

                for (int j = i+1; j < curves.Count; j++)
                {
                    var tuple2 = curves[j];
                    if (tuple2 == null)
                        continue;

                    var curve2 = tuple2.Item1;
                    var limit2 = tuple2.Item2;

                    // Two different limits on the same surface are not intersected with each
                    // other.
                    if ((limit1 != limit2) && (limit1.Surface != null) && (limit1.Surface == limit2.Surface))
                        continue;

                    // Curves from the same limit or from surfaces with the same owner first get
                    // references at touching end points, without being moved.
                    if (limit1 == limit2 || SurfaceLimitsHaveSameOwner(limit1, limit2))
                    {
                        AddInterSectionReferencesToCurvesWithSameOwner(curve1, curve2);
                    }

                    // A false result only means that no strategy applied; a pair with no
                    // intersection point still counts as intersected.
                    if (!IntersectTwoCurves_UsingIntersectionEntriesAndPlanes(curve1, curve2))
                    {
                        curvePairsNotPossibleToIntersect.Add(new Tuple<Curve, Curve>(curve1, curve2));                       
                    }
                }
            }
        }

        private static void AddInterSectionReferencesToCurvesWithSameOwner(Curve curve1, Curve curve2)
        {
             // solMax 1 makes at most one joint, false disables the split-curve fallback, and
             // false for allowModify leaves the coordinates unchanged while still adding
             // references.
             TryCloseGapsBetweenLimitCurves(curve1, curve2, false, null, 1, Tolerance.Snap, false);
        }

        /// <summary>
        /// Limits whose surfaces are not both SurfaceObject instances are never treated as having
        /// the same owner.
        /// </summary>
        private static bool SurfaceLimitsHaveSameOwner(SurfaceLimit limit1, SurfaceLimit limit2)
        {
            var so1 = (limit1.Surface as SurfaceObject);
            if (so1 != null)
            {
                var so2 = (limit2.Surface as SurfaceObject);
                if (so2 != null)
                {
                    return so1.OwnerSurface == so2.OwnerSurface;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries three strategies in order: entry-against-entry intersection when both curves have
        /// intersection entries, then intersecting the owner surface with planes at the curve
        /// points, then one curve's entries against the other curve's plane. Found points that lie
        /// on both curves get shared references; points close to both are snapped instead.
        /// </summary>
        private bool IntersectTwoCurves_UsingIntersectionEntriesAndPlanes(Curve curve1, Curve curve2)          
        {
            List<CurvePoint> intersectionPoints;
            // 1) Intersect based on Geom.Modeling.IntersectionEntries
            if (CurveHasIntersectionEntries(curve1) && CurveHasIntersectionEntries(curve2))
            {
                // Used only when both curves carry intersection entries; this surface is passed
                // along with the snap tolerance.
                intersectionPoints = curve1.IntersectCurveCurveIntersectionEntries(curve2, 1000, Tolerance.Snap, this);
            }            
            else
            {
                // 2) Intersectcurves using planes located in curve points
                List<Tuple<PlaneObject, PlaneObject>> planes;
                if (CanIntersectSurfaceWithCurvePlanes(curve1, curve2, out planes))
                {
                    intersectionPoints = new List<CurvePoint>();
                    foreach (var tup in planes)
                    {
                        // Each plane pair is intersected with the owner surface only, and the
                        // results from all pairs are merged without duplicates.
                        List<CurvePoint> foundIntersectingPoints = IntersectHelper.IntersectSurfacesWithTwoPlanes(new List<Surface>{OwnerSurface}, tup.Item1, tup.Item2);
                        intersectionPoints.AddIfValueNotExisting(foundIntersectingPoints);
                    }
                }
                else
                {
                    // 3) Intersect IntersectionEntries with plane
                    PlaneObject plane;
                    // curve1's entries are tried against curve2's plane first; the reverse is
                    // tried only if that is not possible.
                    if (CurveHasIntersectionEntries(curve1) && CanIntersectIntersectionEntriesAndCurvePlane(curve2, curve1, out plane))
                    {
                        intersectionPoints = curve1.IntersectionEntries.IntersectEntriesPlanarCurve(plane, curve2, solMax: 10, addIntersectionPointToCurve: false);
                    }
                    else
                    {
                        if (CurveHasIntersectionEntries(curve2) && CanIntersectIntersectionEntriesAndCurvePlane(curve1, curve2, out plane))
                        {
                            intersectionPoints = curve2.IntersectionEntries.IntersectEntriesPlanarCurve(plane, curve1, solMax: 10, addIntersectionPointToCurve: false);
                        }
                        
                        else
                        {
                            // This is the only path that returns false: no strategy could be
                            // applied.
                            return false;
                        }
                    }


                }
            }

            // A null or empty result counts as success with nothing to record.
            if (!(intersectionPoints?.Count > 0))
                return true;

            //Try adjust intersection points that are far apart (not possible to intersect)
            var curvePoints = new List<CurvePoint>();
            foreach (var ccp in intersectionPoints)
            {
                // Points on both curves within snap tolerance are kept for shared references; any
                // other point is considered for snapping.
                var b1 = curve1.IsCurvePointOnCurve(ccp, Tolerance.Snap);
                bool b2 = curve2.IsCurvePointOnCurve(ccp, Tolerance.Snap);
                if (b1 && b2)
                {
                    curvePoints.Add(ccp);
                }

                if (!b1 || !b2)
                {
                    double factor;
                    Point3D p1 = curve1.NearestPointOnCurve(ccp.Point3D, Tolerance.Snap, out factor);
                    // A squared distance below 0.01 means within 0.1 of the curve, e.g. a point
                    // 0.05 away gives 0.0025 and is snapped, while one 0.2 away gives 0.04 and is
                    // left alone.
                    if (ccp.DistanceToSquared(p1) < 0.01)
                    {
                        Point3D p2 = curve2.NearestPointOnCurve(ccp.Point3D, Tolerance.Snap, out factor);
                        if (ccp.DistanceToSquared(p2) < 0.01)
                        {
                            CurvePoint snapPoint1 = ccp;
                            // curve2's side gets its own CurvePoint object, and a curve that
                            // missed the point gets its nearest point instead of the found one.
                            CurvePoint snapPoint2 = new CurvePoint(ccp);
                            if (!b1)
                            {
                                snapPoint1 = new CurvePoint(p1);
                            }
                            if (!b2)
                            {
                                snapPoint2 = new CurvePoint(p2);
                            }

                            // Both curves may be changed so they meet; snapped points are not
                            // added to curvePoints, so this call alone must connect them.
                            SurfaceHelper.MakeTwoCurvesIntersectingByNearestPoints(curve1,
                                curve2, snapPoint1, snapPoint2, null, ModifyCurveOptions.ModifyIfPossibleAndSegmentIsCurved, ModifyCurveOptions.ModifyIfPossibleAndSegmentIsCurved);
                        }
                    }
                }
            }

            // Only points that already lay on both curves get shared references here.
            AddReferenceToCommonIntersectionPoints(curvePoints, curve1, curve2);

            return true;
        }

    }
}
