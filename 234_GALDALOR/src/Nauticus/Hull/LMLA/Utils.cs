using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    public static class Utils
    {
        /// <summary>
        /// Length of the overlap of the intervals [a1, a2] and [b1, b2]; zero when they do not
        /// overlap.
        /// </summary>
        public static double GetOverlapLength(double a1, double a2, double b1, double b2)
        {
            return Math.Max(0.0, Math.Min(a2, b2) - Math.Max(a1, b1));
        }

        /// <summary>
        /// Takes out of edges the edge that continues edge at its end node. An edge that meets it
        /// with its end node is reversed first. Null when no edge continues it.
        /// </summary>
        public static ElementEdge GetNextElementEdge(ElementEdge edge, List<ElementEdge> edges)
        {
            ElementEdge next = edges.Find(e => e.StartNode == edge.EndNode);
            if (next == null)
            {
                next = edges.Find(e => e.EndNode == edge.EndNode);
                if (next != null)
                {
                    next.Reverse();
                }
            }
            if (next != null)
            {
                edges.Remove(next);
            }
            return next;
        }

        /// <summary>
        /// The value at point of a vector varying linearly from value1 at p1 to value2 at p2. The
        /// point is projected on the line; beyond either end the end value holds.
        /// </summary>
        public static Vector InterpolateVectorValue(Vector p1, Vector p2, Vector value1, Vector value2, Vector point)
        {
            Vector line = new Vector(p1, p2);
            double lengthSquared = line.dot(line);
            double t = lengthSquared > 0.0 ? new Vector(p1, point).dot(line) / lengthSquared : 0.0;
            t = Math.Max(0.0, Math.Min(1.0, t));
            Vector result = new Vector(value2);
            result.sub(value1);
            result.scale(t);
            result.add(value1);
            return result;
        }

        public static bool IsPiontInsideBoundingBox(Vector pmin, Vector pmax, Vector point, double tolerance)
        {
            return point.isInsideBoundingBox(pmin, pmax, tolerance);
        }
    }
}
