using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Extensions related to a grouping of <see cref="Edge"/>.
    /// </summary>
    public static class EdgeListExtensions
    {
        /// <summary>
        /// Returns the bounding box of a collection of <see cref="Edge"/>.
        /// </summary>
        /// <param name="edges">The collection of <see cref="Edge"/></param>
        /// <param name="forceUseInternalPoints">
        /// For internal use. If true, the method will use <see cref="Edge.InternalPoints"/> instead of the value from
        /// <see cref="Edge.Curve"/>.
        /// </param>
        public static BoundingBox GetBoundingBox(this IEnumerable<Edge> edges,
            bool forceUseInternalPoints = false)
        {
            // Reset puts the box in its empty state so the first Update sets the bounds; an empty
            // or all-null input returns the box still in that reset state.
            BoundingBox box = new BoundingBox();
            box.Reset();
            foreach (var edge in edges)
            {
                // Null entries are skipped, not treated as errors.
                if (edge == null)
                {
                    continue;
                }
                box.Update(edge.GetBoundingBox(forceUseInternalPoints));
            }
            return box;
        }

        /// <summary>
        /// Orders a collection of <see cref="Edge"/> to form a connected loop that starts from the
        /// first <see cref="Edge"/> from the input collection.
        /// </summary>
        public static List<Edge> ToConnectedLoop(
            this IList<Edge> edges)
        {
            // guard clauses
            if (edges == null || edges.Count <= 0)
            {
                return new List<Edge>();
            }
            List<Edge> output = new List<Edge>();
            Edge newEdge = edges[0];
            // Tolerant vertices are preferred so that ends which coincide within tolerance count
            // as the same vertex when the loop is tested for closing.
            Vertex vStartPoint = newEdge.Start.TolerantVertex ?? newEdge.Start;
            output.Add(newEdge);
            Vertex newVertex = newEdge.End.TolerantVertex ?? newEdge.End;
            if (newVertex == vStartPoint && output.Count == edges.Count)
            {
                return output;
            }
            int attempts = 0;
            // Each pass adds at most one edge, so edges.Count + 1 passes are enough; the cap also
            // stops the walk when no next edge is found.
            while (attempts <= edges.Count && newVertex != null)
            {
                attempts++;

                foreach (Edge edge in newVertex.Edges)
                {
                    // continue on the same edge found in a previous iteration
                    if (edge == newEdge ||
                        // checks if the edge is not in the original list or already processed
                        !edges.Contains(edge) || output.Contains(edge))
                    {
                        continue;
                    }
                    newEdge = edge;
                    output.Add(newEdge);
                    // The walk carries on from the far end of the edge just added.
                    newVertex = edge.GetOtherVertex(newVertex);

                    // end loop condition
                    if (newVertex == vStartPoint && output.Count == edges.Count)
                    {
                        return output;
                    }
                    break;
                }
            }

            // An open chain, a branch or a leftover edge gives an empty list, never a partial
            // loop.
            return new List<Edge>();
        }

        /// <summary>
        /// Sorts a collection of <see cref="Edge"/> into a linear collection of connected <see cref="Edge"/>.
        /// The order of the first <see cref="Edge"/> is not guaranteed to be the same as passed in the method.
        /// </summary>
        /// <param name="edges">The input collection of <see cref="Edge"/>.</param>
        /// <returns>The result connected collection of <see cref="Edge"/></returns>
        public static List<Edge> ToConnectedList(
            this IList<Edge> edges)
        {
            // guard clauses
            if (edges == null || edges.Count <= 0)
            {
                return new List<Edge>();
            }
            if (edges.Count == 1)
            {
                return new List<Edge> {edges[0]};
            }

            // The chain is grown forward from the end of the first edge, then backward from its
            // start, so the first input edge may end up in the middle.
            List<Edge> output = new List<Edge>();
            Edge newEdge = edges[0];
            Vertex vStartPoint = newEdge.Start.TolerantVertex ?? newEdge.Start;
            output.Add(newEdge);
            Vertex newVertex = newEdge.End.TolerantVertex ?? newEdge.End;

            // end loop condition: we processed all the edges without finding a dead end
            int attempts = 0;
            
            while (attempts <= edges.Count && newVertex != null)
            {
                attempts++;

                // we search the next edge from the end vertex of the current edge
                foreach (Edge edge in newVertex.Edges)
                {
                    // continue on the same edge found in a previous iteration
                    if (edge == newEdge ||
                        // checks if the edge is not in the original list or already processed
                        !edges.Contains(edge) || output.Contains(edge))
                    {
                        continue;
                    }
                    newEdge = edge;
                    output.Add(newEdge);
                    newVertex = edge.GetOtherVertex(newVertex);

                    // end loop condition
                    if (output.Count == edges.Count)
                    {
                        return output;
                    }
                    break;
                }
            }
            // reverse: now we search the next edge from the start vertex of the first edge
            attempts = 0;
            // Backward pass: edges reached from the start vertex of the first edge are inserted at
            // index 0, which keeps the list in connected order. With a chain A-B-C and input [B,
            // A, C], the forward pass gives [B, C] and the backward pass gives [A, B, C].
            newVertex = vStartPoint;
            newEdge = output[0];
            while (attempts <= edges.Count && newVertex != null)
            {
                attempts++;
                foreach (Edge edge in newVertex.Edges)
                {
                    // continue on the same edge found in a previous iteration
                    if (edge == newEdge ||
                        // checks if the edge is not in the original list or already processed
                        !edges.Contains(edge) || output.Contains(edge))
                    {
                        continue;
                    }
                    // !!NOTICE!! Insert the edge at index 0
                    newEdge = edge;
                    output.Insert(0, newEdge);
                    newVertex = edge.GetOtherVertex(newVertex);

                    // end loop condition
                    if (output.Count == edges.Count)
                    {
                        return output;
                    }
                    break;
                }
            }

            // When the two passes reach dead ends before every edge is used, only the connected
            // part is returned and the rest is left out.
            return output;
        }

        /// <summary>
        /// Sorts a collection of <see cref="Edge"/> into a collection of <see cref="Edge"/> collections, where the inner
        /// <see cref="Edge"/> are connected (adjacent).
        /// </summary>
        /// <param name="edges">The input collection of <see cref="Edge"/>.</param>
        public static List<List<Edge>> ToConnectedLists(
            this IList<Edge> edges)
        {
            // guard clauses
            if (edges == null || edges.Count <= 0)
            {
                return new List<List<Edge>>();
            }
            if (edges.Count == 1)
            {
                return new List<List<Edge>> {new List<Edge> {edges[0]}};
            }

            // A working copy is used, so edges can be removed as each connected group is taken out
            // without changing the caller's list.
            List<Edge> remainingEdges = edges.ToList();
            List<List<Edge>> output = new List<List<Edge>>();
            // nothing to do! just exit
            if (edges.Count <= 0)
            {
                return output;
            }

            int attempts = 0;

            // Each pass takes out at least the first remaining edge, so edges.Count + 1 passes are
            // enough to empty the list.
            while (attempts <= edges.Count && remainingEdges.Count > 0)
            {
                attempts++; // to avoid endless loop
                // Each group holds the edges connected to the first remaining edge.
                var connections = remainingEdges.ToConnectedList();

                foreach (var edge in connections)
                {
                    remainingEdges.Remove(edge);
                }
                output.Add(connections);
            }

            return output;
        }

        /// <summary>
        /// Returns a collection of <see cref="Curve"/> from a collection of <see cref="Edge"/>.
        /// </summary>
        /// <param name="edges">The input collectin of <see cref="Edge"/>.</param>
        public static List<Curve> GetCurves(this IEnumerable<Edge> edges)
        {
            // The set keeps each curve once, however many edges lie on it.
            HashSet<Curve> curves = new HashSet<Curve>();
            foreach (Edge edge in edges)
            {
                curves.Add(edge.Curve);
            }
            return curves.ToList();
        }

        /// <summary>
        /// Groups edges by the curves they are defined on.
        /// </summary>
        public static Dictionary<Curve, List<Edge>> GetCurvesWithGroupedEdges(this IEnumerable<Edge> edges)
        {
            // The key is the Curve instance of each edge, and edges keep their input order inside
            // each group.
            Dictionary<Curve, List<Edge>> output = new Dictionary<Curve, List<Edge>>();
            foreach (Edge edge in edges)
            {
                if (output.ContainsKey(edge.Curve))
                {
                    output[edge.Curve].Add(edge);
                }
                else
                {
                    output.Add(edge.Curve, new List<Edge>{edge});
                }
            }

            return output;
        }
    }
}
