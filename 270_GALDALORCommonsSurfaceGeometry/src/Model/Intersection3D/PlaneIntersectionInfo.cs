/*
 * Records how one plane meets the edges of a geometry model. Each edge maps to a
 * PlaneIntersectionInfo holding its crossing points, the points it shares with the plane, and
 * whether it lies in the plane. EdgePlaneIntersectionInfo also keeps a separate set of edges
 * flagged through MarkEdgesAsIntersected. Its face queries look only at that set, so an edge
 * counts only after it has been both added as a key and marked.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D
{
    public class PlaneIntersectionInfo
    {
        public List<OBBEBEX.One.Geometry.Point3D> IntersectionPoints { get; } = new List<OBBEBEX.One.Geometry.Point3D>();

        public List<OBBEBEX.One.Geometry.Point3D> PartiallyEqualPoints { get; } = new List<OBBEBEX.One.Geometry.Point3D>();

        public EnumGeometryObjectComparisonResults InPlane { get; set; } = EnumGeometryObjectComparisonResults.NotEqual;

        /// <summary>
        ///     Indicates if there are any found intersections
        /// </summary>
        public bool HasActiveIntersection =>
            InPlane == EnumGeometryObjectComparisonResults.Equal || IntersectionPoints.Count > 0 ||
            PartiallyEqualPoints.Count > 0;
    }

    public class EdgePlaneIntersectionInfo : Dictionary<Edge, PlaneIntersectionInfo>
    {
        private HashSet<Edge> _edgesIntersectingOrTouchingPlane { get; } = new HashSet<Edge>();

        public bool ShouldFaceBeIntersected(Face face)
        {
            return face != null && face.Edges.Any(e => _edgesIntersectingOrTouchingPlane.Contains(e));
        }

        public bool ShouldFaceBeEvaluatedForPartiallyEqualEdges(Face face)
        {
            // A marked edge that was never added as a key makes this[e] throw
            // KeyNotFoundException, so every marked edge must also be a key.
            return face != null && face.Edges.Any(e =>
                       _edgesIntersectingOrTouchingPlane.Contains(e) &&
                       this[e].InPlane == EnumGeometryObjectComparisonResults.PartiallyEqual);
        }

        public void MarkEdgesAsIntersected(IEnumerable<Edge> edges)
        {
            foreach(var item in edges)
            {
                _edgesIntersectingOrTouchingPlane.Add(item);
            }
        }

        public bool HasPartiallyInPlaneEdges()
        {
            return _edgesIntersectingOrTouchingPlane.Any(e => this[e].InPlane == EnumGeometryObjectComparisonResults.PartiallyEqual);
        }
    }
}
