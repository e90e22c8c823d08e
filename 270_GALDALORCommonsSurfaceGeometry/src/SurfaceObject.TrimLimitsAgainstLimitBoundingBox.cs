/*
 * Trims or splits the surface's limit curves so they stop at their limit's bounding box, after
 * first reconciling intersection references between pairs of limit curves. The (curve, limit)
 * pairs are collected and any invalid boxes are rebuilt. Three pairwise passes then add references
 * where boxes touch and record shared references. A two-iteration trim loop trims, splits or
 * discards curves, and cleans loose references on its second iteration. Finally, loose references
 * lying where removed ones were are dropped, and references that match only under a looser
 * tolerance are cross-linked between curve pairs; every stage edits the curves'
 * IntersectionReferences, so the order of stages matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Tries to trim limits against limit bounding box.
        /// </summary>
        private void TrimLimitsAgainstLimitBoundingBox()
        {
            // Working list for the trim loop: items are removed as curves are trimmed or found
            // unusable, so the second trim iteration only revisits curves the first left in place.
            List<Tuple<Curve, SurfaceLimit>> limitCurves = GetLimitCurves();
            // Each entry holds the common references of one curve pair plus both curves; it is
            // filled before any trimming and read only in the second trim iteration.
            List<Tuple<List<CurvePoint>, Curve, Curve>> insideCommonIntersectionPoints = new List<Tuple<List<CurvePoint>, Curve, Curve>>();
                
            foreach (Tuple<Curve, SurfaceLimit> item in limitCurves)
            {
                // A box that is present but reports itself invalid is replaced by a new box that
                // is reset and then updated from the old one; null boxes stay null and are skipped
                // by the later passes.
                if (item.Item2.BoundingBox != null && !item.Item2.BoundingBox.IsValid)
                {
                    BoundingBox boundingBoxLimit = new BoundingBox();
                    boundingBoxLimit.Reset();
                    boundingBoxLimit.Update(item.Item2.BoundingBox);
                    item.Item2.BoundingBox = boundingBoxLimit;
                }
            }

            // First pairwise pass; j starts at i + 1 so each unordered pair is tested once and no
            // curve is paired with itself.
            for (int i = 0; i < limitCurves.Count; i++)
            {
                var curveA = limitCurves[i]?.Item1;
                if (curveA != null && limitCurves[i].Item2.BoundingBox != null)
                {
                    for (int j = i + 1; j < limitCurves.Count; j++)
                    {
                        var curveB = limitCurves[j]?.Item1;
                        if (curveB != null && limitCurves[j].Item2.BoundingBox != null)
                        {
                            var tol = Tolerance.Snap;
                            // References are added only when the overlap test returns true,
                            // isFound is set, and the two limits' boxes touch within
                            // BoundingBoxTightness.
                            if (curveA.IsOverlapping(curveB, tol, Tolerance.Snap * 10,out var outResult1, out var outResult2,out var isFound,out var error))
                            {
                                if (isFound && limitCurves[i].Item2.BoundingBox.IsTouching(limitCurves[j].Item2.BoundingBox, out var outCommonEdgeIndexesA, Tolerance.BoundingBoxTightness))
                                {
                                    // The same edge-index list from the touch test is applied to
                                    // both curves, each against its own limit's box.
                                    this.AddIntersectionReferenceToLimitFromBoundingBoxIntersection(curveA, outCommonEdgeIndexesA, limitCurves[i].Item2.BoundingBox, Tolerance.BoundingBoxTightness);
                                    this.AddIntersectionReferenceToLimitFromBoundingBoxIntersection(curveB, outCommonEdgeIndexesA, limitCurves[j].Item2.BoundingBox, Tolerance.BoundingBoxTightness);
                                }
                            }
                        }
                    }
                }
            }
                
            // Second pairwise pass for pairs where exactly one limit has a box: the checks below
            // require at least one box to be non-null and at least one to be null.
            for (int indexA = 0; indexA < limitCurves.Count; indexA++)
            {
                var curveA = limitCurves[indexA]?.Item1;
                if (curveA != null)
                {
                    for (int indexB = indexA + 1; indexB < limitCurves.Count; indexB++)
                    {
                        var curveB = limitCurves[indexB]?.Item1;
                        if (curveB != null)
                        {
                            if (limitCurves[indexA].Item2.BoundingBox != null || limitCurves[indexB].Item2.BoundingBox != null)
                            {
                                if (limitCurves[indexA].Item2.BoundingBox == null || limitCurves[indexB].Item2.BoundingBox == null)
                                {
                                    if (limitCurves[indexA].Item2.BoundingBox != null)
                                    {
                                        // Limit A has the box: if it touches curve B, the
                                        // reference goes to curve B, with curve A passed as the
                                        // other curve.
                                        if ((limitCurves[indexA].Item2.BoundingBox.IsTouching(curveB, out var outCommonEdgeIndexesA, Tolerance.BoundingBoxTightness)))
                                        {
                                            this.AddIntersectionReferenceToLimitsFromTouchingBoundingBox(curveB, outCommonEdgeIndexesA, curveA, Tolerance.BoundingBoxTightness);
                                        }
                                    }
                                    else if (limitCurves[indexB].Item2.BoundingBox.IsTouching(curveA, out var outCommonEdgeIndexB, Tolerance.BoundingBoxTightness))
                                    {
                                        // Reached only when A's box is null, so B's box is
                                        // non-null by the check above; the roles of the two curves
                                        // are mirrored.
                                        this.AddIntersectionReferenceToLimitsFromTouchingBoundingBox(curveA, outCommonEdgeIndexB, curveB,Tolerance.BoundingBoxTightness);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Third pairwise pass: for every pair with at least one box, the shared intersection
            // references found with a null tolerance argument are captured before trimming changes
            // the curves.
            for (int indexA = 0; indexA < limitCurves.Count; indexA++)
            {
                var curveA = limitCurves[indexA]?.Item1;
                if (curveA != null)
                {
                    for (int indexB = indexA + 1; indexB < limitCurves.Count; indexB++)
                    {
                        var curveB = limitCurves[indexB]?.Item1;
                        if (curveB != null)
                        {
                            if (limitCurves[indexA].Item2.BoundingBox != null || limitCurves[indexB].Item2.BoundingBox != null)
                            {
                                var commonPointsIncludingToleranced = GetCommonIntersectionReferences(curveA, curveB, null);
                                if (commonPointsIncludingToleranced.Count > 0)
                                {
                                    insideCommonIntersectionPoints.Add(new Tuple<List<CurvePoint>, Curve, Curve>(commonPointsIncludingToleranced, curveA, curveB));
                                }
                            }
                        }
                    }
                }
            }

            // Squared threshold for a distance of twice the box tightness; for example, a
            // tightness of 0.01 gives a distance of 0.02 and a squared value of 0.0004, compared
            // against squared distances below.
            var doubleBoundingBoxToleranceSnapSquared = (Tolerance.BoundingBoxTightness * 2) * (Tolerance.BoundingBoxTightness * 2);
              

            // Collects references that curves lost through trimming or splitting; used after the
            // loop to drop loose references at the same places.
            List<CurvePoint> removedIntersectionRefefences = new List<CurvePoint>();
            // Iteration 0 only trims curves with a single trim interval; iteration 1 first
            // re-homes loose references, then also splits multi-interval curves and removes curves
            // with disordered intersections.
            for (int loopTrimCount = 0; loopTrimCount < 2; loopTrimCount++)
            {
                if (loopTrimCount == 1)
                {
                    // Loose references come as a map from the point to the curve that owns it.
                    GetLooseIntersectionReferences(out _, out var looseIntersectionReferences, false);
                    foreach (var looseIntMap in looseIntersectionReferences)
                    {
                        foreach (var commonPoints in insideCommonIntersectionPoints)
                        {
                            foreach (var commonPoint in commonPoints.Item1)
                            {
                                // Band test: the loose point is closer than twice the box
                                // tightness to a common point but farther than the intersect
                                // tolerance; with tightness 0.01 and an intersect tolerance of
                                // 0.001, a distance of 0.005 lies inside the band.
                                if (commonPoint.DistanceToSquared(looseIntMap.Key) < (doubleBoundingBoxToleranceSnapSquared) && (commonPoint.DistanceToSquared(looseIntMap.Key) > (Tolerance.Intersect * Tolerance.Intersect)))
                                {
                                    var removeLooseIntersectionReference = false;
                                    // A curve of the pair that does not own the loose point, and
                                    // that has the common point on it within Snap, gets a pair
                                    // keyed by the loose point with the common point as its second
                                    // value.
                                    if (commonPoints.Item2 != looseIntMap.Value &&
                                        commonPoints.Item2.IsCurvePointOnCurve(commonPoint, Tolerance.Snap))
                                    {
                                        commonPoints.Item2.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(new Tuple<CurvePoint, CurvePoint>(new CurvePoint(looseIntMap.Key), new CurvePoint(commonPoint)));
                                        removeLooseIntersectionReference = true;
                                    }
                                    if (commonPoints.Item3 != looseIntMap.Value &&
                                        commonPoints.Item3.IsCurvePointOnCurve(commonPoint, Tolerance.Snap))
                                    {
                                        commonPoints.Item3.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(new Tuple<CurvePoint, CurvePoint>(new CurvePoint(looseIntMap.Key), new CurvePoint(commonPoint)));
                                        removeLooseIntersectionReference = true;
                                    }
                                    // If either curve took the point, the owner's loose reference
                                    // is re-added keyed by the common point with the loose point
                                    // as second value; otherwise it is simply dropped.
                                    if (removeLooseIntersectionReference)
                                    {
                                        looseIntMap.Value?.IntersectionReferences.Remove(looseIntMap.Key);
                                        looseIntMap.Value?.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(new Tuple<CurvePoint, CurvePoint>(new CurvePoint(commonPoint), new CurvePoint(looseIntMap.Key)));
                                    }
                                    else
                                    {
                                        looseIntMap.Value?.IntersectionReferences.Remove(looseIntMap.Key);
                                    }
                                }
                                else if (commonPoint.DistanceToSquared(looseIntMap.Key) < (Tolerance.SnapSquared))
                                {
                                    // Reached when the point lies outside the band; if it still
                                    // sits within Snap of the common point, the loose reference is
                                    // dropped from its owner.
                                    looseIntMap.Value?.IntersectionReferences.Remove(looseIntMap.Key);
                                }
                            }
                        }
                    }
                }

                // Iterates over a copy because items are removed from limitCurves inside the loop.
                foreach (var item in (limitCurves.ToList()))
                {
                    var limitCurve = item.Item1;
                    var surfaceLimit = item.Item2;
                    // Curves whose limit has no box, or which carry no intersection references,
                    // leave the working list without being trimmed.
                    if (surfaceLimit.BoundingBox == null || limitCurve.IntersectionReferences.Count <= 0)
                    {
                        limitCurves.Remove(item);
                        continue;
                    }

                    // Points where the curve meets the limit box boundary drive both the box
                    // adjustment and the computation of trim intervals.
                    var curvePointsOnLimitBoundingBoxEdge = this.GetCurvePointsOnBoundingBoxBoundary(limitCurve, surfaceLimit.BoundingBox);
                    BoundingBoxLimit limitBoundingBoxTemp = new BoundingBoxLimit(surfaceLimit.BoundingBox);
                    // A BoundingBoxLimit built from the limit's box is adjusted to those boundary
                    // points before it is used to find the trim intervals.
                    limitBoundingBoxTemp = this.AdjustLimitBoundingBoxToIntersectionPoints(curvePointsOnLimitBoundingBoxEdge, surfaceLimit, limitBoundingBoxTemp);
                    var trimAreaUsingLimitBoundingBox = GetTrimIntervalsOnCurveCrossingLimit(limitCurve, curvePointsOnLimitBoundingBoxEdge, limitBoundingBoxTemp, null, out var isIntersectionDisordered);
                        
                    // A disordered curve is left alone in iteration 0; in iteration 1 it is taken
                    // off the limit, its references are cleared, it is kept in the limit's error
                    // backup list and removed from the surface.
                    if ((isIntersectionDisordered))
                    {
                        if (loopTrimCount != 0)
                        {
                            //// remove the curve and prepare for the new application
                            surfaceLimit.IntersectionCurves.Remove(limitCurve);
                            limitCurve.IntersectionReferences.Clear();
                            surfaceLimit.backedUpErrorResultCurves.Add(limitCurve);
                            this.RemoveCurve(limitCurve);
                        }
                    }
                    else if (trimAreaUsingLimitBoundingBox.Count == 1)
                    {
                        // Snapshot of the references before trimming, so that any reference the
                        // trim drops can be recorded as removed.
                        List<CurvePoint> storeIntersectionRefs = limitCurve.IntersectionReferences.ToList();
                        limitCurve.Trim(trimAreaUsingLimitBoundingBox[0], true, true);
                        // Trimmed curves leave the working list so iteration 1 does not trim them
                        // again.
                        limitCurves.Remove(item);
                        removedIntersectionRefefences.AddRange(storeIntersectionRefs.Where(r => !limitCurve.IntersectionReferences.Contains(r)));
                    }
                    else if (trimAreaUsingLimitBoundingBox.Count > 1 && loopTrimCount != 0)
                    {
                        //// Split curve into new curves
                        var storeIntersectionRefs = limitCurve.IntersectionReferences.ToList();
                        // The curve is split at every interval, and pieces whose box is completely
                        // outside a limit are discarded.
                        var splittedCurves = limitCurve.Split(trimAreaUsingLimitBoundingBox, true, true);
                        splittedCurves = splittedCurves.Where(s => !this.IsBoundingBoxCompletelyOutsideALimit(s.BoundingBox)).ToList();
                        // If no piece survives, the original curve is kept unchanged on the limit
                        // and the surface.
                        if (splittedCurves.Count > 0)
                        {
                            // Pieces are inserted right after the original so the limit's curve
                            // order is kept; the original is removed afterwards at this same
                            // index, which the insertion after it does not shift.
                            int indexToBeRemoved = surfaceLimit.IntersectionCurves.IndexOf(limitCurve);
                            surfaceLimit.IntersectionCurves.InsertRange(indexToBeRemoved + 1, splittedCurves);
                                
                            // Every piece added to the surface is flagged as lying on the
                            // boundary.
                            foreach (CurveReference addedCurve in this.AddCurves(splittedCurves))
                            {
                                addedCurve.OnBoundary = true;
                            }
                            ///// Remove Intersection reference point that are no longer valid point //////////////////////////
                            foreach (var storeIntersectionRef in storeIntersectionRefs)
                            {
                                // A stored reference survives if any piece holds a reference
                                // within Snap of it; otherwise it is recorded as removed.
                                bool useStoreInsecRef = false;
                                foreach (var splitCurve in splittedCurves)
                                {
                                    if (splitCurve.IntersectionReferences.Any(r => r.DistanceToSquared(storeIntersectionRef) < (Tolerance.SnapSquared)))
                                    {
                                        useStoreInsecRef = true;
                                        break;
                                    }
                                }
                                if (!useStoreInsecRef)
                                {
                                    removedIntersectionRefefences.Add(storeIntersectionRef);
                                }
                            }
                            ///// End of Remove loose intersection reference points //////////            
                            surfaceLimit.IntersectionCurves.RemoveAt(indexToBeRemoved);
                            // Removes the original, now replaced by its pieces, from the surface.
                            this.RemoveCurve(limitCurve);
                        }
                    }
                }
            }

            //// Remove loose int at the same place as accepted int
            GetLooseIntersectionReferences(out _, out var remainingLooseIntersectionReferences, false, Tolerance.BoundingBoxTightness * 2);
            // Loose references are gathered here with a tolerance of twice the box tightness.
            foreach (KeyValuePair<CurvePoint, Curve> intRefToRemove in remainingLooseIntersectionReferences)
            {
                foreach (CurvePoint removedIntersectionRef in removedIntersectionRefefences)
                {
                    // A pair is skipped unless the two points match: the same object, within Snap
                    // of each other, or within Snap of one of the other point's tolerant points.
                    if (intRefToRemove.Key != removedIntersectionRef && 
                        intRefToRemove.Key.DistanceToSquared(removedIntersectionRef) >= Tolerance.SnapSquared &&
                        !intRefToRemove.Key.TolerantPoints.Any(t=>t.DistanceToSquared(removedIntersectionRef) < Tolerance.SnapSquared) &&
                        !removedIntersectionRef.TolerantPoints.Any(t=>t.DistanceToSquared(intRefToRemove.Key) < Tolerance.SnapSquared))
                    {
                        continue;
                    }
                    // The matching loose reference is removed from the curve that owns it.
                    intRefToRemove.Value.IntersectionReferences.Remove(intRefToRemove.Key);
                }
            }

            // Setting the intersection reference points to opposite limit curve if they are close enough.                          
            limitCurves = GetLimitCurves();
            // Final pass over a fresh set of limit curves, since trimming and splitting changed
            // which curves exist.
            for (int indexA = 0; indexA < limitCurves.Count; indexA++)
            {
                var curveA = limitCurves[indexA]?.Item1;
                if (curveA != null)
                {
                    for (int indexB = indexA + 1; indexB < limitCurves.Count; indexB++)
                    {
                        var curveB = limitCurves[indexB]?.Item1;
                        if (curveB != null)
                        {
                            if (limitCurves[indexA].Item2.BoundingBox != null || limitCurves[indexB].Item2.BoundingBox != null)
                            {
                                // References common to both curves under twice the box tightness;
                                // the call on the next line uses the default tolerance, and work
                                // is done only when the looser call finds more points than the
                                // strict one.
                                var commonPointsIncludingToleranced = GetCommonIntersectionReferences(curveA, curveB, 2 * Tolerance.BoundingBoxTightness);
                                if (commonPointsIncludingToleranced.Count > 0)
                                {
                                    var commonPoints = GetCommonIntersectionReferences(curveA, curveB);
                                    if (commonPointsIncludingToleranced.Count > commonPoints.Count)
                                    {
                                        if (commonPoints.Count > 0)
                                        {
                                            // Loose references that match only under the looser
                                            // tolerance and lie near a strict common point are
                                            // dropped from their owner and from the loose list, so
                                            // they are not cross-linked below.
                                            GetLooseIntersectionReferences(out _, out var looseIntReferences, false);
                                            foreach (var intRefCommon in looseIntReferences)
                                            {
                                                if (commonPointsIncludingToleranced.Contains(intRefCommon.Key) && commonPoints.All(a=>a != intRefCommon.Key) && 
                                                    commonPoints.Any(a=>a.DistanceToSquared(intRefCommon.Key) < doubleBoundingBoxToleranceSnapSquared)) 
                                                {
                                                    intRefCommon.Value.IntersectionReferences.Remove(intRefCommon.Key);
                                                    commonPointsIncludingToleranced.Remove(intRefCommon.Key);
                                                }
                                            }
                                        }
                                        // Each remaining loose-only point is cross-linked when
                                        // both curves hold a reference within twice the box
                                        // tightness of it.
                                        foreach (var curvePoint in commonPointsIncludingToleranced)
                                        {
                                            if (!commonPoints.Contains(curvePoint))
                                            {
                                                var curvePointA = curveA.IntersectionReferences.FirstOrDefault(r => r.DistanceToSquared(curvePoint) < doubleBoundingBoxToleranceSnapSquared);
                                                var curvePointB = curveB.IntersectionReferences.FirstOrDefault(r => r.DistanceToSquared(curvePoint) < doubleBoundingBoxToleranceSnapSquared);
                                                if (curvePointA != null && curvePointB != null)
                                                {
                                                    // Each curve gets a pair keyed by the other curve's
                                                    // point with its own point as second value, so both
                                                    // curves name the same intersection.
                                                    curveA.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(new Tuple<CurvePoint, CurvePoint>(new CurvePoint(curvePointB.Point3D), new CurvePoint(curvePointA.Point3D)));
                                                    curveB.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(new Tuple<CurvePoint, CurvePoint>(new CurvePoint(curvePointA.Point3D), new CurvePoint(curvePointB.Point3D)));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
