/*
 * Represents a 3D line segment from Start to End, with points found by a parameter t that is 0 at
 * Start and 1 at End. Length and two classifications of which coordinates change along the segment
 * are worked out on first read and cached. These classifications decide which 2D plane to project
 * onto. Line-line intersection chooses a plane shared by both segments, then hands the projected
 * problem to Poly3D. Static helpers give the distance from a point to the infinite line through
 * two points, and linear interpolation in a (U, V) plane.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class StraightLine
    {
        /// <summary>
        /// Public and writable; the cached length and classifications are filled on first read and
        /// are not cleared when Start or End is assigned later.
        /// </summary>
        public Point3DS Start;
        public Point3DS End;
        EnumProjection _activeSpace = EnumProjection.Undefined;

        EnumProjection ActiveSpace
        {
            get
            {
                // Undefined is both the "not yet computed" marker and a possible result, so a
                // segment that classifies as Undefined is classified again on every read.
                if (_activeSpace == EnumProjection.Undefined)
                    _activeSpace = GetActiveSpace();
                return _activeSpace;
            }
        }

        EnumProjection _inactiveComponent = EnumProjection.Undefined;

        EnumProjection InactiveComponent
        {
            get
            {
                if (_inactiveComponent == EnumProjection.Undefined)
                    _inactiveComponent = GetInactiveComponent();
                return _inactiveComponent;
            }
        }

        /// <summary>
        /// -1 marks "not computed"; a zero-length segment caches 0 because only negative values
        /// trigger GetLength.
        /// </summary>
        double _length = -1;

        public double Length
        {
            get
            {
                if (_length < 0)
                    _length = GetLength();
                return _length;
            }
        }

        double GetLength()
        {
            return (End - Start).Length;
        }

        public Point3D GetPoint(double t)
        {
            // Linear interpolation with no clamping, so t outside [0, 1] extrapolates beyond the
            // ends.
            return new Point3DS
            {
                X = Start.X + t * (End.X - Start.X),
                Y = Start.Y + t * (End.Y - Start.Y),
                Z = Start.Z + t * (End.Z - Start.Z)
            };
        }

        public List<Point3D> GetPoints(int numberOfInternalPoints, bool includeEndPoints)
        {
            var points = new List<Point3D>();
            // The step is 1/(n+1), so n internal points split the segment evenly; for n = 3 the
            // step is 0.25, giving t = 0.25, 0.5 and 0.75.
            double tincr = 1.0 /(numberOfInternalPoints +2.0 -1);
            // With endpoints, n = 0 returns just Start and End; without them it returns an empty
            // list.
            if (includeEndPoints)
                points.Add(Start);
            for(int i=1; i <= numberOfInternalPoints; i++) 
            {
                var point = new Point3DS
                {
                    X = Start.X + i*tincr * (End.X - Start.X),
                    Y = Start.Y + i*tincr * (End.Y - Start.Y),
                    Z = Start.Z + i*tincr * (End.Z - Start.Z)
                };
                points.Add(point);
            }
            if(includeEndPoints)
                points.Add(End);
            return points;
        }

        public Boolean GetPoint(EnumCoordinate axis, double value, out Point3D point)
        {
            // Callers get a default point whenever the method returns false.
            point = new Point3D();
            Double t;

            switch (axis)
            {
                case EnumCoordinate.X:
                    // If the segment barely changes along the requested axis, t cannot be solved,
                    // so the method reports no point rather than dividing by a near-zero span.
                    if (Math.Abs(End.X - Start.X) < Tolerance.Default) return false;
                    // Example: Start.X = 0, End.X = 10, value = 4 gives t = 0.4.
                    t = (value - Start.X) / (End.X - Start.X);
                    break;
                case EnumCoordinate.Y:
                    if (Math.Abs(End.Y - Start.Y) < Tolerance.Default) return false;
                    t = (value - Start.Y) / (End.Y - Start.Y);
                    break;
                case EnumCoordinate.Z:
                    if (Math.Abs(End.Z - Start.Z) < Tolerance.Default) return false;
                    t = (value - Start.Z) / (End.Z - Start.Z);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("axis", axis, null);
            }
            // Rejects values that fall beyond either end, allowing a Tolerance.Default margin in
            // t.
            if (t < -Tolerance.Default || t > 1 + Tolerance.Default) return false;

            point = GetPoint(t);
            return true;
        }

        public Point2D GetPoint2D(double t)
        {
            var point = GetPoint(t);
            {
                // Drops the constant coordinate and keeps the other two in axis order; an
                // Undefined classification falls back to the (Y, Z) pair.
                if (InactiveComponent == EnumProjection.X)
                    return new Point2D() { X = point.Y, Y = point.Z };
                else if (InactiveComponent == EnumProjection.Y)
                    return new Point2D() { X = point.X, Y = point.Z };
                else if (InactiveComponent == EnumProjection.Z)
                    return new Point2D() { X = point.X, Y = point.Y };
                else
                    return new Point2D() { X = point.Y, Y = point.Z };
            }
        }

        public Point2D GetPoint2D(double t, EnumProjection inactiveComponent)
        {
            var point = GetPoint(t);
            {
                if (inactiveComponent == EnumProjection.X)
                    return new Point2D() { X = point.Y, Y = point.Z };
                else if (inactiveComponent == EnumProjection.Y)
                    return new Point2D() { X = point.X, Y = point.Z };
                else if (inactiveComponent == EnumProjection.Z)
                    return new Point2D() { X = point.X, Y = point.Y };
                else
                    return new Point2D() { X = point.Y, Y = point.Z };
            }
        }

        public Double GetDerivativeX2D(EnumProjection inactiveComponent)
        {
            // Derivative with respect to t of the projected X coordinate; because the segment is
            // linear, this is the constant span of the coordinate kept as 2D X.
            if (inactiveComponent == EnumProjection.X)
                return End.Y - Start.Y;
            else if (inactiveComponent == EnumProjection.Y)
                return End.X - Start.X;
            else 
                return End.X - Start.X;
        }

        public Double GetDerivativeY2D(EnumProjection inactiveComponent)
        {
            // Derivative with respect to t of the projected Y coordinate, meaning the span of Z
            // when X or Y is dropped and the span of Y otherwise.
            if (inactiveComponent == EnumProjection.X)
                return End.Z - Start.Z;
            else if (inactiveComponent == EnumProjection.Y)
                return End.Z - Start.Z;
            else
                return End.Y - Start.Y;
        }

        public bool IsPointOnLine(Point3D pTest, double tolerance)
        {
            double tNotused;
            return IsPointOnLine(pTest, tolerance, out tNotused);
        }

        public bool IsPointOnLine(Point3D pTest, double tolerance, out double t)
        {
            // t reports where the test point falls along the segment, as computed by Poly3D.
            return Poly3D.IsPointOnLineSegment(pTest, Start, End, tolerance, out t);
        }

        EnumProjection GetInactiveComponent()
        {
            // Names an axis only when that coordinate is constant within 1e-5 and both others
            // change by more than 1e-5. Axis-parallel and degenerate segments return Undefined.
            if (Math.Abs(Start.X - End.X) < 1e-5 && Math.Abs(Start.Y - End.Y) > 1e-5 && Math.Abs(Start.Z - End.Z) > 1e-5)
                return EnumProjection.X;
            else if (Math.Abs(Start.Y - End.Y) < 1e-5 && Math.Abs(Start.X - End.X) > 1e-5 && Math.Abs(Start.Z - End.Z) > 1e-5)
                return EnumProjection.Y;
            else if (Math.Abs(Start.Z - End.Z) < 1e-5 && Math.Abs(Start.Y - End.Y) > 1e-5 && Math.Abs(Start.X - End.X) > 1e-5)
                return EnumProjection.Z;
            return EnumProjection.Undefined;
        }

        EnumProjection GetActiveSpace()
        {
            // Lists the coordinates that change by more than 1e-5: one constant coordinate gives a
            // plane, two give a single axis, and none gives XYZ. A zero-length segment, or a
            // difference of exactly 1e-5, falls through to Undefined.
            if (Math.Abs(Start.X - End.X) < 1e-5 && Math.Abs(Start.Y - End.Y) > 1e-5 && Math.Abs(Start.Z - End.Z) > 1e-5)
                return EnumProjection.YZ;
            else if (Math.Abs(Start.Y - End.Y) < 1e-5 && Math.Abs(Start.X - End.X) > 1e-5 && Math.Abs(Start.Z - End.Z) > 1e-5)
                return EnumProjection.XZ;
            else if (Math.Abs(Start.Z - End.Z) < 1e-5 && Math.Abs(Start.Y - End.Y) > 1e-5 && Math.Abs(Start.X - End.X) > 1e-5)
                return EnumProjection.XY;
            else if (Math.Abs(Start.X - End.X) > 1e-5 && Math.Abs(Start.Y - End.Y) < 1e-5 && Math.Abs(Start.Z - End.Z) < 1e-5)
                return EnumProjection.X;
            else if (Math.Abs(Start.X - End.X) < 1e-5 && Math.Abs(Start.Y - End.Y) > 1e-5 && Math.Abs(Start.Z - End.Z) < 1e-5)
                return EnumProjection.Y;
            else if (Math.Abs(Start.X - End.X) < 1e-5 && Math.Abs(Start.Y - End.Y) < 1e-5 && Math.Abs(Start.Z - End.Z) > 1e-5)
                return EnumProjection.Z;
            else if (Math.Abs(Start.X - End.X) > 1e-5 && Math.Abs(Start.Y - End.Y) > 1e-5 && Math.Abs(Start.Z - End.Z) > 1e-5)
                return EnumProjection.XYZ;

            return EnumProjection.Undefined;
        }

        public static Double DistanceFromPointToLine(Point3D pTest, Point3D p1, Point3D p2)
        {
            // The cross product's length equals the base |p2 - p1| times the perpendicular
            // distance. Example: p1 = (0,0,0), p2 = (2,0,0), pTest = (1,3,0) gives cross (0,0,6),
            // and 6 / 2 = 3. The distance is to the infinite line, and p1 equal to p2 divides by
            // zero.
            var v1 = pTest - p1;
            var v2 = pTest - p2;
            var cP = Vector3D.CrossProduct(v1, v2);
            return cP.Length / (p2 - p1).Length;
        }

        public static Double DistanceSquaredFromPointToLine(Point3D pTest, Point3D p1, Point3D p2)
        {
            var v1 = pTest - p1;
            var v2 = pTest - p2;
            var cP = Vector3D.CrossProduct(v1, v2);
            // Squaring the numerator and denominator avoids both square roots and keeps the ratio
            // exact.
            return cP.LengthSquared / (p2 - p1).LengthSquared;
        }


        public double DistanceFromPointToLine(Point3D pTest)
        {
            return DistanceFromPointToLine(pTest, Start, End);
        }
        public double DistanceSquaredFromPointToLine(Point3D pTest)
        {
            return DistanceSquaredFromPointToLine(pTest, Start, End);
        }

        public static bool IntersectLineLine(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, out Point3D pSol)
        {
            // Wraps the four points in temporary segments so the instance method can be reused.
            var line1 = new StraightLine()
            {
                Start = p11,
                End = p12
            };
            var line2 = new StraightLine()
            {
                Start = p21,
                End = p22
            };
            return line1.IntersectLineLine(line2, tolerance, out pSol);
        }
        public bool IntersectLineLine(StraightLine intLine, double tolerance, out Point3D pSol)
        {
            pSol = new Point3D();
            
            // The lines can only be intersected in 2D if a plane suitable for both is found;
            // otherwise the method gives up with the default point.
            var space = FindCommonIntersectionSpace(this, intLine);
            if (space == EnumProjection.Undefined)
                return false;
            
            var inactiveComponent = InactiveComponentFromActiveSpace(space);
            // The 2D intersection is delegated to Poly3D and pSol is whatever that call produces.
            if (Poly3D.IntersectTwoLines2DIterative(this, intLine, tolerance, inactiveComponent, out pSol))
                return true;
            return false;
        }

        static EnumProjection InactiveComponentFromActiveSpace(EnumProjection activeSpace)
        {
            // Maps a plane to the axis it leaves out; single axes, XYZ and Undefined map to
            // Undefined.
            if (activeSpace == EnumProjection.XY)
                return EnumProjection.Z;
            else if (activeSpace == EnumProjection.YZ)
                return EnumProjection.X;
            else if (activeSpace == EnumProjection.XZ)
                return EnumProjection.Y;
            else
                return EnumProjection.Undefined;
        }

        static EnumProjection FindCommonIntersectionSpace(StraightLine line1, StraightLine line2)
        {
            // The first three checks reject a segment parallel to one axis paired with a segment
            // lying in the plane perpendicular to that axis.
            if (line1.ActiveSpace == EnumProjection.X && line2.ActiveSpace == EnumProjection.YZ || line2.ActiveSpace == EnumProjection.X && line1.ActiveSpace == EnumProjection.YZ)
                return EnumProjection.Undefined;
            if (line1.ActiveSpace == EnumProjection.Y && line2.ActiveSpace == EnumProjection.XZ || line2.ActiveSpace == EnumProjection.Y && line1.ActiveSpace == EnumProjection.XZ)
                return EnumProjection.Undefined;
            if (line1.ActiveSpace == EnumProjection.Z && line2.ActiveSpace == EnumProjection.XY || line2.ActiveSpace == EnumProjection.Z && line1.ActiveSpace == EnumProjection.XY)
                return EnumProjection.Undefined;
            // An axis-parallel segment paired with a general XYZ segment is projected to XY for X
            // or Y, and to YZ for Z.
            if (line1.ActiveSpace == EnumProjection.X && line2.ActiveSpace == EnumProjection.XYZ || line2.ActiveSpace == EnumProjection.X && line1.ActiveSpace == EnumProjection.XYZ)
                return EnumProjection.XY;
            if (line1.ActiveSpace == EnumProjection.Y && line2.ActiveSpace == EnumProjection.XYZ || line2.ActiveSpace == EnumProjection.Y && line1.ActiveSpace == EnumProjection.XYZ)
                return EnumProjection.XY;
            if (line1.ActiveSpace == EnumProjection.Z && line2.ActiveSpace == EnumProjection.XYZ || line2.ActiveSpace == EnumProjection.Z && line1.ActiveSpace == EnumProjection.XYZ)
                return EnumProjection.YZ;
            // Otherwise the first segment's plane wins. For example, line1 in XY and line2 in YZ
            // use XY, and a plane segment paired with an XYZ segment uses that plane.
            if (line1.ActiveSpace == EnumProjection.XY || line1.ActiveSpace == EnumProjection.XZ || line1.ActiveSpace == EnumProjection.YZ)
                return line1.ActiveSpace;
            if (line2.ActiveSpace == EnumProjection.XY || line2.ActiveSpace == EnumProjection.XZ || line2.ActiveSpace == EnumProjection.YZ)
                return line2.ActiveSpace;
            if (line1.ActiveSpace == EnumProjection.XYZ && line2.ActiveSpace == EnumProjection.XYZ)
                return EnumProjection.XY;
            // Two axis-parallel segments, or any segment classified Undefined, reach this point
            // and get no common plane.
            return EnumProjection.Undefined;
        }

        public static double GetUOnLinearInterpolant(double v, double p1U, double p1V, double p2U, double p2V)
        {
            // Inverts the line through (p1U, p1V) and (p2U, p2V) to find u for a given v, which
            // needs p1U ≠ p2U and p1V ≠ p2V. Example: points (0,0) and (2,4) give slope 2, so v =
            // 3 yields u = 1.5.
            var slope = (p2V - p1V) / (p2U - p1U);
            return ((v - p1V) / slope + p1U);
        }

        public static double GetVOnLinearInterpolant(double u, double p1U, double p1V, double p2U, double p2V)
        {
            var slope = (p2V - p1V) / (p2U - p1U);
            // Evaluates the same line at u; with points (0,0) and (2,4), u = 1 yields v = 2. It
            // needs p1U ≠ p2U.
            return slope * (u - p1U) + p1V;
        }
    }
}
