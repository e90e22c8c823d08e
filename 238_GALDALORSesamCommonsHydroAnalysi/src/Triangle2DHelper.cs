/*
 * Plan-view (x, y) geometry on Triangle: a quick triangle–rectangle overlap test, a
 * triangle–triangle overlap test, and clipping of one triangle by another into inside and outside
 * pieces. The overlap tests combine strict segment crossing with vertex containment, because a
 * shape lying wholly inside the other has no crossings. Clipping walks the base triangle's sides
 * counter-clockwise and cuts the pieces at each side's line with the private Split, sending parts
 * on the outer side to outside. The tests ignore Z, and points created by line intersection get z
 * = 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using Point = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Point;
using Rectangle = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Rectangle;
using Vector = GALDALOR.Sesam.Commons.Hydro.Analysis.Planar.Vector;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Helper class for <see cref="Triangle"/>.
    /// </summary>
    public static class Triangle2DHelper
    {
        /// <summary>
        /// Gives out true or false, but not the intersection rect, as faster as possible.
        /// </summary>
        /// <param name="triangle">Triangle.</param>
        /// <param name="rect">Rect.</param>
        /// <returns>True if intersects, false otherwise.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool TriangleRectangleIntersectionFast(Triangle triangle, Rectangle rect)
        {
            var vectors = triangle.Vectors;
            // Sides are rebuilt from unit directions times lengths, so X and Y need not be unit
            // length or axis-aligned; the corners run P, P+X, P+X+Y, P+Y.
            Vector xSide = rect.X.Normalized * rect.XLength;
            Vector ySide = rect.Y.Normalized * rect.YLength;
            var corners = new Vector[] { rect.P, rect.P + xSide, rect.P + xSide + ySide, rect.P + ySide };
            for (int i = 0; i < vectors.Length; i++)
            {
                for (int j = 0; j < corners.Length; j++)
                {
                    // Any strict crossing of a triangle edge with a rectangle edge means overlap.
                    if (CrossingEdges(vectors[i], vectors[(i + 1) % vectors.Length], corners[j], corners[(j + 1) % corners.Length]))
                    {
                        return true;
                    }
                }
            }

            // With no crossings, overlap can only come from containment, so the rectangle is split
            // along its P to P+X+Y diagonal into two triangles and vertices are tested in both
            // directions.
            var first = new Triangle(new Point(corners[0]), new Point(corners[1]), new Point(corners[2]));
            var second = new Triangle(new Point(corners[0]), new Point(corners[2]), new Point(corners[3]));
            if (!IsPointInside(first, triangle) && !IsPointInside(second, triangle)
                && !IsPointInside(triangle, first) && !IsPointInside(triangle, second))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns <c>true</c> if triangle intersects baseTriangle
        /// </summary>
        /// <param name="baseTriangle">Base <see cref="Triangle"/> to test intersection with.</param>
        /// <param name="triangle">Other <see cref="Triangle"/>.</param>
        /// <returns><c>true</c> if intersects, <c>false</c> otherwise.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool Intersect(Triangle baseTriangle, Triangle triangle)
        {
            // Containment is checked first in both directions because a triangle lying wholly
            // inside the other has no edge crossings.
            if (IsPointInside(baseTriangle, triangle))
            {
                return true;
            }
            if (IsPointInside(triangle, baseTriangle))
            {
                return true;
            }
            if (CrossingEdges(baseTriangle, triangle))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the <paramref name="triangle"/> into intersecting and non-intersectiog parts.
        /// </summary>
        /// <param name="baseTriangle">Base triangle to test intersection with.</param>
        /// <param name="triangle">Triangle to check for intersection and possible split.</param>
        /// <param name="inside">On return, contains the collection of triangles which are inside the <paramref name="baseTriangle"/>.</param>
        /// <param name="outside">On return, contains the collection of triangles which are outside the <paramref name="baseTriangle"/>. May be identical to the <paramref name="triangle"/>.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Split(Triangle baseTriangle, Triangle triangle, List<Triangle> inside, List<Triangle> outside)
        {
            Vector[] vectors = baseTriangle.Vectors;
            // The corners are walked counter-clockwise; a clockwise base is walked in reverse order.
            double orientation = (vectors[1].X - vectors[0].X) * (vectors[2].Y - vectors[0].Y) - (vectors[1].Y - vectors[0].Y) * (vectors[2].X - vectors[0].X);
            // Orientation is twice the signed area; corners (0,0), (1,0), (0,1) give 1, so the
            // original order is used. A zero-area base is walked in reverse order.
            Clip(triangle, orientation > 0.0 ? vectors : new[] { vectors[0], vectors[2], vectors[1] }, inside, outside);
        }

        /// <summary>
        /// Clips the triangle against each side of a counter-clockwise polygon in turn.
        /// </summary>
        private static void Clip(Triangle triangle, Vector[] corners, List<Triangle> inside, List<Triangle> outside)
        {
            // Each pass keeps the pieces on the inner side of one edge, or on its line, and moves
            // the rest to outside; after the last edge what remains lies within every side and
            // goes to inside. Pieces are appended, so existing contents of both lists stay.
            var remaining = new List<Triangle> { triangle };
            for (int i = 0; i < corners.Length; i++)
            {
                var kept = new List<Triangle>();
                foreach (Triangle piece in remaining)
                {
                    Split(piece, corners[i], corners[(i + 1) % corners.Length], outside, kept);
                }
                remaining = kept;
            }
            inside.AddRange(remaining);
        }

        /// <summary>
        /// Intersects the infinite line through linep0 and linep1 with the line through p0 and p1,
        /// using a parameter t along the first line: line (0,0)–(2,0) with (1,−1)–(1,1) gives t =
        /// 2/4 = 0.5, so (1, 0). Parallel lines make the denominator zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Vector FindLineIntersection(Vector linep0, Vector linep1, Vector p0, Vector p1)
        {
            double x = linep0.X;
            double y = linep0.Y;
            double x2 = linep1.X;
            double y2 = linep1.Y;
            double x3 = p0.X;
            double y3 = p0.Y;
            double x4 = p1.X;
            double y4 = p1.Y;
            double numerator = (x - x3) * (y3 - y4) - (y - y3) * (x3 - x4);
            double denominator = (x - x2) * (y3 - y4) - (y - y2) * (x3 - x4);
            double t = numerator / denominator;
            double intersectionX = x + t * (x2 - x);
            double intersectionY = y + t * (y2 - y);
            return new Vector(intersectionX, intersectionY, 0.0);
        }
        /// <summary>
        /// Sorts a triangle by the sign of each vertex's cross product with the line direction:
        /// strictly positive goes to the first collection, zero or negative to the second. A
        /// triangle wholly on one side passes through unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Split(Triangle triangle, Vector linep0, Vector linep1, ICollection<Triangle> positivelinenormalside, ICollection<Triangle> negativelinenormalside)
        {
            Vector direction = linep1 - linep0;
            Vector[] vectors = triangle.Vectors;
            bool[] positive = vectors.Select(v => (v.X - linep0.X) * direction.Y - (v.Y - linep0.Y) * direction.X > 0.0).ToArray();
            int positiveCount = positive.Count(p => p);
            if (positiveCount == 0)
            {
                negativelinenormalside.Add(triangle);
                return;
            }
            if (positiveCount == vectors.Length)
            {
                positivelinenormalside.Add(triangle);
                return;
            }

            // With a mixed count, exactly one vertex differs from the other two; [true, false,
            // false] gives 0. Its two edges are cut at the line, the tip triangle goes to that
            // vertex's side, and the remaining quadrilateral, split along next–vector2, goes to
            // the other side. Cuts are made only on edges whose ends lie on different sides, so
            // the lines are not parallel.
            int single = Enumerable.Range(0, 3).First(i => positive[i] != positive[(i + 1) % 3] && positive[i] != positive[(i + 2) % 3]);
            ICollection<Triangle> singleSide = positive[single] ? positivelinenormalside : negativelinenormalside;
            ICollection<Triangle> otherSide = positive[single] ? negativelinenormalside : positivelinenormalside;
            Vector next = vectors[(single + 1) % 3];
            Vector previous = vectors[(single + 2) % 3];
            Vector vector = FindLineIntersection(linep0, linep1, vectors[single], next);
            Vector vector2 = FindLineIntersection(linep0, linep1, vectors[single], previous);
            singleSide.Add(new Triangle(new Point(vector), new Point(vectors[single]), new Point(vector2)));
            otherSide.Add(new Triangle(new Point(vector2), new Point(next), new Point(previous)));
            otherSide.Add(new Triangle(new Point(vector), new Point(next), new Point(vector2)));
        }

        /// <summary>
        /// True when any vertex of baseTriangle lies within triangle, so the region tested is the
        /// second argument. Each side value is a cross product against one edge of triangle; all
        /// negative or all non-negative means inside for either winding. A vertex on an edge gives
        /// 0 and counts only when the other two values are non-negative.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsPointInside(Triangle baseTriangle, Triangle triangle)
        {
            double x = triangle.A.X;
            double y = triangle.A.Y;
            double x2 = triangle.B.X;
            double y2 = triangle.B.Y;
            double x3 = triangle.C.X;
            double y3 = triangle.C.Y;
            foreach (Vector vector in baseTriangle.Vectors)
            {
                double px = vector.X;
                double py = vector.Y;
                double side1 = (x - px) * (y2 - y) - (x2 - x) * (y - py);
                double side2 = (x2 - px) * (y3 - y2) - (x3 - x2) * (y2 - py);
                double side3 = (x3 - px) * (y - y3) - (x - x3) * (y3 - py);
                if ((side1 < 0.0 && side2 < 0.0 && side3 < 0.0) || (side1 >= 0.0 && side2 >= 0.0 && side3 >= 0.0))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Tests each of the three edges of one triangle against each edge of the other, nine pairs
        /// in all, and stops at the first crossing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CrossingEdges(Triangle baseTriangle, Triangle triangle)
        {
            Vector[] vectors = baseTriangle.Vectors;
            Vector[] others = triangle.Vectors;
            for (int i = 0; i < vectors.Length; i++)
            {
                for (int j = 0; j < others.Length; j++)
                {
                    if (CrossingEdges(vectors[i], vectors[(i + 1) % vectors.Length], others[j], others[(j + 1) % others.Length]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Segments cross only when the ends of each lie strictly on opposite sides of the other's
        /// line; touching at an endpoint, collinear overlap or a shared vertex gives a zero product
        /// and returns false. For (0,0)–(2,2) against (0,2)–(2,0), side0 = −4 and side1 = 4, side2
        /// = 4 and side3 = −4, so the result is true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CrossingEdges(Vector p0, Vector p1, Vector v0, Vector v1)
        {
            double side0 = (v0.X - p0.X) * (p1.Y - p0.Y) - (v0.Y - p0.Y) * (p1.X - p0.X);
            double side1 = (v1.X - p0.X) * (p1.Y - p0.Y) - (v1.Y - p0.Y) * (p1.X - p0.X);
            double side2 = (p0.X - v0.X) * (v1.Y - v0.Y) - (p0.Y - v0.Y) * (v1.X - v0.X);
            double side3 = (p1.X - v0.X) * (v1.Y - v0.Y) - (p1.Y - v0.Y) * (v1.X - v0.X);
            return side0 * side1 < 0.0 && side2 * side3 < 0.0;
        }
    }
}
