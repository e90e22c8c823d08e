/*
 * Plane position stored in two public double fields, with properties over the same fields.
 * Subtracting two points gives a Vector and adding a Vector gives a Point, so distances go through
 * Vector.Length, and the comma form written by ToString is read back by Parse.
 */
using System;
using System.Globalization;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A position in the plane.
    /// </summary>
    public struct Point
    {
        public double x;
        public double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }

        public double DistanceTo(Point other)
        {
            return (this - other).Length;
        }

        public static Vector operator -(Point a, Point b)
        {
            return new Vector(a.x - b.x, a.y - b.y);
        }

        public static Point operator +(Point p, Vector v)
        {
            return new Point(p.x + v.X, p.y + v.Y);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return string.Format(provider, "{0},{1}", x.ToString(format, provider), y.ToString(format, provider));
        }

        /// <summary>
        /// Reads the form ToString writes: the components separated by commas.
        /// </summary>
        public static Point Parse(string source, IFormatProvider provider)
        {
            // Every part is parsed before the count is checked, so "1,2,3" parses three numbers
            // and then throws FormatException, and a non-numeric part throws from double.Parse.
            var c = Array.ConvertAll(source.Split(','), s => double.Parse(s, NumberStyles.Float, provider));
            if (c.Length != 2)
            {
                throw new FormatException("Not a Point: " + source);
            }

            return new Point(c[0], c[1]);
        }
    }
}
