/*
 * Chains line segments, given as consecutive point pairs, into outlines. Each outer pass takes the
 * first remaining segment and keeps appending the first remaining segment whose start lies within
 * eps of the current end. It then yields the chain as points, lazily as the caller enumerates.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.HydroModeling
{
    public static class OutlineHelper
    {
        /// <summary>
        /// Get the polyline outline of given mesh.
        /// </summary>
        /// <param name="points">Points on mesh.</param>
        /// <param name="eps">Snap distance for two points to be considered equal</param>
        /// <returns>Outline loops</returns>
        public static IEnumerable<Point3D[]> GetOutlines(Point3D[] points, double eps)
        {
            var segments = new LinkedList<Segment>();
            LinkedListNode<Segment> last = null;
            // Points pair as (0,1), (2,3) and so on; an odd count throws when the last pair is
            // read during enumeration.
            for (int i = 0; i < points.Length; i += 2)
            {
                var next = new LinkedListNode<Segment>(new Segment(points[i], points[i + 1]));
                if (last == null)
                {
                    segments.AddFirst(next);
                }
                else
                {
                    segments.AddAfter(last, next);
                }

                last = next;
            }

            // Each pass removes at least its first segment, so the loop ends.
            while (segments.Count > 0)
            {
                var next = segments.First.Value;
                segments.RemoveFirst();

                var outline = new List<Segment> { next };
                while (segments.Count > 0)
                {
                    var nextLink = segments.First;
                    while (nextLink != null)
                    {
                        // Only end-to-start matches count, so a segment stored in the reverse
                        // direction never joins the chain.
                        if (next.ConnectsTo(nextLink.Value, eps))
                        {
                            break;
                        }

                        nextLink = nextLink.Next;
                    }

                    // When no match is found the chain ends; it is yielded even if it does not
                    // close on itself.
                    if (nextLink == null)
                    {
                        break;
                    }

                    next = nextLink.Value;
                    segments.Remove(nextLink);
                    outline.Add(next);
                }

                // Convert to points
                var loop = new Point3D[outline.Count + 1];
                // For segments A-B, B-C and C-A the loop is A, B, C, A: the first start followed
                // by every end.
                loop[0] = outline[0].Start;
                for (int i = 0; i < outline.Count; i++)
                {
                    loop[i + 1] = outline[i].End;
                }

                yield return loop;
            }
        }

        private class Segment
        {
            public Segment(Point3D start, Point3D end)
            {
                this.Start = start;
                this.End = end;
            }

            internal Point3D Start { get; }

            internal Point3D End { get; }

            /// <summary>
            /// The comparison is strict, so an eps of zero never connects and each segment becomes
            /// its own outline.
            /// </summary>
            public bool ConnectsTo(Segment nextSegment, double eps)
            {
                // The squared distance is compared with eps squared, so points closer than eps
                // are snapped.
                return (this.End - nextSegment.Start).LengthSquared < eps * eps;
            }
        }
    }
}
