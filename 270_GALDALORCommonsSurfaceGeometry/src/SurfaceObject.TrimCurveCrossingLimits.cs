/*
 * Decides which curves of a surface lie inside its limit surfaces, and cuts the curves that cross
 * a limit. IncludeCurvesWithinLimit copies curves from _ownerCopy into this surface. With a closed
 * limit loop it floods outward over shared vertices from curves already held and stops at limit
 * curves; otherwise it tests each curve on its own. TrimCurveCrossingLimits gathers where a curve
 * meets the limits' intersection curves, asks one of two interval builders for the parts to keep,
 * then trims or splits the curve. _hasClosedLimitLoop chooses the path through every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using Point3d = OBBEBEX.One.Geometry.Point3D;
using Vector3d = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class SurfaceObject : Surface
    {
        /// <summary>
        /// Adds owner curves that lie inside the limits to this surface, copying each reference's
        /// OnBoundary flag and setting IncludeInGraphics on the shared curve object.
        /// </summary>
        public void IncludeCurvesWithinLimit()
        {
            // Nothing is added unless ShouldAddOwnerCurves allows it, and _ownerCopy's curve
            // references are the only source of new curves.
            if (!ShouldAddOwnerCurves()) return;

            // With a closed limit loop, inside is decided by connectivity: curves reachable over
            // shared vertices from curves this surface already holds are added, as long as the
            // path does not pass through a limit curve.
            if (_hasClosedLimitLoop)
            {
                // curvesToCheck holds candidates not yet added; the queue holds accepted curves
                // whose neighbours still need visiting.
                var curvesToCheck = new List<CurveReference>();
                var curvesWithinToCheckNeighbors = new Queue<CurveReference>();

                foreach (var cRef in _ownerCopy.CurveReferences)
                {
                    // A reference counts as a limit curve when its curve was split at a limit
                    // earlier or IsOwnerSurfaceCurveALimitCurve says so; such curves never seed
                    // the flood and never become candidates.
                    bool isOwnerSurfaceCurveALimitCurve = _originalCurvesSplitWhenIntersectingLimits.Contains(cRef.Curve) || IsOwnerSurfaceCurveALimitCurve(cRef);
                    if (ContainsCurve(cRef) || isOwnerSurfaceCurveALimitCurve)
                    {
                        if (!isOwnerSurfaceCurveALimitCurve)
                        {
                            // Curves already held, but not limit curves, seed the flood.
                            curvesWithinToCheckNeighbors.Enqueue(cRef);
                        }
                    }
                    else
                    {
                        // Everything else is a candidate that may be reached from a seed.
                        curvesToCheck.Add(cRef);
                    }
                }

                // Holds limit-type neighbours that were refused once; a neighbour found here on a
                // later visit is refused again without re-testing IsCurveWithinLimits.
                var curvesToBeProcessed = new HashSet<CurveReference>();

                while (curvesWithinToCheckNeighbors.Count > 0)
                {
                    // Stops early once no candidates remain, since no further curve can be added.
                    if (curvesToCheck.Count <= 0)
                    {
                        break;
                    }

                    var curveToAdd = curvesWithinToCheckNeighbors.Dequeue();
                    // Drops vertex references whose point is not on the dequeued curve, so the
                    // neighbour matching below uses only vertices the curve really touches; this
                    // changes the reference itself.
                    RemoveVertexReferencesNotOnCurve(curveToAdd);

                    // Neighbours are candidates sharing at least one Vertex with the dequeued
                    // curve; the HashSet removes a candidate found through several shared
                    // vertices.
                    var neighborCurves = curveToAdd.VertexReferences
                        .SelectMany(vr => curvesToCheck.Where(c => !ReferenceEquals(c, curveToAdd) && c.VertexReferences.Any(v => v.Vertex == vr.Vertex)))
                        .ToHashSet();
                    foreach (var cRef in neighborCurves)
                    {
                        // Curves already held, or split at a limit before, are not added again.
                        if (ContainsCurve(cRef) || _originalCurvesSplitWhenIntersectingLimits.Contains(cRef.Curve))
                        {
                            continue;
                        }

                        // A limit curve, or a curve crossing a limit, is added only if
                        // IsCurveWithinLimits accepts it, and it is not queued, so the flood never
                        // continues past it.
                        if (IsOwnerSurfaceCurveALimitCurveOrIntersectingLimitCurve(cRef))
                        {
                            if (curvesToBeProcessed.Contains(cRef) || !IsCurveWithinLimits(cRef))
                            {
                                curvesToBeProcessed.Add(cRef);
                                continue;
                            }

                            // Removing the curve from curvesToCheck keeps a later neighbour search
                            // from offering it again.
                            curvesToCheck.Remove(cRef);
                            AddCurve(cRef.Curve).OnBoundary = cRef.OnBoundary;
                            cRef.Curve.IncludeInGraphics = true;
                        }
                        else
                        {
                            // An ordinary neighbour is accepted and queued, so that its own
                            // neighbours are visited in turn.
                            curvesToCheck.Remove(cRef);
                            curvesWithinToCheckNeighbors.Enqueue(cRef);
                            AddCurve(cRef.Curve).OnBoundary = cRef.OnBoundary;
                            cRef.Curve.IncludeInGraphics = true;
                        }
                    }
                }
            }
            else
            {
                // Without a closed loop, each owner curve is tested on its own. It is added when
                // it is not already held, not split at a limit, not overlapping a limit curve, and
                // inside the limits.
                foreach (var cRef in _ownerCopy.CurveReferences)
                {
                    if (!ContainsCurve(cRef) &&
                        !_originalCurvesSplitWhenIntersectingLimits.Contains(cRef.Curve) &&
                        !IsOwnerSurfaceCurveOverlappingLimitCurve(cRef) &&
                        IsCurveWithinLimits(cRef))
                    {
                        AddCurve(cRef.Curve).OnBoundary = cRef.OnBoundary;
                        cRef.Curve.IncludeInGraphics = true;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a vertex reference only when its point is one of the curve's points or one of its
        /// intersection reference points.
        /// </summary>
        private void RemoveVertexReferencesNotOnCurve(CurveReference curve)
        {
            // Iterates a snapshot copy, because removing from VertexReferences while enumerating
            // it would throw.
            foreach (var vr in curve.VertexReferences.ToList())
            {
                if (!curve.Curve.CurvePoints.ContainsValue(vr.Point) &&
                    !curve.Curve.IntersectionReferences.ContainsValue(vr.Point))
                    curve.VertexReferences.Remove(vr);
            }
        }

        /// <summary>
        /// Picks a representative point. It takes the middle vertex reference when there are more
        /// than two, else the middle curve point when there are more than two, else the point at T
        /// 0.5.
        /// </summary>
        private static CurvePoint? GetSomeCurvePointFromCurve(CurveReference cRef)
        {
            // Curves with many points are not fished up when checking for intersections with intersection surfaces/limits,
            // so choose a middle point to find curves overlapping an intersection surface/limit
            if (cRef.VertexReferences.Count > 2)
            {
                // Integer division picks the middle: five references give (5 - 1) / 2 = 2, the
                // third; four give (4 - 1) / 2 = 1, the second.
                var i = (cRef.VertexReferences.Count - 1) / 2;
                return cRef.VertexReferences[i].Vertex.Point;
            }

            if (cRef.Curve.CurvePoints.Count > 2)
            {
                var i = (cRef.Curve.CurvePoints.Count - 1) / 2;
                return cRef.Curve.CurvePoints[i];
            }

            return new CurvePoint(cRef.Curve.GetPointAtT(0.5));
        }

        /// <summary>
        /// For every limit except limitAtCurve, finds where the curve meets that limit's
        /// intersection curves and turns those points into intervals to keep. It then trims the
        /// curve in place to a single interval, or splits it into several pieces returned in
        /// splitCurves. splitCurves stays empty unless more than one interval results. The limits
        /// and getLimitIntersectionCurves are parameters, so any limit set and any source of
        /// intersection curves can be used.
        /// </summary>
        private static void TrimCurveCrossingLimits(Curve curve, SurfaceObject surfaceObject, IEnumerable<SurfaceLimit> limits, Func<SurfaceLimit, List<Curve>> getLimitIntersectionCurves, out bool curveIsOutsideLimit, out List<Curve> splitCurves, SurfaceLimit? limitAtCurve = null, bool trimIntersectionEntries = false)
        {
            var intervals = new List<CurveInterval>();
            var pointsCurvesAreOutside = new List<Tuple<CurvePoint, bool>>();
            // limits is materialised once, because it is enumerated here and also passed on to
            // GetTrimIntervalsOnCurveCrossingLimit.
            var limitsArray = limits.ToArray();
            curveIsOutsideLimit = false;
            splitCurves = [];

            if (surfaceObject._hasClosedLimitLoop)
            {
                var curvePointsOnLimit = new List<CurvePoint>();
                // Null limits and limitAtCurve are skipped. Every meeting point is collected only
                // once across all limits, because the loop is judged as a whole.
                foreach (var limit in limitsArray.Where(l => l != null && !ReferenceEquals(l, limitAtCurve)))
                {
                    foreach (var limitCurve in getLimitIntersectionCurves(limit).Where(c => c != null))
                    {
                        var commonIntersections = GetCommonIntersectionReferences(curve, limitCurve);
                        foreach (var referencePoint in commonIntersections)
                        {
                            curvePointsOnLimit.AddIfValueNotExisting(referencePoint);
                        }
                    }
                }

                // With a closed loop, curveIsOutsideLimit comes straight from the loop test.
                intervals.AddRange(surfaceObject.GetTrimIntervalsOnCurveCrossingClosedLimitLoop(curve, curvePointsOnLimit, out curveIsOutsideLimit));
            }
            else
            {
                // Limits with an undefined restriction are skipped in this path.
                foreach (var limit in limitsArray.Where(l => l != null && !ReferenceEquals(l, limitAtCurve) && !l.HasUndefinedRestriction()))
                {
                    // Stays true only while every intersection curve of this limit reports the
                    // curve as outside.
                    var curveIsCompletelyOutsideLimit = true;
                    var oneOrMoreIntersectionCurvesToLimitFound = false;
                    foreach (Curve? limitCurve in getLimitIntersectionCurves(limit).Where(c => c != null))
                    {
                        oneOrMoreIntersectionCurvesToLimitFound = true;

                        var referencePoints = GetCommonIntersectionReferences(curve, limitCurve);

                        var newInterval = surfaceObject.GetTrimIntervalsOnCurveCrossingLimit(curve, referencePoints, limit, limitCurve, out curveIsOutsideLimit,
                            limitAtCurve, limitsArray, getLimitIntersectionCurves);
                        // Meeting points that produced no interval are remembered together with
                        // that check's outside verdict, for the single-interval case further down.
                        if (referencePoints.Count > 0 && newInterval.Count <= 0)
                        {
                            foreach (var referencePoint in referencePoints)
                            {
                                pointsCurvesAreOutside.Add(new Tuple<CurvePoint, bool>(referencePoint, curveIsOutsideLimit));
                            }
                        }

                        intervals.AddRange(newInterval);
                        if (!curveIsOutsideLimit)
                        {
                            curveIsCompletelyOutsideLimit = false;
                        }
                    }
                    // If this limit had intersection curves, all of them put the curve outside,
                    // and no limit so far gave an interval, return at once. curveIsOutsideLimit is
                    // still true from the last check, and the curve is left untouched.
                    if (oneOrMoreIntersectionCurvesToLimitFound && curveIsCompletelyOutsideLimit && intervals.Count == 0)
                    {
                        return;
                    }

                    // Otherwise the verdict is reset. In this path, curveIsOutsideLimit only ends
                    // true through the early return above or the single-interval case below.
                    curveIsOutsideLimit = false;
                }
            }


            if (surfaceObject._hasClosedLimitLoop)
            {
                // With a closed loop each interval is an inside stretch, so overlapping ones are
                // merged; intervals from separate limits go through IntersectOverlappingIntervals
                // instead.
                intervals = intervals.MergeOverlappingIntervals();
            }
            else
            {
                intervals = intervals.IntersectOverlappingIntervals();
            }
            if (intervals.Count == 1)
            {
                var interval = intervals[0];
                // Applies when exactly one meeting point gave no interval and that point lies on
                // the single interval; t then holds its segment index and T on the curve.
                if (pointsCurvesAreOutside.Count == 1 && intervals[0].IsPointOnInterval(pointsCurvesAreOutside[0].Item1, out var t))
                {
                    // Special case with curve crossing other curve multiple times and we want to check at which of those
                    // crossing points it joins a limit and therefore can be limited
                    if (pointsCurvesAreOutside[0].Item2)
                    {
                        // That point was judged outside, so the whole curve is reported outside
                        // and is not trimmed.
                        curveIsOutsideLimit = true;
                        return;
                    }

                    // An interval end that is not one of the curve's intersection references is
                    // moved to the remembered point, checking the start first. If both ends are
                    // intersection references, the interval stays as it is.
                    if (!curve.IntersectionReferences.ContainsValue(interval.Start.CurvePoint))
                    {
                        interval = new CurveInterval(t.SegmentIndex, interval.End.SegmentIndex, t.T, interval.End.T, pointsCurvesAreOutside[0].Item1, interval.End.CurvePoint, curve);
                    }
                    else if (!curve.IntersectionReferences.ContainsValue(interval.End.CurvePoint))
                    {
                        interval = new CurveInterval(interval.Start.SegmentIndex, t.SegmentIndex, interval.Start.T, t.T, interval.Start.CurvePoint, pointsCurvesAreOutside[0].Item1, curve);
                    }
                }

                // Trims this curve in place to the interval, passing trimIntersectionEntries
                // through.
                curve.Trim(interval, trimIntersectionEntries, true);
            }
            else if (intervals.Count > 1)
            {
                // Several intervals split the curve into separate pieces, and pieces whose
                // bounding box lies completely outside some limit are dropped.
                splitCurves = curve.Split(intervals, trimIntersectionEntries, trimIntersectionEntries);
                splitCurves = splitCurves.Where(s => !surfaceObject.IsBoundingBoxCompletelyOutsideALimit(s.BoundingBox)).ToList();
            }
        }

        /// <summary>
        /// Runs the static version on this surface's LimitSurfaces, using each limit's
        /// IntersectionCurves as the curves to meet.
        /// </summary>
        private void TrimCurveCrossingLimits(Curve curve, out bool curveIsOutsideLimit, out List<Curve> splitCurves, SurfaceLimit? limitAtCurve = null, bool trimIntersectionEntries = false)
        {
            TrimCurveCrossingLimits(curve, this, LimitSurfaces, l => l.IntersectionCurves, out curveIsOutsideLimit, out splitCurves, limitAtCurve, trimIntersectionEntries);
        }

        /// <summary>
        /// Finds the parts of the curve inside one limit, judged at the points where the curve
        /// meets limitCurve. Interior meeting points give trim intervals. When the curve only
        /// touches the limit at one end, no interval is made, and curveIsOutsideLimit tells whether
        /// the curve leaves that end toward the outside. limit2, allLimits and
        /// getLimitIntersectionCurves matter only for an end that sits on a corner of limitCurve.
        /// </summary>
        private List<CurveInterval> GetTrimIntervalsOnCurveCrossingLimit(Curve curve, IEnumerable<CurvePoint> intersectionPoints, IComparableLimit limit, Curve limitCurve,
            out bool curveIsOutsideLimit, IComparableLimit? limit2 = null, IEnumerable<SurfaceLimit>? allLimits = null, Func<SurfaceLimit, List<Curve>>? getLimitIntersectionCurves = null)
        {
            curveIsOutsideLimit = false;
            var intervals = new List<CurveInterval>();
            // A curve with fewer than two points has no span to trim.
            if (curve.CurvePoints.Count < 2)
                return intervals;

            // Returns nothing with a closed loop, since
            // GetTrimIntervalsOnCurveCrossingClosedLimitLoop handles that case.
            if (_hasClosedLimitLoop)
                return intervals;

            var possiblePoints = new List<CurvePoint>();
            var isCurveStartOnLimitEnd = false;
            var isCurveEndOnLimitEnd = false;
            CurvePoint? pointOnEnd = null;
            // Sorts meeting points into curve start, curve end and interior; points that are none
            // of these are ignored. If both ends touch, pointOnEnd keeps whichever was listed
            // last, and the start case below is tried first.
            foreach (var intersectionPoint in intersectionPoints)
            {
                if (curve.IsPointOnCurveStart(intersectionPoint))
                {
                    pointOnEnd = intersectionPoint;
                    isCurveStartOnLimitEnd = true;
                }
                else if (curve.IsPointOnCurveEnd(intersectionPoint))
                {
                    pointOnEnd = intersectionPoint;
                    isCurveEndOnLimitEnd = true;
                }
                else if (curve.IsCurvePointOnCurve(intersectionPoint))
                {
                    possiblePoints.Add(intersectionPoint);
                }
            }

            // A curve that neither crosses nor touches a bounding box limit lies wholly on one
            // side, so its first point decides.
            if (possiblePoints.Count == 0 && !isCurveStartOnLimitEnd && !isCurveEndOnLimitEnd && limit is BoundingBoxLimit)
            {
                curveIsOutsideLimit = !IsPointWithinLimitPoint(curve.CurvePoints[0], limit, curve, curve.CurvePoints[0]);
                return intervals;
            }

            // Only the start touches, so the answer depends on which side the curve leaves toward,
            // sampled at somePointOnCurve just past the start.
            if (possiblePoints.Count == 0 && isCurveStartOnLimitEnd)
            {
                GetPointAndDirectionAwayFromCurveEnd(curve, true, out var somePointOnCurve, out var directionOnCurve);
                if (limitCurve != null)
                {
                    // isStart and isEnd tell whether the touching point is also an end of
                    // limitCurve, that is, a corner where another limit may meet.
                    bool isStart = limitCurve.IsPointOnCurveStart(pointOnEnd);
                    bool isEnd = limitCurve.IsPointOnCurveEnd(pointOnEnd);

                    if (isStart || isEnd)
                    {
                        var otherLimit = TryGetOtherConnectedLimit(allLimits, curve.CurvePoints[0], limitCurve, limit, limit2, getLimitIntersectionCurves, out var crossingLimitCurve, out var isCurveStartOnCrossingLimitEnd);
                        if (otherLimit != null)
                        {
                            GetPointAndDirectionAwayFromCurveEnd(limitCurve, isStart, out var somePointOnLimitCurve, out var directionOnLimitCurve);
                            // The second call overwrites somePointOnLimitCurve; after this, only
                            // the two directions pointing away from the corner are used.
                            GetPointAndDirectionAwayFromCurveEnd(crossingLimitCurve, isCurveStartOnCrossingLimitEnd, out somePointOnLimitCurve, out var directionOnCrossingLimitCurve);

                            var angle = Vector3d.AngleBetween(directionOnLimitCurve, directionOnCrossingLimitCurve);
                            // Directions about 180 degrees apart mean the two limit curves
                            // continue each other in a straight line, so the curve is outside when
                            // the sample point fails either limit.
                            if (180 - angle < Tolerance.Snap)
                            {
                                curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[0])
                                                      || !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), otherLimit, curve, curve.CurvePoints[0]);
                            }
                            else
                            {
                                // (−dL × dC) × (−dL) equals dC·|dL|² − dL(dL·dC), the part of the
                                // crossing direction square to limitCurve. pointUp therefore sits
                                // 0.01 from the corner toward the crossing curve's side. For
                                // example, dL = (1,0,0) and dC = (0,1,0) give (0,0,−1) and then
                                // (0,1,0).
                                var normalVectorUp = Vector3d.CrossProduct(Vector3d.CrossProduct(-1 * directionOnLimitCurve, directionOnCrossingLimitCurve), -1 * directionOnLimitCurve);
                                var nVecNorm = normalVectorUp.Normalized() * 0.01;
                                var pointUp = new Point3d(curve.CurvePoints[0].X + nVecNorm.X, curve.CurvePoints[0].Y + nVecNorm.Y, curve.CurvePoints[0].Z + nVecNorm.Z);
                                // If that side is inside limit, the curve counts as outside when
                                // it fails either limit; otherwise it counts as outside only when
                                // it fails both.
                                if (IsPointWithinLimitPoint(new CurvePoint(pointUp), limit, limitCurve))
                                {
                                    curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[0])
                                                          || !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), otherLimit, curve, curve.CurvePoints[0]);
                                }
                                else
                                {
                                    curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[0])
                                                          && !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), otherLimit, curve, curve.CurvePoints[0]);
                                }
                            }
                        }
                        else if (limit2 != null)
                        {
                            // No connected limit was found but limit2 is given; directionOnCurve
                            // is reused for the limit curve's direction and is not read again.
                            GetPointAndDirectionAwayFromCurveEnd(limitCurve, isStart, out var somePointOnLimitCurve, out directionOnCurve);

                            var curveStartPoint = curve.CurvePoints.First();
                            CurvePoint endPointOnLimit;
                            double angle;
                            // Compares the curve's outgoing direction at its start with
                            // limitCurve's direction at the shared end: DirectionOut at the limit
                            // curve's start, DirectionIn at its end.
                            if (isStart)
                            {
                                endPointOnLimit = limitCurve.CurvePoints.First();
                                angle = Vector3d.AngleBetween((Vector3d)curveStartPoint.DirectionOut, (Vector3d)endPointOnLimit.DirectionOut);
                            }
                            else
                            {
                                endPointOnLimit = limitCurve.CurvePoints.Last();
                                angle = Vector3d.AngleBetween((Vector3d)curveStartPoint.DirectionOut, (Vector3d)endPointOnLimit.DirectionIn);
                            }

                            // Decides only when the curves meet at a real angle (not near 0, 180
                            // or 360 degrees) and limit can decide a side. The curve is then
                            // outside when exactly one of the two samples fails its limit;
                            // otherwise curveIsOutsideLimit stays false.
                            if (angle >= Tolerance.Snap && Math.Abs(180 - angle) >= Tolerance.Snap && Math.Abs(360 - angle) >= Tolerance.Snap && CanSurfaceLimitDecideIfCurveIsOutside(limit, new CurvePoint(somePointOnCurve)))
                            {
                                var hasDifferentSidesOfRestriction = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curveStartPoint);
                                var hasDifferentSidesOfRestriction2 = !IsPointWithinLimitPoint(new CurvePoint(somePointOnLimitCurve), limit2, limitCurve, endPointOnLimit);

                                curveIsOutsideLimit = !(hasDifferentSidesOfRestriction == hasDifferentSidesOfRestriction2);
                            }
                        }
                        else if (CanSurfaceLimitDecideIfCurveIsOutside(limit, new CurvePoint(somePointOnCurve)))
                        {
                            curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[0]);
                        }
                    }
                    else
                    {
                        // The touching point is not an end of limitCurve, so the sample point is
                        // tested against limit without first asking
                        // CanSurfaceLimitDecideIfCurveIsOutside.
                        curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[0]);
                    }
                }
                else if (CanSurfaceLimitDecideIfCurveIsOutside(limit, new CurvePoint(somePointOnCurve)))
                {
                    // Reached only when limitCurve is null.
                    curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[0]);
                }
            }
            else if (possiblePoints.Count == 0 && isCurveEndOnLimitEnd)
            {
                // Mirrors the start case for a curve whose end alone touches the limit, using the
                // last curve point and a sample just before the end.
                GetPointAndDirectionAwayFromCurveEnd(curve, false, out var somePointOnCurve, out var directionOnCurve);
                if (limitCurve != null)
                {
                    bool isStart = limitCurve.IsPointOnCurveStart(pointOnEnd);
                    bool isEnd = limitCurve.IsPointOnCurveEnd(pointOnEnd);

                    if (isStart || isEnd)
                    {
                        var otherLimit = TryGetOtherConnectedLimit(allLimits, curve.CurvePoints[curve.CurvePoints.Count - 1], limitCurve, limit, limit2, getLimitIntersectionCurves, out var crossingLimitCurve, out var isCurveStartOnCrossingLimitEnd);
                        if (otherLimit != null)
                        {
                            GetPointAndDirectionAwayFromCurveEnd(limitCurve, isStart, out var somePointOnLimitCurve, out var directionOnLimitCurve);
                            GetPointAndDirectionAwayFromCurveEnd(crossingLimitCurve, isCurveStartOnCrossingLimitEnd, out somePointOnLimitCurve, out var directionOnCrossingLimitCurve);

                            var angle = Vector3d.AngleBetween(directionOnLimitCurve, directionOnCrossingLimitCurve);
                            if (180 - angle < Tolerance.Snap)
                            {
                                curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1])
                                                      || !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), otherLimit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1]);
                            }
                            else
                            {
                                // Same construction as at the start: the part of the crossing
                                // direction square to limitCurve, scaled to 0.01 and added to the
                                // curve's last point.
                                var normalVectorUp = Vector3d.CrossProduct(Vector3d.CrossProduct(-1 * directionOnLimitCurve, directionOnCrossingLimitCurve), -1 * directionOnLimitCurve);
                                var nVecNorm = normalVectorUp.Normalized() * 0.01;
                                var pointUp = new Point3d(curve.CurvePoints[curve.CurvePoints.Count - 1].X + nVecNorm.X, curve.CurvePoints[curve.CurvePoints.Count - 1].Y + nVecNorm.Y,
                                    curve.CurvePoints[curve.CurvePoints.Count - 1].Z + nVecNorm.Z);
                                if (IsPointWithinLimitPoint(new CurvePoint(pointUp), limit, limitCurve))
                                {
                                    curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1])
                                                          || !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), otherLimit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1]);
                                }
                                else
                                {
                                    curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1])
                                                          && !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), otherLimit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1]);
                                }
                            }
                        }
                        else if (limit2 != null)
                        {
                            GetPointAndDirectionAwayFromCurveEnd(limitCurve, isStart, out var somePointOnLimitCurve, out directionOnCurve);

                            var curveEndPoint = curve.CurvePoints.Last();
                            CurvePoint endPointOnLimit;
                            double angle;
                            if (isStart)
                            {
                                endPointOnLimit = limitCurve.CurvePoints.First();
                                // At the end, the curve's incoming direction DirectionIn is
                                // compared instead of its outgoing one.
                                angle = Vector3d.AngleBetween((Vector3d)curveEndPoint.DirectionIn, (Vector3d)endPointOnLimit.DirectionOut);
                            }
                            else
                            {
                                endPointOnLimit = limitCurve.CurvePoints.Last();
                                angle = Vector3d.AngleBetween((Vector3d)curveEndPoint.DirectionIn, (Vector3d)endPointOnLimit.DirectionIn);
                            }

                            if (angle >= Tolerance.Snap && Math.Abs(180 - angle) >= Tolerance.Snap && Math.Abs(360 - angle) >= Tolerance.Snap && CanSurfaceLimitDecideIfCurveIsOutside(limit, new CurvePoint(somePointOnCurve)))
                            {
                                var hasDifferentSidesOfRestriction = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curveEndPoint);
                                var hasDifferentSidesOfRestriction2 = !IsPointWithinLimitPoint(new CurvePoint(somePointOnLimitCurve), limit2, limitCurve, endPointOnLimit);

                                curveIsOutsideLimit = !(hasDifferentSidesOfRestriction == hasDifferentSidesOfRestriction2);
                            }
                        }
                        else if (CanSurfaceLimitDecideIfCurveIsOutside(limit, new CurvePoint(somePointOnCurve)))
                        {
                            curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1]);
                        }
                    }
                    else
                    {
                        curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1]);
                    }
                }
                else if (CanSurfaceLimitDecideIfCurveIsOutside(limit, new CurvePoint(somePointOnCurve)))
                {
                    curveIsOutsideLimit = !IsPointWithinLimitPoint(new CurvePoint(somePointOnCurve), limit, curve, curve.CurvePoints[curve.CurvePoints.Count - 1]);
                }
            }
            // Potentially up to two points on curve
            else
            {
                // Trim beginning/end
                if (possiblePoints.Count == 1 && GetTrimStartOrEndOnCurve(curve, limit, limit2, possiblePoints, out var cpStart, out var cpEnd)
                                              && curve.ICurvePointOnCurve(possiblePoints[0], out var curveT, out _, out var segmentIndex, Tolerance.Snap))
                {
                    // One interior crossing: GetTrimStartOrEndOnCurve reports whether the kept
                    // part runs from the start (cpStart) or to the end (cpEnd), and
                    // ICurvePointOnCurve gives the crossing's segment index and T.
                    var pointOnCurve = possiblePoints[0];
                    if (cpStart != null)
                    {
                        // Keeps the part from segment 0 at T 0 up to the crossing.
                        intervals.Add(new CurveInterval(0, segmentIndex, 0, curveT, cpStart, pointOnCurve, curve));
                    }
                    else if (cpEnd != null)
                    {
                        // Keeps the part from the crossing to the end of the last segment, whose
                        // TLength is its end T.
                        var lastSegment = curve.Segments[curve.Segments.Count - 1];
                        intervals.Add(new CurveInterval(segmentIndex, curve.Segments.Count - 1, curveT, lastSegment.TLength, pointOnCurve, cpEnd, curve));
                    }
                }
                // Trim middle
                else if (possiblePoints.Count == 2 && curve.ICurvePointOnCurve(possiblePoints[0], out var curveT1, out _, out var segmentIndex1, Tolerance.Snap)
                                                   && curve.ICurvePointOnCurve(possiblePoints[1], out var curveT2, out _, out var segmentIndex2, Tolerance.Snap))
                {
                    // Two interior crossings are ordered along the curve by their CurveTValue,
                    // which combines segment index and T.
                    var point1 = possiblePoints[0];
                    var point2 = possiblePoints[1];
                    var t1 = new Tuple<CurveTValue, CurvePoint>(new CurveTValue(segmentIndex1, curveT1), point1);
                    var t2 = new Tuple<CurveTValue, CurvePoint>(new CurveTValue(segmentIndex2, curveT2), point2);
                    var sortedCurvePointsOnCurve = t1.Item1 < t2.Item1 ? new[] { t1, t2 } : new[] { t2, t1 };

                    // middleT is the first crossing's relative T. Sampling at 95% of it tests a
                    // point just before that crossing; for example, a crossing at 0.4 is sampled
                    // at 0.38.
                    curve.TryGetRelativeTAtPoint(sortedCurvePointsOnCurve[0].Item1.SegmentIndex, sortedCurvePointsOnCurve[0].Item1.T, out var middleT);
                    var middlePoint = new CurvePoint(curve.GetPointAtT(middleT * 0.95));

                    // When that sample falls within snap distance of the crossing, as it does for
                    // a crossing very near the start, the curve's first point is used instead.
                    if (sortedCurvePointsOnCurve[0].Item2.DistanceToSquared(middlePoint) <= Tolerance.SnapSquared)
                    {
                        middlePoint = curve.CurvePoints[0];
                    }

                    // If the part before the first crossing is inside, both outer parts are kept;
                    // otherwise only the stretch between the two crossings is kept.
                    if (IsPointWithinLimitPoint(middlePoint, limit, curve, sortedCurvePointsOnCurve[0].Item2))
                    {
                        intervals.Add(new CurveInterval(0, sortedCurvePointsOnCurve[0].Item1.SegmentIndex, 0, sortedCurvePointsOnCurve[0].Item1.T, curve.CurvePoints[0], sortedCurvePointsOnCurve[0].Item2, curve));
                        var lastSegment = curve.Segments[curve.Segments.Count - 1];
                        var lastPoint = curve.CurvePoints[curve.CurvePoints.Count - 1];
                        intervals.Add(new CurveInterval(sortedCurvePointsOnCurve[1].Item1.SegmentIndex, curve.Segments.Count - 1, sortedCurvePointsOnCurve[1].Item1.T, lastSegment.TLength,
                            sortedCurvePointsOnCurve[1].Item2, lastPoint, curve));
                    }
                    else
                    {
                        intervals.Add(new CurveInterval(sortedCurvePointsOnCurve[0].Item1.SegmentIndex, sortedCurvePointsOnCurve[1].Item1.SegmentIndex, sortedCurvePointsOnCurve[0].Item1.T, sortedCurvePointsOnCurve[1].Item1.T,
                            sortedCurvePointsOnCurve[0].Item2, sortedCurvePointsOnCurve[1].Item2, curve));
                    }
                }
                else if (limit is BoundingBoxLimit)
                {
                    // Any other case (no placeable crossing, three or more crossings, or
                    // GetTrimStartOrEndOnCurve refusing) gives no interval, and only a bounding
                    // box limit then marks the curve outside.
                    curveIsOutsideLimit = true;
                    return intervals;
                }
            }

            return intervals;
        }

        /// <summary>
        /// For a closed limit loop, walks the crossing points in order along the curve and keeps
        /// each stretch whose sample lies inside the loop. curveIsOutsideLimit is true when no
        /// stretch is kept, or, with no crossing or touch at all, when the first point is outside.
        /// </summary>
        private List<CurveInterval> GetTrimIntervalsOnCurveCrossingClosedLimitLoop(Curve curve, IEnumerable<CurvePoint> intersectionPoints, out bool curveIsOutsideLimit)
        {
            curveIsOutsideLimit = false;
            var intervals = new List<CurveInterval>();
            if (curve.CurvePoints.Count < 2)
                return intervals;

            if (!_hasClosedLimitLoop)
                return intervals;

            var possiblePoints = new List<CurvePoint>();
            var isCurveStartOnLimitEnd = false;
            var isCurveEndOnLimitEnd = false;
            foreach (var intersectionPoint in intersectionPoints)
            {
                if (curve.IsPointOnCurveStart(intersectionPoint))
                {
                    isCurveStartOnLimitEnd = true;
                }
                else if (curve.IsPointOnCurveEnd(intersectionPoint))
                {
                    isCurveEndOnLimitEnd = true;
                }
                else if (curve.IsCurvePointOnCurve(intersectionPoint))
                {
                    possiblePoints.Add(intersectionPoint);
                }
            }

            // No crossing and no touching end means the curve is wholly inside or wholly outside,
            // so its first point decides.
            if (possiblePoints.Count == 0 && !isCurveStartOnLimitEnd && !isCurveEndOnLimitEnd)
            {
                if (!IsPointWithinClosedLimitLoop(curve.CurvePoints[0]))
                {
                    curveIsOutsideLimit = true;
                }

                return intervals;
            }

            var t0Point = curve.CurvePoints[0];
            var t0 = 0.0;
            // Assumes outside until some stretch is found inside; oldMiddleCurveTValue marks where
            // the current stretch starts, beginning at the curve start.
            curveIsOutsideLimit = true;
            var oldMiddleCurveTValue = new CurveTValue(0, 0, t0Point);
            var allTValuesOnCurve = new List<CurveTValue>();
            foreach (var possiblePoint in possiblePoints)
            {
                // Crossings that cannot be placed on the curve are dropped, and the rest are
                // sorted into curve order.
                if (curve.ICurvePointOnCurve(possiblePoint, out var pointTOnCurveSegment, out _, out var pointSegment))
                {
                    allTValuesOnCurve.Add(new CurveTValue(pointSegment, pointTOnCurveSegment, possiblePoint));
                }
            }
            allTValuesOnCurve.Sort();

            for (var i = 0; i < allTValuesOnCurve.Count; i++)
            {
                var cTValue = allTValuesOnCurve[i];
                curve.TryGetRelativeTAtPoint(cTValue.SegmentIndex, cTValue.T, out var t1);
                var isWithin = false;
                // Each stretch from the previous crossing to this one is sampled at its relative-T
                // midpoint. Crossings at 0.3 and 0.7 give samples at 0.15 and 0.5, and the tail is
                // judged after the loop.
                var newPoint = new CurvePoint(curve.GetPointAtT((t0 + t1) / 2.0));
                // The first stretch must be strictly inside unless the curve starts on the loop;
                // later stretches start at a crossing, so their sample may also lie on the loop.
                if (i == 0 && !isCurveStartOnLimitEnd)
                {
                    isWithin = IsPointWithinClosedLimitLoop(newPoint);
                }
                else
                {
                    isWithin = IsPointWithinOrOnClosedLimitLoop(newPoint);
                }

                if (isWithin)
                {
                    intervals.Add(new CurveInterval(oldMiddleCurveTValue.SegmentIndex, cTValue.SegmentIndex, oldMiddleCurveTValue.T, cTValue.T, oldMiddleCurveTValue.CurvePoint, cTValue.CurvePoint, curve));
                    curveIsOutsideLimit = false;
                }

                oldMiddleCurveTValue = new CurveTValue(cTValue.SegmentIndex, cTValue.T, cTValue.CurvePoint);

                // The next stretch starts where this one ended.
                t0 = t1;
            }

            // Trim end
            var lastSegment = curve.Segments[curve.Segments.Count - 1];
            var lastPoint = curve.CurvePoints[curve.CurvePoints.Count - 1];
            // pointOnCurve is the end that touches the loop, with the curve end winning if both
            // touch; it is passed to the loop tests along with the sample.
            var pointOnCurve = (CurvePoint?)null;
            if (isCurveStartOnLimitEnd)
            {
                pointOnCurve = curve.CurvePoints[0];
            }

            if (isCurveEndOnLimitEnd)
            {
                pointOnCurve = curve.CurvePoints[curve.CurvePoints.Count - 1];
            }

            // When the end touches the loop, the tail is sampled midway between the last crossing
            // and relative T 1.0 and may lie on the loop; otherwise the last point itself must be
            // strictly inside. A kept tail runs from the last crossing, or from the start, to the
            // end of the last segment.
            if (isCurveEndOnLimitEnd)
            {
                var lastMiddlePoint = new CurvePoint(curve.GetPointAtT((t0 + 1.0) / 2.0));
                if (IsPointWithinOrOnClosedLimitLoop(lastMiddlePoint, pointOnCurve))
                {
                    intervals.Add(new CurveInterval(oldMiddleCurveTValue.SegmentIndex, curve.Segments.Count - 1, oldMiddleCurveTValue.T, lastSegment.TLength, oldMiddleCurveTValue.CurvePoint, lastPoint, curve));
                    curveIsOutsideLimit = false;
                }
            }
            else
            {
                if (IsPointWithinClosedLimitLoop(lastPoint, pointOnCurve))
                {
                    intervals.Add(new CurveInterval(oldMiddleCurveTValue.SegmentIndex, curve.Segments.Count - 1, oldMiddleCurveTValue.T, lastSegment.TLength, oldMiddleCurveTValue.CurvePoint, lastPoint, curve));
                    curveIsOutsideLimit = false;
                }
            }

            return intervals;
        }

        /// <summary>
        /// Get an arbitrary Point and a Direction
        /// Point is near the End of the Curve, 0.01 of the curve parameter length away from the Start/End Point of the curve
        /// Direction is the Direction of the Curve away of the provided EndPoint
        /// </summary>
        private static void GetPointAndDirectionAwayFromCurveEnd(Curve curve, bool isStartPoint, out Point3d somePointOnCurve, out Vector3d directionOnCurve)
        {
            // cutT lies 0.01 parameter units in from the chosen end and is turned into a relative
            // T. For a parameter length of 2, that is 0.005 at the start and 0.995 at the end.
            // Curves shorter than 0.01 use T 0.5.
            double wholeT = curve.GetTParameterLength();
            double cutT = isStartPoint ? 0.01 : wholeT - 0.01;
            double tValue = wholeT < 0.01 ? 0.5 : cutT / wholeT;
            somePointOnCurve = curve.GetPointAtT(tValue);
            // At the end, the direction is negated, so it points away from the chosen end and into
            // the curve.
            directionOnCurve = (Vector3d)(isStartPoint ? curve.GetDirectionVector(somePointOnCurve) : -1 * curve.GetDirectionVector(somePointOnCurve));

            // On a bent curve with more than two points, the sample may still lie within snap
            // angle of the end point's own direction. In that case it moves to the neighbouring
            // curve point (second or second-to-last), and the direction is taken there, again
            // pointing away from the end.
            if (curve.CurvePoints.Count > 2 && !curve.IsStraight())
            {
                if (isStartPoint && Vector3d.AngleBetween((Vector3d)curve.CurvePoints[0].DirectionOut, directionOnCurve) < Tolerance.Snap)
                {
                    somePointOnCurve = curve.CurvePoints[1].Point3D;
                    directionOnCurve = (Vector3d)curve.GetDirectionVector(somePointOnCurve);
                }
                else if (!isStartPoint && Vector3d.AngleBetween((Vector3d)(-1 * curve.CurvePoints[curve.CurvePoints.Count - 1].DirectionIn), directionOnCurve) < Tolerance.Snap)
                {
                    somePointOnCurve = curve.CurvePoints[curve.CurvePoints.Count - 2].Point3D;
                    directionOnCurve = (Vector3d)(curve.GetDirectionVector(somePointOnCurve) * -1);
                }
            }
        }
    }
}
