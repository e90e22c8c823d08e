/*
 * Models points for surface geometry and the line tests built on them. Point3DS is a mutable
 * value-type point that converts implicitly to and from the library Point3D, so the two can be
 * used in place of each other. PointObject keeps its coordinates in a protected Point3DS field,
 * adds a name, an expression, an owning GeometryPart and lists of intersection curves, and
 * forwards its distance and position tests to that field. PointUV is a 2D parameter point that can
 * be linked to a CurvePoint. Poly3D holds static helpers that intersect lines and segments in 3D
 * or in a 2D projection, and that test whether points lie on lines or segments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Value type: assigning or passing a Point3DS copies its coordinates, so changing X on a copy
    /// leaves the source untouched.
    /// </summary>
    [Serializable]
    public struct Point3DS
    {
        /// <summary>
        /// a 3D point on a surface
        /// </summary>
        private double x, y, z;

        /// <summary>
        /// z defaults to 0, so the two-argument form gives a point in the z = 0 plane.
        /// </summary>
        public Point3DS(double x, double y, double z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double X { get => x; set => x = value; }
        public double Y { get => y; set => y = value; }
        public double Z { get => z; set => z = value; }

        /// <summary>
        /// These implicit conversions let a Point3DS be passed or returned wherever a Point3D is
        /// expected, and the reverse; Poly3D.IntersectionVerified relies on this when it assigns a
        /// Point3DS to an out Point3D.
        /// </summary>
        public static implicit operator Point3D(Point3DS a)
        {
            return new Point3D(a.x, a.y, a.z);
        }

        public static implicit operator Point3DS(Point3D a)
        {
            return new Point3DS { x = a.X, y = a.Y, z = a.Z };
        }

        /// <summary>
        /// The result is the displacement from point2 to point1. The mixed overloads below accept a
        /// library Point3D on either side and give the same component-wise difference.
        /// </summary>
        public static Vector3DS operator-(Point3DS point1, Point3DS point2)
        {
            return new Vector3DS(point1.X - point2.X, point1.Y - point2.Y, point1.Z - point2.Z);
        }

        public static Vector3DS operator -(Point3DS point1, Point3D point2)
        {
            return new Vector3DS(point1.X - point2.X, point1.Y - point2.Y, point1.Z - point2.Z);
        }
        public static Vector3DS operator -(Point3D point1, Point3DS point2)
        {
            return new Vector3DS(point1.X - point2.X, point1.Y - point2.Y, point1.Z - point2.Z);
        }

        /// <summary>
        /// Equality is approximate, using Tolerance.Default on each axis. It is therefore not
        /// transitive: with a tolerance of 0.1, x values 0, 0.06 and 0.12 make the first equal to
        /// the second and the second equal to the third, but the first not equal to the third.
        /// </summary>
        public static bool operator ==(Point3DS a, Point3DS b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Point3DS a, Point3DS b)
        {
            return !(a.Equals(b));
        }

        public bool Equals(Point3DS point)
        {
            return Equals(point, Tolerance.Default);
        }

        /// <summary>
        /// Every axis must differ by strictly less than tolerance, which makes this a box test
        /// rather than a distance test. A difference exactly equal to tolerance counts as unequal,
        /// and a tolerance of 0 makes even identical points unequal, because 0 &lt; 0 is false.
        /// </summary>
        public bool Equals(Point3DS point, double tolerance)
        {
            return Math.Abs(x - point.x) < tolerance && Math.Abs(y - point.y) < tolerance && Math.Abs(z - point.z) < tolerance;
        }

        /// <summary>
        /// Only a boxed Point3DS can match; any other object, including a boxed Point3D, returns
        /// false, because pattern matching does not apply the implicit conversions.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Point3DS a)
            {
                return Equals(a);
            }
            return false;
        }

        /// <summary>
        /// XOR of the exact coordinate hashes is order-insensitive, so (1,2,3) and (3,2,1) hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        /// <summary>
        /// All three ToString overloads convert to Point3D and use its formatting, so the text
        /// matches a Point3D with the same coordinates.
        /// </summary>
        public override string ToString()
        {
            return ((Point3D)this).ToString();
        }

        public string ToString(IFormatProvider provider)
        {
            return ((Point3D)this).ToString(provider);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return ((Point3D)this).ToString(format, provider);
        }

        /// <summary>
        /// Zeroes the coordinate named by plane, which projects onto the plane perpendicular to
        /// that axis; for example (1,2,3) with Y gives (1,0,3). Any value other than X, Y or Z
        /// returns the origin.
        /// </summary>
        public Point3DS ProjectToPlane(EnumCoordinate plane)
        {
            switch (plane)
            {
                case EnumCoordinate.X:
                    return new Point3DS(0, Y, Z);

                case EnumCoordinate.Y:
                    return new Point3DS(X, 0, Z);

                case EnumCoordinate.Z:
                    return new Point3DS(X, Y, 0);
            }

            return new Point3DS();
        }

        /// <summary>
        /// Both DistanceTo overloads take the square root of the matching DistanceToSquared.
        /// </summary>
        public double DistanceTo(Point3DS otherPoint)
        {
	        return Math.Sqrt(DistanceToSquared(otherPoint));
        }

        public double DistanceTo(Point3D otherPoint)
        {
	        return Math.Sqrt(DistanceToSquared(otherPoint));
        }

        /// <summary>
        /// Squared distance avoids the square root; when only comparing distances, compare these
        /// values or compare against a squared limit.
        /// </summary>
        public double DistanceToSquared(Point3DS otherPoint)
        {
	        double dx = x - otherPoint.x;
	        double dy = y - otherPoint.y;
	        double dz = z - otherPoint.z;
	        return dx * dx + dy * dy + dz * dz;
        }

        public double DistanceToSquared(Point3D otherPoint)
        {
	        double dx = x - otherPoint.X;
	        double dy = y - otherPoint.Y;
	        double dz = z - otherPoint.Z;
	        return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Each per-axis check rejects early once a single axis is already out of range, and the
        /// final check then requires the full Euclidean distance to be strictly below tolerance.
        /// The test is therefore a sphere, not the box that Equals uses: with tolerance 1 and
        /// differences (0.8, 0.8, 0), every axis passes (0.64 ≤ 1) but the sum 1.28 is not below 1,
        /// so the result is false.
        /// </summary>
        public bool SamePos(Point3D otherPoint, double tolerance)
        {
            double dx = x - otherPoint.X;
            if (dx * dx > tolerance * tolerance)
            {
                return false;
            }

            double dy = y - otherPoint.Y;
            if (dy * dy > tolerance * tolerance)
            {
                return false;
            }

            double dz = z - otherPoint.Z;
            if (dz * dz > tolerance * tolerance)
            {
                return false;
            }
            return dx * dx + dy * dy + dz * dz < tolerance * tolerance;
        }

        public bool SamePos(Point3DS otherPoint, double tolerance)
        {
            double dx = x - otherPoint.x;
            if (dx * dx > tolerance * tolerance)
            {
                return false;
            }
            double dy = y - otherPoint.y;
            if (dy * dy > tolerance * tolerance)
            {
                return false;
            }
            double dz = z - otherPoint.z;
            if (dz * dz > tolerance * tolerance)
            {
                return false;
            }
            return dx * dx + dy * dy + dz * dz < tolerance * tolerance;
        }
        /// <summary>
        /// An axis other than X, Y or Z returns -1, which callers cannot tell apart from a real
        /// coordinate of -1.
        /// </summary>
        public double GetCoordinate(EnumCoordinate axis)
        {
	        switch (axis)
	        {
            case EnumCoordinate.X:
                return x;
            case EnumCoordinate.Y:
		        return y;
	        case EnumCoordinate.Z:
		        return z;
	        default:
                return -1;
	        }
        }

        /// <summary>
        /// An axis other than X, Y or Z leaves the point unchanged without signalling.
        /// </summary>
        public void SetCoordinate(EnumCoordinate axis, double value)
        {
	        switch (axis)
	        {
            case EnumCoordinate.X:
                X = value;
                break;
	        case EnumCoordinate.Y:
                Y = value;
                break;
	        case EnumCoordinate.Z:
                Z = value;
                break;
	        default:
                    break;
	        }
        }
    }

    /// <summary>
    /// A reference-type point whose coordinates live in the protected struct field _point3D.
    /// Because that is a field and not a property, the X, Y and Z setters change it in place.
    /// </summary>
    [Serializable]
    public class PointObject : IPointObject
    {
        private string _name = "";
        private string _expression = "";

        public string Name { get => _name; set => _name = value; }
        public string Expression { get => _expression; set => _expression = value; }
        /// <summary>
        /// The getter builds a new Point3D, so a caller that changes the returned value does not
        /// move this point. The setter stores the value through the implicit conversion to
        /// Point3DS.
        /// </summary>
        public Point3D Point3D { get => new Point3D(_point3D.X, _point3D.Y , _point3D.Z); set => _point3D = value; }
        public GeometryPart GeometryPart { get; set; }

        protected Point3DS _point3D;
        /// <summary>
        /// AddIntersectionCurve and AddRangeIntersectionCurves skip null entries and curves that
        /// List.Contains already finds under default equality.
        /// </summary>
        public List<Curve> IntersectionCurves = new List<Curve>();
        public List<CurvePoint> TolerantPoints = new List<CurvePoint>();

        /// <summary>
        /// Leaves the point at the origin, with an empty Name and Expression and a null
        /// GeometryPart.
        /// </summary>
        public PointObject()
        {
        }
        
        public PointObject(Point3D p)
        {
            _point3D = p;
        }

        /// <summary>
        /// Writes through the X, Y and Z properties, which store into _point3D.
        /// </summary>
        public PointObject(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public PointObject(CurvePoint cp)
        {
            _point3D = cp.Point3D;
        }

        /// <summary>
        /// Copies the position, Expression, Name and GeometryPart reference. IntersectionCurves and
        /// TolerantPoints are not copied, so the new object starts with empty lists and shares the
        /// same GeometryPart instance.
        /// </summary>
        public PointObject(PointObject p3D)
        {
            this.Point3D = p3D.Point3D;
            Expression = p3D.Expression;
            Name = p3D.Name;
            this.GeometryPart = p3D.GeometryPart;
        }
        
        /// <summary>
        /// Contains is a linear scan, so adding n curves one by one costs on the order of n squared
        /// comparisons.
        /// </summary>
        public void AddIntersectionCurve(Curve curve)
        {
            if (curve == null)
                return;

            if(!IntersectionCurves.Contains(curve))
                 IntersectionCurves.Add(curve);
        }

        /// <summary>
        /// Each curve goes through AddIntersectionCurve, so nulls and duplicates are filtered the
        /// same way. Enumerating a null sequence throws.
        /// </summary>
        public void AddRangeIntersectionCurves(IEnumerable<Curve> curves)
        {
            foreach (Curve c in curves)
            {
                AddIntersectionCurve(c);
            }
        }

        /// <summary>
        /// Copies coordinates from this point into newPoint, not the other way round; name,
        /// expression and curve lists of newPoint stay as they were.
        /// </summary>
        public void Copy(PointObject newPoint)
        {
            newPoint.X = X;
            newPoint.Y = Y;
            newPoint.Z = Z;
        }

        public double X { get => _point3D.X;
            set => _point3D.X = value; }
        public double Y    { get => _point3D.Y; set => _point3D.Y = value; }
        public double Z { get => _point3D.Z; set => _point3D.Z = value; }

        public bool SamePos(PointObject otherPoint, double tolerance)
        {
            return _point3D.SamePos(otherPoint._point3D, tolerance);
        }

        /// <summary>
        /// Uses Tolerance.Snap and the sphere test of Point3DS.SamePos, unlike the == operator on
        /// Point3DS, which uses Tolerance.Default and a per-axis box.
        /// </summary>
        public bool SamePos(PointObject otherPoint)
        {
            return _point3D.SamePos(otherPoint._point3D, Tolerance.Snap);
        }

        public bool SamePos(Point3D otherPoint, double tolerance)
        {
            return _point3D.SamePos(otherPoint, tolerance);
        }

        public double DistanceToSquared(PointObject otherPoint)
        {
            return _point3D.DistanceToSquared(otherPoint._point3D);
        }

        public double DistanceToSquared(Point3D otherPoint)
        {
            return _point3D.DistanceToSquared(otherPoint);
        }

        public double DistanceToSquared(Point3DS otherPoint)
        {
            return _point3D.DistanceToSquared(otherPoint);
        }

        public double DistanceTo(PointObject otherPoint)
        {
            return _point3D.DistanceTo(otherPoint._point3D);
        }

        public double DistanceTo(Point3D otherPoint)
        {
            return _point3D.DistanceTo(otherPoint);
        }

        public double DistanceTo(Point3DS otherPoint)
        {
            return _point3D.DistanceTo(otherPoint);
        }

        /// <summary>
        /// The first overload fixes the tolerance at Tolerance.Snap and passes a fresh Point3D; the
        /// second lets the caller choose the tolerance and passes the struct field directly.
        /// </summary>
        public bool IsInPlane(OBBEBEX.One.Geometry.Plane plane)
        {
            Point3D p = new Point3D(_point3D.X, _point3D.Y, _point3D.Z);
            return plane.IsPointInPlane(p, Tolerance.Snap);
        }
        public bool IsInPlane(ProjectionPlane plane, double tolerance)
        {
            return plane.IsPointInPlane(_point3D, tolerance);
        }

        /// <summary>
        /// Explicit cast; the new object has an empty name and expression, no GeometryPart and
        /// empty curve lists.
        /// </summary>
        public static explicit operator PointObject(Point3D p)
        {
            return new PointObject(p);
        }

        /// <summary>
        /// Replaces only this object's position with the transformed position of originalPoint;
        /// name, expression and lists are left as they were. Derived classes can override it to
        /// copy more.
        /// </summary>
        public virtual void CopyFrom(PointObject originalPoint, TransformationInfo transInfo)
        {
            Point3D = transInfo.TransformPoint(originalPoint.Point3D);
        }

        /// <summary>
        /// Same convention as Point3DS.GetCoordinate: an axis outside X, Y and Z returns -1.
        /// </summary>
        public double GetCoordinate(EnumCoordinate axis)
        {
            switch (axis)
            {
                case EnumCoordinate.X:
                    return X;
                case EnumCoordinate.Y:
                    return Y;
                case EnumCoordinate.Z:
                    return Z;
                default:
                    return -1;
            }
        }

        public void SetCoordinate(EnumCoordinate axis, double value)
        {
            switch (axis)
            {
                case EnumCoordinate.X:
                    X = value;
                    break;
                case EnumCoordinate.Y:
                    Y = value;
                    break;
                case EnumCoordinate.Z:
                    Z = value;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// True when any coordinate's absolute value is strictly above 900. For example (0, -900.5,
        /// 0) gives true, while (900, 900, 900) gives false.
        /// </summary>
        public bool HasBigCoordinate()
        {
            if (Math.Abs(X) > 900d)
                return true;

            if (Math.Abs(Y) > 900d)
                return true;

            if (Math.Abs(Z) > 900d)
                return true;

            return false;
        }
    }

    /// <summary>
    /// A 2D parameter point. CurvePoint3D can link it to a curve point and is left out of XML
    /// serialization, so it comes back null after an XML round trip.
    /// </summary>
    [Serializable]
    public class PointUV
    {
        public double U { get; set; }
        public double V { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public CurvePoint CurvePoint3D { get; set; } = null;

        public PointUV()
        {
        }

        public PointUV(double u, double v)
        {
            U = u;
            V = v;
        }

        public PointUV(double u, double v, CurvePoint curvePoint3D)
        {
            U = u;
            V = v;
            CurvePoint3D = curvePoint3D;
        }

        /// <summary>
        /// Squared Euclidean distance in the UV plane; (0,0) to (3,4) gives 25.
        /// </summary>
        public double DistanceBetweenSquared(PointUV point)
        {
            return (U - point.U) * (U - point.U) + (V - point.V) * (V - point.V);
        }

        /// <summary>
        /// Uses the invariant culture with at most three decimals and no trailing zeros, so (1.5,
        /// 2.0004) prints as "(1.5, 2)" in every locale.
        /// </summary>
        public override string ToString()
        {
            return "(" + U.ToString("0.###", CultureInfo.InvariantCulture) + ", " + V.ToString("0.###", CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>
        /// Unpacks both points and delegates to StraightLine.GetVOnLinearInterpolant for the V
        /// value at u on the line through p1 and p2.
        /// </summary>
        public static double GetVOnLinearInterpolant(double u, PointUV p1, PointUV p2)
        {
            double d;
            d = StraightLine.GetVOnLinearInterpolant(u, p1.U, p1.V, p2.U, p2.V);
            return d;
        }

        /// <summary>
        /// Component-wise difference point1 minus point2 as a 2D vector.
        /// </summary>
        public static Model.Intersection2D.Vector2D operator -(PointUV point1, PointUV point2)
        {
            return new Model.Intersection2D.Vector2D(point1.U - point2.U, point1.V - point2.V);
        }
    }

    /// <summary>
    /// Static line and segment intersection and point-on-line tests on library Point3D values.
    /// </summary>
    [Serializable]
    public class Poly3D
    {
        /// <summary>
        /// Infinite-line variant, which always keeps the default parallel threshold of
        /// double.Epsilon.
        /// </summary>
        public static bool IntersectTwoInfiniteLines(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, out Point3D pI1)
        {
            return IntersectTwoLines(p11, p12, p21, p22, tolerance, true, out pI1);
        }

        /// <summary>
        /// Segment variant; parallelToleranceSquared sets how small the squared cross product of
        /// the two directions must be before the lines count as parallel.
        /// </summary>
        public static bool IntersectTwoLineSegments(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, out Point3D pI1, double parallelToleranceSquared = double.Epsilon)
        {
            return IntersectTwoLines(p11, p12, p21, p22, tolerance, false, out pI1, parallelToleranceSquared);
        }

        /// <summary>
        /// This function will look for the intersection between two lines. 
        /// Note that this method does assume that all the lines lie in the same plane.
        /// </summary>
        /// <param name="p11"></param>
        /// <param name="p12"></param>
        /// <param name="p21"></param>
        /// <param name="p22"></param>
        /// <param name="tolerance"></param>
        /// <param name="intersectInfiniteLines">If this is true the lines will intersect infinitly instead of just segment.</param>
        /// <param name="pI1"></param>
        /// <returns></returns>
        private static bool IntersectTwoLines(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, bool intersectInfiniteLines, out Point3D pI1, double parallelToleranceSquared = double.Epsilon)
        {
            Vector3D directionLine1 = p12 - p11;
            Vector3D directionLine2 = p22 - p21;
            pI1 = new Point3D();
            double tol2 = tolerance * tolerance;
            if (directionLine1.LengthSquared < tol2)
            {
                tolerance = directionLine1.Length / 100;
                tol2 = tolerance * tolerance;
            }
            if(directionLine2.LengthSquared < tol2)
            {
                tolerance = directionLine2.Length / 100;
                tol2 = tolerance * tolerance;
            }

            // Handle cases where one or both lines are teeny tiny
            if (directionLine1.LengthSquared < tol2 && directionLine2.LengthSquared < tol2)
            {
                if ((p11 - p21).LengthSquared < tol2)
                {
                    pI1 = p11;
                    return true;
                }
                return false;
            }
            if (directionLine1.LengthSquared < tol2 && directionLine2.LengthSquared > tol2)
            {
                if (IsPointOnLineSegment(p11, p21, p22, tolerance))
                {
                    pI1 = p11;
                    return true;
                }
                return false;
            }
            if (directionLine1.LengthSquared > tol2 && directionLine2.LengthSquared < tol2)
            {
                if (IsPointOnLineSegment(p21, p11, p12, tolerance))
                {
                    pI1 = p21;
                    return true;
                }
                return false;
            }

            // Check if a singular point equals another singular point
            if ((p11 - p21).LengthSquared < tol2)
            {
                pI1 = p11;
                return true;
            }
            if ((p11 - p22).LengthSquared < tol2)
            {
                pI1 = p11;
                return true;
            }
            if ((p12 - p21).LengthSquared < tol2)
            {
                pI1 = p12;
                return true;
            }
            if ((p12 - p22).LengthSquared < tol2)
            {
                pI1 = p12;
                return true;
            }

            // Check for intersection
            if (IntersectTwoLines3D(p11, p12, p21, p22, tolerance, intersectInfiniteLines, out pI1, parallelToleranceSquared))
                return true;

            return false;
        }

        /// <summary>
        /// Solves p11 + d·(p12 - p11) and p21 + d2·(p22 - p21) for the closest points of the two
        /// lines, using cross and dot products.
        /// </summary>
        private static bool IntersectTwoLines3D(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, bool intersectInfiniteLines, out Point3D pI1, double parallelToleranceSquared = double.Epsilon)
        {
            double toleranceSquared = tolerance * tolerance;
            pI1 = new Point3D(0, 0, 0);

            Vector3D directionLine1 = p12 - p11;
            Vector3D directionLine2 = p22 - p21;
            // The squared length of the cross product measures how parallel the lines are. With
            // the default double.Epsilon, only an exactly zero or underflowing cross product
            // counts as parallel and returns false.
            Vector3D crossProduct = Vector3D.CrossProduct(directionLine1, directionLine2);
            if (crossProduct.LengthSquared < parallelToleranceSquared)
                return false;

            // Example: p11 (0,0,0), p12 (2,0,0), p21 (1,-1,0), p22 (1,1,0) give a cross product of
            // (0,0,4) and totalLength 16. subV1 and subV2 are both (0,0,2), so d = d2 = 8/16 =
            // 0.5, and the point is (1,0,0).
            double totalLength = Vector3D.DotProduct(crossProduct, crossProduct);
            Vector3D v = p11 - p21;
            Vector3D subV1 = Vector3D.CrossProduct(p22 - p21, v);
            Vector3D subV2 = Vector3D.CrossProduct(p12 - p11, v);
            double d = Vector3D.DotProduct(subV1, crossProduct);
            double d2 = Vector3D.DotProduct(subV2, crossProduct);
            d /= totalLength;
            d2 /= totalLength;
            // For segments the bounds are strict, so a hit exactly at a parameter of 0 or 1 goes
            // to the else branch instead. Parameters inside (0,1) whose closest points are too far
            // apart return false without trying that branch.
            if (intersectInfiniteLines || (d > 0.0 && d < 1.0 && d2 > 0.0 && d2 < 1.0))
            {
                Point3D v1 = p11 + d * directionLine1;
                if (((p21 + d2 * directionLine2) - v1).LengthSquared < toleranceSquared)
                {
                    pI1 = v1;
                    return true;
                }
            }
            else
            {
                // Some lines did not intersect with themselves hence for "corners" it failed
                if (IsPointOnLineSegment(p11, p21, p22, tolerance))
                {
                    pI1 = p11;
                    return true;
                }
                if (IsPointOnLineSegment(p12, p21, p22, tolerance))
                {
                    pI1 = p12;
                    return true;
                }
                if (IsPointOnLineSegment(p21, p11, p12, tolerance))
                {
                    pI1 = p21;
                    return true;
                }
                if (IsPointOnLineSegment(p22, p11, p12, tolerance))
                {
                    pI1 = p22;
                    return true;
                }
            }
            return false;
        }

        public static bool IntersectTwoLines2DIterative(StraightLine line1, StraightLine line2, double tolerance, EnumProjection inactiveComponent, out Point3D pSol)
        {
            pSol = new Point3D();

            // Passes IntersectHelper.FindRoot2D a residual and a Jacobian. The residual is the
            // difference between line1 at parameter x and line2 at parameter y, projected to 2D
            // without inactiveComponent. The Jacobian is constant because the lines are straight:
            // its columns are line1's derivative and the negated derivative of line2. Both
            // parameters are searched on [0,1].
            bool validLine = IntersectHelper.FindRoot2D(
                (double x, double y) => new Model.Intersection2D.Point2D
                {
                    X = line1.GetPoint2D(x, inactiveComponent).X - line2.GetPoint2D(y, inactiveComponent).X,
                    Y = line1.GetPoint2D(x, inactiveComponent).Y - line2.GetPoint2D(y, inactiveComponent).Y
                },
            (double x, double y) => new MatrixSquare2D
            (
                line1.GetDerivativeX2D(inactiveComponent),
                -line2.GetDerivativeX2D(inactiveComponent),
                line1.GetDerivativeY2D(inactiveComponent),
                -line2.GetDerivativeY2D(inactiveComponent)
            ),
            0, 1, 0, 1, tolerance, out double rootX, out double rootY);
            // The root only matches the two projected coordinates, so IntersectionVerified must
            // still check the dropped one.
            return validLine && IntersectionVerified(line1.Start, line1.End, line2.Start, line2.End, tolerance, inactiveComponent, rootX, rootY, out pSol);
        }

        public static bool IntersectTwoLines2DIterative(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, EnumProjection inactiveComponent, out Point3D pSol)
        {
            // Builds StraightLine instances from the endpoints so the point-based overload shares
            // the StraightLine path.
            var sl1 = new StraightLine { Start = p11, End = p12 };
            var sl2 = new StraightLine { Start = p21, End = p22 };
            pSol = new Point3D();
            return IntersectTwoLines2DIterative(sl1, sl2, tolerance, inactiveComponent, out pSol);
        }

        public static bool IntersectionVerified(Point3D p11, Point3D p12, Point3D p21, Point3D p22, double tolerance, EnumProjection inactiveComponent, double rootX, double rootY, out Point3D pSol)
        {
            pSol = new Point3DS
            {
                X = p11.X + rootX * (p12.X - p11.X),
                Y = p11.Y + rootX * (p12.Y - p11.Y),
                Z = p11.Z + rootX * (p12.Z - p11.Z),
            };
            bool result = false;
            switch (inactiveComponent)
            {
                case EnumProjection.X:
                    result = Math.Abs(p11.X + rootX * (p12.X - p11.X) - p21.X - rootY * (p22.X - p21.X)) < tolerance;
                    break;
                case EnumProjection.Y:
                    result = Math.Abs(p11.Y + rootX * (p12.Y - p11.Y) - p21.Y - rootY * (p22.Y - p21.Y)) < tolerance;
                    break;
                case EnumProjection.Z:
                    result = Math.Abs(p11.Z + rootX * (p12.Z - p11.Z) - p21.Z - rootY * (p22.Z - p21.Z)) < tolerance;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Treats the lines as p1 + t·v1 and p2 + s·v2 and expects them to be coplanar. pI1 stays
        /// at p1 when they are parallel, which is detected by comparing the cross product with the
        /// zero vector v1 - v1.
        /// </summary>
        public static bool IntersectTwoLinesInSamePlane(Point3D p1, Point3D p2, Vector3D v1, Vector3D v2, out Point3DS pI1)
        {
            pI1 = p1;
            Vector3D crossProduct = Vector3D.CrossProduct(v1, v2);
            Vector3D crossProduct2 = p2 - p1;
            if (crossProduct == v1 - v1)
            {
                return false;
            }

            crossProduct2 = Vector3D.CrossProduct(crossProduct2, v2);
            // t is |(p2 - p1) × v2| divided by |v1 × v2|, and it is negated when the two cross
            // products point opposite ways. Example: p1 (0,0,0), v1 (1,0,0), p2 (3,1,0), v2
            // (0,1,0) give 3/1 = 3, a positive dot product, and pI1 (3,0,0).
            double stepAlongV1 = crossProduct2.Length / crossProduct.Length;
            if (Vector3D.DotProduct(crossProduct, crossProduct2) < 0.0)
            {
                stepAlongV1 *= -1.0;
            }

            pI1 = p1 + stepAlongV1 * v1;
            return true;
        }

        public static bool IsPointOnLineSegment(Point3D pTest, Point3D p1, Point3D p2, double tolerance, out double tAtPoint)
        {
            // tAtPoint stays -1 when the segment collapses to a point, in which case pTest only
            // has to lie within tolerance of p1.
            tAtPoint = -1;
            double tol2 = tolerance * tolerance;
            if ((p1 - p2).LengthSquared < tol2)
            {
                if ((pTest - p1).LengthSquared < tol2)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }//Ensure that points are not the same

            if (!IsPointOnLine(pTest, p1, p2, tolerance, out tAtPoint))
                return false;

            // After the distance-to-line test, each coordinate must fall within the segment's
            // extent widened by half the tolerance. With p1 (0,0,0), p2 (10,0,0) and tolerance
            // 0.2, x = 10.05 passes, but x = 10.15 fails.
            return IsValueInInterval(pTest.X, p1.X, p2.X, tolerance / 2)
                && IsValueInInterval(pTest.Y, p1.Y, p2.Y, tolerance / 2)
                && IsValueInInterval(pTest.Z, p1.Z, p2.Z, tolerance / 2);
        }
        public static bool IsPointOnLineSegment(Point3D pTest, Point3D p1, Point3D p2, double tolerance)
        {
            return IsPointOnLineSegment(pTest, p1, p2, tolerance, out double tAtPoint);
        }

        /// <summary>
        /// Tries both endpoint orders, so a and b may be passed in either order.
        /// </summary>
        private static bool IsValueInInterval(double x, double a, double b, double tol)
        {
            // Checks that value is in an interval with some tolerance
            if (x > a - tol && x < b + tol)
            {
                return true;
            }
            if (x > b - tol && x < a + tol)
            {
                return true;
            }
            return false;
        }

        public static bool IsPointOnLine(Point3D pTest, Point3D p1, Point3D p2, double tolerance, out double tAtPoint)
        {
            // Find x from the line equation. This is easier, because all the lines are linear. The equation is;
            // x = x_1 + t (x_2 - x_1)
            // this method will figure out what t is for the line, and then it will compare the same point agianst the other two coordinates. If they are equal it is on the line.
            tAtPoint = -1;
            // Distance to the infinite line is checked first; the t values below only report where
            // pTest lies along the line.
            if (StraightLine.DistanceSquaredFromPointToLine(pTest, p1, p2) > tolerance * tolerance)
            {
                return false;
            }
            // An axis on which p1 and p2 share a coordinate divides by zero and gives NaN or
            // Infinity, so t comes from the first axis along which the line varies.
            double xT = (pTest.X - p1.X) / (p2.X - p1.X);
            double yT = (pTest.Y - p1.Y) / (p2.Y - p1.Y);
            double zT = (pTest.Z - p1.Z) / (p2.Z - p1.Z);
            if(!(double.IsNaN(xT) || double.IsInfinity(xT)))
            {
                tAtPoint = xT;
                return true;
            }
            if(!(double.IsNaN(yT) || double.IsInfinity(yT)))
            {
                tAtPoint = yT;
                return true;
            }
            if(!(double.IsNaN(zT) || double.IsInfinity(zT)))
            {
                tAtPoint = zT;
                return true;
            }
            return true;
        }

        public static bool IsPointOnLine(Point3D pTest, Point3D p1, Point3D p2, double tolerance)
        {
            return IsPointOnLine(pTest, p1, p2, tolerance, out double tAtPoint);
        }

        /// <summary>
        /// Tests every interior point against the line through the first and last points. Lists
        /// with fewer than three points, including an empty list, return true, since the loop never
        /// runs.
        /// </summary>
        public static bool ArePointsOnLine(List<Point3D> points, double tolerance)
        {
            for (int i = 1; i < points.Count - 1; i++)
            {
                bool isOnLine = IsPointOnLine(points[i], points[0], points[points.Count - 1], tolerance);
                if (!isOnLine)
                    return false;
            }
            return true;
        }

        private static bool Equals(double d1, double d2, double tolerance)
        {
            if (Math.Abs(d1) > tolerance / 10 || Math.Abs(d2) > tolerance / 10)
            {
                // Compare relatively
                if (Math.Abs(d1 - d2) / Math.Abs((d1 + d2) / 2) > tolerance / 10)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Equals(List<double> values, double tolerance)
        {
            if (!values.Any())
                return false;
            double ref_d = values[0];
            for (int i = 1; i < values.Count; i++)
            {
                double d = values[i];

                if(!Equals(ref_d, d, tolerance))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
