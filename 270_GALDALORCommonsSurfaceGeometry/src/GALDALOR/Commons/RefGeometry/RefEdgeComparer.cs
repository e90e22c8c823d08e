/*
 * Orders the RefEdgeEntry items around a RefVertex by the angle each edge's outgoing direction
 * makes with the first entry's direction, measured about a given normal. The constructor fixes
 * that reference direction. Compare recomputes both angles on every call and stores them in each
 * entry's Angle, so after a sort the entries carry their angles.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
    /// <summary>
    /// Compare class for Sorting RefEdges of a RefVertex
    /// </summary>
    public class RefEdgeComparer : IComparer<RefEdgeEntry>
    {
        private readonly Vector3DS m_normal;
        private readonly Vector3DS m_refVector;
        private readonly RefVertex m_vertex;

        public RefEdgeComparer(RefVertex vertex, RefEdgeEntry start, Vector3D normal)
        {
            var refVector = GetEdgeDirectionFromVertex(vertex.Vertex, start.Edge.Edges[0]);
            m_refVector = refVector.Normalized();
            m_normal = normal;
            m_vertex = vertex;
        }

        private static Vector3D GetEdgeDirectionFromVertex(Vertex v, Edge edge)
        {
            // Returns a direction pointing away from the vertex. If the edge starts at the vertex
            // within snap tolerance, that is the start tangent; otherwise it is the reversed end
            // tangent, on the assumption that the edge ends at the vertex.
            if (edge.Start.Point.DistanceToSquared(v.Point) < Tolerance.SnapSquared)
            {
                return edge.GetStartDirection(false);
            }

            return -edge.GetEndDirection(false);
        }

        public int Compare(RefEdgeEntry lhs, RefEdgeEntry rhs)
        {
            // A null entry compares as equal to anything.
            if ((lhs == null) || (rhs == null))
            {
                return 0;
            }

            var lhsV = (Vector3DS)GetEdgeDirectionFromVertex(m_vertex.Vertex, lhs.Edge.Edges[0]);
            lhsV.Normalize();

            var rhsV = (Vector3DS)GetEdgeDirectionFromVertex(m_vertex.Vertex, rhs.Edge.Edges[0]);
            rhsV.Normalize();

            var angleLhs = VectorMOFA.ComputeAngle2Pi(m_refVector, lhsV, m_normal);
            lhs.Angle = angleLhs;
            var angleRhs = VectorMOFA.ComputeAngle2Pi(m_refVector, rhsV, m_normal);
            rhs.Angle = angleRhs;

            if (angleLhs < angleRhs)
            {
                return -1;
            }

            if (angleLhs > angleRhs)
            {
                return 1;
            }

            return 0;
        }
    }
}
