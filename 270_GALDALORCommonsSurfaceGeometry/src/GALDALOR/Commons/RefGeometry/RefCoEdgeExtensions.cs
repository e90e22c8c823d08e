/*
 * Reorders co-edges by passing their surface edges to the matching edge-level ToConnectedLoop or
 * ToConnectedList extension, then mapping each returned edge back to its co-edge through a
 * dictionary. The two methods are identical apart from which edge-level ordering they call.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
    public static class RefCoEdgeExtensions
    {
        public static List<RefCoEdge> ToConnectedLoop(this IList<RefCoEdge> edges)
        {
            // Create dictionary from Edge to CoEdge
            var edgeToCoEdgeDict = edges.ToDictionary(coEdge => coEdge.SurfaceEdge);

            var orderedEdges = edges.Select(coE => coE.SurfaceEdge).ToArray().ToConnectedLoop();

            var orderedCoEdges = new List<RefCoEdge>();
            foreach (var edge in orderedEdges)
            {
                // A returned edge with no co-edge is skipped, so the result can be shorter than
                // the input.
                if(edgeToCoEdgeDict.TryGetValue(edge, out RefCoEdge coEdge))
                {
                    orderedCoEdges.Add(coEdge);
                }
            }

            return orderedCoEdges;
        }
        
        public static List<RefCoEdge> ToConnectedList(this IList<RefCoEdge> edges)
        {
            // Create dictionary from Edge to CoEdge
            var edgeToCoEdgeDict = edges.ToDictionary(coEdge => coEdge.SurfaceEdge);

            var orderedEdges = edges.Select(coE => coE.SurfaceEdge).ToArray().ToConnectedList();

            var orderedCoEdges = new List<RefCoEdge>();
            foreach (var edge in orderedEdges)
            {
                // Same lookup as in ToConnectedLoop: unmatched edges are dropped.
                if(edgeToCoEdgeDict.TryGetValue(edge, out RefCoEdge coEdge))
                {
                    orderedCoEdges.Add(coEdge);
                }
            }

            return orderedCoEdges;       
        }
    }
}
