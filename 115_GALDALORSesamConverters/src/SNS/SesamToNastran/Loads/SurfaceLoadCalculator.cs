using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Geometry;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Loads
{
    /// <summary>
    /// Turns nodal load vectors on shell elements into pressure values at each node.
    /// </summary>
    public class SurfaceLoadCalculator
    {
        /// <summary>
        /// rloads holds x, y and z for each node in turn, so node n reads indices 3n to 3n+2. Nodes
        /// are grouped by load direction. Each array is indexed by map position, and a direction a
        /// node does not share gets pressure 0 at that position.
        /// </summary>
        public Dictionary<Vector3D, PressureInNode[]> GetPInCornersInCommonDirection(List<double> rloads, List<NodeMapElement> nodeMap)
        {
            var result = new Dictionary<Vector3D, PressureInNode[]>();

            for (int i = 0; i < nodeMap.Count; i++)
            {
                var vec = new Vector3D(rloads[nodeMap[i].MainNode * 3],
                                       rloads[nodeMap[i].MainNode * 3 + 1],
                                       rloads[nodeMap[i].MainNode * 3 + 2]);

                var pressureValue = vec.Length;
                var normalizedVec = GetNormalized(vec);

                // Fills in node ids in the arrays of directions already found, so the earlier
                // slots in those arrays get ids too.
                foreach (var kvp in result)
                    kvp.Value[i].NodeId = nodeMap[i].MainNode;

                // Zero vectors have no direction and are left out, so an element with no load
                // returns an empty dictionary.
                if (vec != Vector3D.Null)
                {
                    // Directions that differ by less than 1e-6 in each component share the first
                    // key found, so rounding does not split one direction into two.
                    var key = GetVectorWithTolerance(result.Keys, normalizedVec, 0.000001);

                    if (!result.ContainsKey(key))
                    {
                        result[key] = Enumerable.Range(0, nodeMap.Count)
                            .Select(j => new PressureInNode(nodeMap[j].MainNode, 0))
                            .ToArray();
                    }
                    result[key][i] = new PressureInNode(nodeMap[i].MainNode, pressureValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Vector3D is a struct, so this normalizes a copy and leaves the caller's vector as it
        /// was.
        /// </summary>
        private static Vector3D GetNormalized(Vector3D vector)
        {
            vector.Normalize();
            return vector;
        }

        /// <summary>
        /// Returns the first stored key within tolerance, or the vector itself if none is close.
        /// </summary>
        private static Vector3D GetVectorWithTolerance(IEnumerable<Vector3D> vectors, Vector3D vector, double tolerance)
        {
            var result = vector;
            Vector3D? matchingVector;
            if (ContainsWithTolerance(vectors, vector, tolerance, out matchingVector))
            {
                if(matchingVector.HasValue)
                    result = matchingVector.Value;
            }
            return result;
        }

        private static bool ContainsWithTolerance(IEnumerable<Vector3D> vectors, Vector3D vector, double tolerance, out Vector3D? matchingVector)
        {
            matchingVector = null;
            foreach (var v in vectors.Where(v => (Math.Abs(v.X - vector.X) < tolerance &&
                                                    Math.Abs(v.Y - vector.Y) < tolerance &&
                                                    Math.Abs(v.Z - vector.Z) < tolerance)))
            {
                matchingVector = v;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns one corrected pressure per corner in map order. The corners on either side come
        /// from wrapping around the map.
        /// </summary>
        public double[] GetArrayPInNormalFormFor2NdDegreeShellElements(IList<double> rloads, IList<NodeMapElement> nodeMap)
        {
            var result = nodeMap.Select((element, position) =>
            {
                var leftMainNode = ElementsMap.GetNodeMapElementByStep(nodeMap, position, -1);
                var rightMainNode = ElementsMap.GetNodeMapElementByStep(nodeMap, position, 1);

                return GetPressureInMainNodeFor2ndDegreeShellElement(rloads, element, 
                                                                     leftMainNode.MainNode, rightMainNode.MainNode);
            }).ToArray();
            return result;
        }

        private double GetPressureInMainNodeFor2ndDegreeShellElement(IList<double> rloads, NodeMapElement nme, int leftMainNode, int rightMainNode)
        {
            // calculate perpendiculars to midlines: (a and b values)
            //
            // Any 8-noded shell element can be seen as 4 quads, in this example element 2.
            //
            // First the mid value is calculated for the perpendicular, where the mid values are calculated for nodes,
            // the so the perpendicular mid is first calculated as ((node 1 pressure + node 3 pressure) / 2) - node 2
            //
            // Then pressure is calculated for the element main node. 
            // Here again mid value is calculated for the two midnodes (a and b), where main node is included in the calc.
            // like this: ((node 3 pressure + main node pressure) / 2) + ((prependicular mid))
            //
            // Ex for main node as ((node 3 pressure + main node pressure) / 2) + ((node 2 pressure + main node pressure) / 2 - ((node 1 pressure + node 3 pressure) / 2)
            //
            //
            // The "sum" of the mid perpendicular values (a and b), are then added to the main node pressure
            //
            // Ex: ((node 3 pressure + main node pressure) / 2) + ((node 2 pressure + main node pressure) / 2 - ((node 1 pressure + node 3 pressure) / 2) + main node pressure
            // 
            //
            //           a                   b
            //   1       |        2          | 
            //   |       |        |  \  t    |    3
            //   |       |        |     \    |
            // --|-------|--------.------.---|---  
            //   |       |        | n     \  |      
            //   |       |        |        \ |      
            //   |       |        |-b-|-a-|   \     
            //   7       |        |   ´   |    \     
            //   |       |        |   ´   |     \    
            // --|-------6--------5-------|------4---
            //   |       |        | m t  /
            //               

            var a = ((rloads[nme.MainNode] + rloads[leftMainNode]) / 2) - rloads[nme.NodeInCounterclowiseDirection];
            // Each term is how far the midside value differs from the straight line between two
            // corners. Example: corners 10 and 20 with midside 14 give (10 + 20)/2 - 14 = 1.
            var b = ((rloads[nme.MainNode] + rloads[rightMainNode]) / 2) - rloads[nme.NodeInClockwiseDirection];
            // Corner 10, a = 1, b = 3 gives 10 + (1 + 3)/2 = 12.
            var pressure = rloads[nme.MainNode] + ((a + b) / 2);

            return pressure;
        }
    }
}
