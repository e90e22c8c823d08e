using Weldetec.Mathlib;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Hull.CsisModel;
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Returns true only when every point of this curve that lies inside the interval is also
        /// on the other curve. squareMaxDist reports the largest squared distance found, and stays
        /// double.MaxValue when the other curve is null.
        /// </summary>
        private bool AreCurvePointsOnOtherCurveOnInterval(Curve curve, double tolerance, CurveInterval interval, out double squareMaxDist)
        {
            squareMaxDist = double.MaxValue;
            if (curve == null)
                return false;
            // The same instance is on itself by definition, so the point checks are skipped and
            // squareMaxDist is left at zero.
            if (ReferenceEquals(this, curve))
                return true;
            
            squareMaxDist = 0;
            
            List<Tuple<int, double, CurvePoint>> cps = GetCurvePointsAndTValues();

            // When the given tolerance is below SnapTolerant, the on-curve check is loosened
            // tenfold and the interval test uses the tolerance as given. For example, with
            // SnapTolerant = 1e-3 and tolerance = 1e-4, the check uses 1e-3. At or above
            // SnapTolerant, the check uses the tolerance unchanged and the interval test uses a
            // tenth of it.
            double checkTolerance = tolerance >= Tolerance.SnapTolerant ? tolerance : tolerance * 10.0;
            double tValueSearchSquaredTolerance = tolerance >= Tolerance.SnapTolerant ? tolerance / 10.0 : tolerance;

            //Check that on the interval the curve points are on both curves
            foreach (var (iSeg, t, cp) in cps)
            {
                var tValue = new CurveTValue(iSeg, t);
                // Points outside the interval are ignored, so a curve can share only part of its
                // length with the other curve and still pass.
                if(!interval.IsInsideInterval(tValue, tValueSearchSquaredTolerance))
                    continue;
                
                // One point off the other curve is enough to fail the whole interval.
                // squareMaxDist then holds the largest distance seen up to that point.
                if (!curve.IsCurvePointOnCurve(cp, out var squareSmallestDist, checkTolerance))
                    return false;
                
                if(squareSmallestDist > squareMaxDist)
                    squareMaxDist = squareSmallestDist;
            }
            
            return true;
        }

        /// <summary>
        /// Finds the segments at the start and end of the interval.
        /// </summary>
        /// <returns><c>true</c>, if segment at start and end of interval was gotten, <c>false</c> otherwise.</returns>
        /// <param name="cp1">The cp1.</param>
        /// <param name="cp2">The cp2.</param>
        /// <param name="segmentStartIndex">Segment start index.</param>
        /// <param name="segmentEndIndex">Segment end index.</param>
        /// <param name="tStart">T start.</param>
        private bool GetSegmentAtStartAndEndOfInterval( CurvePoint cp1, 
                                                        CurvePoint cp2, 
                                                        out int segmentStartIndex, 
                                                        out int segmentEndIndex, 
                                                        out double tStart, 
                                                        out double tEnd,
                                                        out CurvePoint cpStart,
                                                        out CurvePoint cpEnd,
                                                        double? tolerance = null)
        {
            // Both points must resolve to at least one segment within this tolerance. Otherwise
            // every out value keeps its -1 default and the method returns false.
            double toll = tolerance ?? Tolerance.Snap; 
            //Check that the given CurvePoints are on the curve
            List<int> segIndices1 = GetSegmentsAtPoint(cp1, out List<double> tValues1, toll);
            List<int> segIndices2 = GetSegmentsAtPoint(cp2, out List<double> tValues2, toll);

            segmentStartIndex = -1;
            segmentEndIndex = -1;
            tStart = -1;
            tEnd = -1;
            // The default output keeps the caller's order. It is swapped when cp2 lies on a lower
            // segment of an open curve, or when both points lie on one segment and cp2 comes first.
            cpStart = cp1;
            cpEnd = cp2;
            
            if (segIndices1.Count == 0 || segIndices2.Count == 0)
                return false;

            // On a closed curve the shared start and end point belongs to both the first and the
            // last segment. The ambiguity is settled here before the nearest-segment search below
            // runs.
            if (IsClosedCurve())
            {
                bool cp1IsStartEndPoint = IsCurvePointOnClosedCurveStartAndEnd(cp1);
                bool cp2IsStartEndPoint = IsCurvePointOnClosedCurveStartAndEnd(cp2);
                // When both points are the seam, the interval is taken to be the whole curve, from
                // segment 0 at t = 0 to the last segment at its full TLength.
                if (cp1IsStartEndPoint && cp2IsStartEndPoint)
                {
                    segmentStartIndex = 0;
                    tStart = 0;
                    segmentEndIndex = Segments.Count - 1;
                    tEnd = Segments.Last().TLength;
                    return true;
                }
                else if(cp1IsStartEndPoint) 
                {
                    // A seam point used as the interval start is pinned to the start of segment 0.
                    segIndices1.Clear();
                    segIndices1.Add(0);
                    tValues1.Clear();
                    tValues1.Add(0);
                }
                else if (cp2IsStartEndPoint)
                {
                    // A seam point used as the interval end is pinned to the end of the last
                    // segment.
                    segIndices2.Clear();
                    segIndices2.Add(Segments.Count - 1);
                    tValues2.Clear();
                    tValues2.Add(Segments.Last().TLength);
                }
            }
            // Clockwise climb order is segment decreasing
            // Anti-clockw climb order is segment increasing
            // CurveStart is always the first CurvePoint in the
            // CurvePoints array
            else if (segIndices2.First() < segIndices1.First())
            {
                // On an open curve the point on the lower segment becomes the start, so the search
                // below runs in increasing segment order. The two index lists, the two t lists and
                // the two curve points must be swapped together so they stay paired.
                CurvePoint tmpCp = cp2;
                cp2 = cp1;
                cp1 = tmpCp;
                cpStart = cp1;
                cpEnd = cp2;
                List<int> tmpIndices = segIndices2;
                segIndices2 = segIndices1;
                segIndices1 = tmpIndices;
                List<double> tmpTValues = tValues2;
                tValues2 = tValues1;
                tValues1 = tmpTValues;
            }

            // 1000 acts as an initial "no pair yet" distance. Segment pairs that are 1000 or more
            // indices apart are never picked.
            int minDistSegIndices = 1000;
            bool indicesFound = false;
            for (int i1 = 0; i1 < segIndices1.Count; i1++)
            {
                int seg1 = segIndices1[i1];
                for (int i2 = 0; i2 < segIndices2.Count; i2++)
                {
                    int seg2 = segIndices2[i2];

                    // A shared segment wins at once. The smaller t becomes tStart, and the curve
                    // points are swapped with it so cpStart always matches tStart.
                    if ( seg1 == seg2)
                    {
                        segmentStartIndex = seg1;
                        segmentEndIndex = seg1;
                        if(tValues2[i2] < tValues1[i1])
                        {
                            tStart = tValues2[i2];
                            tEnd = tValues1[i1];
                            cpStart = cp2;
                            cpEnd = cp1;
                        }
                        else
                        {
                            tStart = tValues1[i1];
                            tEnd = tValues2[i2];
                        }
                        return true;
                    }

                    // Here we sort the searched segments to find the tStart and tEnd to be the search interval in climb order
                    int minDistSegIndiceCurrent = Math.Abs(seg1 - seg2);
                    // Otherwise the pair of segments with the fewest indices between them is kept.
                    // On a tie, the first pair found wins because the comparison is strict.
                    if (minDistSegIndiceCurrent < minDistSegIndices)
                    {
                        minDistSegIndices = minDistSegIndiceCurrent;
                        segmentStartIndex = seg1;
                        segmentEndIndex = seg2;
                        tStart = tValues1[i1];
                        tEnd = tValues2[i2];
                        indicesFound = true;
                    }
                }
            }
            
            return indicesFound;
        }
        
        /// <summary>
        /// Finds the segments at the start and end of the interval.
        /// </summary>
        /// <returns><c>true</c>, if segment at start and end of interval was gotten, <c>false</c> otherwise.</returns>
        /// <param name="cp1">The cp1.</param>
        /// <param name="cp2">The cp2.</param>
        /// <param name="segmentStartIndex">Segment start index.</param>
        /// <param name="segmentEndIndex">Segment end index.</param>
        /// <param name="tStart">T start.</param>
        private bool GetSegmentAtStartAndEndOfInterval( CurvePoint cp1, 
                                                        CurvePoint cp2, 
                                                        out int segmentStartIndex, 
                                                        out int segmentEndIndex, 
                                                        out double tStart, 
                                                        out double tEnd,
                                                        double tolerance)
        {
            // This overload discards the matched curve points. Its tolerance is required rather
            // than defaulting to Tolerance.Snap.
            return GetSegmentAtStartAndEndOfInterval(cp1, cp2, out segmentStartIndex, out segmentEndIndex, out tStart,
                out tEnd, out _, out _, tolerance);
        }

        /// <summary>
        /// Reduce number of curve points to improve performance
        /// </summary>
        public void ReduceCurvePoints(int limitForApplyingSplineComparison, double? maxDistance = null)
        {
            // Step one thins evenly spaced points when the count is a multiple of the limit or
            // more. For example, 1000 points with a limit of 300 gives 1000 / 300 = 3, so every
            // third point is kept. Step two runs distance-based reduction only while more than 100
            // points remain.
            if(maxDistance == null)
                maxDistance = Tolerance.CurvePointReductionTolerance;

            //Remove each n point if too many points.
            int eachNPoint = CurvePoints.Count / limitForApplyingSplineComparison;
            // A ratio of 0 or 1 means the count is already within the limit, so the thinning step
            // is skipped.
            if (eachNPoint > 1)
                ReduceCurvePointsByRemovingEachNPoint(eachNPoint);

            //Use maximum distance point reduction
            if (CurvePoints.Count > 100)
                ReduceCurvePoints(maxDistance.Value);
        }

        /// <summary>
        /// Reduce number of curve points to improve performance
        /// </summary>
        public void ReduceCurvePoints(double maxDistance)
        {
            // Removals are collected first and deleted afterwards, because deleting points while
            // iterating Segments would change the segments being walked.
            List<CurvePoint> intermediatePointsToRemove = new List<CurvePoint>();
            foreach (var curveSegment in Segments)
            {
                if (curveSegment.TryReduceCurvePoints(maxDistance, out var intermediatePoints))
                {
                    intermediatePointsToRemove.AddRange(intermediatePoints);
                }
            }
            var removedPoints = intermediatePointsToRemove.Any();
            foreach (var pointToRemove in intermediatePointsToRemove)
            {
                DeleteCurvePoint(pointToRemove);
            }

            // Segments are rebuilt only when something was removed, so an unchanged curve keeps
            // its existing segment objects.
            if (removedPoints)
            {
                CreateCurveSegments();
            }
        }

        /// <summary>
        /// Reduce number of curve points to improve performance
        /// </summary>
        private void ReduceCurvePointsByRemovingEachNPoint(int eachNPointToPick)
        {
            // Fewer than two points or no segments gives nothing to thin.
            if (CurvePoints.Count < 2 || Segments.Count < 1)
                return;

            // The result is rebuilt from the first point plus each segment's kept interior points
            // and its end point. Segment end points are therefore always kept.
            List<CurvePoint> reducedCurvePoints = new List<CurvePoint> { CurvePoints[0] };
            foreach (CurveSegment curveSegment in Segments)
            {
                curveSegment.ReduceCurvePointsByKeepingEachNPoint(eachNPointToPick, out var intermediatePoints);
                reducedCurvePoints.AddRange(intermediatePoints);
                reducedCurvePoints.Add(curveSegment.EndPoint);
            }

            // The point list is replaced in place, and the segments are then rebuilt from the new
            // points because the old segments refer to removed points.
            CurvePoints.Clear();
            AddCurvePoints(reducedCurvePoints);
            // Recreate with new CurvePoints
            CreateCurveSegments();
        }
        
        /// <summary>
        /// Collects the interior points that sit on a straight run with their neighbours. Angle
        /// codes at the ends of each run are set to Free so that the points left after removal are
        /// not constrained by a fixed direction. Returns false with an empty list when the curve
        /// has fewer than three points.
        /// </summary>
        public bool DetectStraightRegions(out List<CurvePoint> pointsThatCanBeRemoved)
        {
            pointsThatCanBeRemoved = new List<CurvePoint>();
            if (CurvePoints.Count < 3)
                return false;

            // pPrev stays at the start of the current straight run while straight points are
            // collected, so each middle point is tested against the run's anchor and not only
            // against its direct neighbour.
            CurvePoint pPrev = CurvePoints[0];
            bool foundStraightRegion = false;
            for (int i = 1; i < CurvePoints.Count - 1; i++)
            {
                CurvePoint pCurrent = CurvePoints[i];
                CurvePoint pNext = CurvePoints[i + 1];

                if (IsRegionBetweenPointsAStraightLine(pPrev, pCurrent, pNext))
                {
                    foundStraightRegion = true;
                    pointsThatCanBeRemoved.Add(pCurrent);
                }
                else if (foundStraightRegion)
                {
                    foundStraightRegion = false;
                    // A run has just ended at pCurrent. The run's two end points are freed, and
                    // pCurrent becomes the anchor for the next test.
                    pPrev.AngleOutCode = EnumAngleCode.Free;
                    pCurrent.AngleInCode = EnumAngleCode.Free;
                    pPrev = pCurrent;
                }
                else
                {
                    pPrev = pCurrent;
                }
            }

            // A run still open at the last point is closed here. The last curve point is its end.
            if (foundStraightRegion && CurvePoints.Count > 2)
            {
                pPrev.AngleOutCode = EnumAngleCode.Free;
                CurvePoints.Last().AngleInCode = EnumAngleCode.Free;
            }

            return pointsThatCanBeRemoved.Count > 0;
        }

        /// <summary>
        /// All four directions that are fixed must lie along the chord, and the middle point must
        /// lie on the segment from pPrev to pNext within Tolerance.Snap.
        /// </summary>
        private bool IsRegionBetweenPointsAStraightLine(CurvePoint pPrev, CurvePoint pCurrent, CurvePoint pNext)
        {
            if (!IsDirectionOutAlongLine(pPrev, pCurrent))
                return false;
            if (!IsDirectionInAlongLine(pCurrent, pPrev))
                return false;
            if (!IsDirectionOutAlongLine(pCurrent, pNext))
                return false;
            if (!IsDirectionInAlongLine(pNext, pCurrent))
                return false;
        
            return Poly3D.IsPointOnLineSegment(pCurrent.Point3D, pPrev.Point3D, pNext.Point3D, Tolerance.Snap);
        }

        private bool IsDirectionOutAlongLine(CurvePoint pCurrent, CurvePoint pNext)
        {
            // A direction that is not fixed always passes. A fixed one passes when its angle to
            // the chord is below 0.1.
            return !pCurrent.AngleOutCode.IsFixed() || Vector3D.AngleBetween(GetFixedDirectionOut(pCurrent, pNext.Point3D - pCurrent.Point3D),pNext.Point3D - pCurrent.Point3D) < 0.1;
        }
        
        private bool IsDirectionInAlongLine(CurvePoint pCurrent, CurvePoint pPrev)
        {
            return !pCurrent.AngleInCode.IsFixed() || Vector3D.AngleBetween(GetFixedDirectionIn(pCurrent, pCurrent.Point3D - pPrev.Point3D),pCurrent.Point3D - pPrev.Point3D) < 0.1;
        }
        
        private Vector3D GetFixedDirectionOut(CurvePoint cp, Vector3D directionFromPointToNextPoint)
        {
            if (cp.AngleOutCode == EnumAngleCode.VectorGiven)
                return (Vector3D)cp.DirectionOut;
            if (cp.AngleOutCode == EnumAngleCode.Fixed)
                return VectorFromAngle(cp, CurvePlane, cp.AngleOut, true, directionFromPointToNextPoint);

            // Reached only for codes other than VectorGiven and Fixed. IsDirectionOutAlongLine
            // calls this only after IsFixed() is true.
            return default;
        }

        private Vector3D GetFixedDirectionIn(CurvePoint cp, Vector3D directionToPointFromPreviousPoint)
        {
            if (cp.AngleInCode == EnumAngleCode.VectorGiven)
                return (Vector3D)cp.DirectionIn;
            if (cp.AngleInCode == EnumAngleCode.Fixed)
                return VectorFromAngle(cp, CurvePlane, cp.AngleIn, true, directionToPointFromPreviousPoint);

            return default;
        }
    }
}
