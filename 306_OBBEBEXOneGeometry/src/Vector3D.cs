/*
 * 3D vector with public fields that the properties and an index wrap, plus named constants
 * including an all-NaN Undefined. Arithmetic operators build new vectors, and mixing a vector with
 * a Point3D gives a point; Normalize works in place while Normalized works on a copy. CrossProduct
 * and DotProduct feed AngleBetween, and Multiply passes the work to Matrix3D. Equality and text
 * follow the same rules as Point3D.
 */
using System;
using System.Globalization;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A direction and length in 3D space; NaN components mark an undefined vector.
    /// </summary>
    public struct Vector3D : IEquatable<Vector3D>
    {
        public double x;
        public double y;
        public double z;

        /// <summary>
        /// Null and Zero hold the same value.
        /// </summary>
        public static readonly Vector3D Null = new Vector3D(0, 0, 0);
        public static readonly Vector3D Zero = new Vector3D(0, 0, 0);
        public static readonly Vector3D UnitX = new Vector3D(1, 0, 0);
        public static readonly Vector3D UnitY = new Vector3D(0, 1, 0);
        public static readonly Vector3D UnitZ = new Vector3D(0, 0, 1);
        public static readonly Vector3D Undefined = new Vector3D(double.NaN, double.NaN, double.NaN);

        public Vector3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }

        /// <summary>
        /// Component by index: 0 is X, 1 is Y, 2 is Z.
        /// </summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    // Any index other than 0, 1 or 2 throws, for reads and writes alike.
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
        }

        public double Length { get { return Math.Sqrt(LengthSquared); } }

        public double LengthSquared { get { return x * x + y * y + z * z; } }

        /// <summary>
        /// Divides each component by the length; a zero vector divides 0 by 0, which turns every
        /// component to NaN, a state IsUndefined reports.
        /// </summary>
        public void Normalize()
        {
            double length = Length;
            x /= length;
            y /= length;
            z /= length;
        }

        /// <summary>
        /// A copy scaled to unit length; this vector is left as it is.
        /// </summary>
        public Vector3D Normalized()
        {
            // The struct is copied into v, so normalising v leaves this unchanged.
            Vector3D v = this;
            v.Normalize();
            return v;
        }

        public static bool IsUndefined(Vector3D v)
        {
            return double.IsNaN(v.x) || double.IsNaN(v.y) || double.IsNaN(v.z);
        }

        public static Vector3D CrossProduct(Vector3D a, Vector3D b)
        {
            // Right-handed: UnitX × UnitY gives (0·0 − 0·1, 0·0 − 1·0, 1·1 − 0·0) = (0,0,1), which
            // is UnitZ.
            return new Vector3D(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static double DotProduct(Vector3D a, Vector3D b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Angle between the two vectors in degrees, from 0 to 180.
        /// </summary>
        public static double AngleBetween(Vector3D a, Vector3D b)
        {
            // The cross length is |a||b| sin θ and the dot is |a||b| cos θ; Atan2 cancels the
            // common factor, so neither vector needs normalising, and it stays accurate near 0 and
            // 180 degrees, where an arccosine loses precision.
            double sin = CrossProduct(a, b).Length;
            double cos = DotProduct(a, b);
            // sin is never negative, which keeps the result between 0 and 180; UnitX and UnitY
            // give Atan2(1, 0) = π/2, or 90 degrees, and a zero vector gives Atan2(0, 0) = 0.
            return Math.Atan2(sin, cos) * 180.0 / Math.PI;
        }

        public static Vector3D Subtract(Vector3D a, Vector3D b)
        {
            return a - b;
        }

        /// <summary>
        /// Transforms the vector by the matrix; the translation part does not apply to vectors.
        /// </summary>
        public static Vector3D Multiply(Vector3D v, Matrix3D m)
        {
            return m.Transform(v);
        }

        public static Vector3D operator +(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3D operator -(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3D operator -(Vector3D v)
        {
            return new Vector3D(-v.x, -v.y, -v.z);
        }

        public static Vector3D operator *(double s, Vector3D v)
        {
            return new Vector3D(s * v.x, s * v.y, s * v.z);
        }

        public static Vector3D operator *(Vector3D v, double s)
        {
            return new Vector3D(s * v.x, s * v.y, s * v.z);
        }

        /// <summary>
        /// Dividing by zero gives infinities, or NaN for components that are zero.
        /// </summary>
        public static Vector3D operator /(Vector3D v, double s)
        {
            return new Vector3D(v.x / s, v.y / s, v.z / s);
        }

        /// <summary>
        /// Vector plus point gives a point, the same as Point3D + Vector3D.
        /// </summary>
        public static Point3D operator +(Vector3D v, Point3D p)
        {
            return new Point3D(p.x + v.x, p.y + v.y, p.z + v.z);
        }

        public static explicit operator Point3D(Vector3D v)
        {
            return new Point3D(v.x, v.y, v.z);
        }

        /// <summary>
        /// NaN compares unequal here, so Undefined == Undefined is false; Equals, through
        /// double.Equals, treats NaN as equal.
        /// </summary>
        public static bool operator ==(Vector3D a, Vector3D b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3D a, Vector3D b)
        {
            return !(a == b);
        }

        public bool Equals(Vector3D other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3D && Equals((Vector3D)obj);
        }

        public override int GetHashCode()
        {
            // Same scheme as Point3D, so a vector and a point with equal components hash alike.
            return x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 7919);
        }

        public override string ToString()
        {
            // Invariant culture always, whatever the current culture is.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", x, y, z);
        }

        public string ToString(IFormatProvider provider)
        {
            return ToString(null, provider);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return string.Format(provider, "{0},{1},{2}", x.ToString(format, provider), y.ToString(format, provider), z.ToString(format, provider));
        }

        /// <summary>
        /// Reads the form ToString writes: the components separated by commas.
        /// </summary>
        public static Vector3D Parse(string source, IFormatProvider provider)
        {
            // Exactly three comma-separated numbers are accepted; any other count throws
            // FormatException after all parts are parsed.
            var c = Array.ConvertAll(source.Split(','), s => double.Parse(s, NumberStyles.Float, provider));
            if (c.Length != 3)
            {
                throw new FormatException("Not a Vector3D: " + source);
            }

            return new Vector3D(c[0], c[1], c[2]);
        }
    }
}
