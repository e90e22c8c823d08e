/*
 * Finds the UV segment that joins the two UV node dependencies of a figure. The segment is
 * searched in the first node's parent panel and may run in either direction. Null is returned when
 * there are not exactly two nodes, when either node has no parent panel, or when no segment links
 * them.
 */
using GALDALOR.Commons.SurfaceConcepts;
using System.Linq;
using System.Collections.Generic;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    internal static class IFigureExtensions
    {
        internal static UVSegment GetSegmentFromFigure(this IFigure figure)
        {
            UVNode node1 = null;
            UVNode node2 = null;
            List<GrUVNode> ends = figure.Dependencies.OfType<GrUVNode>().ToList();
            if (ends.Count == 2)
            {
                node1 = ends[0].Node;
                node2 = ends[1].Node;
            }

            if (node1?.ParentPanel != null && node2?.ParentPanel != null)
            {
                UVSegment segment = node1.ParentPanel.UVSegments.FirstOrDefault(s => (s.StartNode.Value == node1 && s.EndNode.Value == node2) ||
                                                                                      s.StartNode.Value == node2 && s.EndNode.Value == node1);
                return segment;
            }

            return null;
        }
    }
}
