/*
 * Extension methods over Curve objects and CurvePoint lists that test and search points, set angle
 * codes in place, and thin point lists. DouglasPeuckerReduction is the main path: the public
 * overload trims a closing duplicate point, seeds the kept-index list with both ends, and lets the
 * private recursive overload add the farthest point of each span while it exceeds the tolerance.
 * It then adds back every ANGLED point, so corners marked by MakeLongLinesStraight,
 * MakeHorizontalLinesStraight or BreakLineAtAngleAbove survive the reduction.
 * PerpendicularDistance supplies the span distances, and the search methods mirror the
 * CurveConcept versions but return the CurvePoint objects themselves.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ImportExport
{
    public static class CurveExtensions
    {
        /// <summary>
        /// True as soon as any point of any curve lies strictly closer than 0.1 to the given point;
        /// false for an empty list.
        /// </summary>
        public static bool Contains(this List<Curve> curves, Point3D point)
        {
            foreach (Curve curve in curves)
            {
                foreach (CurvePoint cp in curve.CurvePoints)
                {
                    if (point.DistanceTo(cp.Point3D) < 0.1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns Double.MaxValue when there are no points at all.
        /// </summary>
        public static double MinZ(this List<Curve> curves)
        {
            double minZ = Double.MaxValue;

            foreach (Curve curve in curves)
            {
                foreach (CurvePoint cp in curve.CurvePoints)
                {
                    if (cp.Point3D.Z < minZ)
                    {
                        minZ = cp.Point3D.Z;
                    }
                }
            }

            return minZ;
        }

        /// <summary>
        /// A NaN coordinate is left out of the distance, so only the given axes rank the points.
        /// The result is null for a null or empty list, and the first of tied points wins.
        /// </summary>
        public static CurvePoint Nearest(this List<CurvePoint> list, double X, double Y, double Z)
        {
            CurvePoint nearest = null;
            double distance = Double.PositiveInfinity;

            if (list != null)
            {
                foreach (CurvePoint l in list)
                {
                    double tmp_x = double.IsNaN(X) ? 0.0:l.X - X;
                    double tmp_y = double.IsNaN(Y) ? 0.0 :l.Y - Y;
                    double tmp_z = double.IsNaN(Z) ? 0.0 : l.Z - Z;
                    double tmp_distance = ( tmp_x *  tmp_x + tmp_y * tmp_y + tmp_z * tmp_z );
                    if (tmp_distance < distance)
                    {
                        nearest = l;
                        distance = tmp_distance;
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// Sets ANGLED on both ends of each segment whose length is at least the given length.
        /// </summary>
        public static void MakeLongLinesStraight(this List<CurvePoint> curve, double length)
        {
            for (int i = 1; i < curve.Count; ++i)
            {
                if (curve[i-1].Point3D.DistanceTo(curve[i].Point3D) >= length)
                {
                    curve[i - 1].AngleOutCode = EnumAngleCode.ANGLED;
                    curve[i].AngleInCode = EnumAngleCode.ANGLED;
                }
            }
        }

        /// <summary>
        /// Sets ANGLED on both ends of each segment whose end Z values differ by at most epsilon.
        /// </summary>
        public static void MakeHorizontalLinesStraight(this List<CurvePoint> curve, double epsilon)
        {
            for (int i = 1; i < curve.Count; ++i)
            {
                if (Math.Abs(curve[i-1].Point3D.Z - curve[i].Point3D.Z) <= epsilon)
                {
                    curve[i - 1].AngleOutCode = EnumAngleCode.ANGLED;
                    curve[i].AngleInCode = EnumAngleCode.ANGLED;
                }
            }
        }

        /// <summary>
        /// Marks an interior point ANGLED on both sides when the chord into it and the chord out of
        /// it turn by more than angDeg.
        /// </summary>
        public static void BreakLineAtAngleAbove(this List<CurvePoint> curve, double angDeg)
        {
            for(int i = 1; i < curve.Count-1; ++i)
            {
                if(Math.Abs(Vector3D.AngleBetween(
                    new Vector3D(curve[i].X-curve[i-1].X,curve[i].Y-curve[i-1].Y,curve[i].Z-curve[i-1].Z),
                    new Vector3D(curve[i+1].X-curve[i].X,curve[i+1].Y-curve[i].Y,curve[i+1].Z-curve[i].Z)))>angDeg)
                {
                    curve[i].AngleInCode = EnumAngleCode.ANGLED;
                    curve[i].AngleOutCode = EnumAngleCode.ANGLED;
                }
            }
        }

        /// <summary>
        /// Unlike the CurveConcept version, this changes only the interior point itself: its
        /// in-code when the previous segment is short and its out-code when the next one is short.
        /// The first and last points never change.
        /// </summary>
        public static void SoftenShortSegmentsBetweenZ(this List<CurvePoint> curve, double maxLength, double maxZ, double minZ = -9999.99)
        {
            for (int i = 1; i < curve.Count-1; ++i)
            {
                if (curve[i].Point3D.Z <= maxZ)
                {
                    if (curve[i].Point3D.Z >= minZ)
                    {
                        if (curve[i].Point3D.DistanceTo(curve[i-1].Point3D) < maxLength)
                        {
                            curve[i].AngleInCode = EnumAngleCode.STRAIT;
                        }
                        if(curve[i].Point3D.DistanceTo(curve[i+1].Point3D) < maxLength)
                        {
                            curve[i].AngleOutCode = EnumAngleCode.STRAIT;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns the input list itself when it is null or has fewer than three points; otherwise
        /// it builds a new list of the same CurvePoint objects in their original order. For
        /// example, with points (0,0,0), (1,0.5,0), (2,0,0), the middle one is 0.5 from the end
        /// chord, so tolerance 0.1 keeps it. Tolerance 1 drops it unless it is marked ANGLED.
        /// </summary>
        public static List<CurvePoint> DouglasPeuckerReduction(this List<CurvePoint> Points, Double Tolerance)
        {
            if (Points == null || Points.Count < 3)
                return Points;

            Int32 firstPoint = 0;
            Int32 lastPoint = Points.Count - 1;
            List<Int32> pointIndexsToKeep = new List<Int32>();

            // Steps the last index back while it coincides within 0.001 with the first point, as
            // on a closed curve, but never past firstPoint + 1. This keeps the first span's base
            // nonzero.
            while (lastPoint > firstPoint + 1 && Points[firstPoint].Point3D.DistanceTo(Points[lastPoint].Point3D)<0.001)
            {
                lastPoint--;
            }

            //Add the first and last index to the keepers
            pointIndexsToKeep.Add(firstPoint);
            pointIndexsToKeep.Add(lastPoint);

            DouglasPeuckerReduction(Points, firstPoint, lastPoint,
            Tolerance, ref pointIndexsToKeep);

            // Points outside the tolerance test are kept anyway when either angle code is ANGLED,
            // including points after a trimmed last index.
            for (int i =0;i<Points.Count; ++i)
            {
                if (!pointIndexsToKeep.Contains(i))
                {
                    if (Points[i].AngleInCode == EnumAngleCode.ANGLED ||
                        Points[i].AngleOutCode == EnumAngleCode.ANGLED)
                    {
                        pointIndexsToKeep.Add(i);
                    }
                }
            }

            List<CurvePoint> returnPoints = new List<CurvePoint>();
            // The indices are added in recursion order, so sorting restores curve order.
            pointIndexsToKeep.Sort();
            foreach (int index in pointIndexsToKeep)
            {
                returnPoints.Add(Points[index]);
            }

            return returnPoints;
        }


        /// <summary>
        /// The span's end points lie on the chord and score zero, so any index it adds falls
        /// strictly inside the span and is never a duplicate. Each half is then reduced again
        /// around that index.
        /// </summary>
        private static void DouglasPeuckerReduction(List<CurvePoint>
        points, Int32 firstPoint, Int32 lastPoint, Double tolerance,
        ref List<Int32> pointIndexsToKeep)
        {
            Double maxDistance = 0;
            Int32 indexFarthest = 0;

            for (Int32 index = firstPoint; index < lastPoint; index++)
            {
                Double distance = PerpendicularDistance(points[firstPoint],
                points[lastPoint], points[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            if (maxDistance > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);

                DouglasPeuckerReduction(points, firstPoint,
                indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(points, indexFarthest,
                lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        /// <summary>
        /// The distance of a point from a line made from point1 and point2.
        /// </summary>
        /// <param name="Point1">Point1 as CurvePoint</param>
        /// <param name="Point2">Point2 as CurvePoint</param>
        /// <param name="Point">Point to compare against as CurvePoint</param>
        /// <returns>The distance as a double.</returns>
        private static Double PerpendicularDistance
        (CurvePoint Point1, CurvePoint Point2, CurvePoint Point)
        {
            Double bottom = Point1.Point3D.DistanceTo(Point.Point3D);
            Double side1 = Point1.Point3D.DistanceTo(Point2.Point3D);
            Double side2 = Point2.Point3D.DistanceTo(Point.Point3D);
            Double s = (bottom + side1 + side2) / 2;
            // Heron's formula gives the triangle's area from its three sides, and twice the area
            // over the base side1 is the height. For sides 1.118, 2 and 1.118, s is 2.118, the
            // area is 0.5 and the height is 0.5.
            Double height = Math.Sqrt(s * (s - bottom) * (s - side1) * (s - side2)) / side1 * 2;

            return height;
        }

        /// <summary>
        /// Selects the points whose in-code and out-code are both ANGLED.
        /// </summary>
        public static List<CurvePoint> GetFreePoints(this Curve curve)
        {

            List<CurvePoint> freePoints = new List<CurvePoint>();

            freePoints = curve.CurvePoints.FindAll(c => c.AngleInCode.Equals(EnumAngleCode.ANGLED) && c.AngleOutCode.Equals(EnumAngleCode.ANGLED));

            return freePoints;

        }

        public static List<CurvePoint> FindKnucklePoints(this Curve curve, double maxZ = double.MaxValue, double minZ = double.MinValue)
        {
            List<CurvePoint> KnuclePoints = new List<CurvePoint>();
            // Only interior points are checked. When the curve has segments, the point's stored
            // directions give the turn. Otherwise, both codes must be ANGLED and the chords to the
            // neighbours must turn by more than 5.
            for (int i = 1; i < curve.CurvePoints.Count - 1; ++i)
            {
                if (curve.Segments.Count > 0)
                {
                    if (Math.Abs(Vector3D.AngleBetween(curve.CurvePoints[i].DirectionIn, curve.CurvePoints[i].DirectionOut)) > 5 &&
                        curve.CurvePoints[i].Z <= maxZ && curve.CurvePoints[i].Z >= minZ)
                    {
                        KnuclePoints.Add(curve.CurvePoints[i]);
                    }
                }
                else
                {
                    if (curve.CurvePoints[i].AngleInCode == EnumAngleCode.ANGLED &&
                        curve.CurvePoints[i].AngleOutCode == EnumAngleCode.ANGLED &&
                        curve.CurvePoints[i].Z <= maxZ && curve.CurvePoints[i].Z >= minZ &&
                        Math.Abs(Vector3D.AngleBetween(new Vector3D(curve.CurvePoints[i].X - curve.CurvePoints[i-1].X, curve.CurvePoints[i].Y - curve.CurvePoints[i-1].Y, curve.CurvePoints[i].Z - curve.CurvePoints[i-1].Z), 
                        new Vector3D(curve.CurvePoints[i + 1].X - curve.CurvePoints[i].X, curve.CurvePoints[i+1].Y - curve.CurvePoints[i].Y, curve.CurvePoints[i+1].Z - curve.CurvePoints[i].Z))) > 5)
                    {
                        KnuclePoints.Add(curve.CurvePoints[i]);
                    }
                }
            }

            return KnuclePoints;
            
        }

        /// <summary>
        /// Looks for the curve points nearest two probes that share the first point's X and swap
        /// the fixed Y and Z values. The second is added only when it differs from the first.
        /// </summary>
        public static List<CurvePoint> FindDeckCorner (this Curve cs)
        {
            List<CurvePoint> pointList = new List<CurvePoint>();

            var p1 = NearestPoint(cs, cs.CurvePoints[0].X, 999, 99);
            var p2 = NearestPoint(cs, cs.CurvePoints[0].X, 99, 999);

            if (p1 != null)
            {
                pointList.Add(p1);
            }
            if (p1 != null && p2 != null && p1 != p2)
            {
                pointList.Add(p2);
            }

            return pointList;
        }

        /// <summary>
        /// Uses true distance and keeps the first of tied points; returns null when the curve has
        /// no points.
        /// </summary>
        public static CurvePoint NearestPoint(this Curve cs, double x, double y, double z)
        {
            Double min = Double.MaxValue;
            Double tmp;
            CurvePoint point = null;
            Point3D Origin = new Point3D(x, y, z);
            
            foreach (CurvePoint cp in cs.CurvePoints)
            {
                tmp = Origin.DistanceTo(cp.Point3D);
                if (tmp < min)
                {
                    min = tmp;
                    point = cp;
                }
            }

            return point;
        }
        
    }
}
