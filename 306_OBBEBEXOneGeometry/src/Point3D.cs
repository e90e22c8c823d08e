/*
 * 3D position kept in three public fields that the properties wrap, with Origin and an all-NaN
 * Undefined as named values. Point minus point gives a Vector3D, and point plus or minus a vector
 * gives a point, so distances come from the difference vector's length. Equality comes in two
 * forms that differ on NaN, and text goes out through ToString and back in through Parse in a
 * comma form.
 */
using System;
using System.Globalization;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A position in 3D space; NaN coordinates mark an undefined point.
    /// </summary>
    public struct Point3D : IEquatable<Point3D>
    {
        public double x;
        public double y;
        public double z;

        public static readonly Point3D Origin = new Point3D(0, 0, 0);
        public static readonly Point3D Undefined = new Point3D(double.NaN, double.NaN, double.NaN);

        /// <summary>
        /// The two-coordinate form puts the point in the z = 0 plane.
        /// </summary>
        public Point3D(double x, double y) : this(x, y, 0.0)
        {
        }

        public Point3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }

        /// <summary>X, Y and Z in turn.</summary>
        public double[] ToArray() => new[] { x, y, z };

        /// <summary>
        /// True when any one coordinate is NaN, so a partly undefined point counts as undefined;
        /// test with this rather than comparing to Undefined with ==, which is false for NaN.
        /// </summary>
        public static bool IsUndefined(Point3D p)
        {
            return double.IsNaN(p.x) || double.IsNaN(p.y) || double.IsNaN(p.z);
        }

        public double DistanceTo(Point3D other)
        {
            return (other - this).Length;
        }

        /// <summary>
        /// Skips the square root, so comparing distances costs less and keeps the same order.
        /// </summary>
        public double DistanceToSquared(Point3D other)
        {
            return (other - this).LengthSquared;
        }

        /// <summary>
        /// Linear blend where t = 0 gives p0 and t = 1 gives p1; p0 (0,0,0), p1 (2,4,6) and t = 0.5
        /// give (1,2,3). t is not clamped, so values outside 0 to 1 extrapolate along the line.
        /// </summary>
        public static Point3D Interpolate(Point3D p0, Point3D p1, double t)
        {
            return new Point3D(p0.x + (p1.x - p0.x) * t, p0.y + (p1.y - p0.y) * t, p0.z + (p1.z - p0.z) * t);
        }

        public static Vector3D operator -(Point3D a, Point3D b)
        {
            return new Vector3D(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Point3D operator +(Point3D p, Vector3D v)
        {
            return new Point3D(p.x + v.x, p.y + v.y, p.z + v.z);
        }

        public static Point3D operator -(Point3D p, Vector3D v)
        {
            return new Point3D(p.x - v.x, p.y - v.y, p.z - v.z);
        }

        public static Point3D operator *(double s, Point3D p)
        {
            return new Point3D(s * p.x, s * p.y, s * p.z);
        }

        public static explicit operator Vector3D(Point3D p)
        {
            return new Vector3D(p.x, p.y, p.z);
        }

        /// <summary>
        /// IEEE comparison, where NaN equals nothing, so Undefined == Undefined is false, while
        /// Equals, through double.Equals, treats NaN as equal to NaN.
        /// </summary>
        public static bool operator ==(Point3D a, Point3D b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Point3D a, Point3D b)
        {
            return !(a == b);
        }

        public bool Equals(Point3D other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        }

        public override bool Equals(object obj)
        {
            return obj is Point3D && Equals((Point3D)obj);
        }

        public override int GetHashCode()
        {
            // Scaling y and z before the XOR makes swapped coordinates such as (1,2,0) and (2,1,0)
            // usually hash differently, where a plain XOR would always give them the same hash.
            return x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 7919);
        }

        /// <summary>
        /// Always invariant culture, unlike ToString(format), which uses the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", x, y, z);
        }

        public string ToString(IFormatProvider provider)
        {
            return ToString(null, provider);
        }

        public string ToString(string format)
        {
            return ToString(format, CultureInfo.CurrentCulture);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return string.Format(provider, "{0},{1},{2}", x.ToString(format, provider), y.ToString(format, provider), z.ToString(format, provider));
        }

        /// <summary>
        /// Reads the form ToString writes: the components separated by commas.
        /// </summary>
        public static Point3D Parse(string source, IFormatProvider provider)
        {
            var c = Array.ConvertAll(source.Split(','), s => double.Parse(s, NumberStyles.Float, provider));
            if (c.Length != 3)
            {
                throw new FormatException("Not a Point3D: " + source);
            }

            return new Point3D(c[0], c[1], c[2]);
        }
    }
}
