using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// The outer contour of a beam section in its local (y, z) plane: the points counterclockwise,
    /// the outline as index pairs running clockwise (so that the extruded sides face outwards), and
    /// the end cap as counterclockwise triangles.
    /// </summary>
    public class BeamSectionGeometry
    {
        public BeamSectionGeometry(Point[] points, int[] endCapTriangles)
        {
            Points = points;
            EndCapTriangles = endCapTriangles;
            var outline = new List<int>();
            for (int i = 0; i < points.Length; i++)
            {
                outline.Add((i + 1) % points.Length);
                outline.Add(i);
            }
            Outline = outline.ToArray();
        }

        public Point[] Points { get; private set; }

        public int[] Outline { get; private set; }

        public int[] EndCapTriangles { get; private set; }

        /// <summary>
        /// A contour split into convex quadrilaterals; each is given by four contour point indices
        /// counterclockwise and becomes two cap triangles. The points are moved so that the
        /// area centroid is the origin.
        /// </summary>
        internal static BeamSectionGeometry FromQuads(Point[] points, params int[][] quads)
        {
            var triangles = quads.SelectMany(r => new[] { r[0], r[1], r[2], r[2], r[3], r[0] }).ToArray();
            double area = 0, sy = 0, sz = 0;
            for (int i = 0; i < triangles.Length; i += 3)
            {
                var a = points[triangles[i]];
                var b = points[triangles[i + 1]];
                var c = points[triangles[i + 2]];
                var da = 0.5 * ((b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y));
                area += da;
                sy += da * (a.X + b.X + c.X) / 3;
                sz += da * (a.Y + b.Y + c.Y) / 3;
            }
            var centered = area > 0 ? points.Select(p => new Point(p.X - sy / area, p.Y - sz / area)).ToArray() : points;
            return new BeamSectionGeometry(centered, triangles);
        }

        internal static double GetArea(IList<Point> points)
        {
            var area = 0d;
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                var q = points[(i + 1) % points.Count];
                area += p.X * q.Y - q.X * p.Y;
            }
            return 0.5 * area;
        }
    }
}
