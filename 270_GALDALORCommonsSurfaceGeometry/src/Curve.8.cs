/*
 * Finds and samples points along a curve built from segments. It locates where this curve's
 * vertices lie on another curve and records the travel directions of both curves there. It tests
 * whether the curve runs along a given straight line. It measures distances along the curve by
 * summing segment parameter lengths. Its largest part produces ordered sample points between two
 * locations on the curve, going forward or backward and keeping the joints between segments.
 * Public overloads locate the interval ends or map point indices to segment indices. They then
 * hand off to workers that take each segment's share of points from a PointListHelper and emit
 * points segment by segment.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Scans this curve's vertices after segmentIndex for the next one lying on otherCurve
        /// within tolerance. Segment i is tested through its start point, and the final pass tests
        /// the last segment's end point. On a hit it fills overlapInfo with the positions and
        /// forward and backward directions on both curves, updates segmentIndex and returns true.
        /// Call it repeatedly with the same ref variable to walk the overlaps in order. A first
        /// call with segmentIndex = -1 starts at segment 0.
        /// </summary>
        private bool GetNextPointOnOtherCurve(Curve otherCurve, ref int segmentIndex, out OverlapPointInfo overlapInfo, double tolerance)
        {
            // Stays null whenever the method returns false.
            overlapInfo = null;

            // The bound is inclusive. With 3 segments, i runs up to 3, and i == 3 tests the end
            // point of segment 2, which no segment start covers.
            for (int i = segmentIndex + 1; i <= Segments.Count; i++)
            {
                if (i == Segments.Count) // extra check for last point on curve
                {
                    // Only the last segment's end point is tested here, so its t is TLength and
                    // not 0.
                    var seg = Segments[i - 1];

                    int secondCurveSegmentIndex;
                    double secondCurvePointParam;
                    int onSegment;
                    double t;

                    // The third out value of this overload is used below as a segment index into
                    // otherCurve.Segments, and the first as the parameter on that segment.
                    if (otherCurve.ICurvePointOnCurve(seg.EndPoint, out secondCurvePointParam, out onSegment, out secondCurveSegmentIndex, out t, tolerance))
                    {
                        segmentIndex = i-1;
                        overlapInfo = new OverlapPointInfo(this, otherCurve, seg.EndPoint);

                        // Multiplying by -1 turns the tangent at the curve's end into the
                        // direction pointing back along the curve. No forward direction is set
                        // because this curve stops here.
                        overlapInfo.Curve1DirectionBackward = seg.GetDirectionVector(seg.TLength) * -1;
                        overlapInfo.Curve1OnEnd = true;
                        
                        // The point is the end of its segment, so its parameter is the full
                        // TLength of that segment.
                        overlapInfo.t1 = seg.TLength;
                        overlapInfo.segIndex1 = segmentIndex;
                        overlapInfo.t2 = secondCurvePointParam;
                        overlapInfo.segIndex2 = secondCurveSegmentIndex;

                        var secondCurveSegment = otherCurve.Segments[secondCurveSegmentIndex];
                        // The hit counts as otherCurve's start only on segment 0 within
                        // Tolerance.Snap of t = 0. Its end counts only on the last segment within
                        // Snap of TLength.
                        if (secondCurveSegmentIndex == 0 && Math.Abs(secondCurvePointParam) < Tolerance.Snap)
                        {
                            overlapInfo.Curve2OnStart = true;
                        }
                        else if (secondCurveSegmentIndex == otherCurve.Segments.Count - 1 && Math.Abs(secondCurvePointParam - secondCurveSegment.TLength) < Tolerance.Snap)
                        {
                            overlapInfo.Curve2OnEnd = true;
                        }

                        // At either end of otherCurve only one direction exists, so only that one
                        // is set and the other stays unassigned.
                        if (overlapInfo.Curve2OnStart)
                        {
                            overlapInfo.Curve2DirectionForward = secondCurveSegment.GetDirectionVector(0);
                        }
                        else if (overlapInfo.Curve2OnEnd)
                        {
                            overlapInfo.Curve2DirectionBackward = secondCurveSegment.GetDirectionVector(secondCurveSegment.TLength) * -1;
                        }
                        else
                        {
                            // When the hit sits at the end of an inner segment, within
                            // Tolerance.Default, the forward direction comes from the start of the
                            // next segment. This way a point on a vertex takes the outgoing
                            // segment's tangent, not the incoming one.
                            if (Math.Abs(secondCurveSegment.TLength - secondCurvePointParam) < Tolerance.Default && secondCurveSegmentIndex < otherCurve.Segments.Count - 1)
                            {
                                // we can use segment 2 backwards and segment 3 forward
                                overlapInfo.Curve2DirectionForward = otherCurve.Segments[secondCurveSegmentIndex+1].GetDirectionVector(0);
                            }
                            else
                            {
                                overlapInfo.Curve2DirectionForward = secondCurveSegment.GetDirectionVector(secondCurvePointParam);
                            }

                            // When the hit sits at t ≈ 0 of a segment that is not the first, the
                            // backward direction is the reversed end tangent of the previous
                            // segment, for the same reason as the forward case.
                            if (Math.Abs(secondCurvePointParam) < Tolerance.Default && secondCurveSegmentIndex > 0)
                            {
                                overlapInfo.Curve2DirectionBackward = otherCurve.Segments[secondCurveSegmentIndex - 1].GetDirectionVector(otherCurve.Segments[secondCurveSegmentIndex-1].TLength) * -1;
                            }
                            else
                            {
                                overlapInfo.Curve2DirectionBackward = secondCurveSegment.GetDirectionVector(secondCurvePointParam) * -1;
                            }
                        }

                        // segmentIndex becomes Segments.Count. A further call then starts its loop
                        // at Count + 1, runs no iterations and returns false, so the end point is
                        // reported only once.
                        segmentIndex += 1;
                        return true;
                    }
                }
                else
                {
                    var seg = Segments[i];

                    int secondCurveSegmentIndex;
                    double secondCurvePointParam;
                    int onSegment;
                    double t;

                    // The start point of segment i is the vertex shared with the end of segment i
                    // - 1.
                    if (otherCurve.ICurvePointOnCurve(seg.StartPoint, out secondCurvePointParam, out onSegment, out secondCurveSegmentIndex, out t, tolerance))
                    {
                        // segmentIndex is left at i, with no increment, so the next call resumes
                        // at segment i + 1.
                        segmentIndex = i;
                        overlapInfo = new OverlapPointInfo(this, otherCurve, seg.StartPoint);

                        overlapInfo.Curve1DirectionForward = seg.GetDirectionVector(0);
                        // Only segment 0's start is the curve start. Any other vertex also gets a
                        // backward direction from the preceding segment's reversed end tangent.
                        overlapInfo.Curve1OnStart = i==0;
                        if (!overlapInfo.Curve1OnStart)
                        {
                            overlapInfo.Curve1DirectionBackward = Segments[i-1].GetDirectionVector(Segments[i-1].TLength) * -1;
                        }
                        
                        // A segment start point always has parameter 0 on this curve.
                        overlapInfo.t1 = 0;
                        overlapInfo.segIndex1 = segmentIndex;
                        overlapInfo.t2 = secondCurvePointParam;
                        overlapInfo.segIndex2 = secondCurveSegmentIndex;

                        var secondCurveSegment = otherCurve.Segments[secondCurveSegmentIndex];
                        // Same classification and direction rules as in the end-point branch
                        // above, applied to the position found on otherCurve.
                        if (secondCurveSegmentIndex == 0 && Math.Abs(secondCurvePointParam) < Tolerance.Snap)
                        {
                            overlapInfo.Curve2OnStart = true;
                        }
                        else if (secondCurveSegmentIndex == otherCurve.Segments.Count-1 && Math.Abs(secondCurvePointParam -  secondCurveSegment.TLength) < Tolerance.Snap)
                        {
                            overlapInfo.Curve2OnEnd = true;
                        }

                        if (overlapInfo.Curve2OnStart)
                        {
                            overlapInfo.Curve2DirectionForward = secondCurveSegment.GetDirectionVector(0);
                        }
                        else if (overlapInfo.Curve2OnEnd)
                        {
                            overlapInfo.Curve2DirectionBackward = secondCurveSegment.GetDirectionVector(secondCurveSegment.TLength) * -1;
                        }
                        else
                        {
                            if (Math.Abs(secondCurveSegment.TLength - secondCurvePointParam) < Tolerance.Default && secondCurveSegmentIndex < otherCurve.Segments.Count - 1)
                            {
                                // we can use segment 2 backwards and segment 3 forward
                                overlapInfo.Curve2DirectionForward = otherCurve.Segments[secondCurveSegmentIndex+1].GetDirectionVector(0);
                            }
                            else
                            {
                                overlapInfo.Curve2DirectionForward = secondCurveSegment.GetDirectionVector(secondCurvePointParam);
                            }

                            if (Math.Abs(secondCurvePointParam) < Tolerance.Default && secondCurveSegmentIndex > 0)
                            {
                                overlapInfo.Curve2DirectionBackward = otherCurve.Segments[secondCurveSegmentIndex - 1].GetDirectionVector(otherCurve.Segments[secondCurveSegmentIndex-1].TLength) * -1;
                            }
                            else
                            {
                                overlapInfo.Curve2DirectionBackward = secondCurveSegment.GetDirectionVector(secondCurvePointParam) * -1;
                            }
                        }
                        
                        return true;
                    }
                }
            }

            // No further vertex lies on otherCurve. segmentIndex keeps its incoming value.
            return false;
        }

        /// <summary>
        /// Walks the segments from last to first and returns the end point of the first one that
        /// lies on otherCurve, meaning the last such vertex along this curve. isCurveEndPoint is
        /// true only when that vertex is the end of the final segment. The start point of segment 0
        /// is never tested, so it returns null when no segment end point is on otherCurve.
        /// </summary>
        private CurvePoint GetLastPointOnOtherCurve(Curve otherCurve, double tolerance, out bool isCurveEndPoint)
        {
            isCurveEndPoint = false;

            for (int i = Segments.Count - 1; i >= 0; i--)
            {
                var seg = Segments[i];

                int secondCurveSegmentIndex;
                double secondCurvePointParam;
                int onSegment;
                double t;

                // The out arguments here go in the order param, index, onSegment, t, unlike the
                // call in GetNextPointOnOtherCurve. The values are not used beyond the success
                // flag.
                if (otherCurve.ICurvePointOnCurve(seg.EndPoint, out secondCurvePointParam, out secondCurveSegmentIndex, out onSegment, out t, tolerance))
                {
                    isCurveEndPoint = i == Segments.Count - 1;
                    return seg.EndPoint;
                }
            }

            return null;
        }

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Returns true when at least two distinct vertices of this curve lie, within
        /// Tolerance.Default, on the straight line from start to end. overlapLines then holds a
        /// single StraightLine spanning the extreme found vertices. The test uses vertices only, so
        /// a crossing between vertices is not counted. With fewer than two curve points or fewer
        /// than two hits, it returns false and overlapLines is empty.
        /// </summary>
        public bool IsOverlappingLine(Point3D start, Point3D end, out List<StraightLine> overlapLines)
        {
            overlapLines = new List<StraightLine>();
            // Fewer than two points means no segment exists, so there is nothing to compare.
            if (CurvePoints.Count < 2)
                return false;

            List<CurvePoint> foundCurvePoints = new List<CurvePoint>();

            // The query line is wrapped in a temporary two-point curve so the usual on-curve test
            // and sorting can be reused.
            Curve otherCurve = new Curve();
            otherCurve.AddCurvePoint(new CurvePoint(start));
            otherCurve.AddCurvePoint(new CurvePoint(end));
            otherCurve.CreateCurveSegments();

            foreach (CurveSegment curveSegment in Segments)
            {
                // Every point of every segment is tested. Shared vertices appear in two segments,
                // but AddIfValueNotExisting keeps only one copy.
                List<CurvePoint> curvePointOnSegment = curveSegment.GetCurvePointsOnSegment();
                CurvePoint startPoint = curvePointOnSegment[0];
                if (otherCurve.IsCurvePointOnCurve(startPoint, Tolerance.Default))
                    foundCurvePoints.AddIfValueNotExisting(startPoint);

                for (int i = 1; i < curvePointOnSegment.Count; i++)
                {
                    var curveSegmentPoint = curvePointOnSegment[i];
                    if (otherCurve.IsCurvePointOnCurve(curveSegmentPoint, Tolerance.Default))
                        foundCurvePoints.AddIfValueNotExisting(curveSegmentPoint);
                }
            }

            // At least two distinct hits are needed to span a line.
            if (foundCurvePoints.Count > 1)
            {
            
                // The vector between the first two hits gives the overlap direction. Its largest
                // absolute component picks the axis to sort along. For example, (3, -5, 1) sorts
                // by Y.
                Vector3D dirVec = new Vector3D(foundCurvePoints[1].Point3D.X-foundCurvePoints[0].Point3D.X, foundCurvePoints[1].Point3D.Y-foundCurvePoints[0].Point3D.Y, foundCurvePoints[1].Point3D.Z-foundCurvePoints[0].Point3D.Z);
                double absX = Math.Abs(dirVec.X);
                double absY = Math.Abs(dirVec.Y);
                double absZ = Math.Abs(dirVec.Z);

                // Ties resolve to X first, then Y, so the last branch is reached only when Z is
                // strictly the largest.
                if (absX >= absY && absX >= absZ)
                {
                    // dirVec is x
                    otherCurve.SortCurvePointsXYZ(EnumProjection.X, ref foundCurvePoints);

                }
                else if (absY >= absX && absY >= absZ)
                {
                    // dirVec is Y
                    otherCurve.SortCurvePointsXYZ(EnumProjection.Y, ref foundCurvePoints);
                }
                else if (absZ >= absX && absZ >= absY)
                {
                    // dirVec is Z
                    otherCurve.SortCurvePointsXYZ(EnumProjection.Z, ref foundCurvePoints);
                }

                // Create the lines
                StraightLine sl = new StraightLine();
                // After sorting, the first and last hits are the two extremes along the dominant
                // axis. Intermediate hits are dropped.
                sl.Start = (Point3DS) foundCurvePoints[0].Point3D;
                sl.End = (Point3DS) foundCurvePoints[foundCurvePoints.Count - 1].Point3D;
                overlapLines.Add(sl);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Samples the whole curve with no minimum segment length.
        /// </summary>
        public void GetPointList3D(List<Point3D> pointList, int nPoints, bool insertPointAtSegmentChange)
        {
            GetPointList3D(pointList, nPoints, insertPointAtSegmentChange, 0);
        }

        /// <summary>
        /// Samples from the start of the curve, point index 0 at t = 0, to the end of the last
        /// segment. The direction vectors produced along the way are collected into a throwaway
        /// list and discarded. Segments must be non-empty, or reading the last segment throws.
        /// </summary>
        public void GetPointList3D(List<Point3D> pointList, int nPoints, bool insertPointAtSegmentChange,
            double minSegmentLength)
        {
            var dummyDirVecs = new List<Vector3D>();

            CurveSegment lastSegment = Segments[Segments.Count - 1];
            // The end location is given as the last segment's start point index plus its full
            // TLength, which is how the sampling overloads address a position.
            int StartIndex = lastSegment.StartIndex;
            double EndT = lastSegment.TLength;

            // The knuckle-preserving path also receives minSegmentLength. The plain path ignores
            // it.
            if (insertPointAtSegmentChange)
                GetPointList3DKnucklePreserving(pointList, dummyDirVecs, 0, 0, StartIndex, EndT, nPoints, minSegmentLength);
            else
                GetPointList3D(pointList, dummyDirVecs, 0, 0, StartIndex, EndT, nPoints);
        }

        /// <summary>
        /// Samples the whole curve without forcing points at segment changes.
        /// </summary>
        public void GetPointList3D(List<Point3D> pointList, int nPoints)
        {
            GetPointList3D(pointList, nPoints, false);
        }

        /// <summary>
        /// Returns the distance along the curve between two positions, each given as a segment
        /// index and a parameter on that segment, by summing segment TLength values. For example,
        /// with lengths [2, 3, 4], P1 = (0, 0.5) and P2 = (2, 1.0) give 1.5 + 3 + 1.0 = 5.5.
        /// Swapping P1 and P2 gives the same 5.5 through the backward branch.
        /// </summary>
        public double GetLengthBetweenVertices(int segIndexAtP1, double tP1, int segIndexAtP2, double tP2)
        {
            double dist = 0;
            CurveSegment seg1 = Segments[segIndexAtP1];
            CurveSegment seg2 = Segments[segIndexAtP2];

            if (segIndexAtP2 > segIndexAtP1)
            {
                // The remainder of the start segment after tP1. Fully covered middle segments are
                // added next, then the covered part tP2 of the end segment.
                dist = seg1.TLength - tP1;
                for (int i = segIndexAtP1 + 1; i < segIndexAtP2; i++)
                {
                    CurveSegment seg = Segments[i];
                    dist += seg.TLength;
                }

                dist += tP2;
            }
            else if (segIndexAtP2 < segIndexAtP1)
            {
                // Going backward, the covered part of the start segment is tP1 itself, and of the
                // end segment it is TLength - tP2.
                dist = tP1;
                for (int i = segIndexAtP1 - 1; i > segIndexAtP2; i--)
                {
                    CurveSegment seg = Segments[i];
                    dist += seg.TLength;
                }

                dist += seg2.TLength - tP2;
            }
            else if (segIndexAtP1 == segIndexAtP2)
            {
                // On a single segment the order does not matter, so the absolute difference is
                // used.
                dist = Math.Abs(tP2 - tP1);
            }

            return dist;
        }

        /// <summary>
        /// NOTE: Always come in from start and leaves from end of first segment chain and last segment chain (in order to avoid preferring points in knuckles)...
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="directionVectors"></param>
        /// <param name="indexP1"></param>
        /// <param name="tP1"></param>
        /// <param name="indexP2"></param>
        /// <param name="tP2"></param>
        /// <param name="nPoints"></param>
        public void GetPointList3D(List<Point3D> pointList, List<Vector3D> directionVectors, int indexP1, double tP1,
            int indexP2, double tP2, int nPoints)
        {
            // No normal list is passed, so normals are not collected.
            GetPointList3D(pointList, directionVectors, null, indexP1, tP1, indexP2, tP2, nPoints);
        }

        public void GetPointList3DKnucklePreserving(List<Point3D> pointList, List<Vector3D> directionVectors,
            int indexP1, double tP1, int indexP2, double tP2, int nPoints, double minSegmentLength = 0)
        {
            // A fresh normal list is supplied but computeNormals is false, so only points and
            // directions come out.
            GetPointList3DKnucklePreserving(pointList, directionVectors, new List<Vector3D>(), false, indexP1, tP1, indexP2, tP2, nPoints, minSegmentLength);
        }


        public void GetPointList3DKnucklePreserving(List<Point3D> pointList, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, int indexP1, double tP1, int indexP2, double tP2, int nPoints, double minSegmentLength)
        {
            // computeNormals is true, so the caller's normalVectors receives one normal per
            // emitted point.
            GetPointList3DKnucklePreserving(pointList, directionVectors, normalVectors, true, indexP1, tP1, indexP2, tP2, nPoints, minSegmentLength);
        }

        /// <summary>
        /// Creates a list of points between intervalStart and intervalEnd (including these points) that is distributed on the interval and includes knuckles
        /// The intervalStart and intervalEnd must be located on the curve
        /// The number of computed points is nPoints if (nPoints >= #knuckles + 1) and equals #knuckles + 1 otherwise
        /// </summary>
        /// <param name="pointList">Point list to fill with points</param>
        /// <param name="intervalStart">The start of the interval. This point needs to exist on the curve</param>
        /// <param name="intervalEnd">The end of the interval. This point needs to exist on the curve</param>
        /// <param name="nPoints">The requested number of points to be inserted between intervalStart and intervalEnd</param>
        /// <param name="minSegmentLength">Curve-segments that end at a knuckle are included when they are longer than this variable</param>
        public void GetPointList3DKnucklePreserving(List<CurvePoint> pointList, Point3D intervalStart, Point3D intervalEnd, int nPoints, double minSegmentLength, bool increaseNPointsIfNecessary = false)
        {
            // At least two points are needed for an interval.
            if (nPoints < 2)
                return;

            double tStart;
            int zero, startIndex;
            // Both ends must lie on the curve within Tolerance.Snap, or the method returns without
            // adding anything. The returned index is a point index, which the worker maps to a
            // segment.
            if (!ICurvePointOnCurve(new CurvePoint(intervalStart), out tStart, out startIndex, out zero, Tolerance.Snap))
                return;

            double tEnd;
            int endIndex;
            if (!ICurvePointOnCurve(new CurvePoint(intervalEnd), out tEnd, out endIndex, out zero, Tolerance.Snap))
                return;

            // Direction and normal lists are null here, so the worker only fills curve points.
            GetPointList3DKnucklePreserving(pointList, null, null, false, startIndex, tStart, endIndex, tEnd, nPoints, minSegmentLength, increaseNPointsIfNecessary);
        }

        /// <summary>
        /// Emits Point3D samples from (indexP1, tP1) to (indexP2, tP2) segment by segment. Each
        /// segment gets the share of points assigned by PointListHelper. Each joint between
        /// segments is emitted exactly once. A first or last segment that IncludeSegment rejects
        /// against minSegmentLength is reduced to its single outer point. Returns without output
        /// when either index has no segment or nPoints is too small.
        /// </summary>
        private void GetPointList3DKnucklePreserving(List<Point3D> pointList, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, bool computeNormals, int indexP1, double tP1, int indexP2, double tP2, int nPoints, double minSegmentLength)
        {
            // A negative result means the point index does not belong to any segment.
            int segIndex1 = GetSegmentIndexAt(indexP1);
            if (segIndex1 < 0)
                return;

            int segIndex2 = GetSegmentIndexAt(indexP2);
            if (segIndex2 < 0)
                return;

            // Each spanned segment needs its vertex plus one more point. Going from segment 1 to
            // segment 3 gives required = 3, so nPoints must be at least 4.
            int requiredNPoints = Math.Abs(segIndex2 - segIndex1) + 1;
            if (nPoints < requiredNPoints + 1)
                return;

            PointListHelper pntHelper = new PointListHelper();
            pntHelper.Curve = this;
            pntHelper.MinSegmentLength = minSegmentLength;

            // Splits the interval into one SegmentInfo per spanned segment, ordered by segment
            // index, each with its StartT, EndT and number of internal points.
            pntHelper.BuildSegmentList(segIndex1, tP1, segIndex2, tP2, nPoints);

            if (segIndex2 > segIndex1)
            {
                // forward
                SegmentInfo firstSegmentInfo = pntHelper.SegmentInfoList[0];
                if (firstSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                {
                    // The step divides the covered range into InternalPoints + 1 equal parts. For
                    // example, StartT 0, EndT 6 and InternalPoints 2 give a step of 2.
                    var intervalLength = (firstSegmentInfo.EndT - firstSegmentInfo.StartT) / (firstSegmentInfo.InternalPoints+1);
                    if (computeNormals)
                        firstSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, normalVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.EndT, intervalLength, true);
                    else
                        firstSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.EndT, intervalLength);
                }
                else
                {
                    // A rejected first segment contributes only its start position, with start
                    // equal to end and a dummy step of 1.
                    if (computeNormals)
                        firstSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, normalVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.StartT, 1, true);
                    else
                        firstSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.StartT, 1);
                }

                for (int i = 1; i < pntHelper.SegmentInfoList.Count - 1; i++)
                {
                    // loop segments
                    SegmentInfo si = pntHelper.SegmentInfoList[i];
                    // Inner segments start sampling one step after t = 0, because the vertex at
                    // their start was already emitted as the previous segment's end.
                    var intervalLength = (si.EndT - si.StartT) / (si.InternalPoints + 1);
                    if (computeNormals)
                        si.Segment.GetPointList3D(pointList, directionVectors, normalVectors, true, intervalLength, si.EndT, intervalLength, true);
                    else
                        si.Segment.GetPointList3D(pointList, directionVectors, true, intervalLength, si.EndT, intervalLength);
                }

                if (pntHelper.SegmentInfoList.Count > 1)
                {
                    // the last segment... if we have more than one segment in the list
                    SegmentInfo lastSegmentInfo = pntHelper.SegmentInfoList[pntHelper.SegmentInfoList.Count -1];

                    // The last segment is sampled from one step in, for the same reason as the
                    // inner segments.
                    if (lastSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                    {
                        var intervalLength = (lastSegmentInfo.EndT - lastSegmentInfo.StartT) / (lastSegmentInfo.InternalPoints+1);
                        if (computeNormals)
                            lastSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, normalVectors, true, intervalLength, lastSegmentInfo.EndT, intervalLength, true);
                        else
                            lastSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, true, intervalLength, lastSegmentInfo.EndT, intervalLength);
                    }
                    else
                    {
                        // remove last point so we don't add points at a knuckle
                        pointList.RemoveAt(pointList.Count-1);
                        directionVectors.RemoveAt(directionVectors.Count-1);

                        // The normal list may be empty when normals are not computed, so it is
                        // only trimmed when it has entries.
                        if (normalVectors.Count > 0)
                            normalVectors.RemoveAt(normalVectors.Count - 1);

                        // Add endpoint
                        if (computeNormals)
                            lastSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, normalVectors, true, lastSegmentInfo.EndT, lastSegmentInfo.EndT, 1, true);
                        else
                            lastSegmentInfo.Segment.GetPointList3D(pointList, directionVectors, true, lastSegmentInfo.EndT, lastSegmentInfo.EndT, 1);
                    }
                }
                
            }
            else if (segIndex2 < segIndex1)
            {
                // backward

                SegmentInfo firstSegmentInfo = pntHelper.SegmentInfoList[pntHelper.SegmentInfoList.Count - 1];
                // Going backward, the list is read from its end. The entry holding the start
                // location is the last one and is sampled from EndT down to StartT.
                if (firstSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                {
                    var intervalLength = (firstSegmentInfo.EndT - firstSegmentInfo.StartT) / (firstSegmentInfo.InternalPoints +1);
                    firstSegmentInfo.Segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, firstSegmentInfo.EndT, firstSegmentInfo.StartT, intervalLength, true);
                }
                else
                {
                    firstSegmentInfo.Segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, firstSegmentInfo.EndT, firstSegmentInfo.EndT, 1, true);
                }

                // Inner segments are walked in decreasing index order, starting one step below
                // EndT so the shared vertex is not repeated.
                for (int i = pntHelper.SegmentInfoList.Count - 2; i > 0; i--)
                {
                    // loop segments
                    SegmentInfo si = pntHelper.SegmentInfoList[i];
                    var intervalLength = (si.EndT - si.StartT) / (si.InternalPoints +1);
                    si.Segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, si.EndT - intervalLength, si.StartT, intervalLength, true);
                }

                if (pntHelper.SegmentInfoList.Count > 1)
                {
                    // the last segment... if we have more than one segment in the list
                    SegmentInfo lastSegmentInfo = pntHelper.SegmentInfoList[0];
                    // The final backward entry is list index 0, which holds the target location.
                    if (lastSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                    {
                        var intervalLength = (lastSegmentInfo.EndT - lastSegmentInfo.StartT) / (lastSegmentInfo.InternalPoints+1);
                        lastSegmentInfo.Segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, lastSegmentInfo.EndT - intervalLength, lastSegmentInfo.StartT, intervalLength, true);
                    }
                    else
                    {
                        // Drops the joint emitted by the previous segment and emits only the
                        // StartT position of this short end segment instead.
                        pointList.RemoveAt(pointList.Count-1);
                        directionVectors.RemoveAt(directionVectors.Count-1);
                        normalVectors.RemoveAt(normalVectors.Count-1);

                        lastSegmentInfo.Segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, lastSegmentInfo.StartT, lastSegmentInfo.StartT, 1, true);
                    }
                }
            }
            else if (segIndex1 == segIndex2)
            {
                // A single segment has one SegmentInfo. The sampling order follows whichever of
                // tP1 and tP2 is larger.
                SegmentInfo si = pntHelper.SegmentInfoList[0];
                var intervalLength = (si.EndT - si.StartT) / (si.InternalPoints+1);
                if (tP2 > tP1)
                {
                    if (computeNormals)
                        si.Segment.GetPointList3D(pointList, directionVectors, normalVectors, true, tP1, tP2, intervalLength, true);
                    else
                        si.Segment.GetPointList3D(pointList, directionVectors, true, tP1, tP2, intervalLength);
                }
                else
                {
                    if (computeNormals)
                        si.Segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, tP1, tP2, intervalLength, true);
                    else
                        si.Segment.GetPointList3DBackward(pointList, directionVectors, true, tP1, tP2, intervalLength);
                }
            }
        }
        
        
        /// <summary>
        /// Returns a list of CurvePoints (not 3D points), looping the segments and points (from segment.startindex to segment.startindex+1) in order
        /// </summary>
        private void GetPointList3DKnucklePreserving(List<CurvePoint> curvePointList, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, bool computeNormals, int indexP1, double tP1, int indexP2, double tP2, int nPoints, double minSegmentLength, bool IncreaseNPointsIfNecessary = false)
        {
            // Same walk as the Point3D worker, except each segment's samples go into a temporary
            // list and are turned into CurvePoints. Where a sample falls on a segment's start or
            // end, the segment's own CurvePoint object is reused instead of a new one, so vertices
            // keep their identity. Direction and normal lists may be null here.
            int segIndex1 = GetSegmentIndexAt(indexP1);
            if (segIndex1 < 0)
                return;

            int segIndex2 = GetSegmentIndexAt(indexP2);
            if (segIndex2 < 0)
                return;

            int requiredNPoints = Math.Abs(segIndex2 - segIndex1) + 1;
            // With IncreaseNPointsIfNecessary, a too-small nPoints is raised to the minimum
            // instead of aborting. For a span of 3 segments, nPoints becomes 4.
            if (nPoints < requiredNPoints + 1)
            {
                if (IncreaseNPointsIfNecessary)
                    nPoints = requiredNPoints + 1;
                else
                    return;
            }

            PointListHelper pntHelper = new PointListHelper();
            pntHelper.Curve = this;
            pntHelper.MinSegmentLength = minSegmentLength;
            pntHelper.BuildSegmentList(segIndex1, tP1, segIndex2, tP2, nPoints);

            // Temporary samples for the current segment only. It is replaced before each following
            // segment.
            List<Point3D> tempPointList = new List<Point3D>();


            if (segIndex2 > segIndex1) // forward
            {
                SegmentInfo firstSegmentInfo = pntHelper.SegmentInfoList[0];
                if (firstSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                {
                    Double intervalLength = (firstSegmentInfo.EndT - firstSegmentInfo.StartT) / (firstSegmentInfo.InternalPoints + 1);
                    if (computeNormals)
                        firstSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, normalVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.EndT, intervalLength, true);
                    else
                        firstSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.EndT, intervalLength);

                    // The start is either the segment's existing vertex or a new CurvePoint at the
                    // first sample.
                    if (firstSegmentInfo.IsAtSegmentStart())
                        curvePointList.Add(firstSegmentInfo.Segment.StartPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[0]));

                    // Adds the interior samples. addFirst is false because the first sample was
                    // just handled and the last is handled below.
                    AddPointsToCurvePointList(curvePointList, tempPointList, false);

                    if (firstSegmentInfo.IsAtSegmentEnd())
                        curvePointList.Add(firstSegmentInfo.Segment.EndPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                }
                else
                {
                    // A rejected first segment yields just its start point.
                    if (computeNormals)
                        firstSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, normalVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.StartT, 1, true);
                    else
                        firstSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, true, firstSegmentInfo.StartT, firstSegmentInfo.StartT, 1);

                    if (firstSegmentInfo.IsAtSegmentStart())
                        curvePointList.Add(firstSegmentInfo.Segment.StartPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[0]));
                }

                for (int i = 1; i < pntHelper.SegmentInfoList.Count - 1; i++)
                {
                    // loop segments
                    SegmentInfo si = pntHelper.SegmentInfoList[i];
                    // A fresh list keeps earlier segments' samples out of the index lookups below.
                    tempPointList = new List<Point3D>();

                    Double intervalLength = (si.EndT - si.StartT) / (si.InternalPoints + 1);
                    if (computeNormals)
                        si.Segment.GetPointList3D(tempPointList, directionVectors, normalVectors, true, intervalLength, si.EndT, intervalLength, true);
                    else
                        si.Segment.GetPointList3D(tempPointList, directionVectors, true, intervalLength, si.EndT, intervalLength);
                    // Sampling started one step in, so every sample except the last is new and
                    // addFirst is true. The last is replaced by the segment's EndPoint vertex.
                    AddPointsToCurvePointList(curvePointList, tempPointList, true);
                    curvePointList.Add(si.Segment.EndPoint);
                }

                if (pntHelper.SegmentInfoList.Count > 1)
                {
                    // the last segment...
                    SegmentInfo lastSegmentInfo = pntHelper.SegmentInfoList[pntHelper.SegmentInfoList.Count - 1];
                    tempPointList = new List<Point3D>();

                    // Included: interior samples, then the end as the vertex or a new point.
                    // Rejected: the joint added by the previous segment is removed and only the
                    // EndT position is added.
                    if (lastSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                    {
                        Double intervalLength = (lastSegmentInfo.EndT - lastSegmentInfo.StartT) / (lastSegmentInfo.InternalPoints + 1);
                        if (computeNormals)
                            lastSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, normalVectors, true, intervalLength, lastSegmentInfo.EndT, intervalLength, true);
                        else
                            lastSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, true, intervalLength, lastSegmentInfo.EndT, intervalLength);
                        AddPointsToCurvePointList(curvePointList, tempPointList, true);

                        if (lastSegmentInfo.IsAtSegmentEnd())
                            curvePointList.Add(lastSegmentInfo.Segment.EndPoint);
                        else
                            curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                    }
                    else
                    {
                        // remove last point so we don't add points at a knuckle
                        curvePointList.RemoveAt(curvePointList.Count - 1);
                        // The direction and normal lists are trimmed only when they were supplied,
                        // keeping them aligned with the point list.
                        if (directionVectors != null)
                            directionVectors.RemoveAt(directionVectors.Count - 1);

                        if ((normalVectors != null) && (normalVectors.Count > 0))
                            normalVectors.RemoveAt(normalVectors.Count - 1);

                        // Add endpoint
                        if (computeNormals)
                            lastSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, normalVectors, true, lastSegmentInfo.EndT, lastSegmentInfo.EndT, 1, true);
                        else
                            lastSegmentInfo.Segment.GetPointList3D(tempPointList, directionVectors, true, lastSegmentInfo.EndT, lastSegmentInfo.EndT, 1);

                        if (lastSegmentInfo.IsAtSegmentEnd())
                            curvePointList.Add(lastSegmentInfo.Segment.EndPoint);
                        else
                            curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                    }
                }
            }
            else if (segIndex2 < segIndex1) // backward
            {
                // Backward: the last list entry holds the start location and is sampled from EndT
                // downward.
                SegmentInfo firstSegmentInfo = pntHelper.SegmentInfoList[pntHelper.SegmentInfoList.Count - 1];
                if (firstSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                {
                    Double intervalLength = (firstSegmentInfo.EndT - firstSegmentInfo.StartT) / (firstSegmentInfo.InternalPoints + 1);
                    firstSegmentInfo.Segment.GetPointList3DBackward(tempPointList, directionVectors, normalVectors, true, firstSegmentInfo.EndT, firstSegmentInfo.StartT, intervalLength, true);
                }
                else
                {
                    firstSegmentInfo.Segment.GetPointList3DBackward(tempPointList, directionVectors, normalVectors, true, firstSegmentInfo.EndT, firstSegmentInfo.EndT, 1, true);
                }
                // The first emitted point is the segment's end vertex when the sample lies there.
                if (firstSegmentInfo.IsAtSegmentEnd())
                    curvePointList.Add(firstSegmentInfo.Segment.EndPoint);
                else
                    curvePointList.Add(new CurvePoint(tempPointList[0]));

                // For a rejected segment the temporary list has one sample, so this adds nothing.
                AddPointsToCurvePointList(curvePointList, tempPointList, false);

                // The closing point of this segment is added only when the segment was sampled
                // across its range. A rejected segment contributes its single end position.
                if (firstSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                {
                    if (firstSegmentInfo.IsAtSegmentStart())
                        curvePointList.Add(firstSegmentInfo.Segment.StartPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                }

                for (int i = pntHelper.SegmentInfoList.Count - 2; i > 0; i--)
                {
                    // loop segments
                    SegmentInfo si = pntHelper.SegmentInfoList[i];
                    tempPointList = new List<Point3D>();

                    Double intervalLength = (si.EndT - si.StartT) / (si.InternalPoints + 1);
                    // Each inner segment is sampled from one step below EndT down to StartT. Its
                    // start vertex is then appended in place of the final sample.
                    si.Segment.GetPointList3DBackward(tempPointList, directionVectors, normalVectors, true, si.EndT - intervalLength, si.StartT, intervalLength, true);
                    AddPointsToCurvePointList(curvePointList, tempPointList, true);
                    curvePointList.Add(si.Segment.StartPoint);
                }

                if (pntHelper.SegmentInfoList.Count > 1)
                {
                    // the last segment...
                    SegmentInfo lastSegmentInfo = pntHelper.SegmentInfoList[0];
                    tempPointList = new List<Point3D>();

                    // Included: interior samples, then the start vertex or a new point. Rejected:
                    // the previously added joint is removed and only the StartT position is added.
                    if (lastSegmentInfo.IncludeSegment(pntHelper.MinSegmentLength))
                    {
                        Double intervalLength = (lastSegmentInfo.EndT - lastSegmentInfo.StartT) / (lastSegmentInfo.InternalPoints + 1);
                        lastSegmentInfo.Segment.GetPointList3DBackward(tempPointList, directionVectors, normalVectors, true, lastSegmentInfo.EndT - intervalLength, lastSegmentInfo.StartT, intervalLength, true);
                        AddPointsToCurvePointList(curvePointList, tempPointList, true);
                        if (lastSegmentInfo.IsAtSegmentStart())
                            curvePointList.Add(lastSegmentInfo.Segment.StartPoint);
                        else
                            curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                    }
                    else
                    {
                        curvePointList.RemoveAt(curvePointList.Count - 1);
                        if (directionVectors != null)
                            directionVectors.RemoveAt(directionVectors.Count - 1);
                        if (normalVectors != null)
                            normalVectors.RemoveAt(normalVectors.Count - 1);

                        lastSegmentInfo.Segment.GetPointList3DBackward(tempPointList, directionVectors, normalVectors, true, lastSegmentInfo.StartT, lastSegmentInfo.StartT, 1, true);
                        if (lastSegmentInfo.IsAtSegmentStart())
                            curvePointList.Add(lastSegmentInfo.Segment.StartPoint);
                        else
                            curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                    }
                }
            }
            else if (segIndex1 == segIndex2)
            {
                // Both locations lie on one segment. The order of tP1 and tP2 picks forward or
                // backward sampling, and the outer points become vertices when they fall on the
                // segment's ends.
                SegmentInfo si = pntHelper.SegmentInfoList[0];
                tempPointList = new List<Point3D>();
                Double intervalLength = (si.EndT - si.StartT)/(si.InternalPoints + 1);

                if (tP2 > tP1)
                {
                    if (computeNormals)
                        si.Segment.GetPointList3D(tempPointList, directionVectors, normalVectors, true, tP1, tP2, intervalLength,true);
                    else
                        si.Segment.GetPointList3D(tempPointList, directionVectors, true, tP1, tP2, intervalLength);
                    if (si.IsAtSegmentStart())
                        curvePointList.Add(si.Segment.StartPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[0]));

                    AddPointsToCurvePointList(curvePointList, tempPointList, false);

                    if (si.IsAtSegmentEnd())
                        curvePointList.Add(si.Segment.EndPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                }
                else
                {
                    if (computeNormals)
                        si.Segment.GetPointList3DBackward(tempPointList, directionVectors, normalVectors, true, tP1, tP2, intervalLength,true);
                    else
                        si.Segment.GetPointList3DBackward(tempPointList, directionVectors, true, tP1, tP2, intervalLength);
                    // Backward on one segment, the first point lies toward the segment end and the
                    // last toward its start, so the vertex checks are swapped.
                    if (si.IsAtSegmentEnd())
                        curvePointList.Add(si.Segment.EndPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[0]));

                    AddPointsToCurvePointList(curvePointList, tempPointList, false);

                    if (si.IsAtSegmentStart())
                        curvePointList.Add(si.Segment.StartPoint);
                    else
                        curvePointList.Add(new CurvePoint(tempPointList[tempPointList.Count - 1]));
                }
            }
        }

        /// <summary>
        /// Appends samples as new CurvePoints, always skipping the last one and skipping the first
        /// unless addFirst is set. For [a, b, c, d], false adds b and c, and true adds a, b and c.
        /// Lists with zero or one element add nothing.
        /// </summary>
        private static void AddPointsToCurvePointList(List<CurvePoint> curvePointList, List<Point3D> tempPointList, Boolean addFirst)
        {
            for (int i = 0; i < tempPointList.Count - 1; i++)
            {
                if (i != 0 || addFirst)
                    curvePointList.Add(new CurvePoint(tempPointList[i]));
            }
        }


        /// <summary>
        /// Maps the two point indices to segment indices and forwards to the segment-indexed
        /// sampler with the given lists. It returns early when nPoints is below 2 or either index
        /// has no segment.
        /// </summary>
        public void GetPointList3D(List<Point3D> pointList, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, int indexP1, double tP1, int indexP2, double tP2, int nPoints)
        {

            if (nPoints < 2) return;

            int segIndex1 = GetSegmentIndexAt(indexP1);
            if (segIndex1 < 0) return;

            int segIndex2 = GetSegmentIndexAt(indexP2);
            if (segIndex2 < 0) return;

            // Arguments are now segment indices rather than point indices. The two trailing values
            // are passed through unchanged to that overload.
            GetPointList3D(pointList, directionVectors, normalVectors, segIndex1, tP1, segIndex2, tP2, 0D, nPoints, true);
        }

        /// <summary>
        /// Same as the index-based overload, but first locates each interval point on the curve
        /// within Tolerance.Snap. It returns without output if either point is off the curve.
        /// </summary>
        public void GetPointList3D(List<Point3D> pointList, List<Vector3D> directionVectors,
            List<Vector3D> normalVectors, Point3D intervalStart, Point3D intervalEnd, int nPoints)
        {
            if (nPoints < 2)
                return;

            double tStart;
            int startIndex, startZero;
            if (!ICurvePointOnCurve(new CurvePoint(intervalStart), out tStart, out startIndex, out startZero, Tolerance.Snap))
                return;

            double tEnd;
            int endIndex, endZero;
            if (!ICurvePointOnCurve(new CurvePoint(intervalEnd), out tEnd, out endIndex, out endZero, Tolerance.Snap))
                return;

            // The index from the on-curve test is a point index, so it is mapped to its segment
            // before sampling.
            int segIndex1 = GetSegmentIndexAt(startIndex);
            if (segIndex1 < 0)
                return;

            int segIndex2 = GetSegmentIndexAt(endIndex);
            if (segIndex2 < 0)
                return;

            GetPointList3D(pointList, directionVectors, normalVectors, segIndex1, tStart, segIndex2, tEnd, 0D, nPoints, true);
        }
        #endregion
    }
}
