/*
 * Holds a 2D intersection model: panels with their segments, a shared pool of nodes, compartments
 * of cells, and a projection. For JSON, it writes integer ids in place of object links. Reading
 * PanelsJson numbers every segment and its end nodes, so Nodes written later in the same pass
 * carry matching ids. When reading, the Panels, Nodes and Compartments setters may run in any
 * order. Each one rebuilds what it can and re-runs resolution, which returns early until the
 * needed lookup and lists exist, so the last setter completes the links.
 * UpdateSegmentLeftRightCompartment separately rebuilds cells from their segments through a face
 * finder and records which side of each segment a cell lies on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.RefGeometry;
using Vertex = GALDALOR.Commons.SurfaceGeometry.Vertex;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [Serializable]
    public class Intersection2D : IIntersection2D
    {
        private Projection2D _projection = new Projection2D();

        /// <summary>
        /// Panels own the Segment2D objects; the id pass and the segment lookup walk only this
        /// list, never _segments.
        /// </summary>
        private List<IPanelIntersection> _panels = new List<IPanelIntersection>();

        // ✅ Faces contain Cell2D references - mark as transient to avoid serialization issues
        [NonSerialized]
        private List<Face2D> _faces = new List<Face2D>();

        private List<ICompartment2D> _compartments2D = new List<ICompartment2D>();

        private List<ISegment2D> _segments = new List<ISegment2D>();

        /// <summary>
        /// A ConcurrentBag does not enumerate in insertion order, so GetNode and the id reset see
        /// the nodes in no fixed order.
        /// </summary>
        private ConcurrentBag<Node2D> _nodes = new ConcurrentBag<Node2D>();

        [JsonIgnore]
        public IList<IPanelIntersection> Panels
        {
            get => _panels;
            // The value must be a List<IPanelIntersection>; any other IList implementation fails
            // the cast and throws InvalidCastException. No lookup is rebuilt here.
            set => _panels = (List<IPanelIntersection>)value;
        }

        [JsonPropertyName("Panels")]
        public List<PanelIntersection> PanelsJson
        {
            get
            {
                // Ids are numbered from zero in panel-then-segment order, and a shared node is
                // numbered only at its first visit. Example: segments A(n1→n2), B(n2→n3), C(n3→n1)
                // give A=0, B=1, C=2 and n1=0, n2=1, n3=2.
                int segmentCounter = 0;
                int nodeCounter = 0;
                // Track visited nodes during serialization to avoid duplicates
                var visitedNodes = new HashSet<Node2D>();
                // Nodes not used by any segment keep a negative id, so the node lookup skips them.
                foreach (var node in _nodes)
                    node.NodeId = -1;

                // First pass: assign IDs to all segments and their nodes across all panels
                foreach (var panel in _panels.OfType<PanelIntersection>())
                {
                    // Segments of other ISegment2D types get no id and so cannot be found through
                    // the segment lookup after reading.
                    foreach (var segment in panel.Segments.OfType<Segment2D>())
                    {
                        // Assign segment ID
                        segment.SegmentId = segmentCounter++;

                        // Assign start node ID if not already assigned
                        if (segment.StartNode is Node2D startNode2D && visitedNodes.Add(startNode2D))
                        {
                            startNode2D.NodeId = nodeCounter++;
                        }

                        // Assign end node ID if not already assigned
                        if (segment.EndNode is Node2D endNode2D && visitedNodes.Add(endNode2D))
                        {
                            endNode2D.NodeId = nodeCounter++;
                        }
                    }
                }

                // The numbering above is redone on every read, so ids are positions in the current
                // pass, not lasting identities.
                return _panels.OfType<PanelIntersection>().ToList();
            }
            set
            {
                // A null value leaves an empty panel list. The segment lookup must exist before
                // ResolveSegmentReferences runs, because that method returns early while the
                // lookup is null; node resolution still waits for NodesJson to build the node
                // lookup.
                _panels = value?.Cast<IPanelIntersection>().ToList() ?? new List<IPanelIntersection>();
                BuildSegmentLookup();
                ResolveNodeReferences();
                ResolveSegmentReferences();
            }
        }

        // ✅ LOOKUP DICTIONARY FOR RESOLVING SEGMENT REFERENCES
        [JsonIgnore]
        private Dictionary<int, Segment2D> _segmentLookup;

        // ✅ LOOKUP DICTIONARY FOR RESOLVING NODE REFERENCES
        [JsonIgnore]
        private Dictionary<int, Node2D> _nodeLookup;

        [JsonIgnore]
        public List<Face2D> Faces
        {
            get => _faces;
            set => _faces = value; // ✅ Direct property access (no serialization)
        }

        [JsonIgnore]
        public IList<ICompartment2D> Compartments => _compartments2D;

        [JsonPropertyName("Compartments")]
        public List<Compartment2D> CompartmentsJson
        {
            get => _compartments2D.OfType<Compartment2D>().ToList();
            set
            {
                // No lookup is rebuilt here, unlike the Panels setter; this only re-runs
                // resolution in case panels and nodes arrived first.
                _compartments2D = value?.Cast<ICompartment2D>().ToList() ?? new List<ICompartment2D>();
                ResolveNodeReferences();
                ResolveSegmentReferences();
            }
        }

        // ✅ BUILD SEGMENT LOOKUP FOR FAST REFERENCE RESOLUTION
        private void BuildSegmentLookup()
        {
            // Negative ids, meaning never assigned, are skipped, and on a duplicate id the first
            // segment met keeps it.
            _segmentLookup = new Dictionary<int, Segment2D>();
            foreach (var panel in _panels.OfType<PanelIntersection>())
            {
                foreach (var segment in panel.Segments.OfType<Segment2D>())
                {
                    if (segment.SegmentId >= 0 && !_segmentLookup.ContainsKey(segment.SegmentId))
                    {
                        _segmentLookup[segment.SegmentId] = segment;
                    }
                }
            }
        }

        // ✅ BUILD NODE LOOKUP FOR FAST REFERENCE RESOLUTION
        private void BuildNodeLookup()
        {
            // Negative ids mark nodes that no segment used when the JSON was written, so they stay
            // out of the lookup; on a duplicate id the first node met wins.
            _nodeLookup = new Dictionary<int, Node2D>();
            foreach (var node in _nodes)
            {
                if (node.NodeId >= 0 && !_nodeLookup.ContainsKey(node.NodeId))
                {
                    _nodeLookup[node.NodeId] = node;
                }
            }
        }

        // ✅ RESOLVE SEGMENT REFERENCES IN COMPARTMENTS AND PANELS
        private void ResolveSegmentReferences()
        {
            // Returns early until PanelsJson has built the segment lookup and at least one
            // compartment exists, so calls made before both have arrived do nothing.
            if (_segmentLookup == null || _compartments2D == null || _compartments2D.Count == 0)
                return;

            // First, clear and rebuild all segment references in cells
            foreach (var compartment in _compartments2D.OfType<Compartment2D>())
            {
                foreach (var cell in compartment.Cells.OfType<Cell2D>())
                {
                    // Resolve the segment references
                    cell.ResolveSegmentReferences(_segmentLookup);
                }
            }

            // Also resolve segment references in panels (for LeftCell/RightCell)
            foreach (var panel in _panels.OfType<PanelIntersection>())
            {
                foreach (var segment in panel.Segments.OfType<Segment2D>())
                {
                    // Each segment resolves its own id-based links through the same lookup; only
                    // Segment2D instances held by panels take part.
                    segment.ResolveNormalReferences(_segmentLookup);
                }
            }

            // Rebuild segment cell references
            RebuildSegmentCellReferences();
        }

        // ✅ RESOLVE NODE REFERENCES IN SEGMENTS
        private void ResolveNodeReferences()
        {
            // Needs both the node lookup, which only NodesJson builds, and a non-empty panel list.
            if (_nodeLookup == null || _panels == null || _panels.Count == 0)
                return;

            foreach (var panel in _panels.OfType<PanelIntersection>())
            {
                foreach (var segment in panel.Segments.OfType<Segment2D>())
                {
                    segment.ResolveNodeReferences(_nodeLookup);
                }
            }
        }

        // ✅ REBUILD SEGMENT CELL REFERENCES FROM CELLS
        private void RebuildSegmentCellReferences()
        {
            // The first cell that lists a segment becomes its LeftCell and the next different cell
            // its RightCell; any later cells are ignored. Existing links are kept rather than
            // cleared, so running this again leaves a segment with both sides filled unchanged.
            foreach (var compartment in _compartments2D.OfType<Compartment2D>())
            {
                foreach (var cells in compartment.Cells.OfType<Cell2D>())
                {
                    foreach (var segment in cells.Segments.OfType<Segment2D>())
                    {
                        if (segment.LeftCell == null)
                            segment.LeftCell = cells;
                        else if (segment.RightCell == null && segment.LeftCell != cells)
                            segment.RightCell = cells;
                    }
                }
            }
        }

        [JsonIgnore]
        public List<ISegment2D> Segments => _segments;

        [JsonIgnore]
        public IProjection2D Projection
        {
            get => _projection;
            // Any IProjection2D that is not a Projection2D is stored as null by the as-cast.
            set => _projection = value as Projection2D;
        }

        [JsonPropertyName("Projection")]
        public Projection2D ProjectionJson
        {
            get => _projection;
            // Null becomes an empty Projection2D, so the field is not null after JSON reading.
            set => _projection = value ?? new Projection2D();
        }

        [JsonPropertyName("Nodes")]
        public List<Node2D> NodesJson
        {
            // The ids written here are whatever the last PanelsJson read assigned; reading Panels
            // earlier in the same pass is what makes them match the segments.
            get => _nodes.ToList();
            set
            {
                // Building the lookup before resolving lets nodes that arrive after the panels
                // attach to them; if compartments are already present, the segment side is
                // completed too.
                _nodes = new ConcurrentBag<Node2D>(value ?? new List<Node2D>());
                BuildNodeLookup();
                ResolveNodeReferences();
                ResolveSegmentReferences();
            }
        }

        // Public methods for accessing nodes and compartments
        public Node2D[] GetNodes()
        {
            return _nodes.ToArray();
        }

        public void AddNode(Node2D n)
        {
            _nodes.Add(n);
        }

        public Node2D GetNode(double x, double y)
        {
            // Matches by squared distance under Tolerance.SnapSquared. Because the bag is
            // unordered, any one of several nodes within tolerance may be returned. With no match,
            // a new node is created and added, so later calls for the same coordinates return that
            // node.
            foreach (var node in _nodes)
            {
                if (node.Point.DistanceToSquared(x, y) < Tolerance.SnapSquared)
                    return node;
            }

            var newNode = new Node2D(new Point2D() { X = x, Y = y });
            _nodes.Add(newNode);
            return newNode;
        }

        public void UpdateSegmentLeftRightCompartment(bool hasSimplifiedImportedCells)
        {
            // Each node gets its own vertex at (0, X, Y), so the 2D coordinates move to Y and Z.
            // This is why faces are later found with the normal (1,0,0) and new nodes are rebuilt
            // from Point.Y and Point.Z.
            var vertices = new Dictionary<Node2D, RefVertex>();
            var verticesToSegments = new Dictionary<RefVertex, Node2D>();
            foreach (var node in _nodes)
            {
                var vertex = new RefVertex() { Vertex = new Vertex() };
                var refCurve = new VertexReference() { Vertex = vertex.Vertex, };
                refCurve.SetPoint(new CurvePoint(new Point3D(0, node.Point.X, node.Point.Y))); //side = 0
                vertex.Vertex.VertexReferences.Add(refCurve);
                vertices.Add(node, vertex);
                verticesToSegments.Add(vertex, node);
            }

            foreach (var compartment2D in _compartments2D)
            {
                // Outside compartments keep their cells unchanged.
                if (compartment2D.IsOutside())
                    continue;

                var cellsToAdd = new List<ICell2D>();
                foreach (var cellA in compartment2D.Cells)
                {
                    // Cells without segments are left untouched.
                    if (cellA.Segments.Count > 0)
                    {
                        var segmentMap = new Dictionary<RefEdge, Segment2D>();
                        var refFaceFinder = new RefFaceFinder();
                        // verticesToAdd holds only the vertices used by this cell; it serves as
                        // the pool both for sharing coincident ends and for closing gaps.
                        var verticesToAdd = new List<RefVertex>();

                        foreach (var seg in cellA.Segments)
                        {
                            // A segment missing either node produces no edge, so it drops out of
                            // the cell whenever at least one face is found.
                            if ((seg.StartNode != null) && (seg.EndNode != null))
                            {
                                // A vertex already used in this cell, within Tolerance.Snap on
                                // every axis, is reused so that coincident ends share one vertex;
                                // otherwise the node's own vertex from the map is taken.
                                var vertex1 =
                                    GetVertexByCoorinates(0, seg.StartNode.Point.X, seg.StartNode.Point.Y, verticesToAdd);
                                if (vertex1 == null)
                                    vertex1 = vertices[seg.StartNode as Node2D];
                                var vertex2 =
                                    GetVertexByCoorinates(0, seg.EndNode.Point.X, seg.EndNode.Point.Y, verticesToAdd);
                                if (vertex2 == null)
                                    vertex2 = vertices[seg.EndNode as Node2D];
                                var edge = new RefEdge() {Vertex1 = vertex1, Vertex2 = vertex2};

                                var curve = new Curve();
                                foreach (var point in seg.CurvePoints)
                                {
                                    curve.AddCurvePoint(new CurvePoint(new Point3D(0, point.X, point.Y)));
                                }

                                // The edge carries the segment's full polyline, lifted into the
                                // same X = 0 plane as the vertices.
                                curve.CreateCurveSegments();

                                var ref1 = new CurveReference() {Curve = curve};

                                var edgeGeom = new Edge(vertex1.Vertex, vertex2.Vertex, ref1);
                                edge.Curve = curve;
                                edge.Edges.Add(edgeGeom);
                                refFaceFinder.Edges.Add(edge);
                                if (!verticesToAdd.Contains(vertex1))
                                    verticesToAdd.Add(vertex1);
                                if (!verticesToAdd.Contains(vertex2))
                                    verticesToAdd.Add(vertex2);
                                // segmentMap is how each face edge is traced back to its segment
                                // further down.
                                segmentMap.Add(edge, seg as Segment2D);
                            }
                        }

                        // The gap tolerance is Tolerance.Snap normally and 0.2 for simplified
                        // imported cells.
                        var value = Tolerance.Snap;
                        if (hasSimplifiedImportedCells)
                            value = 0.2;
                        // Closes small gaps. A vertex with exactly one edge is a dangling end; if
                        // its nearest other vertex within tolerance is also dangling, that
                        // vertex's edge is moved onto this one. Example: with tolerance 0.2, ends
                        // at (1.0, 2.0) and (1.1, 2.0) are 0.01 apart squared, below 0.04, so they
                        // join. The loop runs over a copy, so removing the merged vertex is
                        // allowed; when the copy reaches that vertex, it has no edges left and is
                        // skipped.
                        foreach (var refVertex in verticesToAdd.ToList())
                        {
                            var isEdge = refFaceFinder.Edges.Count(e => e.Vertex1 == refVertex || e.Vertex2 == refVertex);
                            if (isEdge == 1)
                            {
                                var connectedVertex = GetNearestVertexToVertex(refVertex, verticesToAdd, value);
                                if (connectedVertex != null)
                                {
                                    isEdge = refFaceFinder.Edges.Count(e => e.Vertex1 == connectedVertex || e.Vertex2 == connectedVertex);
                                    if (isEdge == 1)
                                    {
                                        var edge = refFaceFinder.Edges.FirstOrDefault(e => e.Vertex1 == connectedVertex || e.Vertex2 == connectedVertex);
                                        if (edge != null)
                                        {

                                            if (edge.Vertex1 == connectedVertex)
                                            {
                                                edge.Vertex1 = refVertex;
                                                var sec2D = segmentMap[edge];
                                                // The new node takes the vertex's Y and Z, which are
                                                // the 2D X and Y. It joins the node pool, but
                                                // AddSegment is not called on it.
                                                var newStartNode = new Node2D(new Point2D(refVertex.Point.Y, refVertex.Point.Z));
                                                _nodes.Add(newStartNode);
                                                sec2D.StartNode = newStartNode;
                                            }
                                            else
                                            {

                                                edge.Vertex2 = refVertex;
                                                var sec2D = segmentMap[edge];
                                                var newEndNode = new Node2D(new Point2D(refVertex.Point.Y, refVertex.Point.Z));
                                                _nodes.Add(newEndNode);
                                                sec2D.EndNode = newEndNode;

                                            }
                                            verticesToAdd.Remove(connectedVertex);
                                        }
                                    }
                                }
                            }
                        }

                        refFaceFinder.Vertices.AddRange(verticesToAdd.ToList());
                        // The normal (1,0,0) matches the X = 0 plane where all vertices and curves
                        // were placed.
                        refFaceFinder.FindFaces(new Vector3D(1, 0, 0), true);
                        var cnt = 0;
                        var cellToAdd = cellA;
                        // The first face reuses cellA after clearing its segments, and each
                        // further face becomes a new Cell2D. If no face is found, cellA keeps its
                        // original segments.
                        foreach (var refFace in refFaceFinder.Faces)
                        {
                            cnt++;
                            if (cnt == 1)
                                cellA.Segments.Clear();
                            else
                            {
                                cellToAdd = new Cell2D();
                                cellsToAdd.Add(cellToAdd); 
                            }
                            // A coedge running against its edge puts the cell on the segment's
                            // right and marks the segment reversed; otherwise the cell goes on its
                            // left. A segment in two faces keeps the IsReversed value from the
                            // last face visited.
                            foreach (var edge in refFace.Boundary.CoEdges)
                            {
                                var curSegment = segmentMap[edge.Edge];
                                cellToAdd.Segments.Add(curSegment);
                                if (edge.Reverse)
                                {
                                    // The side link names the cell that now lists the segment,
                                    // which is a new cell for faces after the first.
                                    curSegment.RightCell = cellToAdd;
                                    curSegment.IsReversed = true;
                                }
                                else
                                {
                                    curSegment.LeftCell = cellToAdd;
                                    curSegment.IsReversed = false;
                                }
                            }
                        }

                        

                    }
                }

                // New cells are added only after all of this compartment's cells are processed, so
                // Cells does not change while it is being enumerated.
                foreach (var cell2d in cellsToAdd)
                {
                    compartment2D.Cells.Add(cell2d);
                }
            }
        }
        private static RefVertex GetVertexByCoorinates(double x, double y, double z, List<RefVertex> vertices)
        {
            // Matches within Tolerance.Snap on each axis separately, which tests a box rather than
            // a circle, and returns the first hit or null. Both callers pass 0 for x, matching the
            // vertex placement.
            return vertices.FirstOrDefault(v => Math.Abs(v.Vertex.Point.X - x) < Tolerance.Snap && Math.Abs(v.Vertex.Point.Y - y) < Tolerance.Snap && Math.Abs(v.Vertex.Point.Z - z) < Tolerance.Snap);
        }
        private static RefVertex GetNearestVertexToVertex(RefVertex vertex, List<RefVertex> vertices, double tolerance)
        {
            // Returns the closest vertex other than the given one whose squared distance is
            // strictly below the squared tolerance, or null if there is none; on a tie the first
            // one in list order is kept.
            var toleranceSquared = tolerance * tolerance;

            var distanceSquared = double.MaxValue;
            RefVertex nearestVertex = null;
            foreach (var newVertex in vertices)
            {
                if (newVertex == vertex)
                    continue;

                var d = vertex.Vertex.Point.DistanceToSquared(newVertex.Vertex.Point);

                // Check if the two points are near
                if (d < toleranceSquared && d < distanceSquared)
                {
                    distanceSquared = d;
                    nearestVertex = newVertex;
                }
            }

            return nearestVertex;
        }


    }
}
