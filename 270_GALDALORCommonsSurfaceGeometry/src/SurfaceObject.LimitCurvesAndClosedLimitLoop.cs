/*
 * Works on the curves where this surface meets its limit surfaces, which are kept per limit in
 * SurfaceLimit.IntersectionCurves, together with the intersection references stored on each curve.
 * Some helpers adjust a limit's bounding points or bounding box to nearby intersection references.
 * Others drop curves that lie outside a limit box or a limit, merge or split overlapping curves
 * from different limits, and trim curves that cross limits. HasWellDefinedClosedLimitLoop decides
 * whether the valid limit curves form a closed loop, records the answer in _hasClosedLimitLoop,
 * and trims the curves when they do. Most steps iterate over the snapshot list from
 * GetLimitCurves, so they can edit the limits' own curve lists and call RemoveCurve while looping.
 */
#region

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Links the two curves at intersection references taken from the bounding-box curve, but
        /// only those that snap to either end of limitCurve. Both curves get the reference added,
        /// and the method returns true if at least one candidate passed the on-curve test.
        /// Candidates already near an entry of existingIntRefs are skipped. That list is not
        /// updated in the loop, so it filters only against references that existed before the call.
        /// </summary>
        private bool AddBBIntRefsToLimitCurveEndsTolerant(Curve limitCurve, Curve limitCurveWithBB, List<CurvePoint> intRefsOnCurveWithBB, List<CurvePoint> existingIntRefs,
            double tolerance)
        {
            // Compares squared distances so no square root is needed; for example, a tolerance of
            // 0.01 becomes 0.0001.
            var toleranceSquared = tolerance * tolerance;
            var retVal = false;
            foreach (var p in intRefsOnCurveWithBB)
            {
                if (existingIntRefs.Any(x => x.DistanceToSquared(p) < toleranceSquared))
                    continue;
                // Only the first and last curve points of limitCurve count here, so references at
                // interior points of the limit curve are never added.
                if ((limitCurve.CurvePoints[0].DistanceToSquared(p) < Tolerance.SnapSquared ||
                     limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].DistanceToSquared(p) < Tolerance.SnapSquared))
                {
                    if (limitCurveWithBB.ICurvePointOnCurve(p, out var u, out var start, out var end, out var distanceSquared, tolerance))
                    {
                        // Within snap distance the point is taken to lie on the bounding-box
                        // curve, so the same plain point goes into both curves' reference lists.
                        if (distanceSquared < Tolerance.SnapSquared)
                        {
                            limitCurveWithBB.IntersectionReferences.AddIfValueNotExistingCheckTolerantPoints(new CurvePoint(p), out _);
                            limitCurve.IntersectionReferences.AddIfValueNotExistingCheckTolerantPoints(new CurvePoint(p), out _);
                        }
                        else
                        {
                            // The point is off the bounding-box curve but within tolerance, so its
                            // projection onto that curve is paired with it. Each curve gets the
                            // pair with the two points in swapped order.
                            var pointOnBbEdge = limitCurveWithBB.NearestPointOnCurve(p.Point3D, tolerance);
                            limitCurveWithBB.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(
                                new Tuple<CurvePoint, CurvePoint>(new CurvePoint(p), new CurvePoint(pointOnBbEdge)));
                            limitCurve.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(
                                new Tuple<CurvePoint, CurvePoint>(new CurvePoint(pointOnBbEdge), new CurvePoint(p)));
                        }

                        retVal = true;
                    }
                }
            }

            if (retVal)
                return true;
            return false;
        }


        /// <summary>
        /// Moves each bounding point of the limit onto the nearest intersection reference found
        /// within a search radius, gathered from all of the limit's intersection curves. If no
        /// reference is within range, the point moves onto the nearest point of the curves instead,
        /// provided that point is close enough.
        /// </summary>
        private void AdjustLimitBoundingPointsToIntersectionPoints(SurfaceLimit limit)
        {
            List<CurvePoint> intRefOnBoundaryPoint1 = new List<CurvePoint>();
            List<CurvePoint> intRefOnBoundaryPoint2 = new List<CurvePoint>();
            // When the start and end points are at most 2 × SnapTolerant apart (squared distance ≤
            // 4 × SnapTolerant²), the radius is halved. For example, points 1.5 × SnapTolerant
            // apart get search disks of radius 0.5 × SnapTolerant that no longer overlap. A
            // reference can still land in both lists if the points are closer than SnapTolerant.
            var distance = limit.BoundingPoints.StartPoint.DistanceToSquared(limit.BoundingPoints.EndPoint) <= Tolerance.SnapTolerant * Tolerance.SnapTolerant * 4
                ? Tolerance.SnapTolerant / 2
                : Tolerance.SnapTolerant;
            foreach (Curve curve in limit.IntersectionCurves)
            {
                foreach (CurvePoint p in curve.IntersectionReferences)
                {
                    if (limit.BoundingPoints.StartPoint.DistanceToSquared(p.Point3D) < distance * distance)
                    {
                        intRefOnBoundaryPoint1.Add(p);
                    }

                    if (limit.BoundingPoints.EndPoint.DistanceToSquared(p.Point3D) < distance * distance)
                    {
                        intRefOnBoundaryPoint2.Add(p);
                    }
                }
            }

            // Several candidates near the start point: the nearest one wins, and on ties the first
            // one found is kept. A new Point3D is built from its coordinates rather than storing
            // the CurvePoint itself.
            if (intRefOnBoundaryPoint1.Count > 1)
            {
                double minDistance = Double.MaxValue;
                int minDistanceIndex = 0;
                for (int i = 0; i < intRefOnBoundaryPoint1.Count; i++)
                {
                    var d = intRefOnBoundaryPoint1[i].DistanceToSquared(limit.BoundingPoints.StartPoint);
                    if (d < minDistance)
                    {
                        minDistance = d;
                        minDistanceIndex = i;
                    }
                }

                limit.BoundingPoints.StartPoint = new Point3D(intRefOnBoundaryPoint1[minDistanceIndex].X, intRefOnBoundaryPoint1[minDistanceIndex].Y,
                    intRefOnBoundaryPoint1[minDistanceIndex].Z);
            }
            else if (intRefOnBoundaryPoint1.Count == 1)
            {
                limit.BoundingPoints.StartPoint = new Point3D(intRefOnBoundaryPoint1[0].X, intRefOnBoundaryPoint1[0].Y, intRefOnBoundaryPoint1[0].Z);
            }
            else
            {
                // No reference lies near the start point, so each intersection curve is projected
                // onto it and the closest projection is used. With no intersection curves, the
                // start point stays unchanged.
                var pointsDistances = new List<Tuple<Point3D, double>>();
                foreach (var curve in limit.IntersectionCurves)
                {
                    var pOnCurve = curve.NearestPointOnCurve(limit.BoundingPoints.StartPoint);
                    pointsDistances.Add(new Tuple<Point3D, double>(pOnCurve, pOnCurve.DistanceToSquared(limit.BoundingPoints.StartPoint)));
                }

                if (pointsDistances.Count > 0)
                {
                    pointsDistances.Sort((p1, p2) => p1.Item2 < p2.Item2 ? -1 : 1);
                    // The closest projection replaces the start point only if its squared distance
                    // is below Tolerance.SnapTolerant.
                    if (pointsDistances[0].Item1.DistanceToSquared(limit.BoundingPoints.StartPoint) < Tolerance.SnapTolerant)
                    {
                        limit.BoundingPoints.StartPoint = new Point3D(pointsDistances[0].Item1.X, pointsDistances[0].Item1.Y, pointsDistances[0].Item1.Z);
                    }
                }
            }

            // Same selection as above, applied to the end point with its own candidate list.
            if (intRefOnBoundaryPoint2.Count > 1)
            {
                double minDistance = Double.MaxValue;
                int minDistanceIndex = 0;
                for (int i = 0; i < intRefOnBoundaryPoint2.Count; i++)
                {
                    var d = intRefOnBoundaryPoint2[i].DistanceToSquared(limit.BoundingPoints.EndPoint);
                    if (d < minDistance)
                    {
                        minDistance = d;
                        minDistanceIndex = i;
                    }
                }

                limit.BoundingPoints.EndPoint = new Point3D(
                    intRefOnBoundaryPoint2[minDistanceIndex].X,
                    intRefOnBoundaryPoint2[minDistanceIndex].Y,
                    intRefOnBoundaryPoint2[minDistanceIndex].Z
                );
            }
            else if (intRefOnBoundaryPoint2.Count == 1)
            {
                limit.BoundingPoints.EndPoint = new Point3D(intRefOnBoundaryPoint2[0].X, intRefOnBoundaryPoint2[0].Y, intRefOnBoundaryPoint2[0].Z);
            }
            else
            {
                // Fallback for the end point, mirroring the one for the start point.
                var pointsDistances = new List<Tuple<Point3D, double>>();
                foreach (var curve in limit.IntersectionCurves)
                {
                    var pOnCurve = curve.NearestPointOnCurve(limit.BoundingPoints.EndPoint);
                    pointsDistances.Add(new Tuple<Point3D, double>(pOnCurve, pOnCurve.DistanceToSquared(limit.BoundingPoints.EndPoint)));
                }

                if (pointsDistances.Count > 0)
                {
                    pointsDistances.Sort((p1, p2) => p1.Item2 < p2.Item2 ? -1 : 1);
                    if (pointsDistances[0].Item1.DistanceToSquared(limit.BoundingPoints.EndPoint) < Tolerance.SnapTolerant)
                    {
                        limit.BoundingPoints.EndPoint = new Point3D(pointsDistances[0].Item1.X, pointsDistances[0].Item1.Y, pointsDistances[0].Item1.Z);
                    }
                }
            }
        }

        /// <summary>
        /// Grows the box step by step through every given point. The first point adjusts
        /// limit.BoundingBox, and each later point adjusts the box produced so far, always with a
        /// margin of 0.002. If the sequence is empty, the bbLimit passed in is returned unchanged.
        /// </summary>
        private BoundingBoxLimit AdjustLimitBoundingBoxToIntersectionPoints(IEnumerable<CurvePoint> intersectionPointsOnBoundary, SurfaceLimit limit, BoundingBoxLimit bbLimit)
        {
            BoundingBox bb = null;
            foreach (var p in intersectionPointsOnBoundary)
            {
                if (bb == null)
                    bb = GetAdjustedBoundingBoxFromPointOnBoundary(limit.BoundingBox, p, 0.002);
                else
                    bb = GetAdjustedBoundingBoxFromPointOnBoundary(bb, p, 0.002);
                bbLimit = new BoundingBoxLimit(bb);
            }

            return bbLimit;
        }

        /// <summary>
        /// Removes a curve from its limit and from the surface when its bounding box neither
        /// overlaps nor touches the limit's box within Tolerance.Snap. Limits without a bounding
        /// box keep all their curves.
        /// </summary>
        private void RemoveLimitIntersectionCurvesOutsideLimitBoundingBox()
        {
            foreach (var (curve, limit) in GetLimitCurves())
            {
                if (limit.BoundingBox != null && !limit.BoundingBox.IsOverlappingOrTouching(curve.BoundingBox, Tolerance.Snap))
                {
                    limit.IntersectionCurves.Remove(curve);
                    RemoveCurve(curve);
                }
            }
        }

        private bool UndefinedLimitRestrictionExists()
        {
            return LimitSurfaces.Any(limit => limit.HasUndefinedRestriction());
        }

        /// <summary>
        /// A closed loop is required when any limit has an undefined restriction, or when the
        /// surface has no limits at all.
        /// </summary>
        private bool IsClosedLimitLoopNeeded()
        {
            return UndefinedLimitRestrictionExists() || this.LimitSurfaces.Count == 0;
        }

        private bool SurfaceObjectLimitExists()
        {
            return this.LimitSurfaces.Any(limit => limit.Surface is SurfaceObject);
        }

        /// <summary>
        /// Flattens the curves of every limit, in limit order, into a new list. Invalid curves are
        /// left out, and the curve objects themselves are shared, not duplicated.
        /// </summary>
        public List<Curve> GetLimitCurvesAsCurveList()
        {
            var limitCurveList = new List<Curve>();
            foreach (var curve in this.LimitSurfaces.SelectMany(lim => lim.IntersectionCurves))
            {
                if (curve.IsValid())
                {
                    limitCurveList.Add(curve);
                }
            }

            return limitCurveList;
        }

        public List<Curve> GetSimplifiedLimitCurvesAsCurveList()
        {
            var limitCurveList = new List<Curve>();
            foreach (var limit in this.LimitSurfaces)
            {
                if (limit.IntersectionCurves.Count > 1)
                {
                    var newCurve = new Curve();
                    foreach (var curv in limit.IntersectionCurves)
                    {
                        if (curv.IsValid())
                            newCurve.AddCurvePoint(new CurvePoint(curv.CurvePoints[0]));
                    }

                    // Closes the polyline with the last point of the final curve; if that curve is
                    // invalid, the polyline ends at the last first-point added.
                    if (limit.IntersectionCurves[limit.IntersectionCurves.Count - 1].IsValid())
                        newCurve.AddCurvePoint(new CurvePoint(limit.IntersectionCurves[limit.IntersectionCurves.Count - 1].CurvePoints.Last()));
                    newCurve.CreateCurveSegments();
                    if (newCurve.IsValid())
                        limitCurveList.Add(newCurve);
                }
                else if (limit.IntersectionCurves.Count == 1)
                {
                    var firstIntersectionCurve = limit.IntersectionCurves[0];
                    if (firstIntersectionCurve.IsValid())
                    {
                        // One curve with more than two points is reduced to its first, middle and
                        // last points. With 7 points the indices are 0, 3 and 6; with 4 points
                        // they are 0, 2 and 3.
                        if (firstIntersectionCurve.CurvePoints.Count > 2)
                        {
                            var newCurve = new Curve();
                            newCurve.AddCurvePoint(new CurvePoint(firstIntersectionCurve.CurvePoints[0]));
                            newCurve.AddCurvePoint(new CurvePoint(firstIntersectionCurve.CurvePoints[firstIntersectionCurve.CurvePoints.Count / 2]));
                            newCurve.AddCurvePoint(new CurvePoint(firstIntersectionCurve.CurvePoints[firstIntersectionCurve.CurvePoints.Count - 1]));
                            newCurve.CreateCurveSegments();
                            if (newCurve.IsValid())
                                limitCurveList.Add(newCurve);
                        }
                        else
                        {
                            // A single curve with two or fewer points is added as the original
                            // object, so callers that edit it change the limit's own curve.
                            limitCurveList.Add(firstIntersectionCurve);
                        }
                    }
                }
            }

            return limitCurveList;
        }

        /// <summary>
        /// Pairs each valid curve with its owning limit in a new list. Callers can therefore remove
        /// curves from limits while iterating, and ResolveOverlappingLimitCurves can null out
        /// entries it has discarded.
        /// </summary>
        private List<Tuple<Curve, SurfaceLimit>> GetLimitCurves()
        {
            List<Tuple<Curve, SurfaceLimit>> retVal = new List<Tuple<Curve, SurfaceLimit>>();
            foreach (SurfaceLimit limit in this.LimitSurfaces)
            {
                foreach (Curve curve in limit.IntersectionCurves)
                {
                    if (curve.IsValid())
                    {
                        retVal.Add(new Tuple<Curve, SurfaceLimit>(curve, limit));
                    }
                }
            }

            return retVal;
        }

        private void ResolveOverlappingLimitCurves()
        {
            // The overlap cache is rebuilt from scratch on every run.
            _removedOverlappingLimitCurvesCache.Clear();
            // 1. Generate list of valid limit curves.
            List<Tuple<Curve, SurfaceLimit>> limitCurves = this.GetLimitCurves();
            // Save a copy of original limit curves
            foreach (var tuple in limitCurves)
                _originalLimitCurves.Add(tuple.Item2, tuple.Item1);
            // 2. Search pairs of overlapping limit curves between non-BB limits
            for (int i = 0; i < limitCurves.Count; i++)
            {
                // A null curve marks an entry already discarded as an overlapped curve B in an
                // earlier pass.
                Curve curveA = limitCurves[i]?.Item1;
                if (curveA == null) continue;
                // Curves belonging to limits with a bounding box or bounding points are never
                // compared for overlap.
                if (limitCurves[i].Item2.BoundingBox != null || limitCurves[i].Item2.BoundingPoints != null)
                    continue;
                var listToSplit = new Queue<Curve>();
                var currCurve = curveA;
                for (int j = i + 1; j < limitCurves.Count; j++)
                {
                    Curve curveB = limitCurves[j]?.Item1;
                    if (curveB == null) continue;
                    if (limitCurves[j].Item2.BoundingBox != null || limitCurves[j].Item2.BoundingPoints != null)
                        continue;
                    var tolerance = Tolerance.Snap;
                    // currCurve starts as curve A but becomes a split piece after a split. Later
                    // curves are then compared with that piece rather than with the whole of A.
                    if (currCurve.IsOverlapping(curveB, tolerance, Tolerance.Snap * 10, out var startPoint, out var endPoint, out var overlappingFullyA,
                            out var lengthA))
                    {
                        // 3. One of the curves may be either partially or fully contained within the other curve (if fully: keep only the other curve)
                        if (overlappingFullyA)
                        {
                            // The current curve lies fully inside curve B. It is dropped from its
                            // limit, from the originals and from the cache, B takes over its limit
                            // names, and comparison for this i stops.
                            limitCurves[i].Item2.IntersectionCurves.Remove(currCurve);
                            _originalLimitCurves.Remove(currCurve);
                            _removedOverlappingLimitCurvesCache.RemoveOverlapIntervalsForCurve(currCurve);
                            curveB.LimitNames.AddRange(currCurve.LimitNames);
                            break;
                        }
                        else
                        {
                            // if both start and endpoint of the overlapping interval are on curve B, remove curve B
                            if (curveB.IsPointOnCurveStartOrEnd(startPoint, tolerance) && curveB.IsPointOnCurveStartOrEnd(endPoint, tolerance))
                            {
                                // Setting the tuple's curve to null makes the outer loop skip
                                // curve B later. The tuple is kept so its limit is still known.
                                limitCurves[j].Item2.IntersectionCurves.Remove(curveB);
                                limitCurves[j] = new Tuple<Curve, SurfaceLimit>(null, limitCurves[j].Item2);
                                _removedOverlappingLimitCurvesCache.AddOverlap(currCurve, curveB, startPoint, endPoint, tolerance);
                                currCurve.LimitNames.AddRange(curveB.LimitNames);
                            }
                            else // otherwise split the current curve at the overlapping interval
                            {
                                // Replaces the current curve in its limit with the pieces left
                                // after cutting out the overlap interval. Only one dequeued piece
                                // goes on to be compared with the remaining curves; the others
                                // stay queued until a later split.
                                currCurve.Split(startPoint, endPoint, out _, out var newCurves, false);
                                limitCurves[i].Item2.IntersectionCurves.Remove(currCurve);
                                foreach (var c in newCurves)
                                {
                                    limitCurves[i].Item2.IntersectionCurves.Add(c);
                                    listToSplit.Enqueue(c);
                                }

                                _removedOverlappingLimitCurvesCache.AddOverlap(curveB, curveA, startPoint, endPoint, tolerance);
                                // If the split left no pieces, nothing remains to compare for this
                                // i.
                                if (listToSplit.Count <= 0)
                                    break;
                                currCurve = listToSplit.Dequeue();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops, from both the limit and the surface, every curve whose bounding box
        /// IsBoundingBoxCompletelyOutsideALimit reports as outside.
        /// </summary>
        private void RemoveLimitIntersectionCurvesOutsideALimit()
        {
            foreach (var (curve, limit) in GetLimitCurves())
            {
                if (IsBoundingBoxCompletelyOutsideALimit(curve.BoundingBox))
                {
                    limit.IntersectionCurves.Remove(curve);
                    RemoveCurve(curve);
                }
            }
        }

        /// <summary>
        /// Trims the limit curves when there is no closed limit loop.
        /// </summary>
        private void TrimLimitCurves_WhenNotClosedLimitLoop()
        {
            foreach (var (curve, limit) in GetLimitCurves())
            {
                // The trailing true and the limit are passed through to TrimCurveCrossingLimits.
                // The new pieces and the full-trim flag come back through out parameters.
                this.TrimCurveCrossingLimits(curve, out var trimmedCurveCompletely, out var newCurves, limit, true);
                if (newCurves?.Count > 0)
                {
                    var index = limit.IntersectionCurves.IndexOf(curve);
                    // Inserting the pieces after the original and only then removing the original
                    // at index keeps that index valid. It also leaves the pieces at the original's
                    // position in the limit's list.
                    limit.IntersectionCurves.InsertRange(index + 1, newCurves);
                    foreach (var newCurve in this.AddCurves(newCurves))
                    {
                        // The pieces are registered on the surface through AddCurves, and each
                        // curve it returns is marked as lying on the boundary.
                        newCurve.OnBoundary = true;
                    }

                    limit.IntersectionCurves.RemoveAt(index);
                    RemoveCurve(curve);
                }
                else if (trimmedCurveCompletely && limit.IntersectionCurves.Count > 1)
                {
                    limit.IntersectionCurves.Remove(curve);
                    RemoveCurve(curve);
                }
            }
        }

        /// <summary>
        /// Gets the intersection references which are common for the two curves. Relaxed a bit.
        /// </summary>
        /// <returns>The common intersection references.</returns>
        /// <param name="curve1">Curve1.</param>
        /// <param name="curve2">Curve2.</param>
        /// <param name="tolerance">Value used in relaxing the detection of common point.</param>
        private static List<CurvePoint> GetCommonIntersectionReferences(Curve curve1, Curve curve2, double? tolerance = null)
        {
            var commonIntersectionReferences = new List<CurvePoint>();
            if (curve1 == null || curve2 == null) return commonIntersectionReferences;
            // A null tolerance makes the product null, so the ?? falls back to
            // Tolerance.SnapSquared. For example, a tolerance of 0.1 gives a squared tolerance of
            // 0.01.
            double toleranceSquared = (tolerance * tolerance) ?? Tolerance.SnapSquared;
            // Naive method that only checks for exact match between the points (might not exist)
            foreach (CurvePoint cp in curve1.CurvePoints.Where(p => p.IntersectionCurves.Any(c => c == curve2)).ToList())
            {
                commonIntersectionReferences.AddIfValueNotExisting(cp);
            }

            // Points of curve2 that record curve1 are replaced by their tolerant point lying on
            // curve1 when there is one. The result therefore prefers curve1's own points.
            foreach (CurvePoint cp in curve2.CurvePoints.Where(p => p.IntersectionCurves.Any(c => c == curve1)).ToList())
            {
                var p = cp.TolerantPoints.FirstOrDefault(tp => tp.Curve == curve1);
                if (p != null)
                {
                    commonIntersectionReferences.AddIfValueNotExisting(p);
                }
                else
                {
                    commonIntersectionReferences.AddIfValueNotExisting(cp);
                }
            }

            foreach (CurvePoint intersectionRef1 in curve1.IntersectionReferences)
            {
                // A reference of curve1 counts as common if one of its tolerant points is on
                // curve2, if a tolerant point or the reference itself lies within tolerance of any
                // of curve2's references.
                if (intersectionRef1.TolerantPoints.Any(tp => tp.Curve == curve2 || curve2.IntersectionReferences.Any(iRef2 => iRef2.DistanceToSquared(tp) < toleranceSquared)) ||
                    curve2.IntersectionReferences.Any(iRef2 => iRef2.DistanceToSquared(intersectionRef1) < toleranceSquared))
                {
                    commonIntersectionReferences.AddIfValueNotExisting(intersectionRef1);
                }
            }

            return commonIntersectionReferences;
        }

        private bool HasWellDefinedClosedLimitLoop()
        {
            // The flag is reset first, so every early return below reports false unless a branch
            // sets it.
            _hasClosedLimitLoop = false;

            if (HasOuterContour)
            {
                // With an outer contour, any limit other than "contour_limit" that has no
                // intersection curves rules out a closed loop at once.
                if (this.LimitSurfaces.Any(l => l.IntersectionCurves.Count == 0 && l.Name != "contour_limit"))
                {
                    return this._hasClosedLimitLoop;
                }
            }

            // 1. Generate list of valid limit curves
            var limitCurves = this.GetLimitCurvesAsCurveList();
            // An empty curve list skips this check, because All would be true for an empty list.
            if (limitCurves.Count > 0)
            {
                // 2. Exit if all limit curves are closed curves
                if (limitCurves.All(a => a.IsClosedCurve()))
                {
                    this._hasClosedLimitLoop = true;
                    return this._hasClosedLimitLoop;
                }
            }

            // In a limit with several curves, open curves without references are dropped from the
            // working list when some other open curve of that limit has references. The limit
            // itself keeps them.
            foreach (SurfaceLimit limit in this.LimitSurfaces)
            {
                if (limit.IntersectionCurves.Count > 1)
                {
                    if (limit.IntersectionCurves.Any(c => !c.IsClosedCurve() && c.IntersectionReferences.Count > 0))
                    {
                        foreach (Curve ci in limit.IntersectionCurves)
                        {
                            if (!ci.IsClosedCurve() && ci.IntersectionReferences.Count == 0)
                            {
                                limitCurves.Remove(ci);
                            }
                        }
                    }
                }
            }

            // 3. Exit if all valid limit curves have two intersection points (isClosedLoop)
            // ^ isClosedLoop = firstIntersection point = lastIntersectionPoint for each limit
            if (AllLimitCurvesHaveTwoIntersectionPoints(limitCurves))
            {
                // Each curve is trimmed between its first two intersection references. This relies
                // on AllLimitCurvesHaveTwoIntersectionPoints having confirmed that each curve has
                // at least two.
                this._hasClosedLimitLoop = true;
                foreach (var limitCurve in limitCurves)
                {
                    limitCurve.Trim(limitCurve.IntersectionReferences[0], limitCurve.IntersectionReferences[1], true, true);
                }
            }
            else
            {
                // 4. Get the limit curves together with their limits
                var limitCurveTuples = GetLimitCurves();

                // 5. If all limit curves are open curves, check if big gap tolerant test (TryCloseGapsToFreeEdgeCurveLimits) promises to extend loop.
                if (limitCurveTuples.All(limitCurveTuple => limitCurveTuple.Item1 != null && limitCurveTuple.Item1.IsClosedCurve() == false))
                {
                    // The gap closing is attempted only when every curve is open and some curve
                    // limit has a curve with fewer than two references.
                    if (limitCurveTuples.Any(limitCurveTuple => limitCurveTuple.Item2.IsCurveLimit() && limitCurveTuple.Item1.IntersectionReferences.Count < 2))
                    {
                        if (TryCloseGapsToFreeEdgeCurveLimits(limitCurveTuples))
                        {
                            this._hasClosedLimitLoop = true;
                            // After a successful gap closing, each curve in the working list is
                            // trimmed between its first two references.
                            foreach (var limitCurve in limitCurves)
                            {
                                limitCurve.Trim(
                                    limitCurve.IntersectionReferences[0],
                                    limitCurve.IntersectionReferences[1],
                                    true,
                                    true);
                            }

                            return this._hasClosedLimitLoop;
                        }
                    }
                }

                // 6. Test to see if a closed loop is found by disregarding loose line ends.
                if (_useIntersectionReferenceMethodForTrimmingLimitCurves)
                {
                    // The loose curves and references found here are removed from the limits and
                    // curves before the big-coordinate check. A false return from that check
                    // therefore leaves those removals in place, with the flag still false.
                    if (this.ClosedLimitLoopExistsAfterIgnoringLooseEnds(out var limitCurvesToRemove, out var intersectionReferencesToRemove))
                    {
                        foreach (KeyValuePair<Curve, SurfaceLimit> curveLimit in limitCurvesToRemove)
                        {
                            curveLimit.Value.IntersectionCurves.Remove(curveLimit.Key);
                        }

                        foreach (KeyValuePair<CurvePoint, Curve> intersectionReferenceToRemove in intersectionReferencesToRemove)
                        {
                            intersectionReferenceToRemove.Value.IntersectionReferences.Remove(intersectionReferenceToRemove.Key);
                        }

                        foreach (Curve ci in limitCurves)
                        {
                            if (!limitCurvesToRemove.ContainsKey(ci))
                            {
                                if (ci.IntersectionReferences.Any(p => p.HasBigCoordinate()))
                                    return false;
                            }
                        }

                        this._hasClosedLimitLoop = true;
                        // Only the curves that were kept are trimmed; the dropped ones are then
                        // removed from the surface as well.
                        foreach (Curve ci in limitCurves)
                        {
                            if (!limitCurvesToRemove.ContainsKey(ci))
                            {
                                ci.Trim(ci.IntersectionReferences[0], ci.IntersectionReferences[1], true, true);
                            }
                        }

                        foreach (var curveLimit in limitCurvesToRemove)
                        {
                            RemoveCurve(curveLimit.Key);
                        }

                        return true;
                    }
                }
            }

            return this._hasClosedLimitLoop;
        }

        /// <summary>
        /// Detects the loose ends and checks whether the remaining curves would each keep two
        /// intersection points. Nothing is changed here; the caller applies the two dictionaries.
        /// The arguments true and null are passed to GetLooseIntersectionReferences as they stand.
        /// </summary>
        private bool ClosedLimitLoopExistsAfterIgnoringLooseEnds(
            out Dictionary<Curve, SurfaceLimit> limitCurvesToRemove,
            out Dictionary<CurvePoint, Curve> intersectionReferencesToRemove)
        {
            this.GetLooseIntersectionReferences(out limitCurvesToRemove, out intersectionReferencesToRemove, true, null);

            return AllLimitCurvesHaveTwoIntersectionPoints(
                this.GetLimitCurvesAsCurveList(), limitCurvesToRemove, intersectionReferencesToRemove);
        }

        /// <summary>
        /// Collects the intersection references that fall outside the expected bounding box expanded
        /// by 0.01, and adds them to the dictionary passed in. This runs only when the
        /// intersection-reference trimming method is off and an expected box exists.
        /// </summary>
        private void GetIntersectionReferencesOutsideBB(Dictionary<CurvePoint, Curve> intersectionReferencesToRemove)
        {
            BoundingBox expectedBoundingBox = this.ExpectedBoundingBox as BoundingBox;
            if (_useIntersectionReferenceMethodForTrimmingLimitCurves || expectedBoundingBox == null) return;
            List<Tuple<Curve, SurfaceLimit>> limitCurves = this.GetLimitCurves();
            // The expected box is grown by 0.01 before testing, and each point is also checked
            // with Tolerance.Snap.
            var extendedBB = expectedBoundingBox.Expand(0.01);
            foreach (Curve c in limitCurves.Select(a => a.Item1))
            {
                if (c != null)
                {
                    // ToList evaluates the filter before any entry is added. A reference already
                    // recorded, including one found on an earlier curve, stays paired with the
                    // curve it was first recorded for.
                    foreach (CurvePoint ir in c.IntersectionReferences.Where(ir =>
                                 !intersectionReferencesToRemove.ContainsKey(ir) && !extendedBB.Includes(ir.Point3D, Tolerance.Snap)).ToList())
                    {
                        intersectionReferencesToRemove.Add(ir, c);
                    }
                }
            }
        }
    }
}
