using System;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Plane through a position with a normal; the normal is kept as given. Distances are
    /// signed: positive on the side the normal points to.
    /// </summary>
    public struct Plane
    {
        public Plane(Point3D position, Vector3D normal)
        {
            Position = position;
            Normal = normal;
        }

        /// <summary>
        /// The plane A*x + B*y + C*z + D = 0: normal (A, B, C), through the point of it nearest the origin.
        /// </summary>
        public Plane(double a, double b, double c, double d)
        {
            Normal = new Vector3D(a, b, c);
            double scale = -d / (a * a + b * b + c * c);
            Position = new Point3D(a * scale, b * scale, c * scale);
        }

        /// <summary>The plane through three points; the normal is (p1 - p0) x (p2 - p0).</summary>
        public Plane(Point3D p0, Point3D p1, Point3D p2)
            : this(p0, Vector3D.CrossProduct(p1 - p0, p2 - p0))
        {
        }

        /// <summary>A plane with an undefined position and a zero normal.</summary>
        public static Plane Undefined => new Plane(Point3D.Undefined, new Vector3D(0, 0, 0));

        public Point3D Position { get; set; }
        public Vector3D Normal { get; set; }

        // Coefficients of the plane equation A*x + B*y + C*z + D = 0.
        public double A => Normal.X;
        public double B => Normal.Y;
        public double C => Normal.Z;
        public double D => -(Normal.X * Position.X + Normal.Y * Position.Y + Normal.Z * Position.Z);

        public double DistanceTo(Point3D point)
        {
            return Vector3D.DotProduct(Normal, point - Position) / Normal.Length;
        }

        /// <summary>
        /// 1 on the side the normal points to, -1 on the other side, 0 in the plane.
        /// </summary>
        public int GetPointSide(Point3D point)
        {
            return Math.Sign(Vector3D.DotProduct(Normal, point - Position));
        }

        public bool IsPointInPlane(Point3D point, double tolerance)
        {
            return Math.Abs(DistanceTo(point)) <= tolerance;
        }

        /// <summary>
        /// Where the line through p1 and p2 crosses the plane; Point3D.Undefined when the line
        /// runs parallel to it.
        /// </summary>
        public Point3D LineIntersection(Point3D p1, Point3D p2)
        {
            Vector3D direction = p2 - p1;
            double denominator = Vector3D.DotProduct(Normal, direction);
            if (denominator == 0)
            {
                return Point3D.Undefined;
            }
            return p1 + (Vector3D.DotProduct(Normal, Position - p1) / denominator) * direction;
        }

        public Point3D GetProjectedPoint(Point3D point)
        {
            return point - (Vector3D.DotProduct(Normal, point - Position) / Normal.LengthSquared) * Normal;
        }

        /// <summary>
        /// The point of the line where this plane and the other cross that lies nearest the
        /// global origin; undefined when the planes are parallel.
        /// </summary>
        public Point3D GetPlaneIntersectionPoint(Plane other)
        {
            Vector3D n1 = Normal;
            Vector3D n2 = other.Normal;
            Vector3D direction = Vector3D.CrossProduct(n1, n2);
            double denominator = direction.LengthSquared;
            if (denominator == 0)
            {
                return Point3D.Undefined;
            }

            double h1 = Vector3D.DotProduct(n1, (Vector3D)Position);
            double h2 = Vector3D.DotProduct(n2, (Vector3D)other.Position);
            double n12 = Vector3D.DotProduct(n1, n2);
            Vector3D p = ((h1 * n2.LengthSquared - h2 * n12) * n1 + (h2 * n1.LengthSquared - h1 * n12) * n2) / denominator;
            return (Point3D)p;
        }
    }
}
