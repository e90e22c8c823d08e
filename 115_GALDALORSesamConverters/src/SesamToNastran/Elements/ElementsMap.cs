/*
 * Builds fixed index tables for shell elements and walks them cyclically.
 * CreateNodeMapForElementType returns three entries for 3- and 6-node elements and four entries
 * for 4- and 8-node elements, and throws NotSupportedException for any other count.
 * GetNodeMapElementByStep then picks an entry by its position in that list, wrapping around at
 * either end.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements;

internal static class ElementsMap
{
    public static List<NodeMapElement> CreateNodeMapForElementType(int numNodes)
    {
        var nodeMap = new List<NodeMapElement>();
        switch (numNodes)
        {
            case 3:
                nodeMap.Add(new NodeMapElement(0, 1, 2));
                nodeMap.Add(new NodeMapElement(1, 0, 2));
                nodeMap.Add(new NodeMapElement(2, 1, 0));
                break;
            case 4:
                nodeMap.Add(new NodeMapElement(0, 1, 3));
                nodeMap.Add(new NodeMapElement(1, 0, 2));
                nodeMap.Add(new NodeMapElement(2, 1, 3));
                nodeMap.Add(new NodeMapElement(3, 0, 2));
                break;
            case 6:
                nodeMap.Add(new NodeMapElement(0, 3, 5));
                nodeMap.Add(new NodeMapElement(1, 3, 4));
                nodeMap.Add(new NodeMapElement(2, 4, 5));
                break;
            case 8:
                nodeMap.Add(new NodeMapElement(0, 1, 7));
                nodeMap.Add(new NodeMapElement(2, 1, 3));
                nodeMap.Add(new NodeMapElement(4, 3, 5));
                nodeMap.Add(new NodeMapElement(6, 5, 7));
                break;
            default:
                throw new NotSupportedException("Element with number of nodes: " + numNodes +
                                                " is not supported by converter.");
        }

        return nodeMap;
    }

    /// <summary>
    /// Indexes by list position and wraps around: with four entries, position 3 and step +1 give
    /// (3+4+1)%4 = 0, and position 0 with step -1 gives 3. Adding the count keeps the sum
    /// non-negative for steps down to minus the count.
    /// </summary>
    public static NodeMapElement GetNodeMapElementByStep(IList<NodeMapElement> nodeMap, int currentNodeId,
        int stepWithDirection)
    {
        var numOfNodes = nodeMap.Count;
        return nodeMap[(currentNodeId + numOfNodes + stepWithDirection) % numOfNodes];
    }
}
