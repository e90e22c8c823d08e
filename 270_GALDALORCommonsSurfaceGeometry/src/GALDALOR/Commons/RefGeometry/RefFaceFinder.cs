/*
 * Splits a graph of reference vertices and edges into closed faces as seen along a given normal.
 * FindFaces rebuilds each vertex's edge list from Edges and can first prune dangling chains. It
 * then has every vertex order its edges around the normal and walks from both ends of every edge,
 * turning at each vertex to the edge that follows the incoming one and backing up at dead ends,
 * until the walk returns to its start vertex. Each side of an edge is recorded in Found2DLeft or
 * Found2DRight once a face claims it, which stops the same loop being traced twice. Faces whose
 * boundary has a negative or near-zero signed area about the normal are then discarded.
 */
using OBBEBEX.One.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.RefGeometry
{
    public class RefFaceFinder
    {
        public List<RefVertex> Vertices { get; } = new List<RefVertex>();
        public List<RefEdge> Edges { get; } = new List<RefEdge>();
        /// <summary>
        /// FindFaces only appends to this list and never clears it, so repeated calls accumulate
        /// faces.
        /// </summary>
        public List<RefFace> Faces { get; } = new List<RefFace>();

        /// <summary>
        /// Keeps dangling edges by default, so they are walked along on both sides.
        /// </summary>
        public void FindFaces(Vector3D normal, bool addInternalEdges = true)
        {
            FindFaces(normal, out IEnumerable<RefEdge> ignored, addInternalEdges);
        }

        public void FindFaces(Vector3D normal, out IEnumerable<RefEdge> removedEdges, bool addInternalEdges)
        {
            // Stays empty unless pruning runs below.
            removedEdges = new List<RefEdge>();

            // Rebuild the edge lists of all vertices
            foreach (var vertex in Vertices)
            {
                // The entries are rebuilt from scratch, so edges removed from Edges since an
                // earlier call drop out of the vertex lists.
                vertex.SortedEdges.Clear();
            }
            foreach (var edge in Edges)
            {
                edge.Vertex1.SortedEdges.Add(new RefEdgeEntry { Edge = edge });
                edge.Vertex2.SortedEdges.Add(new RefEdgeEntry { Edge = edge });
            }
            if (!addInternalEdges)
            {
                // Must run after the lists are rebuilt, because it finds leaves by a SortedEdges
                // count of 1. It also removes the pruned edges and leaf vertices from Edges and
                // Vertices.
                removedEdges = RemoveRemoveDeadEnds();
            }
                       
            foreach (var vertex in Vertices)
            {
                // Sorting comes after pruning, so the order holds only surviving edges;
                // GetNextEdge relies on this order to turn from one edge to the next.
                vertex.SortEdges(normal);
            }

            // Loop through all edges to find faces
            foreach (var edge in Edges)
            {
                // Without internal edges a start vertex with a single edge can only be a dead end,
                // so no walk begins there. Starting at Vertex1 first crosses the edge towards
                // Vertex2, and the second call does the reverse.
                if (addInternalEdges || edge.Vertex1.SortedEdges.Count != 1)
                {
                    var face = LoopEdgesReqursive(edge.Vertex1, edge, edge, edge.Vertex1, 0, 0, addInternalEdges, out bool ignore);
                    if (face != null)
                        Faces.Add(face);
                }
                if (addInternalEdges || edge.Vertex2.SortedEdges.Count != 1)
                {
                    var face = LoopEdgesReqursive(edge.Vertex2, edge, edge, edge.Vertex2, 0, 0, addInternalEdges, out bool ignore);
                    if (face != null)
                        Faces.Add(face);
                }
            }

            // Faces is iterated through a copy because rejected faces are removed from it inside
            // the loop.
            List<RefFace> tempFaces = new List<RefFace>();
            tempFaces.AddRange(Faces);
            var checkPoint = new Point3D(0, 0, 0);
            foreach (var face in tempFaces)
            {
                face.CreateRefCoEdges();
                // Summing the cross products of consecutive boundary points taken from the origin,
                // projected on the normal, gives twice the signed area. With normal +Z and the
                // square (0,0),(1,0),(1,1),(0,1) in that order, the terms are 0+1+1+0 = 2 and the
                // face is kept; the same square walked the other way gives -2.
                double angleSum = 0;
                foreach (var principalCoEdge in face.Boundary.CoEdges)
                {
                    var vector1 = principalCoEdge.Start.Vertex.Point.Point3D - checkPoint;
                    var vector2 = principalCoEdge.End.Vertex.Point.Point3D - checkPoint;
                    var crossProduct = Vector3D.CrossProduct(vector1, vector2);
                    double dotProd = Vector3D.DotProduct(normal, crossProduct);
                    angleSum += dotProd;
                }
                // Faces with a negative or near-zero signed area are dropped, and their co-edges
                // are taken out of their edges' co-edge lists.
                if (angleSum < SurfaceGeometry.Tolerance.Snap)
                {
                    Faces.Remove(face);
                    foreach (var coEdge in face.Boundary.CoEdges)
                    {
                        coEdge.Edge.CoEdges.Remove(coEdge);
                    }
                }
            }
        }

        /// <summary>
        /// Peels dangling chains back, breadth first, to the nearest vertex that has two or more
        /// edges, and returns the removed edges in removal order.
        /// </summary>
        private List<RefEdge> RemoveRemoveDeadEnds()
        {
            List<RefEdge> removedEdges = new List<RefEdge>();
            var queue = new Queue<LeafEdgeEntry>();
            foreach (var edge in Edges)
            {
                // An edge whose two ends are both leaves is queued once, with Vertex1 as the leaf.
                if (edge.Vertex1.SortedEdges.Count == 1)
                {
                    queue.Enqueue(new LeafEdgeEntry(edge, edge.Vertex2, edge.Vertex1));
                }
                else if (edge.Vertex2.SortedEdges.Count == 1)
                {
                    queue.Enqueue(new LeafEdgeEntry(edge, edge.Vertex1, edge.Vertex2));
                }
            }
            while (queue.Count > 0)
            {
                var leafEdgeEntry = queue.Dequeue();
                Edges.Remove(leafEdgeEntry.Edge);
                removedEdges.Add(leafEdgeEntry.Edge);
                Vertices.Remove(leafEdgeEntry.LeafVertex);
                // First throws if the connected vertex has no entry for the edge.
                RefEdgeEntry refEdgeEntry = leafEdgeEntry.ConnectedVertex.SortedEdges.First((e) => e.Edge == leafEdgeEntry.Edge);
                leafEdgeEntry.ConnectedVertex.SortedEdges.Remove(refEdgeEntry);

                // If the connected vertex has only one edge left, it becomes a new leaf
                if (leafEdgeEntry.ConnectedVertex.SortedEdges.Count == 1)
                {
                    var leafEdge = leafEdgeEntry.ConnectedVertex.SortedEdges[0].Edge;
                    queue.Enqueue(new LeafEdgeEntry(leafEdge, GetOppositeVertex(leafEdge, leafEdgeEntry.ConnectedVertex), leafEdgeEntry.ConnectedVertex));

                }
            }
            return removedEdges;
        }

        /// <summary>
        /// Recursive loop method to loop around a face
        /// </summary>
        private RefFace LoopEdgesReqursive(RefVertex startVertex, RefEdge startEdge, RefEdge previousEdge, RefVertex previousVertex, int level, double angleSum, bool addInternalEdges, out bool deadEndReturnFlag)
        {
            // Returns the face when the walk closes at startVertex, and the edges are collected as
            // the recursion unwinds. The flag is true only when every onward edge at this vertex
            // ran out. False means a face was found, the side was already claimed or depth 100 was
            // hit, and in each of these cases callers stop trying alternatives.
            deadEndReturnFlag = false;
            // We will have errors in some special cases where this treshold is too low.
            if (level == 100)
            {
                // This will happen for some strange geometry where there are some vertices very close in position to each other.
                return null;
            }

            // Check if the edge already has been examined while going in this direction
            if (AlreadyFound(previousVertex, previousEdge))
                return null;

            // previousEdge is walked away from previousVertex, so this is the vertex just reached.
            var nextVertex = GetOppositeVertex(previousEdge, previousVertex);
            if (nextVertex == startVertex) // We are back at the start vertex and closing the face.
            {
                bool found = true;
                // If there are internal edges, we check one more time that the startEdge we get back to is the one we started from.
                if (addInternalEdges)
                {
                    // With internal edges a walk can reach the start vertex along a dangling edge.
                    // It counts as closed only if the turn taken there leads back onto startEdge;
                    // otherwise the walk carries on past it.
                    if (GetNextEdge(nextVertex, previousEdge, out double ignore, addInternalEdges).Edge != startEdge)
                    {
                        found = false;
                    }
                }
                if (found)
                {
                    var face = new RefFace
                    {
                        AngleSum = angleSum
                    };
                    // Only the closing edge is added here. Each frame on the way back adds its
                    // incoming edge, so the start edge is added last.
                    face.RefEdges.Add(previousEdge);
                    previousEdge.Faces.Add(face);
                    return face;
                }
            }

            // Find all the possible edges that are connected and legal to use
            bool startNotMetFlag = true;
            // Alternatives are tried in rotation order. After a dead end, previousEdge moves to
            // the edge just tried, so GetNextEdge returns the one after it.
            var nextEdge = GetNextEdge(nextVertex, previousEdge, out double angle, addInternalEdges);
            var backEdge = previousEdge;
            while (startNotMetFlag && nextEdge != null)
            {
                // Accumulate the angle to the next edge
                angleSum += angle;
                // Call this method reqursively
                var face = LoopEdgesReqursive(startVertex, startEdge, nextEdge.Edge, nextVertex, level + 1, angleSum, addInternalEdges, out startNotMetFlag);
                if (face != null)
                {
                    face.RefEdges.Add(backEdge);
                    backEdge.Faces.Add(face);
                    // Marks the side of nextEdge walked from nextVertex, so AlreadyFound blocks
                    // tracing that side again.
                    SetFaceLeftRight(face, nextEdge, nextVertex);
                }
                if (startNotMetFlag)
                {
                    previousEdge = nextEdge.Edge;
                }
                else
                {
                    // Start is met, return face
                    return face;
                }
                nextEdge = GetNextEdge(nextVertex, previousEdge, out angle, addInternalEdges);
                // We don't want to go backwards
                if (nextEdge != null && nextEdge.Edge == backEdge)
                {
                    // Rotating back to the incoming edge means every onward edge failed, so this
                    // vertex reports a dead end.
                    nextEdge = null;
                }
            }

            deadEndReturnFlag = true;
            return null;
        }

        private void SetFaceLeftRight(RefFace face, RefEdgeEntry previousEdge, RefVertex previousVertex)
        {
            // Walking from Vertex1 owns the left side and walking from Vertex2 the right;
            // AlreadyFound uses the same convention.
            if (previousEdge.Edge.Vertex1 == previousVertex)
                previousEdge.Edge.Found2DLeft = face;
            else
                previousEdge.Edge.Found2DRight = face;
        }

        private bool AlreadyFound(RefVertex previousVertex, RefEdge previousEdge)
        {
            if (previousEdge.Vertex1 == previousVertex)
                return previousEdge.Found2DLeft != null;
            else
                return previousEdge.Found2DRight != null;
        }

        private RefEdgeEntry GetNextEdge(RefVertex vertex, RefEdge previousEdge, out double angleToNext, bool addInternalEdges)
        {
            // If previousEdge is not in the list, index ends at Count and the choice below wraps
            // to the first entry.
            int index = 0;
            foreach (var edgeEntry in vertex.SortedEdges)
            {
                if (edgeEntry.Edge == previousEdge)
                    break;
                index++;
            }

            // Previous vector:
            var oppositeVertex = GetOppositeVertex(previousEdge, vertex);
            // vector1 points into the vertex along the incoming edge and vector2 points out along
            // the chosen one, so a straight continuation gives an angle of zero.
            var vector1 = vertex.Vertex.Point.Point3D - oppositeVertex.Vertex.Point.Point3D;

            RefEdgeEntry nextEdgeEntry = null;
            if (index < vertex.SortedEdges.Count - 1)
            {
                nextEdgeEntry = vertex.SortedEdges[index + 1];
            }
            else
            {
                // If only edge left is deadend, then return nothing.
                if (!addInternalEdges && vertex.SortedEdges.Count == 1)
                {
                    // Without internal edges a lone edge ends the walk, and the caller treats the
                    // null result as a dead end.
                    angleToNext = 0;
                    return nextEdgeEntry;
                }
                else
                {
                    // Wrapping to the first entry closes the rotation. With a single entry this is
                    // the incoming edge itself, so the walk doubles back along a dangling edge.
                    nextEdgeEntry = vertex.SortedEdges[0];
                }
            }



            var nextOppositeVertex = GetOppositeVertex(nextEdgeEntry.Edge, vertex);
            var vector2 = nextOppositeVertex.Vertex.Point.Point3D - vertex.Vertex.Point.Point3D;
            angleToNext = Vector3D.AngleBetween(vector1, vector2);
            return nextEdgeEntry;
        }

        public double DiffAngle(double angle1, double angle2)
        {
            // Returns the difference when angle2 is larger and the sum otherwise; for example,
            // (10, 30) gives 20 and (30, 10) gives 40.
            if (angle2 > angle1)
                return angle2 - angle1;
            return angle2 + angle1;
        }

        public static RefVertex GetOppositeVertex(RefEdge edge, RefVertex vertex)
        {
            if (edge.Vertex1 == vertex)
                return edge.Vertex2;
            else if (edge.Vertex2 == vertex)
                return edge.Vertex1;
            // Null when the vertex is on neither end of the edge.
            return null;
        }

        // Helper class to simplify scenario where a edge is a leaf edge with one connection. 
        // We save other information for some time to avoid repeated querries later
        private class LeafEdgeEntry
        {
            internal RefEdge Edge { get; }
            internal RefVertex ConnectedVertex { get; }
            internal RefVertex LeafVertex { get; }
            /// <summary>
            /// Edge is removed in full, LeafVertex is dropped from Vertices, and ConnectedVertex
            /// loses its entry for Edge.
            /// </summary>
            internal LeafEdgeEntry(RefEdge edge, RefVertex connectedVertex, RefVertex leafVertex)
            {
                Edge = edge;
                ConnectedVertex = connectedVertex;
                LeafVertex = leafVertex;
            }
        }
    }
}
