/*
 * Computes element corner pressures for surface loads. One method groups the load vector at each
 * corner by direction: it builds, for each distinct unit direction, an array with one entry per
 * corner holding that corner's magnitude, or zero. Directions that match within a small tolerance
 * share one array. The other method corrects corner pressures on second-degree shell elements
 * using the mid-side node values on either side of each corner.
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran.Loads;

using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.SesamToNastran.Elements;
using System.Collections.Generic;
using System.Linq;

public class SurfaceLoadCalculator
{
    /// <summary>
    /// rloads holds three components per node, so a main node of 2 reads rloads[6], rloads[7] and
    /// rloads[8]. Each array is indexed by corner position i, not by node ID.
    /// </summary>
    public Dictionary<Vector3D, PressureInNode[]> GetPInCornersInCommonDirection(List<double> rloads, List<NodeMapElement> nodeMap)
    {
        Dictionary<Vector3D, PressureInNode[]> pressures = new Dictionary<Vector3D, PressureInNode[]>();

        for (int i = 0; i < nodeMap.Count; i++)
        {
            Vector3D vector = new(rloads[(nodeMap[i].MainNode * 3)], rloads[(nodeMap[i].MainNode * 3) + 1], rloads[(nodeMap[i].MainNode * 3) + 2]);
            double firstPressure = vector.Length;
            Vector3D vectorNormalized = GetNormalized(vector);

            foreach (PressureInNode[] pressureCorner in pressures.Values)
            {
                // Arrays made for earlier directions get this corner's node ID even with zero
                // pressure, and arrays created later start with every corner's node ID.
                pressureCorner[i].NodeId = nodeMap[i].MainNode;
            }

            // A zero vector adds no direction and no pressure. Its corner stays zero in every
            // array.
            if (vector != Vector3D.Null)
            {
                // The direction is snapped to an existing key when all three components differ by
                // less than 1e-6. This keeps round-off from splitting one direction into two
                // arrays.
                Vector3D localDirection = GetVectorWithTolerance(pressures.Keys, vectorNormalized, 0.000001);

                if (!pressures.ContainsKey(localDirection))
                {
                    // A new direction starts with every corner's node ID and zero pressure, so
                    // earlier corners read as unloaded in that direction.
                    pressures[localDirection] = Enumerable.Range(0, nodeMap.Count)
                        .Select(j => new PressureInNode(nodeMap[j].MainNode, 0))
                        .ToArray();
                }

                // The corner's full magnitude is stored under its direction.
                pressures[localDirection][i] = new PressureInNode(nodeMap[i].MainNode, firstPressure);
            }
        }

        return pressures;
    }

    private static Vector3D GetNormalized(Vector3D vector)
    {
        return vector.Normalized();
    }

    private static Vector3D GetVectorWithTolerance(IEnumerable<Vector3D> vectors, Vector3D vector, double tolerance)
    {
        Vector3D result = vector;

        if (ContainsWithTolerance(vectors, vector, tolerance, out Vector3D? matchingVector)
            && matchingVector != null)
        {
            result = matchingVector.Value;
        }

        return result;
    }

    /// <summary>
    /// Returns the first key within tolerance on every axis. When several keys qualify, the
    /// enumeration order decides which one is used.
    /// </summary>
    private static bool ContainsWithTolerance(IEnumerable<Vector3D> vectors, Vector3D vector, double tolerance,
        out Vector3D? matchingVector)
    {
        matchingVector = null;
        foreach (Vector3D v in vectors.Where(v =>
                     System.Math.Abs(v.X - vector.X) < tolerance
                     && System.Math.Abs(v.Y - vector.Y) < tolerance
                     && System.Math.Abs(v.Z - vector.Z) < tolerance))
        {
            matchingVector = v;

            return true;
        }

        return false;
    }

    /// <summary>
    /// For each corner position, the neighbouring corners one step back and one step forward are
    /// fetched and passed as the left and right main nodes.
    /// </summary>
    public double[] GetArrayPInNormalFormFor2NdDegreeShellElements(IList<double> rloads, IList<NodeMapElement> nodeMap)
    {
        return nodeMap.Select((element, position) =>
                GetPressureInMainNodeFor2ndDegreeShellElement(
                    rloads,
                    element,
                    ElementsMap.GetNodeMapElementByStep(nodeMap, position, -1).MainNode,
                    ElementsMap.GetNodeMapElementByStep(nodeMap, position, 1).MainNode))
            .ToArray();
    }

    /// <summary>
    /// Here rloads holds one value per node. a and c measure how far each adjacent mid-side value
    /// falls below the mean of its two corners, and half their sum is added to the corner. For main
    /// 10, left 6, right 8, counterclockwise mid-side 7 and clockwise mid-side 9, a = 1 and c = 0,
    /// giving 10.5.
    /// </summary>
    private double GetPressureInMainNodeFor2ndDegreeShellElement(IList<double> rloads, NodeMapElement nme, int leftMainNode, int rightMainNode)
    {
        double a = ((rloads[nme.MainNode] + rloads[leftMainNode]) / 2.0) - rloads[nme.NodeInCounterclowiseDirection];
        double c = ((rloads[nme.MainNode] + rloads[rightMainNode]) / 2.0) - rloads[nme.NodeInClockwiseDirection];

        return rloads[nme.MainNode] + ((a + c) / 2.0);
    }
}
