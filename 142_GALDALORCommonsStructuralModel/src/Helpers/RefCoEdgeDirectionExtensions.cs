using System.Collections.Generic;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class RefCoEdgeDirectionExtensions
    {
        /// <summary>
        /// Turns the co-edges of a chain that is already in order so that each one ends where the
        /// next one starts: the first by its neighbour, every other by the end of the one before.
        /// </summary>
        public static void SetCoEdgeDirectionOnSortedCoEdges(this List<RefCoEdge> coEdges)
        {
            for (int i = 0; i < coEdges.Count; i++)
            {
                var coEdge = coEdges[i];
                var start = coEdge.GetStartPoint().Point3D;
                var end = coEdge.GetEndPoint().Point3D;
                if (i == 0)
                {
                    if (coEdges.Count < 2)
                    {
                        continue;
                    }
                    var nextStart = coEdges[1].GetStartPoint().Point3D;
                    var nextEnd = coEdges[1].GetEndPoint().Point3D;
                    if (System.Math.Min(start.DistanceTo(nextStart), start.DistanceTo(nextEnd)) < System.Math.Min(end.DistanceTo(nextStart), end.DistanceTo(nextEnd)))
                    {
                        coEdge.Reverse = !coEdge.Reverse;
                    }
                }
                else
                {
                    var previousEnd = coEdges[i - 1].GetEndPoint().Point3D;
                    if (end.DistanceTo(previousEnd) < start.DistanceTo(previousEnd))
                    {
                        coEdge.Reverse = !coEdge.Reverse;
                    }
                }
            }
        }
    }
}
