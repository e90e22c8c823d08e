using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.SifWrapper;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Flat shell element of the global model. Edge lines are numbered from 1 to NumberOfLines and
    /// are built from the node order fixed in GetNodesLine.
    /// </summary>
    public class FlatShell : Shell
    {
        public FlatShell(SifApiReader reader, OBBEBEX.Sesam.SifApi.DataTypes.Gelmnt1 gelmnt1)
            : base(reader, gelmnt1)
        {
        }

        /// <summary>
        /// Number of node lines by node count: 3 or 6 nodes give 3 lines, 4 give 4 and 8 give 6.
        /// Any other node count gives 0, so loops over the lines do nothing.
        /// </summary>
        public override int NumberOfLines
        {
            get
            {
                int number = 0;

                switch (Nodes.Count)
                {
                    case 3:
                    case 6: number = 3; break;
                    case 4: number = 4; break;
                    case 8: number = 6; break;
                }

                return number;
            }
        }

        /// <summary>
        /// Returns the nodes of a line in the order they lie along it, with corner nodes at both
        /// ends and the mid-side node, if any, between them. An unknown line number or node count
        /// gives an empty list.
        /// </summary>
        public override List<Node> GetNodesLine(int line)
        {
            var result = new List<Node>();

            switch (Nodes.Count)
            {
                case 3:
                    switch (line)
                    {
                        case 1:
                            result.Add(Nodes[1]);
                            result.Add(Nodes[2]);
                            break;
                        case 2:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[2]);
                            break;
                        case 3:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[1]);
                            break;
                    }

                    break;
                // For 6 nodes the mid-side nodes sit at 3, 4 and 5. Line 1 runs 1-4-2, line 2 runs
                // 0-5-2 and line 3 runs 0-3-1.
                case 6:
                    switch (line)
                    {
                        case 1:
                            result.Add(Nodes[1]);
                            result.Add(Nodes[4]);
                            result.Add(Nodes[2]);
                            break;
                        case 2:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[5]);
                            result.Add(Nodes[2]);
                            break;
                        case 3:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[3]);
                            result.Add(Nodes[1]);
                            break;
                    }

                    break;
                case 4:
                    switch (line)
                    {
                        case 1:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[1]);
                            break;
                        case 2:
                            result.Add(Nodes[1]);
                            result.Add(Nodes[2]);
                            break;
                        case 3:
                            result.Add(Nodes[2]);
                            result.Add(Nodes[3]);
                            break;
                        case 4:
                            result.Add(Nodes[3]);
                            result.Add(Nodes[0]);
                            break;
                    }

                    break;
                // For 8 nodes, lines 1, 3, 4 and 6 are the outer sides with three nodes each.
                // Lines 2 and 5 pair opposite mid-side nodes and are not edges; IsEdgeLine
                // reflects this.
                case 8:
                    switch (line)
                    {
                        case 1:
                            result.Add(Nodes[2]);
                            result.Add(Nodes[3]);
                            result.Add(Nodes[4]);
                            break;
                        case 2:
                            result.Add(Nodes[1]);
                            result.Add(Nodes[5]);
                            break;
                        case 3:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[7]);
                            result.Add(Nodes[6]);
                            break;
                        case 4:
                            result.Add(Nodes[6]);
                            result.Add(Nodes[5]);
                            result.Add(Nodes[4]);
                            break;
                        case 5:
                            result.Add(Nodes[7]);
                            result.Add(Nodes[3]);
                            break;
                        case 6:
                            result.Add(Nodes[0]);
                            result.Add(Nodes[1]);
                            result.Add(Nodes[2]);
                            break;
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Tells whether a line lies on the element outline. Only these lines get a local node line
        /// in GetTmpLocNodeLinesByOrderedGlobaEdges.
        /// </summary>
        protected override bool IsEdgeLine(int line)
        {
            var result = false;
            switch (Nodes.Count)
            {
                case 3:
                case 6: result = (line == 1 || line == 2 || line == 3); break;
                case 4: result = (line == 1 || line == 2 || line == 3 || line == 4); break;
                case 8: result = (line == 1 || line == 3 || line == 4 || line == 6); break;
            }
            return result;
        }

        /// <summary>
        /// Tells whether the node order in GetNodesLine follows the element's loop direction. For 3
        /// and 6 nodes line 2 runs 0 to 2, against the loop, and for 8 nodes lines 3 and 4 run
        /// against it.
        /// </summary>
        protected override bool LineInElementDirection(int line)
        {
            var result = true;
            switch (Nodes.Count)
            {
                case 3:
                case 6: result = (line == 1 || line == 3); break;
                case 4: result = true; break;
                case 8: result = (line == 1 || line == 6); break;
            }
            return result;
        }

        /// <summary>
        /// Matches when the other element is also a flat shell, the normals are parallel within
        /// angleTol (either sign), and this element's centre lies within distTol of one of its
        /// triangles' planes and projects inside that triangle.
        /// </summary>
        public override bool ElementMaps(Element element, double distTol, double angleTol)
        {
            if (element == null)
            {
                return false;
            }

            var otherFlatShellElement = element as FlatShell;
            if (otherFlatShellElement == null)
            {
                return false;
            }

            // Check at the element normals are aligned within angleTol.
            var normal1 = Normal;
            var normal2 = otherFlatShellElement.Normal;
            var angle = normal1.angle(normal2);
            // Folds the angle into the range 0..90 so that opposite normals count as aligned. For
            // example, 170 becomes 10.
            if (angle > 180.0)
            {
                angle = angle - 180.0;
            }
            if (angle > 90.0)
            {
                angle = 180.0 - angle;
            }

            if (angle > angleTol)
            {
                return false;
            }

            // Check at the target element center coordinate is close enough 
            // to the reference coordinate.
            var refIsCloseEnough = false;
            for (var i = 0; i < otherFlatShellElement.Triangles.Count && !refIsCloseEnough; ++i)
            {
                if (otherFlatShellElement.Triangles[i].DistancePointToPlane(Centre) < distTol)
                {
                    // Compare against bounding boxes of the triangles.
                    Vector min, max;
                    otherFlatShellElement.GetBoundingBox(out min, out max);

                    // The tolerance for the inside test is one ten-thousandth of the bounding box
                    // diagonal. A diagonal of 5000 lets the point lie 0.5 outside the triangle.
                    var extendFactor = min.distance(max) / 10000;
                    if (otherFlatShellElement.Triangles[i].IsProjectedPointInside(Centre, extendFactor))
                    {
                        refIsCloseEnough = true;
                    }
                }
            }

            return refIsCloseEnough;
        }

        /// <summary>
        /// Builds _localNodeLines, keyed by the global line number. It stays empty when there are
        /// no local elements or the local boundary does not close into one loop. Lines that are not
        /// edges get no entry.
        /// </summary>
        public override void CreateLocalNodeLines()
        {
            _localNodeLines = new Dictionary<int, NodeLine>();

            if (LocalElements.Count <= 0)
                return;

            // Collect global node lines (node list for each line). 
            var globalNodeLines = new List<List<Node>>();
            for (var li = 1; li <= NumberOfLines; ++li)
            {
                globalNodeLines.Add(GetNodesLine(li));
            }

            // Order global node lines (node list for each line). 
            var orderedGlobalNodeLines = GetOrderedGlobalNodeLines(globalNodeLines);
            // The sign of this vector against the local loop direction decides whether the local
            // boundary has to be walked in reverse.
            var globalLoopDir = GetNodeLoopDirection(orderedGlobalNodeLines);

            // Get local elements edges that form the local boundary.
            var locBoundaryEdges = GetBoundaryEdgesFromLocElements();

            // Order local elements edges that form the local boundary.
            var orderedLocBoundaryEdges = GetClosedAndOrderedBoundaryEdges(locBoundaryEdges, globalLoopDir);

            // Return empty collection if found edge loop is not complete.
            if (orderedLocBoundaryEdges.Count != locBoundaryEdges.Count)
                return;

            // Get local node lines topology (based on ordered global node lines and local elements). 
            var tmpLocalNodeLines = GetTmpLocNodeLinesByOrderedGlobaEdges(orderedGlobalNodeLines, orderedLocBoundaryEdges);

            // Order local node lines (inside input globNodeLines) and connect required missing (created) 
            // element edges that are needed to create the local node lines.
            for (var gI = 1; gI <= NumberOfLines; ++gI)
            {
                var currGloNodeLine = GetNodesLine(gI);
                // A local node line is assigned to the global line whose two end node ids match
                // its global start and end nodes, in either order. Only the first match is taken,
                // so one global line gets at most one entry.
                var gloLineEnds = new List<int> { currGloNodeLine.First().Id, currGloNodeLine.Last().Id };

                for (var nodeLineI = 1; nodeLineI <= tmpLocalNodeLines.Count; ++nodeLineI)
                {
                    var nodeLine = tmpLocalNodeLines[nodeLineI];

                    var oNodeLine1 = nodeLine;
                    if (oNodeLine1 == null)
                        continue;

                    // Make sure that current node line belongs to current global one.
                    if (!new List<int> { oNodeLine1.GlobalStartNode.Id, oNodeLine1.GlobalEndNode.Id }.All(x => gloLineEnds.Contains(x)))
                    {
                        continue;
                    }

                    _localNodeLines.Add(gI, nodeLine);
                    break; 
                }
            }
        }

        // Method to get local node lines using the global node lines and local elements.
        private Dictionary<int, NodeLine> GetTmpLocNodeLinesByOrderedGlobaEdges(List<List<Node>> orderedGlobalLines, List<ElementEdge> cleanLocBoundaryEdges)
        {
            // Method to split local boundary element edges using the global input topology.
            // => orderedGlobalLines - Ordered global node topology. 
            // => cleanLocBoundaryEdges - Local node boundary elements edges. 
            var splitInd = 0;
            var tmpLocalNodeLines = new Dictionary<int, NodeLine>();
            // When there are fewer local boundary edges than global lines, one local edge has to
            // cover several global lines, and a single node line is shared between neighbouring
            // lines.
            var sourceIsLocalFatherElement = cleanLocBoundaryEdges.Count < orderedGlobalLines.Count;
            for (var gI = 1; gI <= orderedGlobalLines.Count; ++gI)
            {
                // NOTE: Only handles input MELM elements.
                // Other type of element (ex P-element) does not have node lines and a boundary containing node lines at the ends.
                if (!IsEdgeLine(GetOriginalLineNumber(orderedGlobalLines[gI - 1])))
                {
                    tmpLocalNodeLines.Add(gI, null);
                    continue;
                }

                // Relies on orderedGlobalLines being chained end to start, so the local boundary
                // loop can be cut in sequence, starting from splitInd.
                var globalLine = orderedGlobalLines[gI - 1];
                Node globalLineStart, globalLineEnd;
                globalLineStart = globalLine[0];
                globalLineEnd = globalLine[globalLine.Count - 1];

                // NOTE: Ok with global line that is short and do not have middle node(s).
                Node middleNode = null;
                if (globalLine.Count > 2)
                {
                    middleNode = globalLine[1];
                }

                // Find number to split local boundary elements edges in order to create local global node line.
                var distanceToTop = 1e99;
                var splitEdgeNumber = 0;
                var isLastGlobalLine = gI == orderedGlobalLines.Count;

                // The last global line takes every remaining edge up to the end of the loop, which
                // closes it without a distance search.
                if (isLastGlobalLine)
                {
                    splitEdgeNumber = cleanLocBoundaryEdges.Count - 1;
                }
                else
                {
                    // The upper limit keeps at least one edge free for each global line still to
                    // come. With 10 edges, 4 lines and gI = 2, the search stops before index 8.
                    for (var i = splitInd; i < (cleanLocBoundaryEdges.Count - orderedGlobalLines.Count + gI); ++i)
                    {
                        var dist = globalLineEnd.Distace(cleanLocBoundaryEdges[i].EndNode);
                        // Cuts where an edge end is nearest the end of the global line, skipping
                        // ends that lie inside a straight run of that line. This stops a line from
                        // being split in the middle.
                        if (dist < distanceToTop && !IsGlobalEdgeInternalNode(cleanLocBoundaryEdges, cleanLocBoundaryEdges[i], false, gI))
                        {
                            splitEdgeNumber = i;
                            distanceToTop = dist;
                        }
                    }
                }

                // Keeps the range from going backward when no edge qualified and splitEdgeNumber
                // stayed at 0.
                splitEdgeNumber = Math.Max(splitEdgeNumber, splitInd);
                var localEdges = new List<ElementEdge>();

                for (var ind = splitInd; ind <= splitEdgeNumber; ++ind)
                {
                    // Clamps the index so a short loop, with fewer edges than lines, repeats its
                    // last edge instead of overrunning the list.
                    var tmpInd = ind < cleanLocBoundaryEdges.Count ? ind : cleanLocBoundaryEdges.Count - 1;
                    // Works on duplicates, so a later ReverseElementEdges does not flip edges
                    // shared with other lines or the source loop.
                    localEdges.Add(cleanLocBoundaryEdges[tmpInd].Duplicate());
                }

                var localNodeLine = new NodeLine(localEdges, globalLineStart, middleNode, globalLineEnd);
                // Goes from the last local end to the first local start, the same sense as
                // nodeLineDir (end to start). An angle above 90 therefore means the local edges
                // run against the global line.
                var localStartNodeDir = new Vector(localEdges.Last().EndNode.Gcoord, localEdges.First().StartNode.Gcoord);
                var nodeLineDir = (new Vector(globalLineEnd.Gcoord, globalLineStart.Gcoord));
                if (Vector.angle(nodeLineDir, localStartNodeDir) > 90)
                {
                    localNodeLine.ReverseElementEdges();
                }

                tmpLocalNodeLines.Add(gI, localNodeLine);

                // Use this node line also for a preceding line without one.
                if (sourceIsLocalFatherElement && gI > 1 && (tmpLocalNodeLines[gI - 1] == null))
                {
                    tmpLocalNodeLines[(gI - 1)] = localNodeLine;
                }

                // The next global line starts right after the edges used here.
                splitInd = splitInd + localEdges.Count;
            }

            return tmpLocalNodeLines;
        }

        // Method to find the line number in GetNodesLine that holds the same nodes as the input line.
        private int GetOriginalLineNumber(List<Node> nodeLine)
        {
            for (var li = 1; li <= NumberOfLines; ++li)
            {
                var lineNodes = GetNodesLine(li);
                if (lineNodes.Count == nodeLine.Count && lineNodes.All(x => nodeLine.Contains(x)))
                    return li;
            }

            return 0;
        }

        // Method to order nodes in ascending order for all global element node lines.
        private List<List<Node>> GetOrderedGlobalNodeLines(List<List<Node>> globalNodeLines)
        {
            var result = new List<List<Node>>();
            result.Add(globalNodeLines[0]);
            var doneNodeLineIndexies = new List<int>();
            // Depends on GetNodesLine returning at least one line with nodes. An empty list would
            // throw here.
            var nextId = globalNodeLines[0].Last().Id;
            for (var i = 1; i < globalNodeLines.Count; ++i)
            {
                for (var nextLineInd = 1; nextLineInd < globalNodeLines.Count; ++nextLineInd)
                {
                    var ids = new List<int>
                    {
                        globalNodeLines[nextLineInd].First().Id, 
                        globalNodeLines[nextLineInd].Last().Id
                    };
                    if (!ids.Contains(nextId))
                    {
                        continue;
                    }

                    var tempId = ids.Where(x => x != nextId).First();
                    if (doneNodeLineIndexies.Contains(tempId))
                    {
                        continue;
                    }

                    if (ids.First() != nextId)
                    {
                        globalNodeLines[nextLineInd].Reverse();
                    }

                    result.Add(globalNodeLines[nextLineInd]);
                    doneNodeLineIndexies.Add(nextId);
                    nextId = tempId;
                }
            }

            return result;
        }

        // Method to order input edges edges so local node lines can be created in a topology defined by input global node lines.
        private List<ElementEdge> GetClosedAndOrderedBoundaryEdges(List<ElementEdge> orderedBoundaryEdges, Vector globalLoopDir)
        {
            // Find start edge node used to order the boundary edges.
            var globalFirstNodeLine = GetNodesLine(1);
            // A node within 1/1000 of the length of line 1 is always accepted. A node farther away
            // is taken only if it does not lie inside a straight run of line 1 or of the last
            // line.
            var maxDistToTarget = globalFirstNodeLine.First().Distace(globalFirstNodeLine.Last()) / 1000;
            var tempLowestDistToTarget = 1e99;
            Node startNode = null;
            foreach (var edge in orderedBoundaryEdges)
            {
                var distStart = edge.StartNode.Distace(globalFirstNodeLine[0]);
                if (distStart < tempLowestDistToTarget && (distStart < maxDistToTarget ||
                    !IsGlobalEdgeInternalNode(orderedBoundaryEdges, edge, true, 1) &&
                    !IsGlobalEdgeInternalNode(orderedBoundaryEdges, edge, true, NumberOfLines)))
                {
                    startNode = edge.StartNode;
                    tempLowestDistToTarget = distStart;
                }

                var distEnd = edge.EndNode.Distace(globalFirstNodeLine[0]);
                if (distEnd < tempLowestDistToTarget && (distEnd < maxDistToTarget ||
                    !IsGlobalEdgeInternalNode(orderedBoundaryEdges, edge, false, 1) &&
                    !IsGlobalEdgeInternalNode(orderedBoundaryEdges, edge, true, NumberOfLines)))
                {
                    startNode = edge.EndNode;
                    tempLowestDistToTarget = distEnd;
                }
            }

            // Now compare local edge based node loop and global edge based node loop directions.
            var localLoopDir = GetEdgeLoopDirection(orderedBoundaryEdges);
            var angle = Vector.angle(globalLoopDir, localLoopDir);

            // Order boundary edges so that they are connected.
            ElementEdge startEdge = null;
            if (angle > 90)
            {
                startEdge = orderedBoundaryEdges.Where(x => x.EndNode == startNode).FirstOrDefault();

                // Exit if no proper starting element edge was determined.
                if (startEdge == null)
                {
                    return new List<ElementEdge>();
                }

                // Since loop dir is reversed we must reverse edge with boundary node == startNode
                startEdge.Reverse();
            }
            else
            {
                startEdge = orderedBoundaryEdges.Where(x => x.StartNode == startNode).FirstOrDefault();

                // Exit if no proper starting element edge was determined.
                if (startEdge == null)
                {
                    return new List<ElementEdge>();
                }
            }

            return GetConnectedEdgeLoop(orderedBoundaryEdges, startEdge);
        }

        // Method that derives the direction in which a closed group of element edges are ordered.
        private Vector GetEdgeLoopDirection(List<ElementEdge> edges)
        {
            var nodeListList = new List<List<Node>>();
            foreach (var edge in edges)
            {
                nodeListList.Add(new List<Node> { edge.StartNode, edge.EndNode });
            }

            return GetNodeLoopDirection(nodeListList);
        }

        // Method that derives the direction in which a closed group of node lines are ordered.
        private Vector GetNodeLoopDirection(List<List<Node>> nodeListList)
        {
            // Find direction in which current boundary edges has been organized
            // by summing the cross products of successive pairs of node line directions.
            double sumX = 0, sumY = 0, sumZ = 0;
            for (var i = 0; i < nodeListList.Count; ++i)
            {
                // Wraps around so that the last segment is paired with the first.
                var nextInd = i + 1 >= nodeListList.Count ? 0 : i + 1;
                var ptLine1 = GetVectorFromTwoNodes(nodeListList[i].First(), nodeListList[i].Last());
                var ptLine2 = GetVectorFromTwoNodes(nodeListList[nextInd].First(), nodeListList[nextInd].Last());

                var cross = Vector.cross(ptLine1, ptLine2);
                sumX = sumX + cross.x;
                sumY = sumY + cross.y;
                sumZ = sumZ + cross.z;
            }

            return new Vector(sumX, sumY, sumZ);
        }

        // Method to create vector from two input nodes.
        private Vector GetVectorFromTwoNodes(Node nodeA, Node nodeB)
        {
            return new Vector(
                nodeB.Gcoord.x - nodeA.Gcoord.x,
                nodeB.Gcoord.y - nodeA.Gcoord.y,
                nodeB.Gcoord.z - nodeA.Gcoord.z
                );
        }

        // Method to get all boundary edges for the local elements.
        private List<ElementEdge> GetBoundaryEdgesFromLocElements()
        {
            var allEdges = new List<ElementEdge>();
            foreach (var elem in LocalElements)
            {
                for (var eI = 1; eI <= elem.NumberOfLines; ++eI)
                {
                    var tmpEdge = elem.GetElementEdge(eI);
                    if (tmpEdge != null)
                        allEdges.Add(tmpEdge);
                }
            }

            // Group edges. A pair indicates that is intersects.
            var tmpIntersectEdges = new Dictionary<string, List<ElementEdge>>();
            foreach (var edge in allEdges)
            {
                // The key does not depend on direction, so the same edge reached from two elements
                // goes into one group. For example, 7-3 and 3-7 both give "3-7".
                var dictKey = Math.Min(edge.StartNode.Id, edge.EndNode.Id) + "-" + Math.Max(edge.StartNode.Id, edge.EndNode.Id);
                List<ElementEdge> tmpEdges;
                if (tmpIntersectEdges.TryGetValue(dictKey, out tmpEdges))
                {
                    tmpEdges.Add(edge);
                }
                else
                {
                    tmpEdges = new List<ElementEdge>();
                    tmpEdges.Add(edge);
                    tmpIntersectEdges.Add(dictKey, tmpEdges);
                }
            }

            // Collect element edges that are not shared with another element.
            var edgeBoundaries = new List<ElementEdge>();
            foreach (var itmEdges in tmpIntersectEdges)
            {
                var tmpEdges = itmEdges.Value;
                // An edge used by exactly one local element lies on the outer boundary of the
                // local patch.
                if (tmpEdges.Count == 1)
                {
                    edgeBoundaries.Add(tmpEdges[0]);
                }
            }

            return GetConnectedEdgeLoop(edgeBoundaries);
        }

        // Method to order input edges into a connected loop.
        private List<ElementEdge> GetConnectedEdgeLoop(List<ElementEdge> edges, ElementEdge startEdge = null)
        {
            var tempEdges = new List<ElementEdge>();
            edges.ForEach(x => tempEdges.Add(x));
            var result = new List<ElementEdge>();

            if (startEdge == null)
            {
                startEdge = tempEdges.First();
            }

            var startNode = startEdge.StartNode;

            result.Add(startEdge);
            tempEdges.Remove(startEdge);

            var loopCounter = 0;
            var finished = false;
            while (loopCounter < 1000 && !finished)
            {
                var edge = Utils.GetNextElementEdge(startEdge, tempEdges);
                if (edge != null)
                {
                    result.Add(edge);
                    finished = startNode == edge.EndNode;
                    startEdge = edge;
                }
                else
                {
                    loopCounter = 1001;
                }

                ++loopCounter;
            }

            return result;
        }

        // Method that evaluates if a direct connected node in a group of ordered element edges by comparing directions.
        private bool IsGlobalEdgeInternalNode(List<ElementEdge> edgeLoop, ElementEdge targetEdge, bool isTargetStartNode, int li, double angleTol = 12)
        {
            var result = false;
            var targetEdgeDir = new Vector(targetEdge.StartNode.Gcoord, targetEdge.EndNode.Gcoord);
            var linePts = GetNodesLine(li);
            var angle = Vector.angle(new Vector(linePts.First().Gcoord, linePts.Last().Gcoord), targetEdgeDir);
            angle = Math.Min(angle, 180 - angle);
            if (angle < angleTol)
            {
                var startNodeEdges = new List<ElementEdge>(
                    edgeLoop.Where(x => isTargetStartNode &&
                    x.EndNode == targetEdge.StartNode ||
                    !isTargetStartNode &&
                    x.StartNode == targetEdge.EndNode).ToList()
                    );
                if (startNodeEdges.Count == 1)
                {
                    var edgeForAngle = startNodeEdges.First();
                    var angle2 = Vector.angle(new Vector(edgeForAngle.StartNode.Gcoord, edgeForAngle.EndNode.Gcoord), targetEdgeDir);
                    angle2 = Math.Min(angle2, 180 - angle2);
                    result = angle2 < angleTol;
                }
            }

            return result;
        }
    }
}
