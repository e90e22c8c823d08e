using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The members of Curve that its other pieces and their callers use and no piece holds.
    /// </summary>
    public partial class Curve
    {
        public bool IsPointOnCurveStart(PointObject point)
        {
            return IsPointOnCurveStart(point, Tolerance.Snap);
        }

        public bool IsPointOnCurveEnd(PointObject point)
        {
            return IsPointOnCurveEnd(point, Tolerance.Snap);
        }

        public bool IsPointOnCurveStartOrEnd(CurvePoint point)
        {
            return IsPointOnCurveStartOrEnd(point, Tolerance.Snap);
        }

        public bool IsCurvePointOnCurve(CurvePoint p)
        {
            return IsCurvePointOnCurve(p, Tolerance.Snap);
        }

        public bool ICurvePointOnCurve(CurvePoint p, out double t, out int index, out int iSeg)
        {
            return ICurvePointOnCurve(p, out t, out index, out iSeg, Tolerance.Snap);
        }
    
        /// <summary>
        /// The points where this curve meets the other one: the curve points they share, then
        /// the crossings of every pair of segments whose boxes meet. A crossing within
        /// toleranceRound of one already found counts once; with removeSolutionsNearCurvePoints
        /// a crossing near a point of either curve is left to the shared points, and with
        /// limitPerCurveSegment each segment of this curve gives at most solMaxPerSegment.
        /// </summary>
        public List<CurvePoint> IntersectCurveCurve(Curve curve, bool useProjectionCurve = false, int solMax = int.MaxValue,
            int solMaxPerSegment = 2, double tolerance = 1e-4, double toleranceRound = 1e-4,
            bool removeSolutionsNearCurvePoints = false, bool limitPerCurveSegment = false)
        {
            var result = new List<CurvePoint>();
            if (curve == null)
            {
                return result;
            }
            List<CurveSegment> segments = useProjectionCurve ? ProjectionSegments : Segments;
            List<CurveSegment> otherSegments = useProjectionCurve ? curve.ProjectionSegments : curve.Segments;
            if (segments.Count == 0 || otherSegments.Count == 0 || !BoundingBox.IsOverlappingOrTouching(curve.BoundingBox, tolerance))
            {
                return result;
            }
            AddCommonCurvePointsAsIntersectionPoints(curve, solMax, result);
            // A negative count per segment sets no limit (the boundary test of a plane passes -1).
            if (solMaxPerSegment < 0)
            {
                solMaxPerSegment = int.MaxValue;
            }
            foreach (CurveSegment segment in segments)
            {
                int foundOnSegment = 0;
                foreach (CurveSegment otherSegment in otherSegments)
                {
                    if (limitPerCurveSegment && foundOnSegment >= solMaxPerSegment)
                    {
                        break;
                    }
                    foreach (CurvePoint p in segment.IntersectCurveSegment(otherSegment, solMaxPerSegment, tolerance))
                    {
                        if (removeSolutionsNearCurvePoints &&
                            (CurvePoints.Any(cp => cp.DistanceToSquared(p) < toleranceRound * toleranceRound) ||
                             curve.CurvePoints.Any(cp => cp.DistanceToSquared(p) < toleranceRound * toleranceRound)))
                        {
                            continue;
                        }
                        if (result.AddIfValueNotExisting(NewIntersectionCurvePoint(curve, p.Point3D), toleranceRound))
                        {
                            foundOnSegment++;
                        }
                        if (result.Count >= solMax)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The crossings with the other curve between the given points on both curves; the
        /// segment searches start from the parameters of those points.
        /// </summary>
        public List<CurvePoint> IntersectCurveCurveNewton(Curve curve, bool useProjectionCurve, CurvePoint newtonGuessStart,
            CurvePoint newtonGuessEnd, CurvePoint newtonGuessStartIntCurve, CurvePoint newtonGuessEndIntCurve, int solMax,
            int solMaxPerSegment, double tolerance)
        {
            var result = new List<CurvePoint>();
            List<CurveSegment> segments = useProjectionCurve ? ProjectionSegments : Segments;
            List<CurveSegment> otherSegments = useProjectionCurve ? curve?.ProjectionSegments : curve?.Segments;
            if (otherSegments == null || segments.Count == 0 || otherSegments.Count == 0 ||
                !GetSegmentRange(this, newtonGuessStart, newtonGuessEnd, out int iStart, out double tStart, out int iEnd, out double tEnd) ||
                !GetSegmentRange(curve, newtonGuessStartIntCurve, newtonGuessEndIntCurve, out int jStart, out double uStart, out int jEnd, out double uEnd))
            {
                return result;
            }
            for (int i = iStart; i <= iEnd && i < segments.Count; i++)
            {
                CurveSegment segment = segments[i];
                double t0 = i == iStart ? tStart : 0;
                double t1 = i == iEnd ? tEnd : segment.TLength;
                for (int j = jStart; j <= jEnd && j < otherSegments.Count; j++)
                {
                    CurveSegment otherSegment = otherSegments[j];
                    double u0 = j == jStart ? uStart : 0;
                    double u1 = j == jEnd ? uEnd : otherSegment.TLength;
                    foreach (CurvePoint p in segment.IntersectCurveSegment(otherSegment, solMaxPerSegment, tolerance, t0, t1, u0, u1))
                    {
                        result.AddIfValueNotExisting(NewIntersectionCurvePoint(curve, p.Point3D), tolerance);
                        if (result.Count >= solMax)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>Segment index and parameter of two points on the curve, in curve order.</summary>
        private static bool GetSegmentRange(Curve curve, CurvePoint start, CurvePoint end, out int iStart, out double tStart, out int iEnd, out double tEnd)
        {
            iEnd = 0;
            tEnd = 0;
            if (!curve.ICurvePointOnCurve(start, out tStart, out _, out iStart, Tolerance.Snap) ||
                !curve.ICurvePointOnCurve(end, out tEnd, out _, out iEnd, Tolerance.Snap))
            {
                return false;
            }
            if (iEnd < iStart || (iEnd == iStart && tEnd < tStart))
            {
                (iStart, iEnd) = (iEnd, iStart);
                (tStart, tEnd) = (tEnd, tStart);
            }
            return true;
        }

        /// <summary>
        /// Compares one segment of the outer curve with every segment of the other curve and
        /// files what it finds by the other curve's segment: exact crossings in assignedPoints,
        /// pairs of points closer than toleranceNearestPointDistance in assignedPairs, and
        /// pairs where an end snaps onto the other curve in assignedPairsIndexHistory.
        /// </summary>
        private static void FindNearestPointsSegmentCurve(CurveSegment segment, Curve outerCurve, Curve curveCompare,
            List<List<CurvePoint>> assignedPoints, List<List<Tuple<CurvePoint, CurvePoint>>> assignedPairs,
            List<List<Tuple<CurvePoint, CurvePoint>>> assignedPairsIndexHistory, int solMax, int solMaxPerSegment,
            double toleranceInNewtonIntersection, double toleranceNearestPointDistance, double tolerance)
        {
            for (int j = 0; j < curveCompare.Segments.Count; j++)
            {
                if (assignedPoints.Sum(l => l.Count) >= solMax)
                {
                    return;
                }
                var exact = segment.FindShortestDistCurveSegment(curveCompare.Segments[j], solMaxPerSegment, toleranceInNewtonIntersection,
                    toleranceNearestPointDistance, tolerance, out var onThis, out var onOther, out var snappedThis, out var snappedOther);
                foreach (CurvePoint p in exact)
                {
                    assignedPoints[j].AddIfValueNotExisting(p);
                }
                for (int k = 0; k < Math.Min(onThis.Count, onOther.Count); k++)
                {
                    if (!assignedPairs[j].Any(pair => pair.Item1.DistanceToSquared(onThis[k]) < Tolerance.SnapSquared))
                    {
                        assignedPairs[j].Add(new Tuple<CurvePoint, CurvePoint>(onThis[k], onOther[k]));
                    }
                }
                if (snappedThis != null && snappedOther != null)
                {
                    assignedPairsIndexHistory[j].Add(new Tuple<CurvePoint, CurvePoint>(snappedThis, snappedOther));
                }
            }
        }

        /// <summary>Adds the curve points the two curves share as intersection points, at most solMax in all.</summary>
        internal void AddCommonCurvePointsAsIntersectionPoints(Curve intCurve, int solMax, List<CurvePoint> result)
        {
            foreach (CurvePoint cp in CurvePoints)
            {
                if (result.Count >= solMax)
                {
                    return;
                }
                if (intCurve.CurvePoints.Any(other => other.DistanceToSquared(cp) < Tolerance.SnapSquared))
                {
                    result.AddIfValueNotExisting(NewIntersectionCurvePoint(intCurve, cp.Point3D));
                }
            }
        }

        /// <summary>
        /// True when the two curves run in the same or opposite direction at the point, on
        /// either side of it, within angleDegrees.
        /// </summary>
        internal bool AnyTangentToCurveInPoint(Curve curve, Point3D point, double angleDegrees, double tolerance)
        {
            GetDirectionVectors(point, out Vector3D in1, out Vector3D out1, tolerance);
            curve.GetDirectionVectors(point, out Vector3D in2, out Vector3D out2, tolerance);
            foreach (Vector3D a in new[] { in1, out1 })
            {
                foreach (Vector3D b in new[] { in2, out2 })
                {
                    if (a.LengthSquared > 0 && b.LengthSquared > 0)
                    {
                        double angle = Vector3D.AngleBetween(a, b);
                        if (angle < angleDegrees || angle > 180 - angleDegrees)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal bool AnyTangentToCurveInPoint(Curve curve, Point3D point, double tolerance)
        {
            return AnyTangentToCurveInPoint(curve, point, Tolerance.ToleranceGrad, tolerance);
        }

        /// <summary>
        /// True when both curves lie in planes of constant coordinate along the axis that are
        /// apart, so they cannot meet.
        /// </summary>
        private bool IsInParallelLocationPlane(Curve intCurve, EnumCoordinate axis)
        {
            if (CurvePoints.Count == 0 || intCurve.CurvePoints.Count == 0)
            {
                return false;
            }
            double value = CurvePoints[0].Point3D.GetCoordinate(axis);
            double otherValue = intCurve.CurvePoints[0].Point3D.GetCoordinate(axis);
            return Math.Abs(value - otherValue) > Tolerance.Snap &&
                   CurvePoints.All(cp => Math.Abs(cp.Point3D.GetCoordinate(axis) - value) < Tolerance.Snap) &&
                   intCurve.CurvePoints.All(cp => Math.Abs(cp.Point3D.GetCoordinate(axis) - otherValue) < Tolerance.Snap);
        }

        /// <summary>
        /// True when the curves run tangentially at the two points: the points are within
        /// tolerance of each other and the curve directions there within angleDegrees.
        /// </summary>
        public bool AreCurvesTangentialAtPointPair(Curve curve, Point3D pointOnThis, Point3D pointOnOther, double angleDegrees, double tolerance)
        {
            if (pointOnThis.DistanceTo(pointOnOther) > tolerance)
            {
                return false;
            }
            Vector3D a = GetDirectionVector(pointOnThis);
            Vector3D b = curve.GetDirectionVector(pointOnOther);
            if (a.LengthSquared <= 0 || b.LengthSquared <= 0)
            {
                return false;
            }
            double angle = Vector3D.AngleBetween(a, b);
            return angle < angleDegrees || angle > 180 - angleDegrees;
        }
    }
}
