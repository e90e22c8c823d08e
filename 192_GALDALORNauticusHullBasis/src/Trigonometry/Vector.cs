/*
 * Mutable 3D vector with x, y and z as public fields, used both as a point and as a direction.
 * Instance methods such as add, sub, scale and unit change this vector, while the static overloads
 * return a new one and leave their arguments alone. angle returns degrees and angleRad returns
 * radians; Utils.AreaOfQuadrilateral uses angleRad. ProjectPointOnLine underlies DistanceToLine,
 * and both treat the line through two points as infinite.
 */
using System;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
    /// <summary>
    /// Three-dimensional vector.
    /// </summary>
    public class Vector
    {
        public double x, y, z;

        public Vector()
        {
            x = y = z = 0.0;
        }

        public Vector(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Result is end minus start: from (1, 1, 0) to (4, 5, 0) gives (3, 4, 0), whose length is
        /// 5.
        /// </summary>
        public Vector(Vector pStart, Vector pEnd)
        {
            x = pEnd.x - pStart.x;
            y = pEnd.y - pStart.y;
            z = pEnd.z - pStart.z;
        }

        public Vector(Vector v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public Vector(Point3D pStart, Point3D pEnd)
        {
            x = pEnd.X - pStart.X;
            y = pEnd.Y - pStart.Y;
            z = pEnd.Z - pStart.Z;
        }

        public void init(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double length()
        {
            return Math.Sqrt(Math.Pow(x, 2.0) + Math.Pow(y, 2.0) + Math.Pow(z, 2.0));
        }

        /// <summary>
        /// Scales to length 1; a zero vector is left unchanged instead of being divided by zero.
        /// </summary>
        public void unit()
        {
            double l = length();
            if (l > 0)
            {
                x /= l;
                y /= l;
                z /= l;
            }
        }

        public void add(Vector v)
        {
            x += v.x;
            y += v.y;
            z += v.z;
        }

        public void add(double x, double y, double z)
        {
            this.x += x;
            this.y += y;
            this.z += z;
        }

        /// <summary>
        /// Calculates and returns the sum of two vectors, v1 and v2, wothout
        /// changing either vector.
        /// </summary>
        public static Vector add(Vector v1, Vector v2)
        {
            Vector v = new Vector();
            v.x = v1.x + v2.x;
            v.y = v1.y + v2.y;
            v.z = v1.z + v2.z;
            return v;
        }

        public void sub(Vector v)
        {
            x -= v.x;
            y -= v.y;
            z -= v.z;
        }

        public void sub(double x, double y, double z)
        {
            this.x -= x;
            this.y -= y;
            this.z -= z;
        }

        public static Vector sub(Vector v1, Vector v2)
        {
            Vector v = new Vector();
            v.x = v1.x - v2.x;
            v.y = v1.y - v2.y;
            v.z = v1.z - v2.z;
            return v;
        }

        public double dot(Vector v)
        {
            return x * v.x + y * v.y + z * v.z;
        }

        public static double dot(Vector vec1, Vector vec2)
        {
            return vec1.x * vec2.x + vec1.y * vec2.y + vec1.z * vec2.z;
        }

        /// <summary>
        /// Right-handed: cross((1, 0, 0), (0, 1, 0)) = (0, 0, 1). Swapping the arguments negates
        /// the result.
        /// </summary>
        public static Vector cross(Vector v1, Vector v2)
        {
            Vector v = new Vector();
            v.x = v1.y * v2.z - v1.z * v2.y;
            v.y = v1.z * v2.x - v1.x * v2.z;
            v.z = v1.x * v2.y - v1.y * v2.x;
            return v;
        }

        public void copy(Vector v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        /// <summary>
        /// Returns degrees in the range 0 to 180, and 0 when either vector has zero length.
        /// </summary>
        public double angle(Vector v)
        {
            double ang = 0.0;
            double marg = 1E-9; // Can probably be set smaller.
            double l1 = this.length();
            double l2 = v.length();
            if (l1 > 0 && l2 > 0)
            {
                double cos = this.dot(v) / (l1 * l2);
                // Snaps to 0 or 180 when the cosine is within 1E-9 of ±1, because rounding can
                // push the ratio just past 1, where Math.Acos returns NaN. Example: (1, 0, 0) and
                // (0, 1, 0) give cos 0, which is 90 degrees.
                if (Math.Abs(cos - 1.0) < marg)
                {
                    ang = 0;
                }
                else if (Math.Abs(cos + 1.0) < marg)
                {
                    ang = 180;
                }
                else
                {
                    ang = Math.Acos(cos) * 180.0 / Math.PI;
                }
            }

            return ang;
        }

        /// <summary>
        /// The value goes through degrees, so the zero-length and snapping rules of angle also
        /// apply here.
        /// </summary>
        public double angleRad(Vector v)
        {
            return angle(v) * Math.PI / 180.0;
        }

        public static double angle(Vector v1, Vector v2)
        {
            return v1.angle(v2);
        }

        public static double angleRad(Vector v1, Vector v2)
        {
            return v1.angleRad(v2);
        }

        public void scale(double factor)
        {
            x *= factor;
            y *= factor;
            z *= factor;
        }

        /// <summary>
        /// Rounds each scaled component to 12 decimals with banker's rounding, which trims tiny
        /// floating-point residue.
        /// </summary>
        public void scaleAndRound(double factor)
        {
            x = Math.Round(x * factor, 12, MidpointRounding.ToEven);
            y = Math.Round(y * factor, 12, MidpointRounding.ToEven);
            z = Math.Round(z * factor, 12, MidpointRounding.ToEven);
        }

        public double distance(Vector p)
        {
            double result =
                Math.Sqrt(Math.Pow(x - p.x, 2.0) +
                 Math.Pow(y - p.y, 2.0) +
                 Math.Pow(z - p.z, 2.0));

            return result;
        }

        public static double distance(Vector p1, Vector p2)
        {
            return p1.distance(p2);
        }

        /// <param name="comp">
        /// Denotes what vector component to return:
        /// 0= x
        /// 1= y
        /// 2= z
        /// </param>
        public double GetComp(int comp)
        {
            // An index outside 0 to 2 returns 0.0 instead of throwing; SetComponent likewise
            // ignores such an index.
            double result = 0.0;
            switch (comp)
            {
                case 0:
                    result = x;
                    break;
                case 1:
                    result = y;
                    break;
                case 2:
                    result = z;
                    break;
            }
            return result;
        }

        public void SetComponent(int comp, double val)
        {
            switch (comp)
            {
                case 0:
                    x = val;
                    break;
                case 1:
                    y = val;
                    break;
                case 2:
                    z = val;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Projects a point onto a line. If the projection point is not between lineP1 and lineP2
        /// it lies on the extension of the line through the two points.
        /// </summary>
        /// <param name="betweenPoints">
        /// True if the projection lies between 
        /// the points, false if extrapolated.
        /// </param>
        public static Vector ProjectPointOnLine(
            Vector lineP1, Vector lineP2, Vector point, double tol, ref bool betweenPoints)
        {
            // Null line ends return null; a null point is not checked.
            if (lineP1 == null || lineP2 == null)
            {
                return null;
            }

            Vector p = new Vector();
            betweenPoints = false;
            Vector lineVec = Vector.sub(lineP2, lineP1);
            double l = lineVec.length();
            // A line shorter than tol returns a copy of lineP1 marked as not between. With tol 0
            // this never triggers.
            if (l < tol)
            {
                p.copy(lineP1);
                betweenPoints = false;
                return p;
            }

            // This check and the next return a copy of an end point when point lies within tol of
            // it, and count it as between.
            Vector pointVec = Vector.sub(point, lineP1);
            if (pointVec.length() < tol)
            {
                p.copy(lineP1);
                betweenPoints = true;
                return p;
            }

            if (Vector.sub(point, lineP2).length() < tol)
            {
                p.copy(lineP2);
                betweenPoints = true;
                return p;
            }

            Vector unitVec = new Vector();
            unitVec.copy(lineVec);
            unitVec.unit();

            // Signed distance along the line from lineP1. Example: for line (0,0,0)-(4,0,0), point
            // (1,2,0) gives scalar 1 and projection (1,0,0), which is between. Point (6,1,0) gives
            // scalar 6 and projection (6,0,0), which is not between.
            double scalar = pointVec.dot(unitVec);
            Vector endVec = new Vector();
            endVec.copy(unitVec);
            endVec.scale(scalar);
            p.copy(lineP1);
            p.add(endVec);

            // The tolerance widens the range at both ends, so a scalar slightly below 0 or
            // slightly above l still counts as between.
            if (scalar > -tol && scalar < l + tol)
            {
                betweenPoints = true;
            }
            return p;
        }

        /// <summary>
        /// Computes the distance from the point to the line through two points
        /// </summary>
        /// <param name="sp">start point</param>
        /// <param name="ep">end point</param>
        /// <returns>the distance from the point to its projection on the line</returns>
        public double DistanceToLine(Vector sp, Vector ep)
        {
            if (sp == null || ep == null)
            {
                return 0.0;
            }

            bool betweenPoints = false;
            // Here tol is 0, so a zero-length line passes every check: unit leaves the zero
            // vector, scalar is 0, and the result is the distance to sp. betweenPoints is ignored,
            // so this is the distance to the infinite line, not to the segment.
            Vector projection = ProjectPointOnLine(sp, ep, this, 0.0, ref betweenPoints);
            return this.distance(projection);
        }

        /// <summary>
        /// Checks if the vector is within a bounding box
        /// </summary>
        /// <param name="bbpmin">min point of bounding box</param>
        /// <param name="bbpmax">max point of bounding box</param>
        /// <param name="tolerance">the added tolerance on the (position) of the bounding box</param>
        /// <returns>True if the point is insdie the bounding box (including tolerance)</returns>
        public bool isInsideBoundingBox(Vector bbpmin, Vector bbpmax, double tolerance)
        {
            if (bbpmin == null || bbpmax == null)
            {
                return false;
            }
            // The comparisons are strict, so with tolerance 0 a point on a face of the box counts
            // as outside. A positive tolerance grows the box by that amount on every side.
            bool insideX = (x > bbpmin.x - tolerance) && (x < bbpmax.x + tolerance);
            bool insideY = (y > bbpmin.y - tolerance) && (y < bbpmax.y + tolerance);
            bool insideZ = (z > bbpmin.z - tolerance) && (z < bbpmax.z + tolerance);

            return insideX && insideY && insideZ;
        }
    }
}
