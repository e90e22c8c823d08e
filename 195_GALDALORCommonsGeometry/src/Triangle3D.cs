/*
 * A triangle in 3D with settable corners. It offers a midpoint, a normal, an area, a plane test
 * and a containment test, and intersections with a line and with a plane. The midpoint, area and
 * plane split are delegated to TriangleHelper, and the line intersection combines Normal with
 * IsPointInTriangle.
 */
using System;

namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;
    public class Triangle3D
    {
        internal Point3D point1;
        internal Point3D point2;
        internal Point3D point3;

        public Triangle3D(Point3D p1, Point3D p2, Point3D p3)
        {
            point1 = p1;
            point2 = p2;
            point3 = p3;
        }

        public Point3D Point1
        {
            get { return point1; }
            set { point1 = value; }
        }

        public Point3D Point2
        {
            get { return point2; }
            set { point2 = value; }
        }

        public Point3D Point3
        {
            get { return point3; }
            set { point3 = value; }
        }

        public Point3D Middle()
        {
            return TriangleHelper.Midpoint(point1, point2, point3);
        }

        public Vector3D Normal()
        {
            // Not normalised: the length is twice the triangle's area, and the direction follows
            // the winding point1, point2, point3.
            return Vector3D.CrossProduct(point2 - point1, point3 - point1);
        }

        public Double  Area()
        {
            return TriangleHelper.Area(point1, point2, point3);
        }

        public bool PointInPlane( Point3D  p, Double eps)
        {
             // Because the normal is not unit length, d is the distance to the plane multiplied by
             // twice the area, so eps scales with the size of the triangle.
             double d = Vector3D.DotProduct(point1 - p, Normal());
             return Math.Abs(d) < eps;
        }

        public bool IsPointInTriangle( Point3D p)
        {
            // A point lying exactly on an edge counts as inside, because IsSameSide accepts a zero
            // dot product.
            return 
                IsSameSide(p,point1,point2,point3) && 
                IsSameSide(p,point2,point1,point3) &&
                IsSameSide(p,point3,point1,point2);
        }

        public bool LineIntersection(Point3D p1, Point3D p2, out Point3D intersection)
        {
            Vector3D normal = Normal(); 

            Point3D Q = point1;
            double d = Vector3D.DotProduct(normal, (Q - p1));
            double e = Vector3D.DotProduct(normal, (p2 - p1));
            if ( e == 0 ) //ray is parallel to the plane or on the plane
            {
                intersection = Point3D.Undefined; 
                return false;
            }

            // k is not clamped to 0..1, so the test uses the infinite line through p1 and p2.
            // Example: p1 = (0,0,1) and p2 = (0,0,-1) with a triangle in z = 0 and normal (0,0,c)
            // give d = -c and e = -2c. Then k = 0.5 and the intersection is (0,0,0).
            Double  k = d / e;
            intersection = p1 + (k * ( p2 - p1 ));

            return IsPointInTriangle(intersection);
        }

        public Boolean PlaneIntersection(Plane p, out Point3D[] result, out bool[] isAbove, out Point3D[] splitSegments)
        {
           return TriangleHelper.PlaneSplit(point1, point2, point3, p.Normal, p.Position, out result, out isAbove, out splitSegments);
        }

        public override String ToString()
        {
            return String.Format("[{0} {1} {2}]", Point1, Point2, Point3);
        }

        /// <summary>
        /// True when p1 and p2 lie on the same side of the line through a and b, judged by whether
        /// their cross products with b - a point the same way.
        /// </summary>
        private static Boolean IsSameSide(Point3D p1, Point3D p2 , Point3D a, Point3D b)
        {
            Vector3D cp1 = Vector3D.CrossProduct(b - a, p1 - a);
            Vector3D cp2 = Vector3D.CrossProduct(b - a, p2 - a);
            return Vector3D.DotProduct(cp1, cp2) >= 0;
        }
    }
}
