/*
 * Extends Curve with geometric queries against points, other curves and planes: curve–curve
 * intersection, nearest-point projection, point-on-curve tests that report a segment index and a
 * local parameter t, parameter length between two points, and in-plane checks. Most point tests
 * lead into the core ICurvePointOnCurve overloads, which take a list of segment indices. The
 * thinner overloads only build that list, either all segments, all segments reversed, or indices
 * mapped from segment objects. A located point is reported as a segment index, the StartIndex of
 * that segment's first curve point in CurvePoints, and a t inside the segment bounded by its
 * TLength. NearestPointOnCurve and the intersection methods run cheaper tests first and fall back
 * to root finding or face intersection entries only when those fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    using GALDALOR.Commons.SurfaceGeometry.Model;


    /// <summary>
    /// A directed curve: a sliding ordered list of points each with direction vectors
    /// </summary>
    public partial class Curve : IIntersection2D, IEditable2D, ICurve
    {
        #region IIntersection2D Members
        /// <summary>
        /// Collects up to solMax points where this curve meets intCurve, cheapest tests first.
        /// Empty segments on either curve, a null intCurve, bounding boxes that do not overlap, or
        /// one curve equal to the other over its full range all give an empty list. The stages are
        /// shared curve points, then each curve's two ends tested against the other curve, then the
        /// face intersection entries. tolerance applies only to the end tests, and surfaceToTrim is
        /// only passed on to IntersectEntriesEntries.
        /// </summary>
        public List<CurvePoint> IntersectCurveCurveIntersectionEntries(Curve intCurve, int solMax, double tolerance, SurfaceObject surfaceToTrim)
        {
            // intersectionPoints is the result. intersectionIPoints records the points already
            // accepted, including the original segment end points, so that the entry stage can
            // reject candidates within 0.001 of them.
            List<CurvePoint> intersectionPoints = new List<CurvePoint>();
            List<CurvePoint> intersectionIPoints = new List<CurvePoint>();

            if ((Segments.Count <= 0) || intCurve == null || (intCurve.Segments.Count <= 0))
            {
                return intersectionPoints;
            }

            if (!this.BoundingBox.IsOverlappingOrTouching(intCurve.BoundingBox, 1))
            {
                return intersectionPoints;
            }

            // Curves that coincide over a whole span give no points here.
            if (this.IsEqualToOnInterval(intCurve, this.CurvePoints[0], this.CurvePoints[this.CurvePoints.Count - 1]) || intCurve.IsEqualToOnInterval(this, intCurve.CurvePoints[0], intCurve.CurvePoints[intCurve.CurvePoints.Count - 1]))
            {
                return intersectionPoints;
            }

            this.AddCommonCurvePointsAsIntersectionPoints(intCurve, solMax, intersectionPoints);
            // Seeds the accepted set with whatever the shared-point stage found.
            intersectionIPoints.AddIfValueNotExisting(intersectionPoints);
            // Each stage is followed by this check, and reaching solMax returns at once.
            if (intersectionPoints.Count == solMax)
            {   
                return intersectionPoints;
            }

            CurveSegment thisSeg = this.Segments[0];
            CurveSegment thisSegLast = this.Segments[this.Segments.Count - 1];

            double thisT; int iPointOnIntCurveThis, iSegOnIntCurveThis;
            // A first or last point of this curve that lies on intCurve within tolerance becomes
            // an intersection point. The new point carries this curve's side data through
            // NewIntersectionCurvePoint, while the accepted set keeps the original end point.
            if (intCurve.ICurvePointOnCurve(thisSeg.StartPoint, out thisT, out iPointOnIntCurveThis, out iSegOnIntCurveThis, tolerance))
            {
                intersectionPoints.AddIfValueNotExisting(this.NewIntersectionCurvePoint(null, (Point3D)thisSeg.StartPoint));
                intersectionIPoints.AddIfValueNotExisting(thisSeg.StartPoint);
            }

            if (intersectionPoints.Count == solMax)
            {   
                return intersectionPoints;
            }

            if (intCurve.ICurvePointOnCurve(thisSegLast.EndPoint, out thisT, out iSegOnIntCurveThis, out iPointOnIntCurveThis, tolerance))
            {
                intersectionPoints.AddIfValueNotExisting(this.NewIntersectionCurvePoint(null, (Point3D)thisSegLast.EndPoint));
                intersectionIPoints.AddIfValueNotExisting(thisSegLast.EndPoint);
            }

            if (intersectionPoints.Count == solMax)
            {   
                return intersectionPoints;
            }

            // The same end test in reverse: intCurve's first and last points are checked against
            // this curve.
            CurveSegment intCurveSeg = intCurve.Segments[0];
            CurveSegment intCurveSegLast = intCurve.Segments[intCurve.Segments.Count - 1];

            if (this.ICurvePointOnCurve(intCurveSeg.StartPoint, out thisT, out iPointOnIntCurveThis, out iSegOnIntCurveThis, tolerance))
            {
                intersectionPoints.AddIfValueNotExisting(this.NewIntersectionCurvePoint(null, (Point3D)intCurveSeg.StartPoint));
                intersectionIPoints.AddIfValueNotExisting(intCurveSeg.StartPoint);
            }

            if (intersectionPoints.Count == solMax)
            {   
                return intersectionPoints;
            }

            int iPointOnIntCurveInt, iSegOnIntCurveInt;
            if (this.ICurvePointOnCurve(intCurveSegLast.EndPoint, out thisT, out iPointOnIntCurveInt, out iSegOnIntCurveInt, out _, tolerance))
            {
                intersectionPoints.AddIfValueNotExisting(this.NewIntersectionCurvePoint(null, (Point3D)intCurveSegLast.EndPoint));
                intersectionIPoints.AddIfValueNotExisting(intCurveSegLast.EndPoint);
            }

            if (intersectionPoints.Count == solMax)
            {   
                return intersectionPoints;
            }

            // The last stage depends on which curves carry face intersection entries. With both,
            // the entries are intersected, and each result must lie on both curves within 0.1 and
            // be more than 0.001 from every accepted point. With only one, its edge points whose
            // intersecting edges belong to a curve with the other curve's Name are tested the same
            // way, but with Tolerance.Snap. With neither, the list stays as the earlier stages
            // left it.
            if (this.IntersectionEntries != null && intCurve.IntersectionEntries != null)
            {
                var moreIPoints = this.IntersectionEntries.IntersectEntriesEntries(intCurve.IntersectionEntries, solMax, surfaceToTrim);
                foreach (var iPoint in moreIPoints)
                {
                    // Checked before each candidate, so no candidate is added once solMax is
                    // reached.
                    if (intersectionPoints.Count == solMax)
                    {   
                        return intersectionPoints;
                    }
                    if (this.IsCurvePointOnCurve(iPoint, 0.1) && intCurve.IsCurvePointOnCurve(iPoint, 0.1) && !intersectionIPoints.ContainsValue(iPoint, 0.001))
                    {
                        intersectionPoints.AddIfValueNotExisting(iPoint);
                    }
                }
            }
            else if (this.IntersectionEntries != null && intCurve.IntersectionEntries == null)
            {
                foreach (FaceIntersectEntry faceIntersectEntry in this.IntersectionEntries)
                {
                    foreach (EdgeCurvePointEntry edgeCurvePointEntry in faceIntersectEntry.EdgePoints)
                    {
                        if (edgeCurvePointEntry.HasIntersectingEdges)
                        {
                            // Curves are matched by Name, not by reference.
                            if (edgeCurvePointEntry.GetIntersectingEdges.Any(e => e.Curve.Name == intCurve.Name))
                            {
                                if (intersectionPoints.Count == solMax)
                                {   
                                    return intersectionPoints;
                                }

                                if (this.IsCurvePointOnCurve(edgeCurvePointEntry.Point, Tolerance.Snap) && intCurve.IsCurvePointOnCurve(edgeCurvePointEntry.Point, Tolerance.Snap) && !intersectionIPoints.ContainsValue(edgeCurvePointEntry.Point, 0.001))
                                {
                                    intersectionPoints.AddIfValueNotExisting(edgeCurvePointEntry.Point);
                                }
                            }
                        }
                    }
                }
            }
            else if (this.IntersectionEntries == null && intCurve.IntersectionEntries != null)
            {
                foreach (FaceIntersectEntry faceIntersectEntry in intCurve.IntersectionEntries)
                {
                    foreach (EdgeCurvePointEntry edgeCurvePointEntry in faceIntersectEntry.EdgePoints)
                    {
                        if (edgeCurvePointEntry.HasIntersectingEdges)
                        {
                            if (edgeCurvePointEntry.GetIntersectingEdges.Any(e => e.Curve.Name == this.Name))
                            {
                                if (intersectionPoints.Count == solMax)
                                {   
                                    return intersectionPoints;
                                }

                                if (this.IsCurvePointOnCurve(edgeCurvePointEntry.Point, Tolerance.Snap) && intCurve.IsCurvePointOnCurve(edgeCurvePointEntry.Point, Tolerance.Snap) && !intersectionIPoints.ContainsValue(edgeCurvePointEntry.Point, 0.001))
                                {
                                    intersectionPoints.AddIfValueNotExisting(edgeCurvePointEntry.Point);
                                }
                            }
                        }
                    }
                }
            }

            return intersectionPoints;
        }
        #endregion

        /// <summary>
        /// Returns one intersection point selected by axis, asign and value. If both
        /// CreatePointAtIntersectionRef attempts give null, it calls the two-argument
        /// IntersectCurveCurve with 5 and lets FindBestIntersection choose from that list.
        /// </summary>
        public CurvePoint IntersectCurveCurve(Curve intCurve, EnumIntersectAsign asign, EnumIntersectPlane axis, double value)
        {
            // first check if the intersection can be calculated fast
            CurvePoint intersectionPoint = this.CreatePointAtIntersectionRef(intCurve, axis, asign, value);
            if (intersectionPoint == null)
            {
                // maybe backwards intersection
                intersectionPoint = intCurve.CreatePointAtIntersectionRef(this, axis, asign, value);
            }

            if (intersectionPoint == null)
            {
                // otherwise use the slow code
                List<CurvePoint> list = this.IntersectCurveCurve(intCurve, 5);
                intersectionPoint = this.FindBestIntersection(axis, asign, value, list);
            }

            return intersectionPoint;
        }

        /// <summary>
        /// Builds a CurvePoint at p and copies the side code, side normal, tangent axis, tangent
        /// value and tangent function. These come from this curve if its SideCode is defined,
        /// otherwise from intCurve if it is given and defined. With neither, only the coordinates
        /// are set. The callers in this file pass null for intCurve, so only this curve's side data
        /// is copied there.
        /// </summary>
        internal CurvePoint NewIntersectionCurvePoint(Curve intCurve, Point3D p)
        {
            CurvePoint intCurvePoint = new CurvePoint(p);

            if (this.SideCode != EnumSideCode.Undefined)
            {
                intCurvePoint.SideCode = this.SideCode;
                intCurvePoint.SideNormal = this.GetSideNormal();
                intCurvePoint.SideTangentAxis = this.SideTangentAxis;
                intCurvePoint.SideTangentValue = this.SideTangentValue;
                intCurvePoint.TangentFunction = this.TangentFunction;
            }
            else if (intCurve != null && intCurve.SideCode != EnumSideCode.Undefined)
            {
                intCurvePoint.SideCode = intCurve.SideCode;
                intCurvePoint.SideNormal = intCurve.GetSideNormal();
                intCurvePoint.SideTangentAxis = intCurve.SideTangentAxis;
                intCurvePoint.SideTangentValue = intCurve.SideTangentValue;
                intCurvePoint.TangentFunction = intCurve.TangentFunction;
            }

            return intCurvePoint;
        }

        #region Curve point/line intersecting
        
        /// <summary>
        /// Uses the click snap tolerance, while the distance methods below use Tolerance.Snap.
        /// </summary>
        public Point3D NearestPointOnCurve(Point3D point)
        {
            return this.NearestPointOnCurve(point, Tolerance.SnapClickPoint);
        }

        public Point3D NearestPointOnCurve(Point3D point, double snapTolerance)
        {
            return this.NearestPointOnCurve(point, snapTolerance, out _);
        }

        /// <summary>
        /// Tries steps of rising cost and returns at the first one that succeeds. The order is:
        /// snap to a knuckle point, snap to an existing curve point, return the point itself when
        /// it already lies on the curve within Tolerance.Snap, and finally search for parameters
        /// where the curve direction is perpendicular to the offset to the point. tAtPoint is
        /// reported on the whole curve's 0..1 scale, the same range FindRoots searches.
        /// </summary>
        public Point3D NearestPointOnCurve(Point3D point, double snapTolerance, out double tAtPoint)
        {
            tAtPoint = 0;

            if (this.IsPointOnKnucklePoint(point, snapTolerance, out var knucklePoint, out tAtPoint))
            {
                return knucklePoint.Point3D;
            }

            if (this.IsPointInCurvePoints(point, snapTolerance, out CurvePoint cp, out tAtPoint, out CurvePoint bestCurvePointForPoint, out double bestDist))
            {
                return cp.Point3D;
            }

            if (this.ICurvePointOnCurve(new CurvePoint(point), out double t0, out int iPointOnCurve, out int iSegOnCurve, Tolerance.Snap))
            {
                // The parameter length up to the located position is divided by the total from
                // GetTParameterLength(), which puts it on the 0..1 scale used for the roots and
                // for the end fallbacks.
                tAtPoint = GetTParameterLength(0, iSegOnCurve, 0, t0);
                tAtPoint = tAtPoint / GetTParameterLength();
                return point;
            }

            // find nearest, may be more points if it is a circle etc.
            Func<double, double> f = x => this.AngleBetweenPointAndCurve(point, x);
            // Each root x in 0..1 is a parameter where the dot product is zero, that is, the foot
            // of a perpendicular from the point, where a local distance minimum or maximum lies.
            // Only the nearest candidate survives the comparison below.
            IntersectHelper.FindRoots(f, 0, 1, Tolerance.Default, out List<double> xRoots, 20);
            // No perpendicular foot was found, for example when the point lies beyond an end of a
            // straight curve. The fallbacks are a looser on-curve test at five times Snap, then
            // the best existing curve point, then whichever end is nearer by squared distance,
            // with tAtPoint set to 0 or 1.
            if (xRoots.Count == 0 && this.CurvePoints.Count > 0)
            {
                if (ICurvePointOnCurve(new CurvePoint(point), out double t, out iPointOnCurve, out iSegOnCurve, Tolerance.Snap * 5))
                {
                    tAtPoint = GetTParameterLength(0, iSegOnCurve, 0, t);
                    tAtPoint = tAtPoint / GetTParameterLength();
                    return GetPointAtT(tAtPoint);
                }

                if (bestCurvePointForPoint != null)
                {
                    return bestCurvePointForPoint.Point3D;
                }

                double distToStart = this.CurvePoints[0].DistanceToSquared(point);
                if (this.CurvePoints.Last().DistanceToSquared(point) < distToStart)
                {
                    tAtPoint = 1;
                    return this.CurvePoints.Last().Point3D;
                }

                tAtPoint = 0;
                return this.CurvePoints[0].Point3D;
            }

            // The comparison starts from the best existing curve point, if there is one, and its
            // parameter. Any root point that is nearer by squared distance replaces it. With no
            // such curve point the start distance is infinite, so any root wins. If there is
            // neither a curve point nor a root, the default Point3D is returned.
            Point3D np = bestCurvePointForPoint?.Point3D ?? new Point3D();
            double npd = bestCurvePointForPoint?.DistanceToSquared(point) ?? double.PositiveInfinity;
            if (bestCurvePointForPoint != null && this.ICurvePointOnCurve(bestCurvePointForPoint, out double tBest, out _, out int iSegBest, Tolerance.Snap))
            {
                tAtPoint = GetTParameterLength(0, iSegBest, 0, tBest) / GetTParameterLength();
            }

            foreach (double x in xRoots)
            {
                Point3D pd = this.GetPointAtT(x);
                double d = pd.DistanceToSquared(point);
                if (d < npd)
                {
                    npd = d;
                    np = pd;
                    tAtPoint = x;
                }
            }

            return np;
        }

        /// <summary>
        /// Returns the dot product of the segment direction at t with the vector from the curve
        /// point at t to the query point. NearestPointOnCurve looks for the zeros of this function.
        /// A positive value means the point lies ahead along the curve and a negative value means
        /// it lies behind. Returns -1 when no point exists at t.
        /// </summary>
        private double AngleBetweenPointAndCurve(Point3D point, double t)
        {
            if (!this.TryGetPointAtT(t, out Point3D? p, out int iSeg, out double dT) || !p.HasValue)
            {
                return -1;
            }

            return Vector3D.DotProduct(this.Segments[iSeg].GetDirectionVector(dT, p.Value), point - p.Value);
        }

        public double GetDistanceToPoint(Point3D point)
        {
            return System.Math.Sqrt(this.GetDistanceSquaredToPoint(point));
        }

        /// <summary>
        /// Squared distance to the nearest point found with Tolerance.Snap. The Sqrt overloads
        /// above reuse it.
        /// </summary>
        public double GetDistanceSquaredToPoint(Point3D point)
        {
            Point3D p = this.NearestPointOnCurve(point, Tolerance.Snap, out double _);
            return p.DistanceToSquared(point);
        }

        public double GetDistanceToPoint(Point3D point, out Point3D nearestPointOnCurve)
        {
            return System.Math.Sqrt(this.GetDistanceSquaredToPoint(point, out nearestPointOnCurve));
        }

        public double GetDistanceSquaredToPoint(Point3D point, out Point3D nearestPointOnCurve)
        {
            nearestPointOnCurve = this.NearestPointOnCurve(point, Tolerance.Snap, out double _);
            return nearestPointOnCurve.DistanceToSquared(point);
        }

        public bool IsCurvePointOnCurve(CurvePoint p, double tolerance)
        {
            return this.ICurvePointOnCurve(p, out double _, out int _, out int _, tolerance);
        }       

        /// <summary>
        /// The squared distance stays double.MaxValue when the point is null or outside the padded
        /// bounding box, because those cases return before any segment is tried.
        /// </summary>
        public bool IsCurvePointOnCurve(CurvePoint p, out double squareDist, double tolerance)
        {
            return this.ICurvePointOnCurve(p, out double _, out int _, out int _, out squareDist, tolerance);
        }

        /// <summary>
        /// Searches all segments in order, so the tolerant rule aside, the first matching segment
        /// wins.
        /// </summary>
        public bool ICurvePointOnCurve(CurvePoint p, out double t, out int index, out int iSeg, double tolerance)
        {
            List<int> segmentIndices = Enumerable.Range(0, this.Segments.Count).ToList();
            return this.ICurvePointOnCurve(p, segmentIndices, out t, out index, out iSeg, out double _, tolerance);
        }

        public bool ICurvePointOnCurve(CurvePoint p, out double t, out int index, out int iSeg, out double squareDist, double tolerance)
        {
            List<int> segmentIndices = Enumerable.Range(0, this.Segments.Count).ToList();
            return this.ICurvePointOnCurve(p, segmentIndices, out t, out index, out iSeg, out squareDist, tolerance);
        }

        public bool ICurvePointOnCurve(CurvePoint p, out double t, out int index, out int iSeg, double tolerance, bool checkCurvePoints)
        {
            List<int> segmentIndices = Enumerable.Range(0, this.Segments.Count).ToList();
            return this.ICurvePointOnCurve(p, segmentIndices, out t, out index, out iSeg, tolerance, checkCurvePoints);
        }

        public bool ICurvePointsOnCurve(CurvePoint p1, CurvePoint p2, out double t1, out double t2, out int index, out int iSeg, double tolerance)
        {
            return this.ICurvePointsOnCurve(p1, p2, new HashSet<CurveSegment>(this.Segments), out t1, out t2, out index, out iSeg, tolerance);
        }

        /// <summary>
        /// Same search with the segment order reversed. A point shared by neighbouring segments,
        /// such as their joint, is then reported on the later segment, with index and t taken from
        /// it, whenever the first match decides.
        /// </summary>
        public bool ICurvePointOnCurveFromEnd(CurvePoint p, out double t, out int index, out int iSeg, double tolerance)
        {
            List<int> segmentIndices = Enumerable.Range(0, this.Segments.Count).ToList();
            segmentIndices.Reverse();
            return this.ICurvePointOnCurve(p, segmentIndices, out t, out index, out iSeg, out double _, tolerance);
        }

        /// <summary>
        /// ICurvePointOnCurve
        /// </summary>
        /// <param name="p"></param>
        /// <param name="segmentIndices"></param>
        /// <param name="t"></param>
        /// <param name="index"></param>
        /// <param name="iSeg"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns> 
        public bool ICurvePointOnCurve(CurvePoint p, List<int> segmentIndices, out double t, out int index, out int iSeg, out double squareDist, double tolerance)
        {
            t = -1;
            index = -1;
            iSeg = 0;
            squareDist = double.MaxValue;

            if (p == null)
            {
                return false;
            }

            // The bounding box is padded before this cheap reject: five times the tolerance when
            // it is at most Snap, twice otherwise. A tolerance equal to Snap gives a pad of 5 ×
            // Snap, and a tolerance of 3 × Snap gives 6 × Snap.
            if (!this.BoundingBox.Includes(p.Point3D, (tolerance <= Tolerance.Snap) ? tolerance * 5 : tolerance * 2))
            {
                return false;
            }

            // At or above SnapTolerant, the first pass does not stop at the first hit. It keeps
            // the segment with the smallest squared distance, so a loose tolerance does not settle
            // on a farther segment that merely comes first in the list.
            bool foundTolerantMatch = tolerance >= Tolerance.SnapTolerant;
            double bestSquareDist = double.MaxValue;
            bool hasTolerantMatch = false;

            foreach (int segIndex in segmentIndices)
            {
                if (segIndex < 0 || segIndex > this.Segments.Count - 1)
                {
                    continue;
                }

                CurveSegment seg = this.Segments[segIndex];

                if (seg.IsPointInCurvePointsAndOnSegment(p, out double t2, out squareDist, tolerance))
                {
                    if (!foundTolerantMatch)
                    {
                        // only snap is needed
                        index = seg.StartIndex;
                        iSeg = segIndex;
                        t = t2;
                        return true;
                    }

                    if (squareDist < bestSquareDist)
                    {   // candidate for snap, keep segment with shortest distance
                        hasTolerantMatch = true;
                        index = seg.StartIndex;
                        iSeg = segIndex;
                        t = t2;
                        bestSquareDist = squareDist;
                    }
                }
            }

            if (hasTolerantMatch)
            {
                squareDist = bestSquareDist;
                return true;
            }

            // Second pass, reached only when no curve point matched: the general on-segment test
            // with false as its last argument. The first hit wins, and squareDist comes from that
            // segment.
            foreach (int segIndex in segmentIndices)
            {
                if (segIndex >= 0 && segIndex <= this.Segments.Count - 1)
                {
                    CurveSegment seg = this.Segments[segIndex];
                    if (seg.ICurvePointOnCurve(p, out t, out squareDist, tolerance, false))
                    {
                        index = seg.StartIndex;
                        iSeg = segIndex;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Variant without a distance output. checkCurvePoints switches the curve-point pass on,
        /// and that pass returns on the first hit whatever the tolerance, with no nearest-segment
        /// selection. The general segment test follows, as in the core overload.
        /// </summary>
        public bool ICurvePointOnCurve(CurvePoint p, List<int> segmentIndices, out double t, out int index, out int iSeg, double tolerance, bool checkCurvePoints)
        {
            t = -1;
            index = -1;
            iSeg = 0;

            if (p == null)
            {
                return false;
            }

            if (!this.BoundingBox.Includes(p.Point3D, tolerance <= Tolerance.Snap ? tolerance * 5 : tolerance * 2))
            {
                return false;
            }

            // check if the point p already is in the points, in that case we do not have to check on segments
            if (checkCurvePoints)
            {
                foreach (int segIndex in segmentIndices)
                {
                    if (segIndex >= 0 && segIndex <= this.Segments.Count - 1)
                    {
                        CurveSegment seg = this.Segments[segIndex];
                        if (seg.IsPointInCurvePointsAndOnSegment(p, out t, out _, tolerance))
                        {
                            index = seg.StartIndex;
                            iSeg = segIndex;
                            return true;
                        }
                    }
                }
            }

            foreach (int segIndex in segmentIndices)
            {
                if (segIndex >= 0 && segIndex <= this.Segments.Count - 1)
                {
                    CurveSegment seg = this.Segments[segIndex];
                    if (seg.ICurvePointOnCurve(p, out t, tolerance, false))
                    {
                        index = seg.StartIndex;
                        iSeg = segIndex;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ICurvePointOnCurve(CurvePoint p, IEnumerable<CurveSegment> segments, out double t, out int index, out int iSeg, double tolerance)
        {
            // Segment objects are mapped to their positions in Segments. Any that are not part of
            // this curve give IndexOf -1 and are dropped, and the search follows the order of the
            // given sequence.
            List<int> segmentIndices = segments.Select(s => this.Segments.IndexOf(s)).Where(i => i >= 0).ToList();
            return this.ICurvePointOnCurve(p, segmentIndices, out t, out index, out iSeg, out double _, tolerance);
        }

        /// <summary>
        /// ICurvePointsOnCurve - checks whether both points lie on the same segment
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="segmentIndices"></param>
        /// <param name="t1"></param>
        /// <param name="t2"></param>
        /// <param name="index"></param>
        /// <param name="iSeg"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        private bool ICurvePointsOnCurve(CurvePoint p1, CurvePoint p2, List<int> segmentIndices, out double t1, out double t2, out int index, out int iSeg, double tolerance)
        {
            t1 = -1;
            t2 = -1;
            index = -1;
            iSeg = 0;

            foreach (int segIndex in segmentIndices)
            {
                if (segIndex >= 0 && segIndex <= this.Segments.Count - 1)
                {
                    CurveSegment seg = this.Segments[segIndex];
                    if (seg.IsPointInCurvePointsAndOnSegment(p1, out t1, out _, tolerance))
                    {
                        if (seg.IsPointInCurvePointsAndOnSegment(p2, out t2, out _, tolerance))
                        {
                            index = seg.StartIndex;
                            iSeg = segIndex;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool ICurvePointsOnCurve(CurvePoint p1, CurvePoint p2, IEnumerable<CurveSegment> segments, out double t1, out double t2, out int index, out int iSeg, double tolerance)
        {
            List<int> segmentIndices = segments.Select(s => this.Segments.IndexOf(s)).Where(i => i >= 0).ToList();
            return this.ICurvePointsOnCurve(p1, p2, segmentIndices, out t1, out t2, out index, out iSeg, tolerance);
        }

        /// <summary>
        /// IsPointInCurvePoints
        /// </summary>
        /// <param name="p"></param>
        /// <param name="existingPoint"></param>
        /// <param name="t"></param>
        /// <param name="iSeg"></param>
        /// <param name="iPoint"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsPointInCurvePoints(Point3D p, out CurvePoint existingPoint, out double t, out int iSeg, out int iPoint, double? tolerance = null)
        {
            if (!tolerance.HasValue)
            {
                tolerance = Tolerance.Snap;
            }

            iSeg = -1;
            t = -1;
            existingPoint = null;
            iPoint = 0;

            for (int i = 0; i < this.Segments.Count; i++)
            {
                if (this.Segments[i].IsPointInCurvePointsAndOnSegment(p, out existingPoint, out t, out int iPointOfSeg, tolerance.Value))
                {
                    iSeg = i;
                    iPoint = this.Segments[i].StartIndex + iPointOfSeg;
                    return true;
                }
            }

            iPoint = -1;
            return false;
        }

        /// <summary>
        /// Finds the existing curve point between p1 and p2 that lies nearest to p2.
        /// SetStartAndEndPointOfInterval supplies iPoint1 and iPoint2, used here as segment
        /// indices, and the local parameters t1 and t2 that bound the first and last segment.
        /// iPoint is found in CurvePoints by reference identity, so an object with equal
        /// coordinates would not match and gives false.
        /// </summary>
        public bool IsPointRangeInCurvePoints(Point3D p1, Point3D p2, out CurvePoint existingPoint, out int iPoint)
        {
            existingPoint = null;
            iPoint = -1;

            if (!this.SetStartAndEndPointOfInterval(new CurvePoint(p1), new CurvePoint(p2), out int iPoint1, out int iPoint2, out double t1, out double t2, out _, out _))
            {
                return false;
            }

            var existingPoints = new List<CurvePoint>();
            for (int i = iPoint1; i <= iPoint2; i++)
            {
                CurveSegment seg = this.Segments[i];
                // Inner segments are taken whole, from 0 to TLength. Only the first and last are
                // clipped to t1 and t2, and a single segment is clipped at both ends.
                double startT = (i == iPoint1) ? t1 : 0;
                double endT = (i == iPoint2) ? t2 : seg.TLength;

                List<Tuple<double, CurvePoint>> curvePointsWithT = seg.GetCurvePointsOnSegment(startT, endT);
                if (i == iPoint1)
                {
                    existingPoints.AddRange(curvePointsWithT.Select(cp => cp.Item2));
                }
                else
                {
                    // Every segment after the first drops the first entry it returns, so a point
                    // the previous segment already listed at the shared joint is not collected
                    // twice.
                    curvePointsWithT.RemoveAt(0);
                    existingPoints.AddRange(curvePointsWithT.Select(cp => cp.Item2));
                }
            }

            if (existingPoints.Count == 0)
            {
                return false;
            }

            if (existingPoints.Count == 1)
            {
                existingPoint = existingPoints[0];
                for (int i = 0; i < this.CurvePoints.Count; i++)
                {
                    if (ReferenceEquals(this.CurvePoints[i], existingPoint))
                    {
                        iPoint = i;
                        return true;
                    }
                }

                return false;
            }

            // With several candidates, the one nearest p2 by squared distance wins; with exactly
            // one, the block above takes it without comparison.
            double distToEnd = double.MaxValue;
            foreach (var ep in existingPoints)
            {
                double currentDistToEnd = ep.DistanceToSquared(p2);
                if (currentDistToEnd < distToEnd)
                {
                    distToEnd = currentDistToEnd;
                    existingPoint = ep;
                }
            }

            for (int i = 0; i < this.CurvePoints.Count; i++)
            {
                if (ReferenceEquals(this.CurvePoints[i], existingPoint))
                {
                    iPoint = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// AreCurvePointsOnSameSegment - To be used when the curvepoints are in list and not between sharp crack tips
        /// </summary>
        /// <param name="curvePointList"></param>
        /// <param name="tList"></param>
        /// <param name="index"></param>
        /// <param name="iSeg"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool AreCurvePointsOnSameSegment(List<CurvePoint> curvePointList, out List<double> tList, out int index, out int iSeg, double tolerance)
        {
            index = -1;
            iSeg = -1;
            tList = curvePointList.Select(cp => 0.0).ToList();

            for (int segNo = 0; segNo < this.Segments.Count; segNo++)
            {
                CurveSegment seg = this.Segments[segNo];

                bool foundPointsOnSeg = true;
                for (int iPoint = 0; iPoint < curvePointList.Count; iPoint++)
                {
                    CurvePoint thisCurvePoint = curvePointList[iPoint];
                    if (seg.ICurvePointOnCurve(thisCurvePoint, out double t1, tolerance, true))
                    {
                        tList[iPoint] = t1;
                        index = seg.StartIndex;
                        iSeg = segNo;
                    }
                    else
                    {   // seg.ICurvePointOnCurve(..) failed
                        foundPointsOnSeg = false;
                        break;
                    }
                }

                if (foundPointsOnSeg)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsCurvePointOnCurve(CurvePoint pTest, CurvePoint p1, CurvePoint p2, double tolerance)
        {
            return this.IsCurvePointOnCurve(pTest, p1, p2, out double _, tolerance);
        }

        /// <summary>
        /// Compares two positions by segment first, and by t only within the same segment. (1, 0.9)
        /// to (2, 0.1) is forward. (2, 0.3) to (2, 0.3) is not, because equal positions do not
        /// count as forward.
        /// </summary>
        internal static bool IsTIntervalInCurveDirection(int iSeg1, double t1, int iSeg2, double t2)
        {
            if (iSeg2 > iSeg1)
            {
                return true;
            }

            if (iSeg1 > iSeg2)
            {
                return false;
            }

            return t2 > t1;
        }

        /// <summary>
        /// Checks that pTest lies on the part of the curve between p1 and p2. distFromStart returns
        /// the parameter length from the interval start to pTest, summed from the segments' TLength
        /// values. p1 and p2 are located with Tolerance.Snap and pTest with the given tolerance. A
        /// false result resets distFromStart to 0.
        /// </summary>
        public bool IsCurvePointOnCurve(CurvePoint pTest, CurvePoint p1, CurvePoint p2, out double distFromStart, double tolerance)
        {
            distFromStart = 0;

            // check if p is on curve, otherwise return false.
            if (pTest == null)
            {
                return false;
            }

            if (!this.ICurvePointOnCurve(p1, out double t1, out int iPoint1, out int iSeg1, Tolerance.Snap))
            {
                return false;
            }

            if (!this.ICurvePointOnCurve(p2, out double t2, out int iPoint2, out int iSeg2, Tolerance.Snap))
            {
                return false;
            }

            double startT;
            double endT;
            int startSeg;
            int endSeg;
            // The curve counts as open when its first and last points are farther apart than Snap.
            // Then the two ends are ordered by segment and t, so the walk goes forward and the
            // order of p1 and p2 does not matter. On a closed curve the order p1 to p2 is kept, so
            // an interval may wrap past the closing point.
            if ((this.CurvePoints[0].Point3D - this.CurvePoints[this.CurvePoints.Count - 1].Point3D).LengthSquared > Tolerance.SnapSquared)
            {   // OK, we have an ordinary curve, not closed
                if ((iSeg2 > iSeg1) || ((iSeg2 == iSeg1) && (t1 < t2)))
                {
                    startT = t1;
                    endT = t2;
                    startSeg = iSeg1;
                    endSeg = iSeg2;
                }
                else
                {
                    startT = t2;
                    endT = t1;
                    startSeg = iSeg2;
                    endSeg = iSeg1;
                }
            }
            else
            {
                // Moving p2 from t 0 on segment 0 to the end of the last segment makes an interval
                // that ends at the closing point run to the end instead of falling back to the
                // start.
                if (iSeg2 == 0 && iPoint2 == 0 && t2 < Tolerance.Default)
                {   // special case start == end on closed curve
                    t2 = this.Segments[this.Segments.Count - 1].TLength;
                    iSeg2 = this.Segments.Count - 1;
                }

                startT = t1;
                endT = t2;
                startSeg = iSeg1;
                endSeg = iSeg2;
            }

            // now follow segments, normal case
            if (startSeg <= endSeg)
            {
                for (int i = startSeg; i <= endSeg; i++)
                {
                    CurveSegment seg = this.Segments[i];
                    if (seg.ICurvePointOnCurve(pTest, out double t3, tolerance, true))
                    {
                        if ((i > startSeg) && (i < endSeg))
                        {
                            distFromStart += t3;
                            return true;
                        }

                        if ((i == startSeg) && (t3 >= startT) && (i == endSeg) && (t3 <= endT))
                        {
                            distFromStart += t3 - startT;
                            return true;
                        }

                        if ((i == startSeg) && (i < endSeg) && (t3 >= startT))
                        {
                            distFromStart += t3 - startT;
                            return true;
                        }

                        if ((i == endSeg) && (i > startSeg) && (t3 <= endT))
                        {
                            distFromStart += t3;
                            return true;
                        }
                    }
                    else
                    {   // not pTest on seg
                        if (i == startSeg)
                        {
                            distFromStart += seg.TLength - startT;
                        }
                        else if (i == endSeg)
                        {
                            distFromStart += endT;
                        }
                        else
                        {
                            distFromStart += seg.TLength;
                        }
                    }
                }
            }
            else
            {
                for (int i = startSeg; i < this.Segments.Count; i++)
                {
                    CurveSegment seg = this.Segments[i];
                    if (seg.ICurvePointOnCurve(pTest, out double t3, tolerance, true))
                    {
                        if ((i > startSeg) && (i < this.Segments.Count))
                        {
                            distFromStart += t3;
                            return true;
                        }

                        if ((i == startSeg) && (t3 >= startT))
                        {
                            distFromStart += t3 - startT;
                            return true;
                        }
                    }
                    else
                    {   // not pTest on seg
                        if (i == startSeg)
                        {
                            distFromStart += seg.TLength - startT;
                        }
                        else
                        {
                            distFromStart += seg.TLength;
                        }
                    }
                }

                for (int i = 0; i <= endSeg; i++)
                {
                    CurveSegment seg = this.Segments[i];
                    if (seg.ICurvePointOnCurve(pTest, out double t3, tolerance, true))
                    {
                        if (0 <= i && i < endSeg)
                        {
                            distFromStart += t3;
                            return true;
                        }

                        if (i == endSeg && t3 <= endT)
                        {
                            distFromStart += t3;
                            return true;
                        }
                    }
                    else
                    {   // not pTest on seg
                        if (i == endSeg)
                        {
                            distFromStart += endT;
                        }
                        else
                        {
                            distFromStart += seg.TLength;
                        }
                    }
                }
            }

            distFromStart = 0;
            return false;
        }

        public bool IsCurvePointOnCurve(CurvePoint pTest, CurvePoint p1, CurvePoint p2)
        {
            return this.IsCurvePointOnCurve(pTest, p1, p2, Tolerance.Snap);
        }

        /// <summary>
        /// True at once for a Y-projected curve with a single projection point whose Y is within
        /// Tolerance.Intersect of 0. Otherwise every curve point must have Y, DirectionIn.Y and
        /// DirectionOut.Y within that tolerance, so the curve both lies in and runs along the Y = 0
        /// plane. A curve with no curve points passes.
        /// </summary>
        public bool IsAtCentreLine()
        {
            if (this.ProjectionPlane == EnumProjection.Y)
            {
                if (this.ProjectionPoints.Count == 1)
                {
                    if (System.Math.Abs(this.ProjectionPoints[0].Y) < Tolerance.Intersect)
                    {
                        return true;
                    }
                }
            }

            foreach (CurvePoint p in this.CurvePoints)
            {
                if (System.Math.Abs(p.Y) > Tolerance.Intersect)
                {
                    return false;
                }

                if (System.Math.Abs(p.DirectionOut.Y) > Tolerance.Intersect || System.Math.Abs(p.DirectionIn.Y) > Tolerance.Intersect)
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsInPlane(EnumProjection location, double value)
        {
            return this.IsInPlane(location.ToEnumCoordinate(), value);
        }

        /// <summary>
        /// A curve whose projection location already names this coordinate and value is accepted
        /// first. Otherwise only X, Y and Z are tested, by checking that all curve points lie in
        /// the axis-aligned plane at value, and any other coordinate gives false.
        /// </summary>
        public bool IsInPlane(EnumCoordinate location, double value)
        {
            // take effect when curve is moved from centerline to other location
            if (this.CurveLocationEquals(location, value))
            {
                return true;
            }

            return (location == EnumCoordinate.X || location == EnumCoordinate.Y || location == EnumCoordinate.Z) && this.CurvePoints.ArePointsInPlane(new PlaneObject(location.ToEnumIntersectPlane(), value));
        }

        /// <summary>
        /// An axis-aligned plane goes through the coordinate overload, so the projection-location
        /// shortcut applies. Any other plane is tested point by point.
        /// </summary>
        public bool IsInPlane(PlaneObject plane)
        {
            if (plane.HasConstantCoordinateValue(out EnumIntersectPlane c, out double v))
            {
                return this.IsInPlane(c.ToEnumCoordinate(), v);
            }

            return this.CurvePoints.ArePointsInPlane(plane);
        }

        /// <summary>
        /// The result depends only on plane1. plane1 is passed in a list to the second
        /// TryGetPlaneObjectFromCurve call, which yields plane2.
        /// </summary>
        public bool IsInPlane(out PlaneObject plane1, out PlaneObject plane2)
        {
            plane1 = this.TryGetPlaneObjectFromCurve(null);
            plane2 = this.TryGetPlaneObjectFromCurve(new List<PlaneObject> { plane1 });
            return plane1 != null;
        }

        /// <summary>
        /// True only when the projection plane maps to a defined coordinate equal to location,
        /// there is exactly one projection point, and that point's coordinate is within Snap1D of
        /// value. For example, a curve whose ProjectionPlane maps to Y, with one projection point
        /// at Y 2.0, matches (Y, 2.0) but not (Z, 2.0).
        /// </summary>
        public bool CurveLocationEquals(EnumCoordinate location, double value)
        {
            EnumCoordinate coordinateDefinedByCurveLocation = this.ProjectionPlane.ToEnumCoordinate();
            return coordinateDefinedByCurveLocation != EnumCoordinate.Undefined && coordinateDefinedByCurveLocation == location && this.ProjectionPoints.Count == 1 && System.Math.Abs(this.ProjectionPoints[0].GetCoordinate(coordinateDefinedByCurveLocation) - value) < Tolerance.Snap1D;
        }

        #endregion


        /// <summary>
        /// Mean of DistanceFromAxis over all curve points. An empty curve gives 0.0 divided by 0,
        /// which is NaN.
        /// </summary>
        public double AverageDistanceFromAxis(EnumIntersectPlane axis, double axisValue)
        {
            return this.CurvePoints.Sum(cp => cp.DistanceFromAxis(axis, axisValue)) / this.CurvePoints.Count;
        }
    }
}
