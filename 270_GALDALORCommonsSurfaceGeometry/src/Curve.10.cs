/*
 * Trims, splits and compares curves made of ordered curve points grouped into segments. A closed
 * curve is trimmed by rotating its segment list so it runs from the start segment to the end
 * segment. The first and last of those segments are then re-sampled, and intersection references
 * that are not on the kept part are dropped. Trim by a plane finds where the plane crosses the
 * curve and passes those points to closed-curve trimming or to the point-based Trim overloads.
 * Split orders its points along the curve and cuts the remainder in two at each point, and every
 * piece records the unsplit original it came from. The equality checks run in both directions on
 * each curve's unsplit original and, on closed curves, also try the complementary interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{ 
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Tries to trim a closed curve between two points (start->end).
        /// It will connect the end point to the startpoint by using curve points.
        /// </summary>
        internal bool TrimClosedCurve(CurvePoint pStart, CurvePoint pEnd, int iSegStart, int iSegEnd, double tStart,
            double tEnd, int pointsPerSegment = 30, bool trimIntersectionEntries = false)
        {
            #region CalcSegments that need to be moved

            // An empty interval inside one segment leaves nothing to keep, so the curve is
            // returned unchanged with false.
            if ((iSegStart == iSegEnd) && (Math.Abs(tStart-tEnd) < Tolerance.Default))
                return false;

            // Only a closed curve can be walked from its end back to its start, so an open curve
            // is rejected here.
            if (!_isClosedCurve)
            {              
                return false;
            }
            CurveSegment segStart = Segments[iSegStart];
            CurveSegment segEnd = Segments[iSegEnd];

            // A start parameter at the very end of its segment is moved to parameter 0 of the next
            // segment, so the first segment is not trimmed to a zero-length piece. Example: tStart
            // equal to TLength on segment 2 becomes tStart = 0 on segment 3.
            if(Math.Abs(tStart- segStart.TLength) < Tolerance.Default)
            {
                iSegStart++;
                tStart = 0;
                segStart = Segments[iSegStart];
            }

            // Positions are read from the live Segments list before it is cleared, because the
            // loop below walks that list by index.
            int startIndexBefore = Segments.IndexOf(segStart);
            int endIndexBefore = Segments.IndexOf(segEnd);
            List<CurveSegment> newSegments = new List<CurveSegment>();
            List<CurvePoint> newCurvePoints = new List<CurvePoint>();

            CurveSegment extraSeg = null;

            // The start is the last segment and the end lies before it, so the interval wraps.
            // Segment 0 is kept so its start point can mark where the first segment's points end
            // after rotation, and its angle codes are then set to Free.
            if (startIndexBefore > endIndexBefore && startIndexBefore == Segments.Count - 1)
                extraSeg = Segments[0];

            // The walk covers the start segment up to and including the end segment, and end is
            // the index one past the end segment. Example with 5 segments, start 3 and end segment
            // 1: it visits 3, 4, 0, 1 and stops at 2. IncrementIndex must return 0 after the last
            // index for this wrap to work.
            int start = startIndexBefore;
            int end = Segments.IncrementIndex(endIndexBefore);

            bool allSegsAdded = false;
            while (!allSegsAdded)
            {
                CurveSegment currSeg = Segments[start];

                // Each segment adds its start point and interior points. A shared end point
                // arrives as the next segment's start, so only the final segment adds its own end
                // point, which avoids a duplicate.
                newCurvePoints.Add(currSeg.StartPoint);
                newCurvePoints.AddRange(currSeg.GetCurvePointsOnSegmentExcludingEndPoints());

                if (start == endIndexBefore)
                {
                    newCurvePoints.Add(currSeg.EndPoint);
                }

                // Segment objects are reused in rotated order, so segStart and segEnd still refer
                // to entries of the new list.
                newSegments.Add(currSeg);

                start = Segments.IncrementIndex(start);
                allSegsAdded = start == end;
            }

            // Both lists are rebuilt in rotated order, with each point passing through
            // AddCurvePoint.
            Segments.Clear();
            CurvePoints.Clear();

            foreach (CurveSegment seg in newSegments)
            {
                Segments.Add(seg);
            }
            foreach (CurvePoint point in newCurvePoints)
            {
                AddCurvePoint(point);
            }
            #endregion
            // Point indices are looked up again because the rotation moved every point.
            // TrimSegment below relies on the start segment's index range.
            segStart.StartIndex = CurvePoints.IndexOf(segStart.StartPoint);


            if (extraSeg != null)
            {
                segStart.EndIndex = CurvePoints.IndexOf(extraSeg.StartPoint);
                extraSeg.StartPoint.AngleInCode = EnumAngleCode.Free;
                extraSeg.StartPoint.AngleOutCode = EnumAngleCode.Free;
            }
            else
                segStart.EndIndex = CurvePoints.IndexOf(segStart.EndPoint);


            // The segment takes the curve's spline type before its points are regenerated.
            segStart.SplineType = SplineType;

            // Gathers every point the trims produce, plus references on the untouched middle
            // segments. Intersection references outside this set are removed below.
            List<CurvePoint> allNewCurvePoints = new List<CurvePoint>();

            #region new curvepoints on first segment
            // When both ends lie on one segment, that segment is trimmed once from tStart to tEnd.
            // Example: tStart 0.2, tEnd 0.8 and 30 points per segment give a step of 0.02.
            if (iSegStart == iSegEnd)
            {
                double segTrimStep = (tEnd - tStart) / pointsPerSegment;
                List<CurvePoint> curvePtsFirstSeg = segStart.TrimSegment(tStart, tEnd, segTrimStep, pStart, pEnd, allNewCurvePoints, true);
                if (curvePtsFirstSeg.Count > 1)
                {
                    // The second argument is the number of points in the segment's inclusive index
                    // range. The new points go in at index 0 because the start segment comes first
                    // after rotation, so the kept curve begins at pStart.
                    RemoveOldCurvePointsAfterTrimming(segStart.StartIndex, segStart.EndIndex - segStart.StartIndex + 1, curvePtsFirstSeg);
                    InsertCurvePoints(0, curvePtsFirstSeg);
                }
            }
            else
            {
                // Otherwise the first segment keeps only its tail from tStart to its end, and the
                // step is spread over that remainder. Example: TLength 1, tStart 0.4 and 30 points
                // give a step of 0.02.
                double segTrimStep = (segStart.TLength - tStart) / pointsPerSegment;
                List<CurvePoint> curvePtsFirstSeg = segStart.TrimSegment(tStart, segStart.TLength, segTrimStep, pStart, segStart.EndPoint, allNewCurvePoints, true);
                if (curvePtsFirstSeg.Count > 1)
                {
                    RemoveOldCurvePointsAfterTrimming(segStart.StartIndex, segStart.EndIndex - segStart.StartIndex + 1, curvePtsFirstSeg);
                    InsertCurvePoints(0, curvePtsFirstSeg);
                }       
            }
            #endregion

            #region new curvepoints on last segment
            // The end segment keeps its head from 0 to tEnd. Its indices are looked up after the
            // first segment's points were replaced, because that replacement shifted them.
            if (iSegStart != iSegEnd)
            {
                segEnd.StartIndex = CurvePoints.IndexOf(segEnd.StartPoint);
                segEnd.EndIndex = CurvePoints.IndexOf(segEnd.EndPoint);
                segEnd.SplineType = SplineType;
                double segmentTrimStep = tEnd / pointsPerSegment;
                List<CurvePoint> curvePtsLastSeg = segEnd.TrimSegment(0, tEnd, segmentTrimStep, segEnd.StartPoint, pEnd, allNewCurvePoints, true);
                if (curvePtsLastSeg.Count > 1)
                {
                    RemoveOldCurvePointsAfterTrimming(segEnd.StartIndex, segEnd.EndIndex - segEnd.StartIndex + 1, curvePtsLastSeg);
                    // The trimmed points are appended, since the end segment is last after
                    // rotation.
                    AddCurvePoints(curvePtsLastSeg);
                }
                #endregion


                // References that lie within Tolerance.Snap on a middle segment, strictly between
                // the start and end segments, join the kept set so the cleanup below does not
                // remove them.
                foreach (CurvePoint cp in IntersectionReferences)
                {
                    if (!allNewCurvePoints.Contains(cp))
                    {
                        for (int i = Segments.IndexOf(segStart) + 1; i < Segments.IndexOf(segEnd); i++)
                        {
                            double tt;
                            if (Segments[i].ICurvePointOnCurve(cp, out tt, Tolerance.Snap, true))
                                allNewCurvePoints.Add(cp);
                        }
                    }
                }
            }
            // ToList takes a copy so references can be removed while iterating. This also runs
            // when both ends lie on one segment.
            foreach (CurvePoint cp in IntersectionReferences.ToList())
            {
                if (!allNewCurvePoints.Contains(cp))
                    IntersectionReferences.Remove(cp);
            }

            // Segments are recreated once every point of the kept part is in place.
            CreateCurveSegments();

            // Optionally keeps only face intersection entries that still touch the remaining
            // points.
            if (trimIntersectionEntries)
                TrimIntersectionEntries();

            return true;
        }

        /// <summary>
        /// Tries to trim a closed curve between two points (start->end).
        /// It will connect the end point to the startpoint by using curve points.
        /// </summary>
        public bool TrimClosedCurve(CurvePoint cp1, CurvePoint cp2)
        {
            // Two points within snap distance define no interval, so nothing is trimmed.
            if ((cp1.Point3D - cp2.Point3D).LengthSquared < Tolerance.SnapSquared)
                return false;

            int iSegStart; int iSegEnd; double tStart; double tEnd; CurvePoint pStart; CurvePoint pEnd;
            // Fails when either point is not on the curve within Tolerance.Snap.
            if (!SetStartAndEndPointOfInterval(cp1, cp2, out iSegStart, out iSegEnd, out tStart, out tEnd, out pStart, out pEnd))
                return false;

            // Uses 30 points per trimmed segment and leaves intersection entries as they are.
            return TrimClosedCurve(pStart, pEnd, iSegStart, iSegEnd, tStart, tEnd, 30);


        }

        /// <summary>
        /// Turns two points into a start and an end, each given as segment index, parameter and
        /// point. With keepEndClosestToFailingPoint, a point off the curve is replaced by the
        /// nearer curve end; without it the method fails. On an open curve, reversed points are
        /// swapped so the interval runs forward. On a closed curve the order is kept, so the
        /// interval may wrap past the end.
        /// </summary>
        private bool SetStartAndEndPointOfInterval(CurvePoint cp1, CurvePoint cp2, out int iSegStart, out int iSegEnd,
            out double tStart, out double tEnd, out CurvePoint pStart, out CurvePoint pEnd,double? tolerance = null,
            bool keepEndClosestToFailingPoint = false)
        {
            // A null tolerance means Tolerance.Snap.
            if (!tolerance.HasValue)
                tolerance = Tolerance.Snap;

            // Outputs start at -1 or null, so every early return leaves them defined.
            iSegStart = -1;
            iSegEnd = -1;
            tStart = -1;
            tEnd = -1;
            pStart = null;
            pEnd = null;

            double t1;
            int iSeg1;
            double t2;
            int iSeg2;
            bool cp1StartOrEnd;
            bool cp2StartOrEnd;
            int idxO;
            if (!ICurvePointOnCurve(cp1, out t1, out idxO, out iSeg1, tolerance.Value))
            {
                if (keepEndClosestToFailingPoint)
                {
                    // Squared distances pick the same nearest end as plain distances. The
                    // replacement takes parameter 0 on segment 0, or the full length of the last
                    // segment.
                    if (StartPoint.DistanceToSquared(cp1) < EndPoint.DistanceToSquared(cp1))
                    {
                        cp1 = StartPoint;
                        t1 = 0;
                        iSeg1 = 0;

                    }
                    else
                    {
                        cp1 = EndPoint;
                        t1 = Segments.Last().TLength;
                        iSeg1 = Segments.Count - 1;
                    }
                }
                else
                {
                    return false;
                }
            }
            if (!ICurvePointOnCurve(cp2, out t2, out idxO, out iSeg2, tolerance.Value))
            {
                if (keepEndClosestToFailingPoint)
                {
                    if (StartPoint.DistanceToSquared(cp2) < EndPoint.DistanceToSquared(cp2))
                    {
                        cp2 = StartPoint;
                        t2 = 0;
                        iSeg2 = 0;

                    }
                    else
                    {
                        cp2 = EndPoint;
                        t2 = Segments.Last().TLength;
                        iSeg2 = Segments.Count - 1;
                    }
                }
                else
                {
                    return false;
                }
            }

            // A point flagged here is placed by its role, whatever parameter was found for it. As
            // cp1 it becomes parameter 0 on segment 0; as cp2 it becomes the full length of the
            // last segment.
            cp1StartOrEnd = IsCurvePointOnClosedCurveStartAndEnd(cp1);
            cp2StartOrEnd = IsCurvePointOnClosedCurveStartAndEnd(cp2);

            // When both points are flagged, the interval covers the whole curve. tEnd stays -1 if
            // there are no segments.
            if (cp1StartOrEnd && cp2StartOrEnd)
            {
                iSegStart = 0;
                iSegEnd = Segments.Count - 1;
                tStart = 0;
                if (Segments.Any())
                    tEnd = Segments.Last().TLength;
                pStart = cp1;
                pEnd = cp2;
            }
            else if (cp1StartOrEnd)
            {
                iSegStart = 0;
                iSegEnd = iSeg2;
                tStart = 0;
                tEnd = t2;
                pStart = cp1;
                pEnd = cp2;
            }
            else if (cp2StartOrEnd)
            {
                iSegStart = iSeg1;
                iSegEnd = Segments.Count - 1;
                tStart = t1;
                tEnd = Segments[Segments.Count - 1].TLength;
                pStart = cp1;
                pEnd = cp2;
            }
            else
            {

                // This branch handles cp1 lying after cp2 along the curve, for example cp1 on
                // segment 3 and cp2 on segment 1. An open curve swaps them, giving segment 1 to 3.
                // A closed curve falls through unchanged, giving an interval from segment 3 that
                // wraps to segment 1.
                if (iSeg1 > iSeg2 || (iSeg1 == iSeg2 && t1 > t2))
                {
                    if (!IsClosedCurve())
                    {
                        iSegStart = iSeg2;
                        iSegEnd = iSeg1;
                        tStart = t2;
                        tEnd = t1;
                        pStart = cp2;
                        pEnd = cp1;
                        return true;
                    }
                }
                iSegStart = iSeg1;
                iSegEnd = iSeg2;
                tStart = t1;
                tEnd = t2;
                pStart = cp1;
                pEnd = cp2;
            }
            return true;
        }

        /// <summary>
        /// Uses the default Tolerance.Snap and fails for points off the curve, for callers that
        /// need only indices and parameters.
        /// </summary>
        private bool SetStartAndEndPointOfInterval(CurvePoint cp1, CurvePoint cp2, out int iSegStart, out int iSegEnd,
            out double tStart, out double tEnd)
        {
            CurvePoint pStart;
            CurvePoint pEnd;
            return SetStartAndEndPointOfInterval(cp1, cp2, out iSegStart, out iSegEnd, out tStart, out tEnd, out pStart, out pEnd);
        }

        /// <summary>
        /// Callers pass the number of points in a segment's inclusive range (EndIndex - StartIndex
        /// + 1) as the second argument, and RemoveRange takes it as a count. A point in that range
        /// that is not among the new points also loses its intersection reference, so references
        /// survive only for points the trim keeps.
        /// </summary>
        private void RemoveOldCurvePointsAfterTrimming(int iStartIncluded, int iEndExcluded, List<CurvePoint> newCurvePoints)
        {
            for (int i = iStartIncluded; i < iEndExcluded; i++)
            {
                if (!newCurvePoints.ContainsValue(CurvePoints[i]))
                {
                    IntersectionReferences.RemoveIfValueExisting(CurvePoints[i]);
                }
            }

            CurvePoints.RemoveRange(iStartIncluded, iEndExcluded);
        }

        /// <summary>
        /// Entries without exactly two edge points are kept as they are. A two-point entry stays
        /// only if at least one of its edge points is still among CurvePoints.
        /// </summary>
        private void TrimIntersectionEntries()
        {
            if (IntersectionEntries == null)
                return;

            // A copy is taken before clearing so the loop can refill the same collection.
            List<FaceIntersectEntry> entriesBeforeClear = IntersectionEntries.ToList();
            IntersectionEntries.Clear();
            foreach (FaceIntersectEntry entry in entriesBeforeClear)
            {
                if (entry.EdgePoints.Count != 2)
                {
                    IntersectionEntries.Add(entry);
                    continue;
                }

                if (CurvePoints.ContainsValue(entry.EdgePoints[0].Point))
                    IntersectionEntries.Add(entry);
                else if (CurvePoints.ContainsValue(entry.EdgePoints[1].Point))
                    IntersectionEntries.Add(entry);

            }
        }

        /// <summary>
        /// Lists every curve point with its segment index and parameter. The first segment's start
        /// comes first as (0, 0), then each segment's points from position 1 on, because position 0
        /// repeats the previous segment's end. Returns an empty list when there are no points or no
        /// segments.
        /// </summary>
        private List<Tuple<int, double, CurvePoint>> GetCurvePointsAndTValues()
        {
            List<Tuple<int, double, CurvePoint>> ret = new List<Tuple<int, double, CurvePoint>>();

            if (CurvePoints.Count <= 0 || Segments.Count <= 0)
                return ret;

            ret.Add(new Tuple<int, double, CurvePoint>(0, 0, Segments[0].StartPoint));

            for (int i = 0; i < Segments.Count; i++)
            {
                CurveSegment seg = Segments[i];
                for (int j = 1; j < seg.CurvePointsOnSegment.Count; j++)
                {
                    Tuple<double, CurvePoint> tCp = seg.CurvePointsOnSegment[j];
                    ret.Add(new Tuple<int, double, CurvePoint>(i, tCp.Item1, tCp.Item2));
                }
            }
            return ret;
        }
        /// <summary>
        /// Trim the curve whith a plane
        /// </summary>
        /// <param name="intersectPlane"> LUNF x - UDNF y - VNST z </param>
        /// <param name="value">Absolute position of the plane</param>
        /// <param name="keepAssign"> eg. to trim all curvepoints on the X-axis smaller than the specified x-coordinate, provide
        /// EnumIntersectPlane.x for paramater intersectPlane and GeometryRestrictions.LessThan for paramater keepAssign </param>
        public void Trim(EnumIntersectPlane intersectPlane, double value, GeometryRestrictions keepAssign, bool allowTrimmingBetweenTwoIntersectionPoints = false)
        {
            // Crossings are searched in the projection plane when the curve has one other than XYZ
            // or the zero value.
            EnumProjectToPlane pToP = EnumProjectToPlane.None;
            if (ProjectionPlane != EnumProjection.XYZ && ProjectionPlane != 0)
                pToP = EnumProjectToPlane.ProjectionPlane;

            List<CurvePoint> pt = IntersectFindSolutionCandidates(Segments, intersectPlane, value, pToP);
            // A closed curve crossed exactly twice is cut down to the arc on the requested side of
            // the plane.
            if ((IsClosedCurve()) && (pt?.Count == 2))
            {
                CurvePoint cp1 = pt[0];
                CurvePoint cp2 = pt[1];
                double relativeT1;
                double relativeT2;
                if (TryGetRelativeTAtPoint(cp1, out relativeT1) && TryGetRelativeTAtPoint(cp2, out relativeT2))
                { 
                    // Nothing is trimmed when both crossings share one relative position, or sit
                    // at 0 and 1, which on a closed curve is the same point.
                    if (Math.Abs(relativeT2 - relativeT1) < Tolerance.Default
                        || ((Math.Abs(relativeT1) < Tolerance.Default && Math.Abs(relativeT2 - 1) < Tolerance.Default)
                        || (Math.Abs(relativeT2) < Tolerance.Default && Math.Abs(relativeT1 - 1) < Tolerance.Default)))
                        return;

                    // After the swap, cp1 is the crossing that comes first along the curve.
                    if (relativeT2 < relativeT1)
                    {
                        CurvePoint temp = cp1;
                        cp1 = cp2;
                        cp2 = temp;
                    }

                    // The point at the middle relative parameter shows which arc from cp1 to cp2
                    // lies on the kept side. Example: crossings at 0.2 and 0.6 give 0.4. If that
                    // point is greater than cp1 on the axis and GreaterThan is asked, the arc 0.2
                    // to 0.6 is kept; otherwise the arc from 0.6 wrapping to 0.2 is kept.
                    double relativeHalf = (relativeT1 + relativeT2) / 2;

                    CurvePoint pHalf = new CurvePoint(GetPointAtT(relativeHalf));

                    if (keepAssign == GeometryRestrictions.GreaterThan)
                    {
                        if (pHalf.IsGreaterThan(cp1, intersectPlane))
                            TrimClosedCurve(cp1, cp2);
                        else
                            TrimClosedCurve(cp2,cp1);
                    }
                    else if (keepAssign == GeometryRestrictions.LessThan)
                    {
                        if (pHalf.IsLessThan(cp1, intersectPlane))
                            TrimClosedCurve(cp1, cp2);
                        else
                            TrimClosedCurve(cp2, cp1);
                    }
                        
                }

                return;
            }

            // More than two crossings leave the curve unchanged. Two crossings on an open curve
            // trim it only when allowTrimmingBetweenTwoIntersectionPoints is set.
            if (pt?.Count > 2)
                return;

            if (pt?.Count == 2)
            {
                if (allowTrimmingBetweenTwoIntersectionPoints)
                    Trim(pt[0], pt[1], intersectPlane, keepAssign);
                return;
            }


            // With one crossing, that point is used. With none, cp is null and the point overload
            // returns without changing the curve.
            var cp = pt?.FirstOrDefault();

            Trim(cp, intersectPlane, keepAssign);
        }

        /// <summary>
        /// Trim the curve by a point. Only works for points which are not on an end of the curve.
        /// </summary>
        /// <param name="trimPoint">nullable</param>
        /// <param name="intersectPlane"> LUNF x - UDNF y - VNST z </param>
        /// <param name="keepAssign"> Trim all curvepoints smaller or greater than paramater trimPoint on the specified intersectPlane </param>
        public void Trim(CurvePoint trimPoint, EnumIntersectPlane intersectPlane, GeometryRestrictions keepAssign)
        {
            // A missing point, or one at a curve end, leaves nothing to cut.
            if (trimPoint == null || IsPointOnCurveStartOrEnd(trimPoint))
                return;

            // For GreaterThan, the end with the larger coordinate on the axis is passed along with
            // trimPoint. Example: start x = 10 and end x = 2, so the start is chosen and the call
            // runs from trimPoint to the start.
            if (keepAssign == GeometryRestrictions.GreaterThan)
            {
                CurvePoint end = CurvePoints[CurvePoints.Count - 1];
                CurvePoint start = CurvePoints[0];
                if (start.IsGreaterThan(end, intersectPlane))
                    end = start;
                Trim(trimPoint, end);
            }
            else if (keepAssign == GeometryRestrictions.LessThan)
            {
                // For LessThan, the end with the smaller coordinate is passed first, followed by
                // trimPoint.
                CurvePoint start = CurvePoints[0];
                CurvePoint end = CurvePoints[CurvePoints.Count - 1];
                if (end.IsLessThan(start, intersectPlane))
                    start = end;

                Trim(start, trimPoint);
            }
        }

        /// <summary>
        /// Trim the curve on interval between trimStart and trimEnd, specified from paramater keepAssign. 
        /// </summary>
        /// <param name="trimStart">nullable</param>
        /// <param name="trimEnd">nullable</param>
        /// <param name="intersectPlane"> LUNF x - UDNF y - VNST z </param>
        /// <param name="keepAssign"> Keep interval contains curvepoints smaller or greater than paramater trimEnd on the specified intersectPlane </param>
        public void Trim(CurvePoint trimStart, CurvePoint trimEnd, EnumIntersectPlane intersectPlane, GeometryRestrictions keepAssign)
        {
            // Returns without change when either point is null or both lie on curve ends.
            if (trimStart == null || trimEnd == null)
                return;

            if (IsPointOnCurveStartOrEnd(trimStart) && IsPointOnCurveStartOrEnd(trimEnd))
            {
                return;
            }

            // Trims to trimStart..trimEnd only when trimEnd lies beyond the last curve point on
            // the axis in the requested direction; otherwise the curve is left as it is.
            if (keepAssign == GeometryRestrictions.GreaterThan)
            {
                CurvePoint end = CurvePoints[CurvePoints.Count - 1];
                if (trimEnd.IsGreaterThan(end, intersectPlane))
                    Trim(trimStart, trimEnd);
            }
            else if (keepAssign == GeometryRestrictions.LessThan)
            {
                CurvePoint end = CurvePoints[CurvePoints.Count - 1];
                if (trimEnd.IsLessThan(end, intersectPlane))
                    Trim(trimStart, trimEnd);
            }
        }

        /// <summary>
        /// Orders points along this curve by wrapping them as vertex references and sorting them
        /// with CurveReference.SortVertices, optionally limited to the given segment indices. A
        /// single point is returned as it is.
        /// </summary>
        public IEnumerable<Point3D> PointsToSortedList(List<Point3D> points, List<int> segmentIndices = null)
        {           
            if (points.Count == 1)
                return points;

            List<VertexReference> vertices = points.Select(point => new VertexReference { Point = new CurvePoint(point) }).ToList();
            CurveReference.SortVertices(this, ref vertices, segmentIndices: segmentIndices);
            // Select is deferred, so points are read from the sorted vertices only when the result
            // is enumerated.
            return vertices.Select(vRef => vRef.Point.Point3D);
        }
        /// <summary>
        /// Returns the sorted vertex references themselves, so callers keep the original point
        /// objects.
        /// </summary>
        public IEnumerable<VertexReference> PointsToSortedList(List<CurvePoint> points)
        {
            List<VertexReference> vertices = points.Select(point => new VertexReference { Point = point }).ToList();
            if (vertices.Count == 1)
                return vertices;
            CurveReference.SortVertices(this, ref vertices);
            return vertices;
        }

        public List<Curve> Split(Point3D splitPoint)
        {
            return Split(new List<Point3D> { splitPoint });
        }

        public void Split(Point3D splitStart, Point3D splitEnd, out Curve curveOnInterval, out List<Curve> curvesNotOnInterval, bool keepReferenceToThenSplitCurve = true)
        {
            // FindCurveOnInterval receives whether the curve is closed and picks the piece between
            // the two points. All other pieces go to curvesNotOnInterval.
            List<Curve> curves = Split(new List<Point3D> { splitStart, splitEnd }, keepReferenceToThenSplitCurve);
            Curve curveOnIntervalTemp = curves.FindCurveOnInterval(splitStart, splitEnd, IsClosedCurve());
            curveOnInterval = curveOnIntervalTemp;
            curvesNotOnInterval = curves.Where(c => c != curveOnIntervalTemp).ToList();        
        }

        /// <summary>
        /// Split a Curve in several segments. Returns a list of the new created curves, returns an empty list if no split points are given.
        /// </summary>
        /// <param name="points"> splitpoint(s) with - LUNF x - UDNF y - VNST z </param>
        /// <param name="keepReferenceToTheUnSplitCurve"> When true, each newly created curve will keep a reference the curve which was split. The reference will be removed from the original,
        /// and remain only for the newly created curves </param>
        public List<Curve> Split(List<Point3D> points, bool keepReferenceToTheUnSplitCurve = true, bool trimIntersectionEntries = false)
        {
            // An empty point list returns an empty list and leaves this curve untouched.
            List<Curve> newCurves = new List<Curve>();

            if (points.Count <= 0)
                return newCurves;

            // Points are sorted along the curve so each cut falls on the remaining tail. Example:
            // points at 30% and 70% first give piece A and a remainder, and the second cut splits
            // that remainder into B and C, returning A, B, C.
            var intersectionPointsCorrectlyOrdered = PointsToSortedList(points);

            Curve originalCurve = this;
            // All pieces point back to the outermost unsplit curve, so splitting a piece again
            // still refers to the first curve.
            Curve unSplitOriginalUnSplit = unSplitOriginal != null ? unSplitOriginal.Curve : this;

            foreach (Point3D sp in intersectionPointsCorrectlyOrdered)
            {
                List<Curve> intersectedCurves = originalCurve.SplitAtPoint(sp, trimIntersectionEntries);
                // A cut that yields fewer or more than two pieces, or a piece with fewer than two
                // points, is skipped, and the remainder stays as it was.
                if (intersectedCurves.Count != 2)
                    continue;
                if (intersectedCurves.Any(c => { return c.CurvePoints.Count < 2; }))
                    continue;
                newCurves.Add(intersectedCurves[0]);
                if (keepReferenceToTheUnSplitCurve)
                {
                    // Get start and end points of the newly created curve
                    CurvePoint startPoint = intersectedCurves[0].CurvePoints[0];
                    CurvePoint endPoint = intersectedCurves[0].CurvePoints.Last();
                    intersectedCurves[0].unSplitOriginal = new UnsplitOriginalCurve(unSplitOriginalUnSplit, startPoint, endPoint);
                }
                // The second piece becomes the curve cut at the next point.
                originalCurve = intersectedCurves[1];
            }
            // When every cut was skipped, this curve itself is returned alone and its existing
            // reference is left in place.
            if (originalCurve != this)
            {
                if (keepReferenceToTheUnSplitCurve)
                {
                    // Get start and end points of the newly created curve
                    CurvePoint startPoint = originalCurve.CurvePoints[0];
                    CurvePoint endPoint = originalCurve.CurvePoints.Last();
                    originalCurve.unSplitOriginal = new UnsplitOriginalCurve(unSplitOriginalUnSplit, startPoint, endPoint);
                }
            }
            newCurves.Add(originalCurve);
            // Pieces are named after this curve plus their list position, e.g. Name + "Split0".
            // This curve keeps its name when it is returned itself.
            for (int x = 0; x < newCurves.Count; x++)
            {
                if (newCurves[x] != this)
                {
                    newCurves[x].Name = this.Name + "Split" + x;
                }
            }

            return newCurves;
        }

        /// <summary>
        /// Split this curve on the given intervals.
        /// </summary>
        internal List<Curve> Split(List<CurveInterval> intervals, bool keepReferenceToTheUnSplitCurve = true, bool trimIntersectionEntries = false)
        {
            // Each interval yields one piece, made by trimming a new copy to that interval. The
            // pieces are produced in the order given by OrderByCurveDirection.
            List<Curve> newCurves = new List<Curve>();

            if (intervals.Count <= 0)
                return newCurves;

            var orderedIntervals = intervals.OrderByCurveDirection();

            Curve unSplitOriginalUnSplit = unSplitOriginal != null ? unSplitOriginal.Curve : this;

            foreach (var interval in orderedIntervals)
            {
                Curve newCurve = CreateCopy();
                newCurve.Name = Name + "Split" + newCurves.Count;
                newCurve.Trim(interval, trimIntersectionEntries);
                newCurves.Add(newCurve);

                if (keepReferenceToTheUnSplitCurve)
                {
                    // Get start and end points of the newly created curve
                    CurvePoint startPoint = newCurve.CurvePoints[0];
                    CurvePoint endPoint = newCurve.CurvePoints.Last();
                    newCurve.unSplitOriginal = new UnsplitOriginalCurve(unSplitOriginalUnSplit, startPoint, endPoint);
                }
            }         
            return newCurves;
        }

        /// <summary>
        /// Makes two copies: one trimmed from the first point to the split point, one from the
        /// split point to the last. A split point within snap distance of either end gives no
        /// pieces. Each piece gets its own CurvePoint at the cut, and that point records the other
        /// piece as its intersection curve, but only when at least one trim succeeded.
        /// </summary>
        private List<Curve> SplitAtPoint(Point3D splitPoint, bool trimIntersectionEntries = false)
        {
            List<Curve> newCurves = new List<Curve>();

            if (CurvePoints.Count == 0)
                return newCurves;

            if (CurvePoints[0].DistanceToSquared(splitPoint) < Tolerance.SnapSquared ||
                CurvePoints.Last().DistanceToSquared(splitPoint) < Tolerance.SnapSquared)
                return newCurves;

            CurvePoint ipCP = new CurvePoint(splitPoint);
            CurvePoint ipCP2 = new CurvePoint(splitPoint);

            Curve newCurve = CreateCopy();
            newCurve.Name = Name + "Split" + newCurves.Count;
            if (newCurve.Trim(newCurve.CurvePoints[0], ipCP, trimIntersectionEntries))
                newCurves.Add(newCurve);

            Curve newCurve2 = CreateCopy();
            newCurve2.Name = Name + "Split" + newCurves.Count;
            if (newCurve2.Trim(ipCP2, newCurve2.CurvePoints.Last(), trimIntersectionEntries))
                newCurves.Add(newCurve2);

            if (newCurves.Count == 0)
                return newCurves;

            ipCP.AddIntersectionCurve(newCurve2);
            ipCP2.AddIntersectionCurve(newCurve);
            return newCurves;
        }

        /// <summary>
        /// Splits the curve in as many new curves as there are segments. New curves will share start and/or endpoint.
        /// Angle tolerance is used then to define if angle is knuckle or curvelink.
        /// </summary>
        /// <returns>List of new curves</returns>
        public List<Curve> CreateNewCurveForEachCurveSegment(double? angleTolerance = null)
        {
            // Split points are the joints between segments; the end of the last segment is
            // excluded. With a tolerance, a joint is skipped when either angle code is Free or the
            // turn between DirectionIn and DirectionOut is at most the tolerance. Example: with
            // tolerance 5, a turn of 30 splits and a turn of 2 does not.
            List<Point3D> interPoints = new List<Point3D>();

            for (int i = 0; i < Segments.Count - 1; i++)
            {
                CurvePoint endPoint = Segments[i].EndPoint;

                if (angleTolerance.HasValue)
                {
                    if (endPoint.AngleInCode == EnumAngleCode.Free ||
                        endPoint.AngleOutCode == EnumAngleCode.Free ||
                        Vector3D.AngleBetween(endPoint.DirectionIn, endPoint.DirectionOut) <= angleTolerance.Value)
                        continue;
                    interPoints.Add(endPoint.Point3D);
                }
                else
                {
                    interPoints.Add(endPoint.Point3D);
                }
            }

            return Split(interPoints);
        }

        /// <summary>
        /// Splits the curve in as many new curves as there are segments. New curves will share start and/or endpoint.
        /// Angle tolerance is used then to define if angle is knuckle or curvelink.
        /// </summary>
        /// <returns>List of new curves</returns>
        public List<Curve> CreateNewCurveForEachKnuckleVertex(List<Vertex> vertices, double? angleTolerance = null)
        {
            // Works like the per-segment split, but a joint is only considered when one of the
            // given vertices matches its position.
            List<Point3D> interPoints = new List<Point3D>();

            for (int i = 0; i < Segments.Count - 1; i++)
            {
                CurvePoint endPoint = Segments[i].EndPoint;

                if (!vertices.Any(v => v.SamePos(endPoint))) continue;
                if (angleTolerance.HasValue)
                {
                    if (endPoint.AngleInCode == EnumAngleCode.Free ||
                        endPoint.AngleOutCode == EnumAngleCode.Free ||
                        Vector3D.AngleBetween(endPoint.DirectionIn, endPoint.DirectionOut) <= angleTolerance.Value)
                        continue;
                    interPoints.Add(endPoint.Point3D);
                }
                else
                {
                    interPoints.Add(endPoint.Point3D);
                }

            }

            return Split(interPoints);
        }

        /// <summary>
        /// Check if two curves have the same alignment.
        /// </summary>
        /// <param name="curve"> Curve to compare </param>
        /// <param name="tolerance">Distance tolerance</param>
        public bool IsEqualTo(Curve curve, double tolerance)
        {
            // Curves with fewer than two points never match, and their bounding boxes must at
            // least touch.
            if (CurvePoints.Count < 2 || curve.CurvePoints.Count < 2)
                return false;
            if (!this.BoundingBox.IsOverlappingOrTouching(curve.BoundingBox))
                return false;

            double max;
            // The check runs both ways, each over that curve's full point range, so each curve
            // must lie on the other within tolerance.
            if (!IsEqualToOnInterval(curve, CurvePoints.First(), CurvePoints.Last(), out max, tolerance))
                return false;

            return curve.IsEqualToOnInterval(this, curve.CurvePoints.First(), curve.CurvePoints.Last(), out max, tolerance);
        }

        /// <summary>
        /// Check if two curves have the same alignment.
        /// </summary>
        /// <param name="curve"> Curve to compare </param>
        public bool IsEqualTo(Curve curve)
        {
            return IsEqualTo(curve, Tolerance.Snap);
        }

        public bool IsEqualToOnInterval(Curve curve, CurvePoint intervalStart, CurvePoint intervalEnd)
        {
            double max;
            return IsEqualToOnInterval(curve, intervalStart, intervalEnd, out max, Tolerance.Snap);
        }

        public bool IsEqualToOnInterval(Curve curve, Point3D intervalStart, Point3D intervalEnd)
        {
            double max;
            return this.IsEqualToOnInterval(curve, new CurvePoint(intervalStart), new CurvePoint(intervalEnd), out max, Tolerance.Snap);
        }

        public bool IsEqualToOnIntervalAroundPoint(Curve curve, CurvePoint pointInInterval)
        {
            if (curve == null) return false;
            // The same instance matches itself before any geometry is tested.
            if (this == curve) return true;
            if (!this.BoundingBox.IsOverlappingOrTouching(curve.BoundingBox))
                return false;

            // Finds the segments at the point on each curve. The first test spans this curve's
            // segments from the first to the last found; if it fails, the span on the other
            // curve's segments is tried.
            List<int> segmentIndices = GetSegmentsAtPoint(pointInInterval, out _);
            List<int> curveSegmentIndices = curve.GetSegmentsAtPoint(pointInInterval, out _);
            if (segmentIndices == null || segmentIndices.Count <= 0 || curveSegmentIndices == null ||
                curveSegmentIndices.Count <= 0)
                return false;

            //check r3l is in interval with same alignment
            return this.IsEqualToOnInterval(curve, this.Segments[segmentIndices[0]].StartPoint,
                       this.Segments[segmentIndices.Last()].EndPoint, out _,
                       Tolerance.Snap) ||
                   this.IsEqualToOnInterval(curve, curve.Segments[curveSegmentIndices[0]].StartPoint,
                       curve.Segments[curveSegmentIndices.Last()].EndPoint, out _, Tolerance.Snap);
        }



        /// <summary>
        /// Check for an interval on two curves if they have the same alignment.
        /// </summary>
        /// <param name="squareDist"> out: max squared distance of a curvepoint out of the interval on other curve  </param>
        /// <param name="tolerance">Distance tolerance</param>
        /// <param name="curve"> Curve to compare </param>
        public bool IsEqualToOnInterval(Curve curve, CurvePoint intervalStart, CurvePoint intervalEnd, out double squareDist, double tolerance)
        {
            // squareDist stays MaxValue on every failure and is 0 for the same instance.
            squareDist = double.MaxValue;
            if (curve == null) return false;
            if (this == curve)
            {
                squareDist = 0;
                return true;
            }
            if (!this.BoundingBox.IsOverlappingOrTouching(curve.BoundingBox))
                return false;

            // A tolerance at or above Tolerance.SnapTolerant switches to a loose mode, which also
            // demands a tangent match at an interval end further below.
            bool alsoInterpolate = tolerance >= Tolerance.SnapTolerant;

            double sqlDistIntervalPoints = intervalStart.DistanceToSquared(intervalEnd);
            // Unless both curves are closed, an interval shorter than a minimum length fails. The
            // minimum is Tolerance.Snap in loose mode and the given tolerance otherwise; two
            // closed curves may use an interval whose ends coincide.
            if (!curve.IsClosedCurve() || !this.IsClosedCurve())
            {
                if (alsoInterpolate)
                {
                    if (sqlDistIntervalPoints < Tolerance.Snap * Tolerance.Snap) return false;//min dist
                }
                else
                {
                    if (sqlDistIntervalPoints < tolerance * tolerance) return false;//min dist
                }
            }

            // This curve's points on the interval must lie on the other curve, and squareDist
            // receives the largest squared distance found.
            if (!this.AreCurvePointsOnOtherCurveOnInterval(curve, intervalStart, intervalEnd, tolerance, out squareDist)) return false;

            if (alsoInterpolate)
            {
                // In loose mode, at least one interval end must have a tangent of the other curve
                // within Tolerance.AngleIncludeEdgeInEdgeList plus 2.
                double angleInterpolate = Tolerance.AngleIncludeEdgeInEdgeList + 2;
                if (!AnyTangentToCurveInPoint(curve, intervalStart.Point3D, angleInterpolate, tolerance)
                    && !AnyTangentToCurveInPoint(curve, intervalEnd.Point3D, angleInterpolate, tolerance))
                {
                    squareDist = double.MaxValue;
                    return false;
                }
            }

            // The check is repeated the other way, and the larger of the two maximum squared
            // distances is reported.
            if (!curve.AreCurvePointsOnOtherCurveOnInterval(this, intervalStart, intervalEnd, tolerance, out var maxSquareDistancePrev))
                return false;
            if (maxSquareDistancePrev > squareDist)
                squareDist = maxSquareDistancePrev;
            return true;
        }

        /// <summary>
        /// Each curve is replaced by its unsplit original when that is defined, so the interval is
        /// built on the full curve. On a closed curve, if the direct interval fails, the
        /// complementary interval is tried.
        /// </summary>
        private bool AreCurvePointsOnOtherCurveOnInterval(Curve curve, CurvePoint intervalStart, CurvePoint intervalEnd,
            double tolerance, out double squareDist)
        {
            Curve curve1 = this;
            Curve curve2 = curve;
            squareDist = double.MaxValue;
            if (curve1 == curve2)
                return true;
            if (this.unSplitOriginal?.IsDefined ?? false)
                curve1 = this.unSplitOriginal.Curve;
            if (curve.unSplitOriginal?.IsDefined ?? false)
                curve2 = curve.unSplitOriginal.Curve;
            if (curve2 == null)
                return false;

            // Fails when the two ends cannot form an interval on curve1 within tolerance.
            if (!curve1.TryMakeCurveInterval(intervalStart, intervalEnd, out CurveInterval interval, tolerance))
                return false;

            // The interval must also lie inside the part of the original this curve was cut from.
            if (this.IsIntervalFromUnsplitOriginalOk(interval, tolerance) &&
                curve1.AreCurvePointsOnOtherCurveOnInterval(curve2, tolerance, interval, out squareDist))
                return true;

            if (curve1.IsClosedCurve())
            {
                CurveInterval otherInterval = interval.GetOtherIntervalOnClosedCurve();
                if (otherInterval != null && this.IsIntervalFromUnsplitOriginalOk(otherInterval, tolerance))
                    return curve1.AreCurvePointsOnOtherCurveOnInterval(curve2, tolerance, otherInterval, out squareDist);
            }
            return false;
        }

        /// <summary>
        /// Any interval passes when there is no defined unsplit original; otherwise the interval
        /// must lie inside this curve's part of it.
        /// </summary>
        private bool IsIntervalFromUnsplitOriginalOk(CurveInterval interval, double tolerance)
        {
            if ((this.unSplitOriginal?.IsDefined ?? false) && !this.unSplitOriginal.IsIntervalInside(interval, tolerance))
                return false;
            return true;
        }
    }
}
