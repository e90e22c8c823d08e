using System;
using System.Collections.Generic;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    using System.Linq;
    using OBBEBEX.One.Geometry;

    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        public double AverageDistanceFromPoints(List<Point3D> points)
        {
            // Mean distance from the given points to this curve. An empty list gives 0/0, which is
            // NaN in double arithmetic.
            return points.Sum(GetDistanceToPoint) / points.Count;
        }

        public CurveSegment GetSegmentAtPoint(CurvePoint p, out double t)
        {
            // -1 marks that no segment was found. The searches below overwrite t on every attempt,
            // so it is reset at the end only if none succeeds.
            t = -1;

            // The first pass matches a point against each segment's own curve points. Only if that
            // fails does the tolerance test along segment edges run.
            foreach (CurveSegment cg in Segments)
            {
                if (cg.IsPointInCurvePointsAndOnSegment(p, out t, out var _, Tolerance.Snap))
                {
                    return cg;
                }
            }
            foreach (CurveSegment cg in Segments)
            {
                if (cg.ICurvePointOnCurve(p, out t, Tolerance.Snap))
                {
                    return cg;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the segment indexes and t for curve-segments where the point is located.
        /// </summary>
        /// <param name="p">Point on curve.</param>
        /// <param name="tList">Offset on segment (out).</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <returns>Resulting cg-list and tolerance (1 or 2 indexes).</returns>
        public List<int> GetSegmentsAtPoint(CurvePoint p, out List<double> tList, double? tolerance = null)
        {
            // A tolerance of null means Tolerance.Snap. The call goes to the non-nullable
            // overload, so it does not call itself again.
            double iTolerance = tolerance ?? Tolerance.Snap;
            return GetSegmentsAtPoint(p, out tList, iTolerance);
        }

        /// <summary>
        /// Gets the segment indexes and t for curve-segments where the point is located.
        /// </summary>
        /// <param name="p">Point on curve.</param>
        /// <param name="tList">Offset on segment (out).</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <returns>Resulting cg-list and tolerance (1 or 2 indexes).</returns>
        public List<int> GetSegmentsAtPoint(CurvePoint p, out List<double> tList, double tolerance)
        {

            tList = new List<double>();
            List<int> cgList = new List<int>();

            double t;

            int nCGs = Segments.Count;
            // The point lies on one segment, or on two where segments join. The first pass returns
            // as soon as one segment matches.
            for (int i = 0; i < nCGs; i++) //quicker & more probable
            {
                CurveSegment cg = Segments[i];

                // Check for internal points.
                if (cg.IsPointInCurvePointsAndOnSegment(p, out t, out var unused, tolerance))
                {
                    // Check for cg end-points belonging to the previous cg
                    if (i > 0 && Math.Abs(t) < Tolerance.Default)
                    {
                        cgList.Add(i - 1);
                        tList.Add(Segments[i - 1].TLength);

                        cgList.Add(i);
                        tList.Add(0);
                        return cgList;
                    }

                    // Last curve-segment to check correct end-point
                    else if (i == 0 && Math.Abs(t) < Tolerance.Default)
                    {
                        cgList.Add(0);
                        tList.Add(0);

                        // For closed curves, it is also on the last segment.
                        if (IsClosedCurve())
                        {
                            cgList.Add(nCGs - 1);
                            tList.Add(Segments[^1].TLength);
                        }

                        return cgList;
                    }

                    // Check for cg end-points belonging to next cg
                    else if (i < nCGs - 1 && Math.Abs(t - cg.TLength) < Tolerance.Default)
                    {
                        cgList.Add(i);
                        tList.Add(cg.TLength);

                        cgList.Add(i + 1);
                        tList.Add(0);
                        return cgList;
                    }

                    // Last cg and t equals cg-length ==> last point on curve
                    else if (i == nCGs - 1 && Math.Abs(t - cg.TLength) < Tolerance.Default)
                    {
                        cgList.Add(i);
                        tList.Add(cg.TLength);

                        // If closed curve, also treat the last point of curve to be on first curve
                        // segment at t=0.
                        if (IsClosedCurve())
                        {
                            cgList.Add(0);
                            tList.Add(0);
                        }

                        return cgList;
                    }
                    else
                    {
                        // An interior point lies on exactly one segment.
                        cgList.Add(i);
                        tList.Add(t);

                        return cgList;
                    }
                }
            }

            // No point found on any segment internal points. Try using segment edges tolerances.
            for (int i = 0; i < Segments.Count; i++)
            {
                if (Segments[i].ICurvePointOnCurve(p, out t, tolerance))
                {
                    cgList.Add(i);
                    tList.Add(t);
                }

                if (cgList.Count == 2)
                    break;
            }

            return cgList;
        }

        /// <summary>
        /// Same lookup as GetSegmentAtPoint, but run against the flattened segments.
        /// </summary>
        public CurveSegment GetProjectionSegmentAtPoint(CurvePoint p, out double t)
        {
            t = -1;
            CurvePoint pp = new CurvePoint(p);
            // After projection, the coordinate along the plane normal is zeroed so that the point
            // lies in the same plane as ProjectionSegments. Otherwise a point would miss the plane
            // by its depth.
            ProjectPoint(ref pp,false);
            if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                pp.Z = 0;
            else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                pp.Y = 0;
            else if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                pp.X = 0;

            foreach (CurveSegment cg in ProjectionSegments)
            {
                if (cg.ICurvePointOnCurve(pp, out t, Tolerance.Snap))
                {
                    return cg;
                }
            }
            return null;
        }

        /// <summary>
        /// Describes one point where the curves touch: where it lies on each curve's ends, its
        /// tangent directions, and its place on curve1 (segIndex1, t1) used for sorting.
        /// </summary>
        private class OverlapPointInfo
        {
            internal OverlapPointInfo(Curve curve1, Curve curve2, CurvePoint point)
            {
                Curve1 = curve1;
                Curve2 = curve2;
                OverlapPoint = point;
            }

            internal Curve Curve1 { get; set; }
            internal Curve Curve2 { get; set; }
            internal int segIndex2 { get; set; }
            internal double t2 { get; set; }

            public CurvePoint OverlapPoint { get; set; } = null;
            public bool Curve1OnStart { get; set; } = false;
            public bool Curve1OnEnd { get; set; } = false;
            public bool Curve2OnStart { get; set; } = false;
            public bool Curve2OnEnd { get; set; } = false;

            public List<Vector3D> Curve1DirectionsFromPrevPoint { get; set; } = null;
            public List<Vector3D> Curve1DirectionsWithPrevPoint { get; set; } = null;
            public List<Vector3D> Curve2DirectionsWithPrevPoint { get; set; } = null;
            public List<Vector3D> Curve2DirectionsFromPrevPoint { get; set; } = null;
            public List<Vector3D> Curve1DirectionsFromNextPoint { get; set; } = null;
            public List<Vector3D> Curve1DirectionsWithNextPoint { get; set; } = null;
            public List<Vector3D> Curve2DirectionsWithNextPoint { get; set; } = null;
            public List<Vector3D> Curve2DirectionsFromNextPoint { get; set; } = null;

            public Vector3D? Curve1DirectionBackward = null;
            public Vector3D? Curve1DirectionForward = null;
            public Vector3D? Curve2DirectionBackward = null;
            public Vector3D? Curve2DirectionForward = null;

            public bool IsFromTriangle { get; set; } = false;

            /// <summary>
            /// Find the internal segment index on curve1 corresponding to this overlap point.
            /// </summary>
            public int segIndex1 = -1;

            /// <summary>
            /// Offset on curve1 to this overlap point from start of internal segment
            /// </summary>
            public double t1 = -1;

            public bool DirectionBackwardMaybeIgnore = false;

            public bool DirectionForwardMaybeIgnore = false;

            /// <summary>
            /// Swaps every curve1/curve2 field so that a point found from curve2 can be stored as
            /// if found from curve1. segIndex1 and t1 are not swapped.
            /// </summary>
            public void SwitchCurves()
            {
                (Curve1OnStart, Curve2OnStart) = (Curve2OnStart, Curve1OnStart);
                (Curve1OnEnd, Curve2OnEnd) = (Curve2OnEnd, Curve1OnEnd);
                (Curve1DirectionsWithPrevPoint, Curve2DirectionsWithPrevPoint) = (Curve2DirectionsWithPrevPoint, Curve1DirectionsWithPrevPoint);
                (Curve1DirectionsWithNextPoint, Curve2DirectionsWithNextPoint) = (Curve2DirectionsWithNextPoint, Curve1DirectionsWithNextPoint);
                (Curve1DirectionsFromPrevPoint, Curve2DirectionsFromPrevPoint) = (Curve2DirectionsFromPrevPoint, Curve1DirectionsFromPrevPoint);
                (Curve1DirectionsFromNextPoint, Curve2DirectionsFromNextPoint) = (Curve2DirectionsFromNextPoint, Curve1DirectionsFromNextPoint);
                (Curve1DirectionBackward, Curve2DirectionBackward) = (Curve2DirectionBackward, Curve1DirectionBackward);
                (Curve1DirectionForward, Curve2DirectionForward) = (Curve2DirectionForward, Curve1DirectionForward);
            }
        }

        /// <summary>
        /// Check if any other curve overlaps this curve
        /// </summary>
        /// <param name="otherCurve">Other curve to test against.</param>
        /// <param name="toleranceEndPoints">Tolerance used to determine if two curves are ending in the same position.</param>
        /// <param name="toleranceInternalPoints">Tolerance used to determine if two curves are following each other or are divergent.</param>
        /// <param name="overlapEndPoints">End points of the overlap. This list can have more than one overlap area (can be overlapping again, give a wider area).</param>
        /// <param name="curvesAreEqual">Weather the curves are overlapping completely.</param>
        /// <param name="maxDistance">Absolute max distance between the curves from overlappin started until overlapping is finished.</param>
        /// <returns>Weather the curves are overlapping</returns>
        public bool IsOverlapping(Curve otherCurve, double toleranceEndPoints, double toleranceInternalPoints, out List<Tuple<Point3D, Point3D>> overlapEndPoints, out bool curvesAreEqual, out double maxDistance)
        {
            overlapEndPoints = new List<Tuple<Point3D, Point3D>>();
            curvesAreEqual = false;
            maxDistance = double.MaxValue;

            // Boxes are compared with a fixed margin of 0.1 whatever tolerance is passed in, so
            // curves further apart than that never overlap.
            if (otherCurve == null || !BoundingBox.IsOverlappingOrTouching(otherCurve.BoundingBox, 0.1))
            {
                return false;
            }

            // Each entry holds a point plus two optional flags, one per curve, telling whether the
            // point is that curve's start. Null means not known from this search, and the flag is
            // then computed later.
            var endPoints = new List<Tuple<CurvePoint, bool?, bool?>>();

            int startIndex1 = -1;
            int startIndex2 = -1;
            Curve curve1 = null;
            Curve curve2 = null;

            CurvePoint beginCurveOverlapPoint = null;
            CurvePoint endCurveOverlapPoint = null;

            // Find start
            OverlapPointInfo firstOverlapPoint2 = null;
            // Find the beginning of the overlap.
            if (GetNextPointOnOtherCurve(otherCurve, ref startIndex1, out var firstOverlapPoint, toleranceEndPoints))
            {
                beginCurveOverlapPoint = firstOverlapPoint.OverlapPoint;
                curve1 = this;
                curve2 = otherCurve;

                endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(firstOverlapPoint.OverlapPoint, firstOverlapPoint.Curve1OnStart, null));

                // The second search keeps its own index so that it can resume independently in the
                // loop below.
                if (otherCurve.GetNextPointOnOtherCurve(this, ref startIndex2, out firstOverlapPoint2, toleranceEndPoints))
                {
                    endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(firstOverlapPoint2.OverlapPoint, null, firstOverlapPoint2.Curve1OnStart));
                    endCurveOverlapPoint = firstOverlapPoint2.OverlapPoint;
                }
            }
            else if (otherCurve.GetNextPointOnOtherCurve(this, ref startIndex1, out firstOverlapPoint, toleranceEndPoints))
            {
                endCurveOverlapPoint = firstOverlapPoint.OverlapPoint;
                curve1 = otherCurve;
                curve2 = this;

                endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(firstOverlapPoint.OverlapPoint, null, firstOverlapPoint.Curve1OnStart));
            }

            // Neither curve touches the other within toleranceEndPoints.
            if (curve1 == null)
            {
                // No overlap
                return false;
            }

            // Find end
            var lastPoint = GetLastPointOnOtherCurve(otherCurve, toleranceEndPoints, out var lastWithCurve1);
            if (lastPoint != null)
            {
                endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(lastPoint, lastWithCurve1, null));
            }

            var lastPoint2 = otherCurve.GetLastPointOnOtherCurve(this, toleranceEndPoints, out lastWithCurve1);
            if (lastPoint2 != null)
            {
                endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(lastPoint2, null, lastWithCurve1));
            }
            
            // Handle case where curves are exactly equal
            if (beginCurveOverlapPoint != null && lastPoint != null && endCurveOverlapPoint != null && lastPoint2 != null 
                && IsClosedCurve() && otherCurve.IsClosedCurve() // Closed curves.
                && beginCurveOverlapPoint.SamePos(lastPoint) && endCurveOverlapPoint.SamePos(lastPoint2) // All points overlap.
                && IsEqualToOnInterval(otherCurve, beginCurveOverlapPoint, lastPoint, out var maxDistance1, toleranceInternalPoints)
                && IsEqualToOnInterval(otherCurve, endCurveOverlapPoint, lastPoint2, out var maxDistance2, toleranceInternalPoints)) // Check that:
            {
                curvesAreEqual = true;
                overlapEndPoints.Add(new Tuple<Point3D, Point3D>(beginCurveOverlapPoint.Point3D, lastPoint.Point3D));
                var maxDistance3 = Math.Max(maxDistance1, maxDistance2);
                // IsEqualToOnInterval returns double.MaxValue when it measured nothing. The square
                // root is only taken of a real value, since the value is a squared distance.
                if (Math.Abs(maxDistance3 - double.MaxValue) > 1e-15)
                {
                    maxDistance = Math.Sqrt(maxDistance3);
                }
                return true; // Both curves are equal
            }
            
            // Short stray curves are only filtered when the end-point tolerance is at least
            // SnapTolerant. Tighter tolerances keep every overlap.
            bool aShortOutsideCurveIsCorrectlyIgnored = toleranceEndPoints >= Tolerance.SnapTolerant;
            Curve curveToCheckAgainst = null;
            double startToCheckAgainst = 0;
            double endToCheckAgainst = 0;
            bool shortIsCurve1 = false;

            // First check if a short curve outside the overlap is making a parasitic overlap. This will make the code cleaner.
            if (aShortOutsideCurveIsCorrectlyIgnored && IsShortCurveOutsideOverlap(otherCurve, out curveToCheckAgainst, out startToCheckAgainst, out endToCheckAgainst, beginCurveOverlapPoint, lastPoint, endCurveOverlapPoint, lastPoint2, endPoints, out shortIsCurve1, toleranceEndPoints))
            {
                return false;
            }
            
            var overlapPoints = new List<OverlapPointInfo>();
            var curve2OverlapPoints = new List<OverlapPointInfo>();

            overlapPoints.Add(firstOverlapPoint);
            if (firstOverlapPoint2 != null)
            {
                curve2OverlapPoints.Add(firstOverlapPoint2);
            }
            
            // Steps along curve1 from startIndex1 until the search sets the point to null. Each
            // step must move the index forward or the loop does not end.
            while (firstOverlapPoint != null)
            {
                if (curve1.GetNextPointOnOtherCurve(curve2, ref startIndex1, out firstOverlapPoint, toleranceEndPoints))
                {
                    overlapPoints.Add(firstOverlapPoint);
                }
            }
           
            while (firstOverlapPoint2 != null)
            {
                if (curve2.GetNextPointOnOtherCurve(curve1, ref startIndex2, out firstOverlapPoint2, toleranceEndPoints))
                {
                    curve2OverlapPoints.Add(firstOverlapPoint2);
                }
            }

            // At least two points are needed to form an interval. A single touching point is not
            // an overlap.
            if (overlapPoints.Count + curve2OverlapPoints.Count < 2)
            {
                // No overlap or corner case
                return false;
            }

            // The intervals are only candidates. Each one is checked below to confirm that the
            // curves really follow each other along it.
            var orgOverlaps = SortOverlapPointsIntoIntervals(curve1, curve2, overlapPoints, curve2OverlapPoints, toleranceEndPoints);

            bool wasPreviousPointTheSame = false;
            for (int i = 0; i < orgOverlaps.Count; i++)
            {
                var overlap = orgOverlaps[i];
                // This also overwrites maxDistance2 from the closed-curve check above. The
                // caller's maxDistance takes the largest measured distance of the confirmed intervals.
                if (curve1.IsEqualToOnInterval(curve2, overlap.Item1, overlap.Item2, out maxDistance2, toleranceInternalPoints))
                {
                    if (Math.Abs(maxDistance2 - double.MaxValue) > 1e-15)
                    {
                        maxDistance = Math.Abs(maxDistance - double.MaxValue) > 1e-15 ? Math.Max(maxDistance, Math.Sqrt(maxDistance2)) : Math.Sqrt(maxDistance2);
                    }
                    // A single interval while a short curve lies within the long one: whether it
                    // counts depends only on the short curve's other end point.
                    if (shortIsCurve1 && (orgOverlaps.Count == 1))
                    {
                        // OverlapPoint consists of this overlap point and the other overlap point of a short curve in the middle somewhere
                        if (ReferenceEquals(curveToCheckAgainst, this))
                        {
                            if (IsOverlappingShortCurveInsideOverlap(this, otherCurve, endToCheckAgainst, endCurveOverlapPoint, lastPoint2, toleranceEndPoints))
                            {
                                overlapEndPoints.Add(new Tuple<Point3D, Point3D>(overlap.Item1.Point3D, overlap.Item2.Point3D));
                                return true;
                            }
                            else
                            {
                                // The short overlap is not overlapping with the other curve
                                return false;
                            }
                        }
                        else
                        {
                            if (IsOverlappingShortCurveInsideOverlap(otherCurve, this, startToCheckAgainst, beginCurveOverlapPoint, lastPoint, toleranceEndPoints))
                            {
                                overlapEndPoints.Add(new Tuple<Point3D, Point3D>(overlap.Item1.Point3D, overlap.Item2.Point3D));
                                return true;
                            }
                            else
                            {
                                // The short overlap is not overlapping with the other curve
                                return false;
                            }
                        }
                    }

                    // Multiple overlaps inclusive short overlaps that does not start and end exactly at the long del curve's overlap points
                    if (!wasPreviousPointTheSame)
                    {
                        overlapEndPoints.Add(new Tuple<Point3D, Point3D>(overlap.Item1.Point3D, overlap.Item2.Point3D));
                        wasPreviousPointTheSame = true;
                    }
                    else
                    {
                        // The point was the same, so we add just as an extension.
                        overlapEndPoints[^1] = new Tuple<Point3D, Point3D>(overlapEndPoints[^1].Item1, overlap.Item2.Point3D);
                    }
                }
                else
                {
                    wasPreviousPointTheSame = false;
                }
            }

            // Equality is only decided for a single range. The curves count as equal when both of
            // its ends lie on an end of both curves.
            if (overlapEndPoints.Count == 1 && orgOverlaps.Count == 1)
            {
                var iStart = IsPointOnCurveStartOrEnd(overlapEndPoints[0].Item1, toleranceEndPoints);
                var iEnd = IsPointOnCurveStartOrEnd(overlapEndPoints[0].Item2, toleranceEndPoints);
                var oStart = otherCurve.IsPointOnCurveStartOrEnd(overlapEndPoints[0].Item1, toleranceEndPoints);
                var oEnd = otherCurve.IsPointOnCurveStartOrEnd(overlapEndPoints[0].Item2, toleranceEndPoints);
                curvesAreEqual = iStart && iEnd && oStart && oEnd;
            }

            return overlapEndPoints.Count > 0;
        }

        // Convert all end points to overlap points, then split on overlap points, and sort int intervals, then create
        // tuples of these.
        private static List<Tuple<CurvePoint, CurvePoint>> SortOverlapPointsIntoIntervals(Curve curve1, Curve curve2, List<OverlapPointInfo> curve1OverlapPoints, List<OverlapPointInfo> curve2OverlapPoints, double tolerance)
        {
            // Preprocess: Make sure all endpoints are overlap-points
            // Fix points that are only overlapped by start and end
            foreach (var overlapPoint in curve1OverlapPoints)
            {
                // When the point lies on curve2's start or end but not on curve1's, it snaps to
                // that exact curve2 end point. Later distance and reference checks then see a
                // shared end point.
                if (!overlapPoint.Curve1OnEnd && !overlapPoint.Curve1OnStart)
                {
                    if (overlapPoint.Curve2OnStart)
                    {
                        overlapPoint.OverlapPoint = curve2.CurvePoints[0];
                    }
                    else if (overlapPoint.Curve2OnEnd)
                    {
                        overlapPoint.OverlapPoint = curve2.CurvePoints[^1];
                    }
                }
            }
            foreach (var overlapPoint in curve2OverlapPoints)
            {
                if (!overlapPoint.Curve1OnEnd && !overlapPoint.Curve1OnStart)
                {
                    if (overlapPoint.Curve2OnStart)
                    {
                        overlapPoint.OverlapPoint = curve1.CurvePoints[0];
                    }
                    else if (overlapPoint.Curve2OnEnd)
                    {
                        overlapPoint.OverlapPoint = curve1.CurvePoints[^1];
                    }
                }
            }

            // If both curves are closed, we cannot on the end points alone determine what segment is the begining and what is the end
            // Find overlap points that is located on start, though originally was located at the end (i.e. the overlap is continued from one curve to the other)
            List<OverlapPointInfo> curve1OverlapPointOnStart = new List<OverlapPointInfo>();
            // On a closed curve, an overlap that crosses the seam yields points at the first point
            // from both the start and the end side. These are taken out so that only one of them
            // is placed later, at either end of the sorted list.
            if (curve1.IsClosedCurve())
            {
                foreach (var curve1OverlapPoint in curve1OverlapPoints.ToList())
                {
                    if (curve1OverlapPoint.Curve1OnStart || curve1OverlapPoint.Curve1OnEnd)
                    {
                        // A squared distance below 1e-10, about 1e-5 in length, counts as lying on
                        // the first point of curve1.
                        if (curve1OverlapPoint.OverlapPoint.DistanceToSquared(curve1.CurvePoints[0]) < 1e-10)
                        {
                            curve1OverlapPoints.Remove(curve1OverlapPoint);
                            if (curve1OverlapPointOnStart.Count == 0)
                            {
                                curve1OverlapPointOnStart.Add(curve1OverlapPoint);
                            }
                            else
                            {
                                // Join directions.
                                if (curve1OverlapPointOnStart[0].Curve1DirectionBackward == null && curve1OverlapPoint.Curve1DirectionBackward != null)
                                {
                                    curve1OverlapPointOnStart[0].Curve1DirectionBackward = curve1OverlapPoint.Curve1DirectionBackward;
                                }
                                if (curve1OverlapPointOnStart[0].Curve1DirectionForward == null && curve1OverlapPoint.Curve1DirectionForward != null)
                                {
                                    curve1OverlapPointOnStart[0].Curve1DirectionForward = curve1OverlapPoint.Curve1DirectionForward;
                                }
                            }
                        }
                    }
                }
                
                // If only on curve 2, we just need to add one of them to make sure that the other is not connected to the end.
                foreach (var curve2OverlapPoint in curve2OverlapPoints.ToList())
                {
                    if (curve2OverlapPoint.Curve1OnStart || curve2OverlapPoint.Curve1OnEnd)
                    {
                        if (curve2OverlapPoint.OverlapPoint.DistanceToSquared(curve1.CurvePoints[0]) < 1e-10)
                        {
                            curve2OverlapPoints.Remove(curve2OverlapPoint);
                            if (curve1OverlapPointOnStart.Count == 0)
                            {
                                curve1OverlapPointOnStart.Add(curve2OverlapPoint);
                            }
                        }
                    }
                }
            }

            // Add the start-overlap points if found
            List<OverlapPointInfo> allCurveOverlapPoints = new List<OverlapPointInfo>();
            // Skip overlap points that are already included
            foreach (OverlapPointInfo c1n in curve1OverlapPoints)
            {
                // Drops points within snap distance of one already kept, so that two ends found
                // from each curve do not create a zero-length interval.
                if (!allCurveOverlapPoints.Any(n => n.OverlapPoint.DistanceToSquared(c1n.OverlapPoint) < Tolerance.SnapSquared))
                {
                    allCurveOverlapPoints.Add(c1n);
                }
            }

            foreach (OverlapPointInfo c2n in curve2OverlapPoints)
            {
                if (!allCurveOverlapPoints.Any(n => n.OverlapPoint.DistanceToSquared(c2n.OverlapPoint) < Tolerance.SnapSquared))
                {
                    // Points taken from curve2's list were recorded with the curves the other way
                    // round. Switching makes their Curve1 fields refer to curve1 like all the
                    // others.
                    c2n.SwitchCurves();
                    // Not yet included.
                    allCurveOverlapPoints.Add(c2n);
                }
            }
            
            // Reposition points that is on internal segments extra across the the segment to a closed corner instead of an unclosed gap
            // (i.e. this ensures that a point in the middle in one curve connects to the end of the joined cg on the other curve will)
            // be on the visited segments, and not only the present segment index.
            var curve1OverlapPointOnStartX = allCurveOverlapPoints.Where(p => p.Curve1OnStart).ToList();
            {
                // Squared-distance threshold, about 1e-5 in length. Points this close to the start
                // are treated as on it and are not shifted.
                const double minDist = 1e-10;
                if (curve1OverlapPointOnStartX.Count > 1)
                {
                    var ordered = new List<double>();
                    foreach (var p in curve1OverlapPointOnStartX)
                    {
                        if (ReferenceEquals(p.OverlapPoint, curve1.CurvePoints[0]))
                            continue;

                        var d = p.OverlapPoint.DistanceToSquared(curve1.CurvePoints[0]);
                        // Only points behind the start count, meaning more than 90 degrees away
                        // from the outgoing direction at the first point. Points ahead of the
                        // start keep their own offsets.
                        if (d > minDist && Vector3D.AngleBetween(p.OverlapPoint.Point3D - curve1.CurvePoints[0].Point3D, (Vector3D)curve1.CurvePoints[0].DirectionOut) > 90)
                        {
                            if (ordered.Count == 0)
                            {
                                // The negative squared distance places this point before offset 0
                                // of its segment, so points lying behind the start of curve1 sort
                                // ahead of the start itself. Example: a point 0.3 behind the start
                                // gets t1 = -0.09.
                                p.t1 = -d;
                                ordered.Add(d);
                            }
                            else
                            {
                                // Walks the ordered distances from the largest down to find where
                                // d belongs. Every point that reaches this loop gets t1 set,
                                // whatever position it takes.
                                for (var j = ordered.Count - 1; j >= 0; j--)
                                {
                                    if (ordered[j] < d)
                                    {
                                        p.t1 = -d;
                                        if (j == ordered.Count - 1)
                                        {
                                            ordered.Add(d);
                                            break;
                                        }
                                        else
                                        {
                                            ordered.Insert(j + 1, d);
                                            break;
                                        }
                                    }
                                    if (j == 0)
                                    {
                                        p.t1 = -d;
                                        ordered.Insert(0, d);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            var curve1OverlapPointOnEnd = allCurveOverlapPoints.Where(p => p.Curve1OnEnd).ToList();
            {
                const double minDist = 1e-10;
                if (curve1OverlapPointOnEnd.Count > 1)
                {
                    var ordered = new List<double>();
                    foreach (var p in curve1OverlapPointOnEnd)
                    {
                        if (ReferenceEquals(p.OverlapPoint, curve1.CurvePoints[^1]))
                            continue;

                        var d = p.OverlapPoint.DistanceToSquared(curve1.CurvePoints[^1]);
                        // Only points beyond the end count, meaning within 90 degrees of the
                        // incoming direction at the last point. Their squared distance is added to
                        // t1 so they sort after the last offset.
                        if (d > minDist && Vector3D.AngleBetween(p.OverlapPoint.Point3D - curve1.CurvePoints[^1].Point3D, (Vector3D)curve1.CurvePoints[^1].DirectionIn) < 90)
                        {
                            if (ordered.Count == 0)
                            {
                                // t1 grows by the squared distance past the end. A larger
                                // overshoot therefore sorts later. Example: t1 = 2.0 and an
                                // overshoot of 0.2 gives 2.04.
                                p.t1 += d;
                                ordered.Add(d);
                            }
                            else
                            {
                                for (var j = ordered.Count - 1; j >= 0; j--)
                                {
                                    if (ordered[j] < d)
                                    {
                                        p.t1 += d;
                                        if (j == ordered.Count - 1)
                                        {
                                            ordered.Add(d);
                                            break;
                                        }
                                        else
                                        {
                                            ordered.Insert(j + 1, d);
                                            break;
                                        }
                                    }
                                    if (j == 0)
                                    {
                                        p.t1 += d;
                                        ordered.Insert(0, d);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Orders overlap points along curve1 by segment index, then by offset t1 within the
            // segment. Consecutive pairs of the sorted list become the overlap intervals below, so
            // this order decides which points are joined.
            allCurveOverlapPoints.Sort((p1, p2) => p1.segIndex1 < p2.segIndex1 ? -1 : p1.segIndex1 == p2.segIndex1 ? (p1.t1 < p2.t1 ? -1 : (p1.t1 > p2.t1 ? 1 : 0)) : 1);
            #region Add start or beginning curve1 end-points
            
            // If we have found any curve1 start end-points overlapping, we need to see what is with curves overlapping towards them.
            if (curve1OverlapPointOnStart.Count > 0)
            {
                if (allCurveOverlapPoints.Count > 0)
                {
                    int cgIndex = 0;
                    double t = 0;
                    if (allCurveOverlapPoints[0].segIndex1 > 0)
                    {
                        // Overlap starting point is not on the first segment.
                        cgIndex = allCurveOverlapPoints[0].segIndex1 - 1;
                        // When the first overlap lies past segment 0, the middle of the segment
                        // before it is sampled. That point lies between the seam and the first
                        // overlap point.
                        t = curve1.Segments[cgIndex].TLength / 2.0;
                    }
                    else
                    {
                        // Overlap starting point is on the first segment, but in the middle. Find a point in between either end.
                        cgIndex = allCurveOverlapPoints[0].segIndex1;
                        // When the first overlap lies on segment 0, half its offset is used.
                        // Example: t1 = 0.8 samples at t = 0.4.
                        t = allCurveOverlapPoints[0].t1 / 2.0;
                    }

                    var testPoint1 = curve1.Segments[cgIndex].GetPointProjected(t);

                    int cgIndex2 = 0;
                    double t2 = 0;
                    if (allCurveOverlapPoints[^1].segIndex1 < curve1.Segments.Count - 1)
                    {
                        // Overlap end point is not on the last segment.
                        cgIndex2 = allCurveOverlapPoints[^1].segIndex1 + 1;
                        t2 = curve1.Segments[cgIndex2].TLength / 2.0;
                    }
                    else
                    {
                        // Overlap end point is on the last segment, but in the middle. Find a point in between either end.
                        cgIndex2 = allCurveOverlapPoints[^1].segIndex1;
                        // This takes the middle between the overlap point and the segment end.
                        t2 = (curve1.Segments[cgIndex2].TLength + allCurveOverlapPoints[^1].t1) / 2.0;
                    }

                    var testPoint2 = curve1.Segments[cgIndex2].GetPointProjected(t2);

                    var testPointOnCurve2 = curve2.ICurvePointOnCurve(new CurvePoint(testPoint1), out double t2tmp, out int cgIndex2tmp, out int _, out double _, tolerance);
                    var testPointOn2Curve2 = curve2.ICurvePointOnCurve(new CurvePoint(testPoint2), out double tt2tmp, out int cgIndex2tmp2, out int _, out double _, tolerance);
                    
                    // When both midpoints or neither lie on curve2 the test cannot decide, so the
                    // seam point is placed nearest to it. Otherwise it is placed on the side whose
                    // midpoint lies on curve2.
                    if (testPointOnCurve2 && testPointOn2Curve2 || (!testPointOnCurve2 && !testPointOn2Curve2))
                    {
                        // Insert with closest point if both or none are on the curve2
                        if (curve1OverlapPointOnStart[0].OverlapPoint.DistanceToSquared(testPoint1) <
                            curve1OverlapPointOnStart[0].OverlapPoint.DistanceToSquared(testPoint2))
                        {
                            // 1 cg link on other curve to to testPoint
                            allCurveOverlapPoints.Insert(0, curve1OverlapPointOnStart[0]);

                            // At the front of the list the seam point has nothing behind it, so
                            // its backward direction is cleared.
                            curve1OverlapPointOnStart[0].Curve1DirectionBackward = null;

                            curve1OverlapPointOnStart[0].segIndex1 = 0;
                            curve1OverlapPointOnStart[0].t1 = 0;
                        }
                        else
                        {
                            // 1 cg link on other curve to from testPoint
                            allCurveOverlapPoints.Add(curve1OverlapPointOnStart[0]);

                            // At the end of the list it has nothing ahead, so its forward
                            // direction is cleared. It is then given the last segment and its full
                            // length.
                            curve1OverlapPointOnStart[0].Curve1DirectionForward = null;

                            curve1OverlapPointOnStart[0].segIndex1 = curve1.Segments.Count - 1;
                            curve1OverlapPointOnStart[0].t1 = curve1.Segments[^1].TLength;
                        }
                    }
                    else if (testPointOnCurve2 && !testPointOn2Curve2)
                    {
                        // Insert with test point 1
                        // 1 cg link on other curve to to testPoint
                        allCurveOverlapPoints.Insert(0, curve1OverlapPointOnStart[0]);
                        
                        curve1OverlapPointOnStart[0].Curve1DirectionBackward = null;
                        
                        curve1OverlapPointOnStart[0].segIndex1 = 0;
                        curve1OverlapPointOnStart[0].t1 = 0;
                    }
                    else
                    {
                        // Insert with test point 2
                        // 1 cg link on other curve to from testPoint
                        allCurveOverlapPoints.Add(curve1OverlapPointOnStart[0]);
                                                
                        curve1OverlapPointOnStart[0].Curve1DirectionForward = null;
                        
                        curve1OverlapPointOnStart[0].segIndex1 = curve1.Segments.Count - 1;
                        curve1OverlapPointOnStart[0].t1 = curve1.Segments[^1].TLength;
                    }
                }
                else
                {
                    // With no other overlap points, only the seam point is added and it keeps its
                    // own indices.
                    allCurveOverlapPoints.Add(curve1OverlapPointOnStart[0]);
                }
            }
            #endregion
            
            // Last check if overlap points are useful
            FilterValidOverlapPoints(curve1, curve2, allCurveOverlapPoints, tolerance);

            var results = new List<Tuple<CurvePoint, CurvePoint>>();
            // Consecutive points give n-1 intervals. With fewer than two points the result is
            // empty.
            for (int i = 1; i < allCurveOverlapPoints.Count; i++)
            {
                results.Add(new Tuple<CurvePoint, CurvePoint>(allCurveOverlapPoints[i-1].OverlapPoint, allCurveOverlapPoints[i].OverlapPoint));
            }

            return results;
        }

        /// <summary>
        /// Check if any other curve overlaps this curve.
        /// </summary>
        /// <param name="otherCurve">Other curve to test against.</param>
        /// <param name="toleranceEndPoints">Tolerance used to determine if two curves are ending in the same position.</param>
        /// <param name="toleranceInternalPoints">Tolerance used to determine if two curves are following each other or are divergent.</param>
        /// <param name="overlapStart">The start point of the overlap as a Point3D value.</param>
        /// <param name="overlapEnd">The end point of the overlap as a Point3D value.</param>
        /// <param name="curvesAreEqual">Weather the curves are overlapping completely</param>
        /// <param name="maxDistance">Absolute max distance between the curves from overlappin started until overlapping is finished.</param>
        /// <returns>Weather the curves are overlapping</returns>
        public bool IsOverlapping(Curve otherCurve, double toleranceEndPoints, double toleranceInternalPoints, out Point3D overlapStart, out Point3D overlapEnd, out bool curvesAreEqual, out double maxDistance)
        {
            overlapStart = default;
            overlapEnd = default;
            curvesAreEqual = false;
            maxDistance = double.MaxValue;

            // Same bounding-box pre-check as the list overload, with the same fixed 0.1 margin.
            if (otherCurve == null || !BoundingBox.IsOverlappingOrTouching(otherCurve.BoundingBox, 0.1))
            {
                return false;
            }

            var endPoints = new List<Tuple<CurvePoint, bool?, bool?>>();

            // Find start
            var firstPoint = GetFirstPointOnOtherCurve(otherCurve, toleranceEndPoints, out var firstWithCurve1);
            if (firstPoint != null) endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(firstPoint, firstWithCurve1, null));

            // Find end
            var lastPoint = GetLastPointOnOtherCurve(otherCurve, toleranceEndPoints, out var lastWithCurve1);
            if (lastPoint != null) endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(lastPoint, lastWithCurve1, null));

            var firstPoint2 = otherCurve.GetFirstPointOnOtherCurve(this, toleranceEndPoints, out var firstWithCurve2);
            if (firstPoint2 != null) endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(firstPoint2, null, firstWithCurve2));

            var lastPoint2 = otherCurve.GetLastPointOnOtherCurve(this, toleranceEndPoints, out var lastWithCurve2);
            if (lastPoint2 != null) endPoints.Add(new Tuple<CurvePoint, bool?, bool?>(lastPoint2, null, lastWithCurve2));

            // Handle case where curves are exactly equal
            if (firstPoint != null && lastPoint != null && firstPoint2 != null && lastPoint2 != null
                && IsClosedCurve() && otherCurve.IsClosedCurve() // Closed curves.
                && firstPoint.SamePos(lastPoint) && firstPoint2.SamePos(lastPoint2) // All points overlap.
                && IsEqualToOnInterval(otherCurve, firstPoint, lastPoint, out var maxDistance1, toleranceInternalPoints)
                && IsEqualToOnInterval(otherCurve, firstPoint2, lastPoint2, out var maxDistance2, toleranceInternalPoints)) // Check that:
            {
                curvesAreEqual = true;
                overlapStart = firstPoint.Point3D;
                overlapEnd = lastPoint.Point3D;
                var maxDistance3 = Math.Max(maxDistance1, maxDistance2);
                if (Math.Abs(maxDistance3 - double.MaxValue) > 1e-15)
                {
                    maxDistance = Math.Sqrt(maxDistance3);
                }

                return true; // Both curves are equal
            }
            
            bool shortCurveOutsideCurveIsIgnored = toleranceEndPoints >= Tolerance.SnapTolerant;
            Curve curveToCheckAgainst = null;
            var startToCheckAgainst = 0.0;
            var endToCheckAgainst = 0.0;
            bool shortIsCurve1 = false;

            // First check if a short curve outside the overlap is making a parasitic overlap. This will make the code cleaner.
            if (shortCurveOutsideCurveIsIgnored && IsShortCurveOutsideOverlap(otherCurve, out curveToCheckAgainst, out startToCheckAgainst, out endToCheckAgainst, firstPoint, lastPoint, firstPoint2, lastPoint2, endPoints, out shortIsCurve1, toleranceEndPoints))
            {
                return false;
            }
            
            // Check if there is are more start/end points that the possible that it is the case. I case prioritize.
            if (endPoints.Count > 2)
            {
                PrioritizeOverlapEndInfo(endPoints, otherCurve, toleranceEndPoints);
            }

            // The first pair that matches between its ends is taken as the overlap. Later pairs
            // are not examined, so the order of endPoints decides the result.
            for (int i = 0; i < endPoints.Count - 1; i++) // From start to end of list
            {
                for (int j = i + 1; j < endPoints.Count; j++) // From start to end of list
                {
                    var pointOnCurve1 = endPoints[i];
                    var pointOnCurve2 = endPoints[j];
                    // Entries may be null after prioritizing and are skipped.
                    if (pointOnCurve1 == null || pointOnCurve2 == null)
                    {
                        continue;
                    }

                    if (IsEqualToOnInterval(otherCurve, pointOnCurve1.Item1, pointOnCurve2.Item1, out double maxDistance3, toleranceInternalPoints))
                    {
                        if (Math.Abs(maxDistance3 - double.MaxValue) > 1e-15)
                        {
                            maxDistance = Math.Sqrt(maxDistance3);
                        }

                        overlapStart = pointOnCurve1.Item1.Point3D;
                        overlapEnd = pointOnCurve2.Item1.Point3D;

                        // For a short curve lying inside, only its far end point decides whether
                        // this counts as an overlap.
                        if (shortIsCurve1)
                        {
                            // OverlapPoint consists of this overlap point and the other overlap point of a short curve in the middle somewhere.
                            if (ReferenceEquals(curveToCheckAgainst, this))
                            {
                                return IsOverlappingShortCurveInsideOverlap(this, otherCurve, endToCheckAgainst, firstPoint2, lastPoint2, toleranceEndPoints);
                            }
                            else
                            {
                                return IsOverlappingShortCurveInsideOverlap(otherCurve, this, startToCheckAgainst, firstPoint, lastPoint, toleranceEndPoints);
                            }
                        }
                        
                        // Flags known from the end search are used directly. Null flags are
                        // computed from the point.
                        bool iStart = pointOnCurve1.Item2 ?? IsPointOnCurveStartOrEnd(overlapStart, toleranceEndPoints);
                        bool iEnd = pointOnCurve2.Item2 ?? IsPointOnCurveStartOrEnd(overlapEnd, toleranceEndPoints);
                        bool oStart = pointOnCurve1.Item3 ?? otherCurve.IsPointOnCurveStartOrEnd(overlapStart, toleranceEndPoints);
                        bool oEnd = pointOnCurve2.Item3 ?? otherCurve.IsPointOnCurveStartOrEnd(overlapEnd, toleranceEndPoints);
                        
                        curvesAreEqual = iStart && iEnd && oStart && oEnd;
                        if (curvesAreEqual)
                        {
                            // Equality needs a contact found at both ends of both curves. Without
                            // that, the next pair is tried.
                            if (firstPoint == null || lastPoint == null || firstPoint2 == null || lastPoint2 == null)
                            {
                                curvesAreEqual = false;
                                continue;
                            }
                        }
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
