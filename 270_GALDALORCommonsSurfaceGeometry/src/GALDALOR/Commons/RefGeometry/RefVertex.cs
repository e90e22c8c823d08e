using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
    [System.SerializableAttribute()]
    public class RefVertex : IVertex
    {
        public string Name { get; set; }

        public SurfacePatch SurfacePatch { get; set; }

        public int Id { get; set; }

        public INode2D Node2D { get; set; }

        public Vertex Vertex { get; set; } //may be empty for refobject read from GM
        /// <summary>
        /// Null whenever Vertex is null.
        /// </summary>
        public CurvePoint Point => Vertex?.Point;

        public List<RefEdge> Edges { get; } = new List<RefEdge>();

        /// <summary>
        /// Edges are sorted counter clock wise
        /// </summary>
        private List<RefEdgeEntry> _sortedEdges = new List<RefEdgeEntry>();
        public List<RefEdgeEntry> SortedEdges
        {
            get => _sortedEdges;
            set => _sortedEdges = value;
        }

        /// <summary>
        /// Sorting uses the current first entry as the zero-angle reference, so whichever edge sits
        /// at index 0 before the call stays first and the others follow by angle around the normal.
        /// </summary>
        public void SortEdges(Vector3D normal)
        {
            // An empty list has no reference edge, so sorting is skipped.
            if (_sortedEdges.Count <= 0)
            {
                return;
            }

            var refEdgeComparer = new RefEdgeComparer(this, _sortedEdges[0], normal);
            _sortedEdges.Sort(refEdgeComparer);
        }

        /// <summary>
        /// Check if this vertex have the same position with the input curve point
        /// </summary>
        /// <param name="cp">Input curve point</param>
        /// <param name="tolerance">Comparing tolerance</param>
        /// <returns>true if same, false if not the same or if there is no vertex</returns>
        public bool SamePos(CurvePoint cp, double tolerance)
        {
            // Returns false rather than throwing when no Vertex is attached.
            return Vertex?.SamePos(cp, tolerance) ?? false;
        }
    }
}
