using System;
using OBBEBEX.One.Geometry;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// Circular arcs given by their two end points and their amplitude: the vector from the chord's midpoint to the arc's
    /// midpoint.
    /// </summary>
    public static class CircularGeometryHelper
    {
        /// <summary>
        /// The arc's centre: its radius from the half chord c and the amplitude's length h, R = (c² + h²) / 2h, back from the
        /// arc's midpoint against the amplitude.
        /// </summary>
        public static Vector GetCenterPoint(Vector start, Vector end, Vector amplitude)
        {
            var halfChordSquared = ((end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y)) / 4;
            var h = amplitude.Length;
            var radius = (halfChordSquared + h * h) / (2 * h);
            return new Vector((start.X + end.X) / 2 + amplitude.X * (1 - radius / h), (start.Y + end.Y) / 2 + amplitude.Y * (1 - radius / h));
        }

        /// <summary>
        /// The angle at the centre between the directions to the two points, from 0 to π.
        /// </summary>
        public static double GetAngleBetweenPointsInRadians(Vector center, Vector point1, Vector point2)
        {
            var a = new Vector(point1.X - center.X, point1.Y - center.Y);
            var b = new Vector(point2.X - center.X, point2.Y - center.Y);
            return Math.Acos(Math.Max(-1, Math.Min(1, (a.X * b.X + a.Y * b.Y) / (a.Length * b.Length))));
        }
    }
}
