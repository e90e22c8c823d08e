/*
 * Represents a stretch of a curve between two positions, each a segment index plus a parameter T
 * on that segment, kept so that Start never comes after End. The constructors sort the two ends,
 * and on a closed curve they first rewrite an end that sits on the seam, so the stretch is stated
 * from the curve start or to the curve end. A flag marks the complementary stretch of a closed
 * curve, which runs from End across the seam back to Start, and it inverts the inside test. The
 * extension methods merge or intersect lists of intervals in place by calling the in-place merge
 * and intersect methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    internal class CurveInterval
    {
        private readonly Curve _curve;
        /// <summary>
        /// When true, the interval stands for the part of a closed curve outside Start..End.
        /// IsInsideInterval then accepts points at or after End, or at or before Start.
        /// </summary>
        private readonly bool _closedOpposite;
        internal CurveTValue Start { get; private set; }

        internal CurveTValue End { get; private set; }

        /// <summary>
        /// Orders the ends with the exact &lt; operator only, without the seam rewrite in
        /// SortPoints. Segment index ranks before T, so (2, 0.3) and (1, 0.9) give Start (1, 0.9)
        /// and End (2, 0.3).
        /// </summary>
        internal CurveInterval(int iSeg1, int iSeg2, double t1, double t2, Curve curve)
        {
            _curve = curve;
            var p1 = new CurveTValue(iSeg1, t1);
            var p2 = new CurveTValue(iSeg2, t2);

            if (p1 < p2)
            {
                Start = p1;
                End = p2;
            }
            else
            {
                Start = p2;
                End= p1;
            }
        }

        /// <summary>
        /// The 3D points are wrapped in new CurvePoints, so each end keeps the point it came from.
        /// </summary>
        internal CurveInterval(int iSeg1, int iSeg2, double t1, double t2, Point3D p1, Point3D p2, Curve curve)
        {
            _curve = curve;
            var p1Tval = new CurveTValue(iSeg1, t1, new CurvePoint(p1));
            var p2Tval = new CurveTValue(iSeg2, t2, new CurvePoint(p2));
            SortPoints(p1Tval, p2Tval, out var start, out var end);
            this.Start = start;
            this.End = end;
        }

        internal CurveInterval(int iSeg1, int iSeg2, double t1, double t2, CurvePoint p1, CurvePoint p2, Curve curve)
        {
            _curve = curve;
            var p1Tval = new CurveTValue(iSeg1, t1, p1);
            var p2Tval = new CurveTValue(iSeg2, t2, p2);
            SortPoints(p1Tval, p2Tval, out var start, out var end);
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Builds the results of GetOtherIntervalOnClosedCurve, TryMerge and TryIntersect from
        /// existing positions. This overload leaves _closedOpposite false.
        /// </summary>
        private CurveInterval(CurveTValue point1, CurveTValue point2, Curve curve)
        {
            _curve = curve;
            SortPoints(point1, point2, out var start, out var end);
            this.Start = start;
            this.End = end;
        }

        private CurveInterval(CurveTValue point1, CurveTValue point2, Curve curve, bool closedOpposite)
        {
            _curve = curve;
            SortPoints(point1, point2, out var start, out var end);
            this.Start = start;
            this.End = end;
            _closedOpposite = closedOpposite;
        }

        /// <summary>
        /// Gives the rest of a closed curve and returns null without a curve or on an open curve.
        /// On a closed curve of 4 segments, (0, 0)..(2, 0.5) gives (2, 0.5)..(3, last TLength). An
        /// interval touching neither end, or both ends, gives the same Start and End with
        /// _closedOpposite toggled.
        /// </summary>
        public CurveInterval GetOtherIntervalOnClosedCurve()
        {
            if (_curve == null || !_curve.IsClosedCurve()) return null;

            if (IsAtCurveStart(Start) && !IsAtCurveEnd(End))
            {
                return new CurveInterval(End, CurveTValue.CreateCurveEnd(_curve), _curve);
            }

            if (IsAtCurveEnd(End) && !IsAtCurveStart(Start))
            {
                return new CurveInterval(CurveTValue.CreateCurveStart(), Start, _curve);
            }

            return new CurveInterval(Start, End, _curve, !_closedOpposite);
        }

        /// <summary>
        /// A position counts as the curve start on segment 0 with T below Tolerance.Default.
        /// </summary>
        private static bool IsAtCurveStart(CurveTValue point)
        {
            return point.SegmentIndex == 0 && point.T < Tolerance.Default;
        }

        /// <summary>
        /// A position counts as the curve end on the last segment with T within Tolerance.Default
        /// of that segment's TLength. This is false when there is no curve.
        /// </summary>
        private bool IsAtCurveEnd(CurveTValue point)
        {
            return _curve != null && point.SegmentIndex == _curve.Segments.Count - 1 &&
                   Math.Abs(point.T - _curve.Segments[_curve.Segments.Count - 1].TLength) < Tolerance.Default;
        }

        /// <summary>
        /// Without a tolerance, the &lt;= and &gt;= operators already allow Tolerance.Default of
        /// slack. With a tolerance, the named comparisons are used and the slack applies only
        /// within one segment.
        /// </summary>
        public bool IsInsideInterval(CurveTValue point, double? tolerance = null)
        {
            if (_curve == null) return false;
            if (!tolerance.HasValue)
            {
                return !_closedOpposite ? point >= Start && point <= End : point >= End || point <= Start;
            }

            return !_closedOpposite
                ? point.GreaterThanOrEqual(Start, tolerance.Value) && point.LessThanOrEqual(End, tolerance.Value)
                :  point.GreaterThanOrEqual(End, tolerance.Value) || point.LessThanOrEqual(Start, tolerance.Value);
        }

        /// <summary>
        /// Only p1 is tested against the curve end and only p2 against the curve start, and both
        /// tests run before the plain ordering. On a closed curve of 4 segments, p1 = (3, TLength)
        /// and p2 = (1, 0.2) give (0, 0)..(1, 0.2).
        /// </summary>
        private void SortPoints(CurveTValue p1, CurveTValue p2, out CurveTValue pLow, out CurveTValue pHigh)
        {
            if (_curve?.IsClosedCurve() == true && IsAtCurveEnd(p1))
            {
                pLow = new CurveTValue(0, 0);
                pHigh = p2;
                return;
            }

            if (_curve?.IsClosedCurve() == true && IsAtCurveStart(p2))
            {
                pLow = p1;
                pHigh = CreateEndPoint();
                return;
            }

            if (p1 < p2)
            {
                pLow = p1;
                pHigh = p2;
            }
            else
            {
                pLow = p2;
                pHigh = p1;
            }
        }

        /// <summary>
        /// With an empty Segments list the index is -1 and the list indexer throws.
        /// </summary>
        private CurveTValue CreateEndPoint()
        {
            var lastSegment = _curve.Segments[_curve.Segments.Count - 1];
            return new CurveTValue(_curve.Segments.Count - 1, lastSegment.TLength);
        }
        
        /// <summary>
        /// Puts the union into a new interval and leaves both inputs unchanged; mergedInterval
        /// stays null when the intervals do not overlap. For example, (0, 0.2)..(1, 0.5) and (1,
        /// 0.1)..(2, 0.4) give (0, 0.2)..(2, 0.4).
        /// </summary>
        internal bool TryMerge(CurveInterval overlappingInterval, out CurveInterval mergedInterval)
        {
            mergedInterval = null;

            if (!IsOverlapping(overlappingInterval))
                return false;
            
            var newStart = overlappingInterval.Start > Start ? Start : overlappingInterval.Start;
            var newEnd = overlappingInterval.End < End ? End : overlappingInterval.End;

            mergedInterval = new CurveInterval(newStart, newEnd, _curve);
            return true;
        }

        /// <summary>
        /// Widens this instance in place, which changes the object for every holder of a reference
        /// to it.
        /// </summary>
        internal bool TryMergeWith(CurveInterval overlappingInterval)
        {
            if (!IsOverlapping(overlappingInterval))
                return false;
            
            if (overlappingInterval.Start < Start)
                Start = overlappingInterval.Start;

            if (overlappingInterval.End > End)
                End = overlappingInterval.End;
            
            return true;
        }

        /// <summary>
        /// Keeps the later start and the earlier end. For example, (0, 0.2)..(1, 0.5) and (1,
        /// 0.1)..(2, 0.4) give (1, 0.1)..(1, 0.5).
        /// </summary>
        internal bool TryIntersect(CurveInterval overlappingInterval, out CurveInterval mergedInterval)
        {
            mergedInterval = null;

            if (!IsOverlapping(overlappingInterval))
                return false;

            var newStart = overlappingInterval.Start < Start ? this.Start : overlappingInterval.Start;
            var newEnd = overlappingInterval.End > End ? this.End : overlappingInterval.End;

            mergedInterval = new CurveInterval(newStart, newEnd, _curve);
            return true;
        }

        /// <summary>
        /// Narrows this instance in place; the result is false and nothing changes when the
        /// intervals do not overlap.
        /// </summary>
        internal bool TryIntersectWith(CurveInterval overlappingInterval)
        {
            if (!IsOverlapping(overlappingInterval))
                return false;

            // The start moves only if the other start lies after Start and no later than End. The
            // new start therefore never lies past End.
            if (overlappingInterval.Start > Start && overlappingInterval.Start <= End)
                Start = overlappingInterval.Start;

            // Uses the exact <, so an End that is equal within tolerance is left as it is.
            if (overlappingInterval.End < End)
                End = overlappingInterval.End;

            return true;
        }

        /// <summary>
        /// Both intervals must refer to the same curve instance. Only Start and End are compared,
        /// whatever _closedOpposite is, and ends that touch within Tolerance.Default count as
        /// overlapping.
        /// </summary>
        internal bool IsOverlapping(CurveInterval otherInterval)
        {
            if (otherInterval == null || _curve != otherInterval._curve)
                return false;

            return Start <= otherInterval.End && otherInterval.Start <= this.End;
        }

        /// <summary>
        /// Finds the point on the curve within Tolerance.Snap1D; tSegValue is null when the point
        /// is not on it.
        /// </summary>
        public bool IsPointOnInterval(CurvePoint point, out CurveTValue tSegValue)
        {
            if (!_curve.ICurvePointOnCurve(point, out var tPar, out var iPoint, out var iSegment, Tolerance.Snap1D))
            {
                tSegValue = null;
                return false;
            }
            tSegValue = new CurveTValue(iSegment, tPar);
            return IsInsideInterval(tSegValue);
        }

        public override string ToString()
        {
            return this.Start?.ToString() + " => " + this.End?.ToString();
        }
    }

    internal static class CurveIntervalCollectionExtensions
    {
        /// <summary>
        /// Results appear in the order of first arrival, and the input instances themselves are
        /// widened. For [(0, 0)..(0, 0.5), (1, 0)..(1, 0.5), (0, 0.4)..(1, 0.2)], the third widens
        /// the first to (0, 0)..(1, 0.2). The first then absorbs the second and becomes (0, 0)..(1,
        /// 0.5), and the second is removed.
        /// </summary>
        internal static List<CurveInterval> MergeOverlappingIntervals(this IEnumerable<CurveInterval> intervals)
        {
            var mergedIntervals = new List<CurveInterval>();
            foreach (var interval in intervals)
            {
                // The first interval that accepts the merge absorbs the incoming one, then any
                // other earlier interval that now overlaps it, so the results do not overlap.
                var target = mergedIntervals.FirstOrDefault(i => i.TryMergeWith(interval));
                if (target == null)
                {
                    mergedIntervals.Add(interval);
                }
                else
                {
                    mergedIntervals.RemoveAll(i => i != target && target.TryMergeWith(i));
                }
            }
            return mergedIntervals;
        }

        /// <summary>
        /// Each incoming interval narrows every kept interval it overlaps, and it is kept itself
        /// only if it overlaps none of them, so the kept instances are changed in place.
        /// </summary>
        internal static List<CurveInterval> IntersectOverlappingIntervals(this IEnumerable<CurveInterval> intervals)
        {
            var intersectedIntervals = new List<CurveInterval>();
            foreach (var currentInterval in intervals.OrderByStartAndEndCurveDirection())
            {
                var intersected = false;
                foreach (var intersectedInterval in intersectedIntervals)
                {
                    if (intersectedInterval.TryIntersectWith(currentInterval))
                        intersected = true;
                }

                if (!intersected)
                    intersectedIntervals.Add(currentInterval);
            }
            return intersectedIntervals;
        }

        /// <summary>
        /// Sorts by Start through CompareTo and materialises the result, so later changes to the
        /// input sequence do not affect it.
        /// </summary>
        internal static IEnumerable<CurveInterval> OrderByCurveDirection(this IEnumerable<CurveInterval> intervals)
        {
            return intervals.OrderBy(i => i.Start).ToArray();
        }

        /// <summary>
        /// Intervals whose Start equals the smallest Start are ranked by their End, and all the
        /// others by their Start.
        /// </summary>
        private static IEnumerable<CurveInterval> OrderByStartAndEndCurveDirection(this IEnumerable<CurveInterval> intervals)
        {
            var intervalsArr = intervals.ToArray();
            var minCurveTValue = intervalsArr.Min(i => i.Start);
            return intervalsArr.OrderBy(i => i.Start > minCurveTValue ? i.Start : i.End).ToArray();
        }
    }
}
