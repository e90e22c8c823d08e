/*
 * Turns a NURBS curve into spline definition points by choosing a sample count, sampling it
 * through GetPointList3DWithKnucklesMarked and mapping knuckle samples to Knuckle in and out angle
 * codes, with Free for all others. The 3D and UV paths differ only in their sample-count rule and
 * the last flag passed to the sampler. When the curve reports itself invalid, samples with
 * out-of-range coordinates are removed before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    public class NurbsToSplineCurveConverter
    {
        /// <summary>
        /// Length thresholds 50 and 1.5 drive the UV count, while the per-metre, maximum,
        /// circle-arc and per-spline limits drive the 3D count.
        /// </summary>
        private const double LongDistanceLengthInM = 50.0;
        private const int NumberOfPointsPerMeter = 10;
        private const int MaxNumberOfCurvePoints = 500;
        private const int NumberOfCurvePointsForCircleArc = 30;
        private const int NumberOfCurvePointsPerSpline = 50;

        private const double ShortDistanceLengthInM = 1.5;
        private const int NumberOfPointsPerLongSpline = 100;
        private const int MinNumberOfPointsPerSpline = 3;

        public static List<CurvePoint> GetSplineDefinitionPointsFrom3DNurbsCurve(CurveUV nurbsCurve)
        {
            return GetNurbsPointsFrom3DNurbsCurve(nurbsCurve).Select(x => new CurvePoint(x.Point) {AngleInCode = x.IsKnuckle ? EnumAngleCode.Knuckle : EnumAngleCode.Free, AngleOutCode = x.IsKnuckle ? EnumAngleCode.Knuckle : EnumAngleCode.Free}).ToList();
        }

        public static List<CurvePoint> GetSplineDefinitionPointsFromUVNurbsCurve(CurveUV nurbsCurve)
        {
            return GetNurbsPointsFromUVNurbsCurve(nurbsCurve).Select(x => new CurvePoint(x.Point) { AngleInCode = x.IsKnuckle ? EnumAngleCode.Knuckle : EnumAngleCode.Free, AngleOutCode = x.IsKnuckle ? EnumAngleCode.Knuckle : EnumAngleCode.Free }).ToList();
        }

        public static List<PointAtCurveUV> GetNurbsPointsFromUVNurbsCurve(CurveUV nurbsCurve)
        {
            var nurbsPoints = nurbsCurve
                .GetPointList3DWithKnucklesMarked(GetNumberOfPointsInCurveUV(nurbsCurve), true, true, true)
                .Select(x=> new PointAtCurveUV(x.Point, x.IsKnuckle)).ToList();

            if (nurbsCurve.IsValid())
            {
                return nurbsPoints;
            }
            //Nurbs surface can contain infinite points that needs to be removed to be valid
            foreach (var point in nurbsPoints.ToList())
            {
                if (double.IsInfinity(point.X) || double.IsNegativeInfinity(point.X))
                {
                    nurbsPoints.Remove(point);
                }
                else if (double.IsInfinity(point.Y) || double.IsNegativeInfinity(point.Y))
                {
                    nurbsPoints.Remove(point);
                }
                else if (double.IsInfinity(point.Z) || double.IsNegativeInfinity(point.Z))
                {
                    nurbsPoints.Remove(point);
                }
            }
            return nurbsPoints;
        }

        public static List<PointAtCurveUV> GetNurbsPointsFrom3DNurbsCurve(CurveUV nurbsCurve)
        {
            var nurbsPoints = nurbsCurve
                .GetPointList3DWithKnucklesMarked(GetNumberOfPointsInCurve3D(nurbsCurve), true, true, false)
                .Select(x => new PointAtCurveUV(x.Point, x.IsKnuckle)).ToList();

            if (nurbsCurve.IsValid())
            {
                return nurbsPoints;
            }
            //Nurbs surface can contain infinite points that needs to be removed to be valid
            foreach (var point in nurbsPoints.ToList())
            {
                if (point.X > 10E307 || point.X < -10E307)
                {
                    nurbsPoints.Remove(point);
                }
                else if (point.Y > 10E307 || point.Y < -10E307)
                {
                    nurbsPoints.Remove(point);
                }
                else if (point.Z > 10E307 || point.Z < -10E307)
                {
                    nurbsPoints.Remove(point);
                }
            }
            return nurbsPoints;
        }

        /// <summary>
        /// Linear curves get 2 points. Otherwise the base is 30 for a circle arc, or min(4 ×
        /// control points, 50). That is raised to the rounded length × 10 and capped at 500.
        /// Example: 8 control points and length 12.3 give base 32, then 123, which is returned.
        /// Degree-1 curves never exceed their control point count.
        /// </summary>
        private static int GetNumberOfPointsInCurve3D(CurveUV curveUv)
        {
            var length = curveUv.GetControlPolygonLength();
            var numberOfCurvePoints = curveUv.IsCircleArc(out _)
                ? NumberOfCurvePointsForCircleArc
                : Math.Min(curveUv.CtrlPts.Count * 4,
                    NumberOfCurvePointsPerSpline);

            if (curveUv.IsLinear())
            {
                return 2;
            }
            var tmp = Convert.ToInt32(length * NumberOfPointsPerMeter);
            tmp = Math.Max(numberOfCurvePoints, tmp);
            tmp = Math.Min(MaxNumberOfCurvePoints, tmp);

            if (curveUv.Degree == 1 && tmp > curveUv.CtrlPts.Count)
                return curveUv.CtrlPts.Count;

            return tmp;
        }

        /// <summary>
        /// Example: length 80 gives 100 + 2 = 102, length 10 gives 20 + 2 = 22, and length 1 gives
        /// 3 + 2 = 5.
        /// </summary>
        private static int GetNumberOfPointsInCurveUV(CurveUV curveUv)
        {
            var length = curveUv.GetControlPolygonLength();
            var numberOfCurvePoints = 3;
            if (length > LongDistanceLengthInM)
            {
                numberOfCurvePoints = NumberOfPointsPerLongSpline;
            }
            else if (length > ShortDistanceLengthInM)
            {
                numberOfCurvePoints = (int)(length * 2);
            }

            return numberOfCurvePoints + 2;
        }
    }
}
