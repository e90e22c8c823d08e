/*
 * Stores a 3D point as float coordinates together with three public Item fields. Addition and
 * subtraction return new points and leave both operands unchanged. Equality compares the
 * coordinates exactly. GetPoint2D projects onto a plane by dropping one axis, and SetMaximumValue
 * and SetMinimumValue grow a point into the component-wise extreme of itself and two others.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
    public class Point3D : Geometry
    {
        /// <summary>
        /// Coordinates are floats, so values passed as double lose precision.
        /// </summary>
        private float x;
        private float y;
        private float z;
        public Item On;
        public Item Iwo1;
        public Item Iwo2;

        public Point3D(double x, double y, double z)
        {
            // Each double is narrowed to float here.
            this.x = (float) x;
            this.y = (float) y;
            this.z = (float) z;            
        }

        public Point3D()
        {
        }

        public Point3D(Point3D point)
        {
            // Copies only the coordinates; the Item fields of the new point stay null.
            x = point.x;
            y = point.y;
            z = point.z;
        }

        /// <summary>
        /// Combines two point3D objects and returns the new Point3d
        /// </summary>
        /// <param name="point">The point being added</param>
        public Point3D add(Point3D point)
        {
            // Works on a copy, so for example (1,2,3) add (4,5,6) gives a new point (5,7,9).
            Point3D newPoint = new Point3D(this);
            newPoint.x += point.x;
            newPoint.y += point.y;
            newPoint.z += point.z;
            return newPoint;
        }
        /// <summary>
        /// Subtracts point from the current 3D point
        /// </summary>
        /// <param name="point">The point being subtracted</param>
        /// <returns>currentPoint - point</returns>
        public Point3D subtract(Point3D point)
        {
            // Works on a copy, so (5,7,9) subtract (4,5,6) gives (1,2,3).
            Point3D newPoint = new Point3D(this);
            newPoint.x -= point.x;
            newPoint.y -= point.y;
            newPoint.z -= point.z;
            return newPoint;
        }

        public override string ToString()
        {
            // The floats are formatted with the current culture.
            return "(" + x + "," + y + "," + z + ")";
        }

        public override bool Equals(object obj)
        {
            Point3D point;
            try
            {
                // A cast to a different type throws InvalidCastException, which yields false; a
                // null argument casts to null and is handled below.
                point = (Point3D)obj;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            if ((object)point == null)
                return false;
            // Exact float comparison of the coordinates; the Item fields are ignored.
            return x == point.x && y == point.y && z == point.z;
        }

        public override int GetHashCode()
        {
            // Shifting y and z before combining keeps points with permuted coordinates, such as
            // (1,2,3) and (3,2,1), from always sharing a hash.
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public static bool operator ==(Point3D lhs, Point3D rhs)
        {
            // Casting to object avoids calling this operator again and recursing.
            if ((object)lhs == null)
                return (object)rhs == null;
            return lhs.Equals(rhs);
        }
        public static bool operator !=(Point3D lhs, Point3D rhs)
        {
            return !(lhs == rhs);
        }
        public static bool operator <(Point3D lhs, Point3D rhs)
        {
            throw new System.MissingMethodException("< not implemented for Point3D");
        }
        public static bool operator >(Point3D lhs, Point3D rhs)
        {
            throw new System.MissingMethodException("> not implemented for Point3D");            
        }
        public static Point3D operator +(Point3D lhs, Point3D rhs)
        {
            return lhs.add(rhs);
        }
        public static Point3D operator -(Point3D lhs, Point3D rhs)
        {
            return lhs.subtract(rhs);
        }

        public float X
        {
            set { x = value; }
            get { return x; }
        }
        public float Y
        {
            set { y = value; }
            get { return y; }
        }
        public float Z
        {
            set { z = value; }
            get { return z; }
        }
        public PointF GetPoint2D(Dimension dimension)
        {
            // Drops the named axis: Dimension.X gives (y,z), and any unlisted value falls back to
            // (x,y), the same as Dimension.Z.
            switch (dimension)
            {
                case Dimension.X:
                    return new PointF(y, z);
                case Dimension.Y:
                    return new PointF(x, z);
                case Dimension.Z:
                    return new PointF(x, y);
                default:
                    return new PointF(x, y);
            }
        }
        public float GetValue(Dimension dimension)
        {
            // Any unlisted dimension returns z.
            switch (dimension)
            {
                case Dimension.X:
                    return x;
                case Dimension.Y:
                    return y;
                case Dimension.Z:
                    return z;
                default:
                    return z;
            }
        }
        public void SetMaximumValue(Point3D point1, Point3D point2)
        {
            // Raises each coordinate to the largest of its own value and the two points: starting
            // at (0,0,0) with (1,-2,3) and (-1,4,2), the result is (1,4,3).
            if (point1.X > x) x = point1.X;
            if (point1.Y > y) Y = point1.Y;
            if (point1.Z > z) Z = point1.Z;

            if (point2.X > x) x = point2.X;
            if (point2.Y > y) Y = point2.Y;
            if (point2.Z > z) Z = point2.Z;
        }
        public void SetMinimumValue(Point3D point1, Point3D point2)
        {
            // Lowers each coordinate to the smallest of the three: starting at (0,0,0) with
            // (1,-2,3) and (-1,4,2), the result is (-1,-2,0).
            if (point1.X < x) x = point1.X;
            if (point1.Y < y) Y = point1.Y;
            if (point1.Z < z) Z = point1.Z;

            if (point2.X < x) x = point2.X;
            if (point2.Y < y) Y = point2.Y;
            if (point2.Z < z) Z = point2.Z;
        }
    }
}
