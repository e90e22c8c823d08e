/*
 * Extension methods over CurveConcept objects and Point3DExt lists that query curve geometry and
 * set per-point angle codes. The marking methods walk consecutive point pairs of CurvePlanePoints
 * and change AngleInCode/AngleOutCode in place. They set STRAIT on short segments inside a Z band,
 * and ANGLED on long or near-level segments, so the code left on a point depends on which of them
 * ran last. The query methods read Curve.CurvePoints and return the minimum Z, a single nearest
 * point, or new Point3DExt lists that pair each found point with its CurveConcept.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.ImportExport
{
    public static class CurveConceptExtensions
    {
        /// <summary>
        /// Lowest Z over every point of every curve; returns Double.MaxValue when the list or all
        /// curves are empty.
        /// </summary>
        public static double MinZ(this List<CurveConcept> curves)
        {
            double minZ = Double.MaxValue;

            foreach(CurveConcept curve in curves)
            {
                foreach(CurvePoint cp in curve.Curve.CurvePoints)
                {
                    if(cp.Point3D.Z < minZ)
                    {
                        minZ = cp.Point3D.Z;
                    }
                }
            }

            return minZ;
        }

        /// <summary>
        /// Marks short segments as STRAIT at both ends, but only where the segment's end point (not
        /// its start) has Z in [minZ, maxZ]. For example, with maxLength 0.5 and maxZ 10, a
        /// 0.3-long segment ending at Z 4 gets STRAIT as the end's in-code and the start's
        /// out-code. The default minZ of -9999.99 leaves only maxZ as a limit.
        /// </summary>
        public static void SoftenShortSegmentsBetweenZ(this CurveConcept curve, double maxLength, double maxZ, double minZ = -9999.99)
        {
            CurvePointConcept prevCpc = null;
            int cpIdx = 0;
            foreach (CurvePointConcept cpc in curve.CurvePlanePoints)
            {
                cpIdx++;
                // The first point has no predecessor, so the loop only remembers it.
                if (prevCpc != null)
                {
                    if (cpc.Point.Point3D.Z <= maxZ)
                    {
                        if (cpc.Point.Point3D.Z >= minZ)
                        {
                            if (cpc.Point.Point3D.DistanceTo(prevCpc.Point.Point3D) < maxLength)
                            {
                                cpc.AngleInCode = EnumAngleCode.STRAIT;
                            }
                            if (cpIdx > 1)  //Hammer's not supported when FirstPoint has angle < 180 deg. 
                            {
                                if (cpc.Point.Point3D.DistanceTo(prevCpc.Point.Point3D) < maxLength)
                                {
                                    prevCpc.AngleOutCode = EnumAngleCode.STRAIT;
                                }
                            }
                        }
                    }
                }
                prevCpc = cpc;
            }
        }

        /// <summary>
        /// Sets ANGLED on both ends of every segment whose length is at least the given length,
        /// including one exactly equal to it.
        /// </summary>
        public static void MakeLongLinesStraight(this CurveConcept curve, double length)
        {
            CurvePointConcept prevCpc = null;
            foreach (CurvePointConcept cpc in curve.CurvePlanePoints)
            {
                if (prevCpc != null)
                {
                    if (prevCpc.Point.Point3D.DistanceTo(cpc.Point.Point3D) >= length)
                    {
                        prevCpc.AngleOutCode = EnumAngleCode.ANGLED;
                        cpc.AngleInCode = EnumAngleCode.ANGLED;
                    }
                }
                prevCpc = cpc;
            }
        }

        /// <summary>
        /// Sets ANGLED on both ends of every segment whose two Z values differ by at most epsilon.
        /// </summary>
        public static void MakeHorizontalLinesStraight(this CurveConcept curve, double epsilon)
        {
            CurvePointConcept prevCpc = null;
            foreach (CurvePointConcept cpc in curve.CurvePlanePoints)
            {
                if (prevCpc != null)
                {
                    if (Math.Abs(prevCpc.Point.Point3D.Z - cpc.Point.Point3D.Z) <= epsilon)
                    {
                        prevCpc.AngleOutCode = EnumAngleCode.ANGLED;
                        cpc.AngleInCode = EnumAngleCode.ANGLED;
                    }
                }
                prevCpc = cpc;
            }
        }

        /// <summary>
        /// Probes the curve from two origins that share the first curve point's X and swap the
        /// fixed Y and Z values. It returns one point, or two when the probes land on different
        /// points.
        /// </summary>
        public static List<Point3DExt> FindDeckCorner(this CurveConcept cs)
        {
            List<Point3DExt> pointList = new List<Point3DExt>();

            var p1 = NearestPoint(cs, cs.Curve.CurvePoints[0].X, 999, 99);
            var p2 = NearestPoint(cs, cs.Curve.CurvePoints[0].X, 99, 999);

            if(!Point3D.IsUndefined(p1))
            {
                pointList.Add(new Point3DExt(p1,cs));
            }
            if(!Point3D.IsUndefined(p1) && !Point3D.IsUndefined(p2) && p1!=p2)
            {
                pointList.Add(new Point3DExt(p2, cs));
            }

            return pointList;
        }

        /// <summary>
        /// Compares squared lengths, which picks the same point as true distance without a square
        /// root. The strict less-than keeps the first of tied points. The result is
        /// Point3D.Undefined when the curve has no points.
        /// </summary>
        public static Point3D NearestPoint(this CurveConcept cs, double x, double y, double z)
        {
            Double min = Double.PositiveInfinity;
            Double tmp;
            Point3D point = Point3D.Undefined;
            Point3D Origin = new Point3D(x, y, z);
            
            foreach (CurvePoint cp in cs.Curve.CurvePoints)
            {
                tmp = (Origin - cp.Point3D).LengthSquared;
                if (tmp < min)
                {
                    min = tmp;
                    point = cp.Point3D;
                }
            }

            return point;
        }

        /// <summary>
        /// Only interior points are tested, so curves with fewer than three points give an empty
        /// list. The defaults accept any Z.
        /// </summary>
        public static List<Point3DExt> FindKnucklePoints(this CurveConcept curve, double maxZ = double.MaxValue, double minZ = double.MinValue)
        {
            List<Point3DExt> KnuclePoints = new List<Point3DExt>();
            for (int i = 1; i < curve.Curve.CurvePoints.Count - 1; ++i)
            {
                // With segments, the turn is read from the point's DirectionIn/DirectionOut.
                // Without them, the point must carry ANGLED in both codes, and the turn is
                // measured between the chords to its neighbours. In both cases it must exceed 5.
                if (curve.Curve.Segments.Count > 0)
                {
                    if (Math.Abs(Vector3D.AngleBetween(curve.Curve.CurvePoints[i].DirectionIn, curve.Curve.CurvePoints[i].DirectionOut)) > 5 &&
                        curve.Curve.CurvePoints[i].Z <= maxZ && curve.Curve.CurvePoints[i].Z >= minZ)
                    {
                        KnuclePoints.Add(new Point3DExt(curve.Curve.CurvePoints[i].Point3D, curve));
                    }
                }
                else
                {
                    if (curve.Curve.CurvePoints[i].AngleInCode == EnumAngleCode.ANGLED &&
                        curve.Curve.CurvePoints[i].AngleOutCode == EnumAngleCode.ANGLED &&
                        curve.Curve.CurvePoints[i].Z <= maxZ && curve.Curve.CurvePoints[i].Z >= minZ &&
                        Math.Abs(Vector3D.AngleBetween(new Vector3D(curve.Curve.CurvePoints[i].X - curve.Curve.CurvePoints[i - 1].X, curve.Curve.CurvePoints[i].Y - curve.Curve.CurvePoints[i - 1].Y, curve.Curve.CurvePoints[i].Z - curve.Curve.CurvePoints[i - 1].Z),
                        new Vector3D(curve.Curve.CurvePoints[i + 1].X - curve.Curve.CurvePoints[i].X, curve.Curve.CurvePoints[i + 1].Y - curve.Curve.CurvePoints[i].Y, curve.Curve.CurvePoints[i + 1].Z - curve.Curve.CurvePoints[i].Z))) > 5)
                    {
                        KnuclePoints.Add(new Point3DExt(curve.Curve.CurvePoints[i].Point3D, curve));
                    }
                }
            }

            return KnuclePoints;

        }

        /// <summary>
        /// Sets ANGLED in and out on each interior point where the incoming and outgoing chords
        /// turn by more than angDeg. The end points are never changed.
        /// </summary>
        public static void BreakLineAtAngleAbove(this List<Point3DExt> curve, double angDeg)
        {
            for (int i = 1; i < curve.Count - 1; ++i)
            {
                if (Math.Abs(Vector3D.AngleBetween(
                    new Vector3D(curve[i].point3D.X - curve[i - 1].point3D.X, curve[i].point3D.Y - curve[i - 1].point3D.Y, curve[i].point3D.Z - curve[i - 1].point3D.Z),
                    new Vector3D(curve[i + 1].point3D.X - curve[i].point3D.X, curve[i + 1].point3D.Y - curve[i].point3D.Y, curve[i + 1].point3D.Z - curve[i].point3D.Z))) > angDeg)
                {
                    curve[i].angleInCode = EnumAngleCode.ANGLED;
                    curve[i].angleOutCode = EnumAngleCode.ANGLED;
                }
            }
        }

        /// <summary>
        /// A NaN coordinate drops that axis from the distance. For example, X = NaN, Y = 0, Z = 5
        /// ranks points by distance in the Y-Z plane only. The result is null for a null or empty
        /// list, and ties keep the first point.
        /// </summary>
        public static Point3DExt Nearest(this List<Point3DExt> list, double X, double Y, double Z)
        {
            Point3DExt nearest = null;
            double distance = Double.PositiveInfinity;

            if (list != null)
            {
                foreach (Point3DExt l in list)
                {
                    double tmp_x = double.IsNaN(X) ? 0.0 : l.point3D.X - X;
                    double tmp_y = double.IsNaN(Y) ? 0.0 : l.point3D.Y - Y;
                    double tmp_z = double.IsNaN(Z) ? 0.0 : l.point3D.Z - Z;
                    double tmp_distance = (tmp_x * tmp_x + tmp_y * tmp_y + tmp_z * tmp_z);
                    if (tmp_distance < distance)
                    {
                        nearest = l;
                        distance = tmp_distance;
                    }
                }
            }

            return nearest;
        }
    }
}
