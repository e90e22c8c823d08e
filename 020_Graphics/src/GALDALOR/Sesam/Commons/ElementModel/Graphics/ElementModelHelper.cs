/*
 * Tests whether a point lies in a polygon given by its corners: an edge check with
 * Point3D.UnsignedTolerance, an area test on the first four corners, then a crossing count where
 * an odd count means inside.
 */
using OBBEBEX.One.CommonUtils;
using OBBEBEX.One.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    internal static class ElementModelHelper
    {
        internal static bool IsPointInPolygon(Point3D pt, Point3D[] positions, double tolerance = 0.1)
        {
            // Appends the first corner so that the loops also visit the closing edge.
            var points = new List<Point3D>(positions) { positions.First() };
            var count = 0;

            for (var i = 0; i < points.Count - 1; i++)
            {
                if (Point3D.UnsignedTolerance(points[i], pt).Equals(Point3D.UnsignedTolerance(points[i], points[i + 1]), tolerance))
                {
                    return true;
                }
            }

            for (var i = 0; i < points.Count - 1; i++)
            {
                // Same arguments on every pass: the area test for the first four corners.
                if (IsPointCloseToPolygon(pt, positions))
                {
                    return true;
                }

                var dirs = points[i + 1] - points[i];
                // Skipping edges with nearly no Y change also keeps dirs.Y away from zero in the
                // division below.
                if (MathF.EqualsTolerance(dirs.Y, 0.0, tolerance))
                {
                    continue;
                }

                // Edge (0, 0) to (1, 2) with pt (1, 1) gives -(1 / 2) * 1 + 1 = 0.5, inside [0,
                // 2], so the edge counts.
                var cutY = -(dirs.X / dirs.Y) * pt.X + pt.Y;
                var ciMin = MathF.Min(points[i].Y, points[i + 1].Y);
                var ciMax = MathF.Max(points[i].Y, points[i + 1].Y);

                if (MathF.EqualsTolerance(cutY, ciMax, tolerance) || MathF.EqualsTolerance(cutY, ciMin, tolerance) ||
                    MathF.LessThan(ciMin, cutY, tolerance) && MathF.LessThan(cutY, ciMax, tolerance))
                {
                    count++;
                }
            }

            var isInPoly = count % 2 != 0;
            return isInPoly;
        }

        /// <summary>
        /// Needs at least four corners and reads only the first four; the sums match when the four
        /// triangles around pt cover the quad without overlap.
        /// </summary>
        private static bool IsPointCloseToPolygon(Point3D pt, Point3D[] positions)
        {
            var points = new[] { positions[0], positions[1], positions[2], positions[3] };
            var a1 = GetArea(points[0], points[1], points[2]);
            var a2 = GetArea(points[0], points[2], points[3]);
            var totalArea = a1 + a2;
            var a3 = GetArea(pt, points[0], points[1]);
            var a4 = GetArea(pt, points[1], points[2]);
            var a5 = GetArea(pt, points[2], points[3]);
            var a6 = GetArea(pt, points[3], points[0]);
            var areaSum = a3 + a5 + a4 + a6;
            var isClosedTo = MathF.EqualsTolerance(totalArea, areaSum);
            return isClosedTo;
        }

        /// <summary>
        /// Sum of cross terms around the triangle, as in the shoelace formula; it is unsigned and not
        /// halved, so the comparison above only holds when both sides are scaled the same way.
        /// </summary>
        private static double GetArea(Point3D p1, Point3D p2, Point3D p3)
        {
            return global::System.Math.Abs((p1 ^ p2) + (p2 ^ p3) + (p3 ^ p1));
        }
    }
}
