using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Hull.CsisModel;
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Gets the point at the given arc length from the start of the curve.<br/>
        /// Returns the default point if the arc length is outside the curve.
        /// </summary>
        public Point3D GetPointAtArcLength(double length)
        {
            TryGetPointAtArcLength(length, out var point);
            return point;
        }

        /// <summary>
        /// Tries to get the point at the given arc length from the start of the curve.
        /// </summary>
        public bool TryGetPointAtArcLength(double length, out Point3D p)
        {
            p = default;
            foreach (CurveSegment curveSegment in Segments)
            {
                // length is measured from the start of the current segment, because each segment's
                // length is subtracted after it is passed.
                double t = curveSegment.GetParameterForLength(length);
                if (t >= 0 && t <= curveSegment.TLength)
                {
                    p = curveSegment.GetPointProjected(t);
                    return true;
                }

                double segmentLength = curveSegment.GetLength(curveSegment.TLength);
                length -= segmentLength;
            }

            // A length that runs past the last segment by less than Tolerance.Snap snaps to the
            // last curve point. This covers rounding at the curve end.
            if (Math.Abs(length) < Tolerance.Snap && CurvePoints.Any())
            {
                p = CurvePoints.Last().Point3D;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the arc length. <br/>
        /// </summary>
        /// <returns>The arc length.</returns>
        public double GetArcLength()
        {
            double arcLength = 0;

            foreach (CurveSegment curveSegment in Segments)
            {
                arcLength += curveSegment.GetLength(curveSegment.TLength);
            }

            return arcLength;
        }

        public double GetArcLengthBetweenPoints(Point3D point1, Point3D point2)
        {
            // When point2 is the seam of a closed curve, its arc length at the point is ambiguous,
            // so the full curve length is used for it instead.
            if (IsPointOnClosedCurveStartAndEnd(point2))
            {
                var p1ArcLength = GetArcLengthAtPoint(point1);
                var p2ArcLength = GetArcLength();
                return Math.Abs(p1ArcLength - p2ArcLength);
            }

            var p1ArcLen = GetArcLengthAtPoint(point1);
            var p2ArcLen = GetArcLengthAtPoint(point2);
            return Math.Abs(p1ArcLen - p2ArcLen);
        }

        /// <summary>
        /// Gets the arc length at the point<br/>
        /// using a precise 3D point<br/>
        /// Returns -1 if the point is not on the curve within the precision<br/>
        /// of tolerance
        /// </summary>
        /// <param name="point">Point.</param>
        public double GetArcLengthAtPoint(Point3D point, double tolerance)
        {
            return GetArcLengthAtPoint(point, 0, 0, tolerance);
        }
        
        /// <summary>
        /// Gets the ArcLengthAtPoint<br/>
        /// using a precise 3D point<br/>
        /// Returns -1 if the point is not on the curve within the precision<br/>
        /// of Snap.Default
        /// </summary>
        /// <param name="point">Point.</param>
        public double GetArcLengthAtPoint(Point3D point)
        {
            return GetArcLengthAtPoint(point, 0, 0, Tolerance.Snap);
        }

        /// <summary>
        /// Returns the total arc length from the beginning to the point when the curve intersects the plane.
        /// </summary>
        public double GetArcLength(EnumIntersectPlane intersectPlane, double value)
        {
            double arcLength = 0;

            foreach (CurveSegment curveSegment in Segments)
            {
                // Only the first segment that crosses the plane counts. With no crossing at all,
                // the total arc length is returned.
                if (curveSegment.Spline3D.IntersectPlane(intersectPlane, value, out double tValue))
                {
                    arcLength += curveSegment.Spline3D.GetLength(tValue);
                    return arcLength;
                }
                    
                var tLength = curveSegment.Spline3D.GetLength(curveSegment.TLength);
                arcLength += tLength;
            }

            return arcLength;
        }
    
        /// <summary>
        /// Returns the arc length from the interval start to the point.
        /// </summary>
        public double GetArcLengthAtPoint(Point3D point, Point3D intervalStart)
        {
            Vector3D diff = point - intervalStart;
            // A point that coincides with the interval start has zero length and needs no lookup
            // on the curve.
            if (diff.LengthSquared < Tolerance.SnapSquared)
                return 0.0;
            
            if (!ICurvePointOnCurve(new CurvePoint(point), out var tValue, out _, out var iSeg, Tolerance.Snap))
                return -1;

            double tStartValue;
            Int32 iSegStart;
            // An interval start at the first curve point is pinned to segment 0, t = 0, so the
            // seam of a closed curve cannot resolve to the last segment.
            if (CurvePoints[0].DistanceToSquared(intervalStart) < Tolerance.SnapSquared)
            {
                tStartValue = 0;
                iSegStart = 0;
            }
            else
            {
                if (!ICurvePointOnCurve(new CurvePoint(intervalStart), out tStartValue, out _, out iSegStart, Tolerance.Snap))
                    return -1;
            }
            
            return GetArcLengthAtPoint(iSeg, tValue, iSegStart, tStartValue);
        }

        /// <summary>
        /// Gets the arc length at the point<br/>
        /// using a precise 3D point<br/>
        /// Returns -1 if the point is not on the curve within the precision<br/>
        /// of tolerance
        /// </summary>
        /// <param name="point">Point.</param>
        /// <param name="iSegStart">Index of the segment where the interval start.</param>
        /// <param name="tStart">t values of where the interval start.</param>
        public double GetArcLengthAtPoint(Point3D point, int iSegStart, double tStart, double tolerance)
        {
            // The out names here do not follow the out order that the other calls use. The value
            // taken as cp1SegmentIndex sits in the same out slot that the other calls name iSeg.
            if (!ICurvePointOnCurve(new CurvePoint(point), out var tValue, out var cp2SegmentIndex, out var cp1SegmentIndex, tolerance))
                return -1;

            //Get total arc length from the beginning
            return GetArcLengthAtPoint(cp1SegmentIndex, tValue, iSegStart, tStart);
        }

        /// <summary>
        /// Gets the arc length from the VCurve given.<br/>
        /// </summary>
        public double GetArcLengthAtPoint(int iSeg, double t, int iSegStart, double tStart)
        {
            // Returns -1 when the end lies before the start. Walking is in increasing segment
            // order only, so the closed-curve wrap is not handled here.
            if (iSeg < iSegStart || (iSeg <= iSegStart && t < tStart))
                return -1;
            if (iSeg == iSegStart && Math.Abs(t - tStart) < Tolerance.Default)
                return 0;

            double arcLength = 0;
            //Length for segments inbetween
            for (int i = iSegStart; i < iSeg; i++)
            {
                // The first segment counts only from tStart. When start and end share a segment,
                // only the part from tStart to t is measured.
                if (i == iSegStart)
                    arcLength += Segments[i].GetLength(Segments[i].TLength, tStart);
                else
                    arcLength += Segments[i].GetLength(Segments[i].TLength);
            }
            
            //Length for final segment
            if (iSeg == iSegStart)
                arcLength += Segments[iSeg].GetLength(t, tStart);
            else
                arcLength += Segments[iSeg].GetLength(t);

            return arcLength;
        }

        /// <summary>Gets the arc length from the begining to the given segment index and t value.</summary>
        /// <param name="iSeg">Index of the segment where the final point is</param>
        /// <param name="t">t value of where the final point is</param>
        /// <returns>The arc length.</returns>
        public double GetArcLengthAtPoint(int iSeg, double t)
        {
            return GetArcLengthAtPoint(iSeg, t, 0, 0);
        }
        
        public double GetTParameterLength()
        {
            return Segments.Sum(curveSegment => curveSegment.TLength);
        }

        public double GetTParameterLength(  CurvePoint cpStart, 
                                            CurvePoint cpEnd, 
                                            out int iSegStart, 
                                            out int iSegEnd, 
                                            out double tStart, 
                                            out double tEnd, double? tolerance = null)
        {
            var tol = tolerance ?? Tolerance.Snap;
            
            if (!GetSegmentAtStartAndEndOfInterval(cpStart, cpEnd, out iSegStart, out iSegEnd, out tStart, out tEnd, tol))
                return 0;

            double totSegmentLength = GetTParameterLength(iSegStart, iSegEnd, tStart, tEnd);

            return totSegmentLength;
        }
        
        public double GetTParameterLength(  CurvePoint cp1, 
            CurvePoint cp2, 
            out int iSegStart, 
            out int iSegEnd, 
            out double tStart, 
            out double tEnd,
            out CurvePoint csStart,
            out CurvePoint cpEnd)
        {
            if (!GetSegmentAtStartAndEndOfInterval(cp1, cp2, out iSegStart, out iSegEnd, out tStart, out tEnd, out csStart, out cpEnd))
                return 0;
            
            // Find the Segmentlength and TValues
            double totSegmentLength = GetTParameterLength(iSegStart, iSegEnd, tStart, tEnd);

            return totSegmentLength;
        }

        private double GetTParameterLength(CurvePoint cp)
        {
            if (CurvePoints.Count < 2)
                return -1;

            double cpLength = GetTParameterLength( CurvePoints[0], 
                                                            cp, 
                                                            out var iSegStart, 
                                                            out var iSegEnd, 
                                                            out var tStart, 
                                                            out var tEnd);

            return cpLength;
        }

        private double GetTParameterLength(int iSegStart, int iSegEnd, double tStart, double tEnd)
        {
            // With a single segment, or start and end on the same segment, the result is a plain
            // difference. It may be negative if tEnd < tStart.
            if (iSegStart == iSegEnd || Segments.Count == 1)
                return tEnd - tStart;

            GetStartAndEndIndexAndTSortedInCurveDirection(ref iSegStart, ref iSegEnd, ref tStart, ref tEnd);

            // The sum is the rest of the start segment, plus the full segments in between, plus
            // tEnd on the end segment. For example, TLengths [1, 1, 1], start (0, 0.25) and end
            // (2, 0.5) give 0.75 + 1 + 0.5 = 2.25.
            double paraLength = (Segments[iSegStart].TLength - tStart);

            if (iSegEnd > Segments.Count - 1)
                iSegEnd = Segments.Count - 1;

            //Add Tlength for segments inbetween
            int i = Segments.IncrementIndex(iSegStart);
            while (i != iSegEnd)
            {
                paraLength += Segments[i].TLength;
                i = Segments.IncrementIndex(i);
            }

            //add the last
            paraLength += tEnd;

            return paraLength;
        }

        /// <summary>
        /// Get the relative t value based on the arclength<br/> 
        /// 0 = start<br/> 
        /// 1 = end<br/> 
        /// 0.5 = middle<br/> 
        /// Exceptions:<br/> 
        /// if the point is not on the curve it returns -1<br/>
        /// </summary>
        public bool TryGetRelativeTAtPoint(Point3D p, out double relativeT)
        {
            return TryGetRelativeTAtPoint(new CurvePoint(p), out relativeT);
        }
        
        /// <summary>
        /// Get the relative t value based on the arclength<br/> 
        /// 0 = start<br/> 
        /// 1 = end<br/> 
        /// 0.5 = middle<br/> 
        /// Exceptions:<br/> 
        /// if the point is not on the curve it returns -1<br/>
        /// </summary>
        public bool TryGetRelativeTAtPoint(CurvePoint p, out double relativeT)
        {
            if (!ICurvePointOnCurve(p, out var t, out _, out var iSeg, Tolerance.Snap))
            {
                relativeT = -1;
                return false;
            }

            return TryGetRelativeTAtPoint(iSeg, t, out relativeT);
        }
        
        /// <summary>
        /// Get the relative t value given segment index and t value<br/> 
        /// 0 = start<br/> 
        /// 1 = end<br/> 
        /// 0.5 = middle<br/> 
        /// Exceptions:<br/> 
        /// if the point is not on the curve it returns -1<br/> 
        /// </summary>
        public bool TryGetRelativeTAtPoint(int iSeg, double t, out double relativeT)
        {
            // An index out of range or a negative t returns -1 and false.
            if (iSeg < 0 || iSeg > Segments.Count - 1 || t < 0)
            {
                relativeT = -1;
                return false;
            }
            
            double parameterLength = GetTParameterLength();
            double lengthToPoint = GetTParameterLength(0, iSeg, 0, t);
            // This is a ratio of parameter length and not of arc length. A curve with zero total
            // TLength divides by zero.
            relativeT = lengthToPoint / parameterLength;
            return true;
        }

        private void GetStartAndEndIndexAndTSortedInCurveDirection(ref int iSegStart, ref int iSegEnd, ref double tStart, ref double tEnd)
        {
            // Closed curves keep their given order, because a reversed interval there is a valid
            // wrap through the seam.
            if (IsClosedCurve())
                return;
            
            if (iSegStart == iSegEnd && tEnd < tStart)
            {
                //Swap the values to have end start and start end
                double tTemp = tEnd;
                double tT = tStart;
                tStart = tTemp;
                tEnd = tT;
                return;
            }
            
            if (iSegEnd < iSegStart)
            {
                //Swap the values to have end start and start end
                int iSegTemp = iSegEnd;
                int iSegT = iSegStart;
                iSegStart = iSegTemp;
                iSegEnd = iSegT;
                double tTemp = tEnd;
                double tT = tStart;
                tStart = tTemp;
                tEnd = tT;
            }
        }

        /// <summary>
        /// Gets the segment at point on interval start end.
        /// </summary>
        /// <returns>The segment at point on interval start end.</returns>
        /// <param name="p">P.</param>
        public CurveSegment GetSegmentAtPointOnIntervalStartEnd(CurvePoint p, CurvePoint cpStart, CurvePoint cpEnd, out double t)
        {
            t = 0;

            if (p == null)
            {
                return null;
            }
            try
            {
                List<int> segInd = GetSegmentsAtPoint(p, out List<double> tValues);
                if (segInd.Count == 0)
                    return null;

                // If the point only is on one segment, return the segment
                if (segInd.Count == 1 || segInd.Count > 2)
                {
                    if (tValues.Count == 1 || tValues.Count > 2)
                    {
                        t = tValues[0];
                        return Segments[segInd[0]];
                    }
                }

                if (segInd.Count != 2 || tValues.Count != 2)
                    return null;

                if (cpStart == null || cpEnd == null)
                    return null;

                // If the point is on 2 segments, check if
                // on start or end of interval
                var sqDistToCp1 = p.DistanceToSquared(cpStart);
                var sqDistToCp2 = p.DistanceToSquared(cpEnd);

                // A segment joint that is neither the interval start nor its end returns the first
                // segment found, with t left at 0.
                if (sqDistToCp1 > Tolerance.SnapSquared && sqDistToCp2 > Tolerance.SnapSquared)
                    return Segments[segInd[0]];

                // Last check if is the start of a closed curve
                if (IsClosedCurve() && p.DistanceToSquared(CurvePoints.First()) < 1e-8)
                {
                    // IS the start, retrun the end or the start segment
                    if (cpEnd.DistanceToSquared(Segments.Last().EndPoint) < Tolerance.SnapSquared)
                    {
                        var closedCurveEndSegment = Segments.Last();
                        t = closedCurveEndSegment.TLength;
                        return closedCurveEndSegment;
                    }

                    var closedCurveStartSegment = Segments.First();
                    t = 0;
                    return closedCurveStartSegment;
                }

                // On start or end of interval
                // Pick out the segment that is on the start or on the end
                // of the climb interval
                CurveSegment seg1 = Segments[segInd[0]];
                CurveSegment seg2 = Segments[segInd[1]];

                int segIndex = Segments.IndexOf(seg1);
                if (Segments.IndexOf(seg2) < segIndex)
                {
                    seg1 = Segments[segInd[1]];
                    seg2 = Segments[segInd[0]];
                }

                // If is at the start position
                if (sqDistToCp1 < Tolerance.SnapSquared)
                {
                    t = 0;
                    return seg2;
                }

                // If is at the end position
                if (sqDistToCp2 < Tolerance.SnapSquared)
                {
                    t = seg1.TLength;
                    return seg1;
                }

                return null;
            }
            catch (Exception e)
            {
                LogService.Error("", MethodBase.GetCurrentMethod(), e);
                return null;
            }
        }

        /// <summary>
        /// Get the point at a given relative position t<br/>
        /// returns true if a point is found or false if not<br/>
        /// 0 = start<br/>
        /// 1 = end<br/>
        /// 0.5 = middle<br/>
        /// Exceptions:<br/>
        /// If the t value is not between 0 and 1 it projects to either 0 or 1<br/>
        /// If the point is not found it returnes curvepoint = null
        /// </summary>
        private bool TryGetPointAtT(double t, out Point3D? p, out int iSeg, out double tSeg)
        {
            p = null;
            iSeg = -1;
            tSeg = -1;
            if(CurvePoints.Count < 2 || Segments.Count < 1)
                return false;
                
            // Values below 0 or above 1 are clamped to the curve ends here. The public GetPointAtT
            // does not clamp.
            if (t < 0)
            {
                p = CurvePoints[0].Point3D;
                iSeg = 0;
                tSeg = 0;
                return true;
            }
                
            if (t > 1)
            {
                p = CurvePoints[^1].Point3D;
                iSeg = Segments.Count - 1;
                tSeg = Segments[^1].TLength;
                return true;
            }
                
            p = GetPointAtTMethod(t, out iSeg, out tSeg);
            return p != null;
        }

        private Point3D? GetPointAtTMethod(double tRelative, out int iSeg, out double tSeg)
        {
            double totLength = GetTParameterLength();
                
            iSeg = -1;
            tSeg = -1;
            double tPoint = totLength * tRelative;
            double tStart = 0;
            double tEnd = 0;
            for (int index = 0; index < Segments.Count; index++)
            {
                CurveSegment curveSegment = Segments[index];
                iSeg = index;
                tEnd += curveSegment.TLength;
                    
                // Positions within Tolerance.Snap of a segment joint return the joint point
                // itself, so results do not depend on which side of the joint rounding falls.
                if (Math.Abs(tPoint - tStart) < Tolerance.Snap)
                {
                    tSeg = 0;
                    return curveSegment.StartPoint.Point3D;
                }

                if (Math.Abs(tPoint - tEnd) < Tolerance.Snap)
                {
                    tSeg = curveSegment.TLength;
                    return curveSegment.EndPoint.Point3D;
                }
                    
                if (tPoint > tStart && tPoint < tEnd)
                {
                    tSeg = tPoint - tStart;
                    //Find seg point on curvepoint
                    CurvePoint cp = curveSegment.GetCurvePoint(tSeg);
                    
                    if (cp != null)
                        return cp.Point3D;
                    
                    return curveSegment.GetPointProjected(tSeg);
                }
                    
                tStart = tEnd;
            }
            return null;
        }
        
        public bool GetPointInTDistanceFrom(Point3D rootPoint, double tDelta, out Point3D point)
        {
            //get the segment and t for the rootPoint
            if (Segments.Count <= 0 || !ICurvePointOnCurve(new CurvePoint(rootPoint), out var t, out _, out var iSeg, Tolerance.Snap))
            {
                point = default;
                return false;
            }
            
            //Move rootPoint by deltaT
            var deltaT = Math.Sign(tDelta);
            // Only the sign of tDelta picks the direction. The magnitude is the parameter distance
            // to walk.
            if (deltaT < 0)
            {
                var t1 = DecrementT(iSeg, t, Math.Abs(tDelta));
                // A move past the end of an open curve gives a null result and returns false.
                if (t1 == null)
                {
                    point = default;
                    return false;
                }
                point = Segments[t1.Item1].GetPointProjected(t1.Item2);
                return true;
            }
            if (deltaT > 0)
            {
                var t1 = IncrementT(iSeg, t, tDelta);
                if (t1 == null)
                {
                    point = default;
                    return false;
                }
                point = Segments[t1.Item1].GetPointProjected(t1.Item2);
                return true;
            }

            point = rootPoint;
            return true;
        }
        
        public bool GetPointInTDistanceFrom(Point3D rootPoint, int iSeg, double t, double tDelta, out Point3D point)
        {
            //Move rootPoint by deltaT
            if (Segments.Count <= 0)
            {
                point = default;
                return false;
            }

            // A zero move returns the root point but reports false.
            if (Math.Abs(tDelta) < Tolerance.Default)
            {
                point = rootPoint;
                return false;
            }

            var t1 = Math.Sign(tDelta) > 0 ? IncrementT(iSeg, t, tDelta) : DecrementT(iSeg, t, Math.Abs(tDelta));
            if (t1 == null)
            {
                point = default;
                return false;
            }
            
            point = Segments[t1.Item1].GetPointProjected(t1.Item2);
            return true;
        }

        public List<Tuple<int, double>> GetSegmentsAtRelativeT(double t)
        {
            if(Segments.Count < 1)
                return null;
            
            // Written with negation so that t = 0 and NaN both map to the curve start.
            if (!(Math.Abs(t) > 0))
            {
                return new List<Tuple<int, double>>() { new Tuple<int, double>(0, 0) };
            }

            if (Math.Abs(t) >= 1)
            {
                return new List<Tuple<int, double>>() { new Tuple<int, double>(Segments.Count - 1, Segments[^1].TLength) };
            }
            
            double totLength = GetTParameterLength();
                
            double tPoint = totLength * t;
            double tStart = 0;
            double tEnd = 0;
            for (int index = 0; index < Segments.Count; index++)
            {
                CurveSegment curveSegment = Segments[index];
                tEnd += curveSegment.TLength;
                    
                // A position within Tolerance.Default of a joint returns both segments: the end of
                // the previous one and the start of the next one.
                if (index > 0 && Math.Abs(tPoint - tStart) < Tolerance.Default)
                {
                    return new List<Tuple<int, double>>() { new Tuple<int, double>(index-1, Segments[index-1].TLength), new Tuple<int, double>(index, 0) };
                }

                if (tPoint > tStart && tPoint < tEnd)
                {
                    double tSeg = tPoint - tStart;
                    return new List<Tuple<int, double>>() { new Tuple<int, double>(index, tSeg) };
                }
                    
                tStart = tEnd;
            }
            return null;
        }

        /// <summary>
        /// Get the point at a given relative position t<br/>
        /// 0 = start<br/>
        /// 1 = end<br/>
        /// 0.5 = middle<br/>
        /// Exceptions:<br/>
        /// If the point is not found an exception is thrown
        /// </summary>
        public Point3D GetPointAtT(double t)
        {
            var point = GetPointAtTMethod(t, out _, out _);
            if (point != null)
                return point.Value;
            // Unlike TryGetPointAtT, out-of-range values are not clamped here and throw when no
            // segment contains them.
            throw new Exception("GetPointAtT: Invalid valid parameter 't'");
        }

        public Point3D GetPointAtT(CurvePoint cpStart, CurvePoint cpEnd, double t)
        {
            double totLength = GetTParameterLength(cpStart, cpEnd, out var iSegStart, out var iSegEnd, out var tStart, out var tEnd);

            return PointAtT(iSegStart, iSegEnd, tStart, t, totLength);
        }
        
        public Point3D GetPointAtT(int iSegStart, int iSegEnd, double tStart, double tEnd, double t)
        {
            double totLength = GetTParameterLength(iSegStart, iSegEnd, tStart, tEnd);

            return PointAtT(iSegStart, iSegEnd, tStart, t, totLength);
        }
        
        internal Tuple<Point3D, Vector3D> GetPointAndDirectionAtT(int iSegStart, int iSegEnd, double tStart, double tEnd, double t)
        {
            double totLength = GetTParameterLength(iSegStart, iSegEnd, tStart, tEnd);
            
            return PointAndDirectionAtT(iSegStart, iSegEnd, tStart, t, totLength);
        }

        private Point3D PointAtT(int iSegStart, int iSegEnd, double tStart, double t, double totLength)
        {
            //add start
            double tTot = tStart + totLength * t;

            int iSeg = iSegStart;
            // The walk stops after iSegEnd has been processed. Stepping with IncrementIndex lets a
            // closed-curve interval wrap through the seam.
            int iSegM1 = Segments.IncrementIndex(iSegEnd);
            bool calculated = false;


            while (!calculated)
            {
                CurveSegment segm = Segments[iSeg];
                // The target position is reduced segment by segment until it fits. For example,
                // with tStart = 0.5, totLength = 2, t = 0.5 and TLengths of 1, tTot = 1.5 lands at
                // 0.5 on the second segment.
                if (tTot <= segm.TLength)
                    return segm.GetPointProjected(tTot);

                tTot -= segm.TLength;

                iSeg = Segments.IncrementIndex(iSeg);
                calculated = iSeg == iSegM1;
            }
            
            return default;
        }
        
        private Tuple<Point3D, Vector3D> PointAndDirectionAtT(int iSegStart, int iSegEnd, double tStart, double t, double totLength)
        {
            //add start
            double tTot = tStart + totLength * t;

            int iSeg = iSegStart;
            int iSegM1 = Segments.IncrementIndex(iSegEnd);
            bool calculated = false;


            while (!calculated)
            {
                CurveSegment segm = Segments[iSeg];
                if (tTot <= segm.TLength)
                {
                    var p = segm.GetPointProjected(tTot);
                    var dir = segm.GetDirectionVector(tTot, p, true);
                    return new Tuple<Point3D, Vector3D>(p, dir);
                }
                   
                tTot -= segm.TLength;

                iSeg = Segments.IncrementIndex(iSeg);
                calculated = iSeg == iSegM1;
            }
            
            return new Tuple<Point3D, Vector3D>(default,default);
        }
        
        internal Tuple<int, double> IncrementT(int iSeg, double t, double deltaT)
        {
            for (var i = iSeg; i < Segments.Count; i++)
            {
                var curveSegment = Segments[i];
                // Forward steps carry over whatever part of the step is left into the next
                // segment, starting at t = 0.
                if (curveSegment.TLength >= t + deltaT)
                {
                    return new Tuple<int, double>(i, t + deltaT);
                }

                deltaT -= (curveSegment.TLength - t);
                t = 0;
            }
            
            // if is closed curve go from start to iSeg
            if (IsClosedCurve())
            {
                for (var i = 0; i < iSeg; i++)
                {
                    var curveSegment = Segments[i];
                    if (curveSegment.TLength >= t + deltaT)
                    {
                        return new Tuple<int, double>(i, t + deltaT);
                    }

                    deltaT -= (curveSegment.TLength - t);
                    t = 0;
                }
            }

            return null;
        }

        internal Tuple<int, double> DecrementT(int iSeg, double t, double deltaT)
        {
            for (var i = iSeg; i >= 0; i--)
            {
                var curveSegment = Segments[i];
                // Each earlier segment is entered at its end, t = TLength.
                if(i != iSeg)
                    t = curveSegment.TLength;
                if (t - deltaT >= 0)
                {
                    return new Tuple<int, double>(i, t - deltaT);
                }

                deltaT -= t;
            }
            
            // if is closed curve go from end to iSeg;
            if (IsClosedCurve())
            {
                for (var i = Segments.Count - 1; i > iSeg; i--)
                {
                    var curveSegment = Segments[i];
                    t = curveSegment.TLength;
                    if (t - deltaT >= 0)
                    {
                        return new Tuple<int, double>(i, t - deltaT);
                    }

                    deltaT -= t;
                }
            }

            return null;
        }

    }
}
