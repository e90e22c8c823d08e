/*
 * Represents a plane by the coefficients of A·x + B·y + C·z + D = 0, with ways to build it and to
 * test points and lines against it. A plane can come from a point and a normal, from two points,
 * or from three or four points. The three- and four-point builders store the corner points and
 * then get a unit normal from Create. The point-normal builders set the coefficients directly and
 * leave the normal unscaled, so the distance formulas divide by A²+B²+C² instead of assuming unit
 * length. Only the quadrilateral test reads the stored corners again.
 */
using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class ProjectionPlane
    {
        /// <summary>
        /// Corner points kept by the multi-point builders; PointIn4PointPlane reads them in the
        /// order p1, p2, p3, p4.
        /// </summary>
        private Point3DS _p1;
        private Point3DS _p2;
        private Point3DS _p3;
        private Point3DS _p4;
        /// <summary>
        /// Plane coefficients: (A, B, C) is the normal and D the offset, so a point on the plane
        /// gives A·x+B·y+C·z+D = 0.
        /// </summary>
        private double _A;
        private double _B;
        private double _C;
        private double _D;

        /// <summary>
        /// Paired with SetNonPublicMembersAfterOpen, so a save followed by an open gives back the
        /// same coefficients and corners.
        /// </summary>
        public void GetNonPublicMembersForSave(out double a, out double b, out double c, out double d, out Point3DS p1, out Point3DS p2, out Point3DS p3, out Point3DS p4)
        {
            a = _A;
            b = _B;
            c = _C;
            d = _D;

            p1 = _p1;
            p2 = _p2;
            p3 = _p3;
            p4 = _p4;
        }

        public void SetNonPublicMembersAfterOpen(double a, double b, double c, double d, Point3DS p1, Point3DS p2, Point3DS p3, Point3DS p4)
        {
            _A = a;
            _B = b;
            _C = c;
            _D = d;

            _p1 = p1;
            _p2 = p2;
            _p3 = p3;
            _p4 = p4;
        }
        public ProjectionPlane(Plane plane)
        {
            _A = plane.A;
            _B = plane.B;
            _C = plane.C;
            _D = plane.D;
        }

        public ProjectionPlane()
        {
            //everything  0
        }

        public void CreatePointNormalPlane(Point3D p1, Vector3D n)
        {
            _A = n.X;
            _B = n.Y;
            _C = n.Z;
            // D = -(n·p1), so that p1 satisfies the equation; for n=(0,0,1) and p1=(0,0,2), D = -2
            // and the plane is z = 2.
            _D = -p1.X * _A - p1.Y * _B - p1.Z * _C;
        }

        public void CreatePointNormalPlane(Point3D p1, Point3D p2)
        {
            // The normal points from p1 toward p2, keeps their distance as its length, and the
            // plane passes through p1.
            Vector3D normal = p2 - p1;
            CreatePointNormalPlane(p1, normal);
        }

        public void CreateParallelAxisTwoPointsPlane(Point3D p1, Point3D p2, Vector3D p)
        {
            // Offsetting p1 along p gives a third point, so the plane contains p1, p2 and the
            // direction p.
            Point3D p3 = p1 + p;
            Create3PointPlane(p1, p2, p3);
        }

        public void Create3PointPlane(CurvePoint p1, CurvePoint p2, CurvePoint p3)
        {
            _p1.X = p1.X;
            _p1.Y = p1.Y;
            _p1.Z = p1.Z;

            _p2.X = p2.X;
            _p2.Y = p2.Y;
            _p2.Z = p2.Z;

            _p3.X = p3.X;
            _p3.Y = p3.Y;
            _p3.Z = p3.Z;

            // Create works from the stored _p1, _p2 and _p3, so they must be set before it runs.
            Create();
        }

        public void Create3PointPlane(Point3D p1, Point3D p2, Point3D p3)
        {
            _p1 = p1;
            _p2 = p2;
            _p3 = p3;
            Create();
        }

        /// <summary>
        /// The plane is defined by the first three points only; p4 is stored for PointIn4PointPlane
        /// and should lie in the same plane.
        /// </summary>
        public void Create4PointPlane(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
        {
            _p1 = p1;
            _p2 = p2;
            _p3 = p3;
            _p4 = p4;

            Create();
        }

        private void Create()
        {
            Vector3D vector1 = (Vector3D)(_p2 - _p1);
            Vector3D vector2 = (Vector3D)(_p3 - _p1);
            // The normal is (p2-p1)×(p3-p1), so its direction follows the winding p1→p2→p3;
            // swapping p2 and p3 flips the sign of every coefficient and of every signed result.
            Vector3DS crossed = (Vector3DS)Vector3D.CrossProduct(vector1, vector2);
            crossed.Normalize();
            _A = crossed.X;
            _B = crossed.Y;
            _C = crossed.Z;
            _D = -_p1.X * _A - _p1.Y * _B - _p1.Z * _C;
        }

        public bool IsCrossing(Point3D p1, Point3D p2)
        {
            // Evaluating the plane function at each endpoint gives a value whose sign tells which
            // side the point lies on.
            double val1 = _A * p1.X + _B * p1.Y + _C * p1.Z + _D;
            double val2 = _A * p2.X + _B * p2.Y + _C * p2.Z + _D;
            // A zero value counts as crossing, so an endpoint on the plane is enough; for plane
            // z=2, endpoints at z=1 and z=3 give -1 and 1 (true), while z=3 and z=5 give false.
            if (val1 >= 0 && val2 <= 0)
                return true;

            if (val1 <= 0 && val2 >= 0)
                return true;

            return false;
        }

        public double DistanceToSquared(PointObject pt)
        {
            // The squared distance is (A·x+B·y+C·z+D)²/(A²+B²+C²); for plane z=2 and the point
            // (0,0,5) this gives 9.
            double distance = (pt.X * _A + pt.Y * _B + pt.Z * _C + _D) * (pt.X * _A + pt.Y * _B + pt.Z * _C + _D) / (_A * _A + _B * _B + _C * _C);
            return distance;
        }

        public double DistanceToSquared(Point3D pt)
        {
            double distance = (pt.X * _A + pt.Y * _B + pt.Z * _C + _D) * (pt.X * _A + pt.Y * _B + pt.Z * _C + _D) / (_A * _A + _B * _B + _C * _C);
            return distance;
        }

        public double DistanceToSquared(Point3DS pt)
        {
            double distance = (pt.X * _A + pt.Y * _B + pt.Z * _C + _D) * (pt.X * _A + pt.Y * _B + pt.Z * _C + _D) / (_A * _A + _B * _B + _C * _C);
            return distance;
        }

        public double DistanceSquaredFromPlaneSigned(Point3D point)
        {
            double length = _A * point.X + _B * point.Y + _C * point.Z + _D;
            // Multiplying by |length| keeps the squared distance but keeps the side as its sign;
            // for plane z=2 the point (0,0,-1) gives -9.
            return length * Math.Abs(length) / (_A * _A + _B * _B + _C * _C);
        }

        public bool IsPointInPlane(Point3D pt, double delta)
        {
            // Squared distances are compared with delta², so no root is taken; a point exactly at
            // distance delta counts as outside.
            return Math.Abs(DistanceToSquared(pt)) < delta * delta;
        }

        public bool IsPointInPlane(Point3DS pt, double delta)
        {
            return Math.Abs(DistanceToSquared(pt)) < delta * delta;
        }

        public bool IsPointInPlane(PointObject pt, double delta)
        {
            return Math.Abs(DistanceToSquared(pt)) < delta * delta;
        }

        public Point3D Intersect(Point3D p1, Point3D p2)
        {
            Vector3DS lineVector = (Vector3DS)(p2 - p1);
            // With a unit direction, t is the signed distance from p1 to the hit point along the
            // infinite line, so the result may lie beyond p2 or before p1.
            lineVector.Normalize();
            double t = (-_A * p1.X - _B * p1.Y - _C * p1.Z - _D) / (_A * lineVector.X + _B * lineVector.Y + _C * lineVector.Z);
            return new Point3DS
            {
                X = p1.X + lineVector.X * t,
                Y = p1.Y + lineVector.Y * t,
                Z = p1.Z + lineVector.Z * t
            };
        }

        public double ProjectX(double y, double z)
        {
            // Solves the plane equation for x; for plane x+2y+z-4=0, ProjectX(1,1) = (-2-1+4)/1 =
            // 1. This needs a nonzero _A, and the same holds for _B in ProjectY and _C in
            // ProjectZ.
            return (-_B * y - _C * z - _D) / _A;
        }

        public double ProjectY(double x, double z)
        {
            return (-_A * x - _C * z - _D) / _B;
        }

        public double ProjectZ(double x, double y)
        {
            return (-_A * x - _B * y - _D) / _C;
        }

        public void Project(CurvePoint cp)
        {
            // A property cannot be passed by ref, so the point is read, projected and written
            // back.
            Point3D p3D = cp.Point3D;
            Project(ref p3D);
            cp.Point3D = p3D;
        }

        public void Project(ref Point3D p3D)
        {
            var plane = new Plane(_A, _B, _C, _D);
            Point3D XX = plane.GetProjectedPoint(p3D);
            p3D = new Point3D(XX.X, XX.Y, XX.Z);
        }

        public Vector3D GetProjectedVector(Vector3D vector)
        {
            var plane = new Plane(_A, _B, _C, _D);
            // Subtracts the normal component (v·n)n/|n|², which leaves the part of the vector
            // lying in the plane.
            Vector3D vectorProjectedOnPlane = vector - plane.Normal * Vector3D.DotProduct(vector, plane.Normal) / plane.Normal.LengthSquared;
            return vectorProjectedOnPlane;
        }

        public bool PointIn4PointPlane(Point3D p)
        {
            return PointInRectangle(p, _p1, _p2, _p3, _p4);
        }

        public static bool PointInRectangle(Point3D p, Point3D a, Point3D b, Point3D c, Point3D d)
        {
            // Splits the quadrilateral along the diagonal a–c into triangles abc and acd, so the
            // corners must be given in order around its edge.
            if (PointInTriangle(p, a, b, c) || PointInTriangle(p, a, c, d))
                return true;

            return false;
        }

        public static bool PointInTriangle(Point3D p, Point3D a, Point3D b, Point3D c)
        {
            // A point is inside when, for each edge, it lies on the same side as the vertex
            // opposite that edge.
            if (IsSameSide(p, a, b, c) &&
                IsSameSide(p, b, a, c) &&
                IsSameSide(p, c, a, b))
                return true;

            return false;
        }

        private static bool IsSameSide(Point3D p1, Point3D p2, Point3D a, Point3D b)
        {
            // The cross products of the edge with each point both point along the same normal when
            // the points are on one side, which gives a nonnegative dot product.
            Vector3D crossLabP1 = Vector3D.CrossProduct(b - a, p1 - a);
            Vector3D crossLabP2 = Vector3D.CrossProduct(b - a, p2 - a);
            // The tolerance lets points on an edge, or just past it, count as inside.
            if (Vector3D.DotProduct(crossLabP1, crossLabP2) >= 0 - Tolerance.Default)
                return true;
            return false;
        }
    }
}
