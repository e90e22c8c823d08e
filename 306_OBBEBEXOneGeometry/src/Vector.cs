/*
 * Plane displacement held in auto-properties and produced by subtracting two Points; its Length
 * gives Point.DistanceTo, and its comma text is read back by Parse.
 */
using System;
using System.Globalization;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A displacement in the plane.
    /// </summary>
    public struct Vector
    {
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>
        /// Square of the length without the root, for comparing lengths cheaply.
        /// </summary>
        public double LengthSquared { get { return X * X + Y * Y; } }

        public double Length { get { return Math.Sqrt(LengthSquared); } }

        public string ToString(IFormatProvider provider)
        {
            // Uses the provider but takes no format string, unlike Point's ToString.
            return string.Format(provider, "{0},{1}", X.ToString(provider), Y.ToString(provider));
        }

        /// <summary>
        /// Reads the form ToString writes: the components separated by commas.
        /// </summary>
        public static Vector Parse(string source, IFormatProvider provider)
        {
            // Any count other than two parts throws FormatException, but only after every part has
            // been parsed.
            var c = Array.ConvertAll(source.Split(','), s => double.Parse(s, NumberStyles.Float, provider));
            if (c.Length != 2)
            {
                throw new FormatException("Not a Vector: " + source);
            }

            return new Vector(c[0], c[1]);
        }
    }
}
