using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.DataTypes;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Obrezo.Hull.LMLA;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Ordered chain of local element edges that stands in for one line of a global element, with
    /// the global start, optional mid and end nodes it maps to; point loads collected at the global
    /// ends are spread onto the local nodes.
    /// </summary>
    public class NodeLine
    {
        private List<ElementEdge> _elementEdges;
        private Node _globalStartNode;
        private Node _globalEndNode;
        private Node _globalMidNode;

        private PointLoad _pointLoadStart;
        private PointLoad _pointLoadEnd;

        /// <summary>
        /// Cached sum of edge lengths; zero means not yet computed, so a line whose edges all have
        /// zero length is summed again on every read.
        /// </summary>
        private double _length = 0.0;

        #region Constructors
        public NodeLine(List<ElementEdge> elementEdges, Node globalStartNode, Node globalMidNode, Node globalEndNode)
        {
            _elementEdges = elementEdges;
            _globalStartNode = globalStartNode;
            _globalMidNode = globalMidNode;
            _globalEndNode = globalEndNode;
            _pointLoadStart = new PointLoad();
            _pointLoadEnd = new PointLoad();
            _length = 0.0;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The list of element edges
        /// </summary>
        public List<ElementEdge> ElementEdges
        {
            get { return _elementEdges; }
        }

        /// <summary>
        /// The node at the start of the node line
        /// </summary>
        public Node LocalStartNode
        {
            // Null when there are no edges; otherwise the start node of the first edge, so edge
            // order and orientation decide which end this is.
            get 
            {
                Node retVal = null;
                if (_elementEdges.Count > 0)
                {
                    retVal = _elementEdges[0].StartNode;
                }
                return retVal; 
            }
        }

        /// <summary>
        /// The node at the end of the node line
        /// </summary>
        public Node LocalEndNode
        {
            // Null when there are no edges; otherwise the end node of the last edge.
            get 
            {
                Node retVal = null;
                if (_elementEdges.Count > 0)
                {
                    retVal = _elementEdges[_elementEdges.Count - 1].EndNode;
                }
                return retVal; 
            }
        }

        /// <summary>
        /// Local interior node nearest to the global mid node; the first and last local nodes are
        /// skipped, so a line of one edge (two nodes) gives null.
        /// </summary>
        public Node LocalMidNode
        {
            get
            {
                Node retVal = null;
                if (_globalMidNode != null)
                {
                    double minMid = 9.999e+100;
                    List<Node> nodes = LocalNodes;
                    for (int i = 1; i < nodes.Count - 1; i++)
                    {
                        double dist = _globalMidNode.Distace(nodes[i]);
                        if (dist < minMid)
                        {
                            retVal = nodes[i];
                            minMid = dist;
                        }
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// The corresponding node at the start of the nodeline in the main model
        /// </summary>
        public Node GlobalStartNode
        {
            get { return _globalStartNode; }
            set { _globalStartNode = value; }
        }

        /// <summary>
        /// The corresponding node at the end of the nodeline in the main model
        /// </summary>
        public Node GlobalEndNode
        {
            get { return _globalEndNode; }
            set { _globalEndNode = value; }
        }

        /// <summary>
        /// The corresponding node at the mid (optional) of the nodeline in the main model
        /// </summary>
        public Node GlobalMidNode
        {
            get { return _globalMidNode; }
            set { _globalMidNode = value; }
        }

        /// <summary>
        /// Gets the length of the nodeline
        /// </summary>
        public double Length
        {
            get 
            { 
                // Summed once and cached; edges reversed or replaced afterwards keep the old
                // value, which holds because reversing does not change the total.
                if (_length <= 0.0)
                {
                    _length = 0.0;
                    foreach (ElementEdge edge in _elementEdges)
                    {
                        _length += edge.Length;
                    }
                }
                return _length; 
            }
        }

        /// <summary>
        /// The list of nodes in the nodeline
        /// </summary>
        public List<Node> LocalNodes
        {
            // Start node of the first edge followed by every edge's end node, so n chained edges
            // give n+1 nodes; assumes each edge starts where the previous one ended.
            get
            {
                List<Node> retVal = new List<Node>();
                if (_elementEdges.Count > 0)
                {
                    retVal.Add(_elementEdges[0].StartNode);
                    foreach (ElementEdge edge in _elementEdges)
                    {
                        retVal.Add(edge.EndNode);
                    }
                }
                return retVal;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Duplicates the nodeline
        /// </summary>
        /// <returns></returns>
        public NodeLine Duplicate()
        {
            // Edges are duplicated so the copy can be reversed without reversing this line's
            // edges; the global nodes are shared, not copied.
            List<ElementEdge> elementEdges = new List<ElementEdge>();
            foreach (ElementEdge edge in _elementEdges)
            {
                elementEdges.Add(edge.Duplicate());
            }
            return new NodeLine(elementEdges, _globalStartNode, _globalMidNode, _globalEndNode);
        }

        /// <summary>
        /// Reverses the nodeline reordering the start and end nodes etc.
        /// </summary>
        public void Reverse()
        {
            // Edges, global ends and the collected end loads are swapped together so each load
            // stays with its global node; the global mid node is left in place.
            ReverseElementEdges();
            Node node = _globalStartNode;
            _globalStartNode = _globalEndNode;
            _globalEndNode = node;
            PointLoad pointLoad = _pointLoadStart;
            _pointLoadStart = _pointLoadEnd;
            _pointLoadEnd = pointLoad;
        }

        /// <summary>
        /// Reverses the list of element edges
        /// </summary>
        public void ReverseElementEdges()
        {
            List<ElementEdge> elementEdgesSorted = new List<ElementEdge>();
            elementEdgesSorted.AddRange(_elementEdges);
            _elementEdges.Clear();
            // Walks the old order backwards and flips each edge, so the chain still runs end to
            // start without gaps.
            for (int i = elementEdgesSorted.Count - 1; i >= 0; i--)
            {
                ElementEdge edge = elementEdgesSorted[i];
                edge.Reverse();
                _elementEdges.Add(edge);
            }
        }

        /// <summary>
        /// Resets the point loads
        /// </summary>
        public void ResetPointLoads()
        {
            _pointLoadStart.Reset();
            _pointLoadEnd.Reset();
        }

        /// <summary>
        /// Add a point load
        /// </summary>
        /// <param name="node">The node where the point load was applied</param>
        /// <param name="force">The force at the node</param>
        /// <param name="moment">The moment at the node</param>
        public void AddPointLoad(Node node, Vector force, Vector moment)
        {
            // Null inputs are ignored without error, so a missing force or moment drops the whole
            // contribution.
            if (node == null)
            {
                return;
            }
            if (force == null)
            {
                return;
            }
            if (moment == null)
            {
                return;
            }
            // Compared by reference; any node that is not the global start, including one that
            // belongs to neither end, is added to the end load.
            if (node == GlobalStartNode)
            {
                _pointLoadStart.AddForce(force);
                _pointLoadStart.AddMoment(moment);
            }
            else
            {
                _pointLoadEnd.AddForce(force);
                _pointLoadEnd.AddMoment(moment);
            }
        }

        /// <summary>
        /// Distributes the point loads onto the nodes or to the sections with added nodes for prolonging
        /// </summary>
        public void DistributePointLoads()
        {
            // Nothing is done when neither end has a load, and the mid-node reset below is skipped
            // in that case too.
            if (_pointLoadStart.HasLoad() || _pointLoadEnd.HasLoad())
            {
                // With several edges, the resultant of both ends and the global mid node is spread
                // over all edge nodes in proportion to edge length, not kept at the ends.
                if (ElementEdges.Count > 1) // there are sections with interpolated nodes
                {
                    // the resultant
                    Vector totForce = new Vector(_pointLoadStart.Force);
                    totForce.add(_pointLoadEnd.Force);
                    if (GlobalMidNode != null)
                    {
                        totForce.add(GlobalMidNode.PointLoad.Force);
                    }

                    Vector totMoment = new Vector(_pointLoadStart.Moment);
                    totMoment.add(_pointLoadEnd.Moment);
                    if (GlobalMidNode != null)
                    {
                        totMoment.add(GlobalMidNode.PointLoad.Moment);
                    }

                    foreach (ElementEdge edge in ElementEdges)
                    {
                        if (edge.Nodes.Count > 0)
                        {
                            double sectionLength = edge.Length;
                            // Each edge gets its length share of the resultant, split evenly over
                            // its nodes, e.g. an edge of 2 on a line of 8 with 4 nodes gives each
                            // node 2/(4*8) = 1/16 of the total; the shares add up to the whole
                            // resultant.
                            double scale = sectionLength / (edge.Nodes.Count * Length);

                            Vector nodeForce = new Vector(totForce);
                            nodeForce.scale(scale);
                            Vector nodeMoment = new Vector(totMoment);
                            nodeMoment.scale(scale);

                            foreach (Node node in edge.Nodes)
                            {
                                node.PointLoad.AddForce(nodeForce);
                                node.PointLoad.AddMoment(nodeMoment);
                            }
                        }
                    }
                }
                else
                {
                    // only start and end
                    // Do here based on resultant in _pointLoadStart and _pointLoadEnd
                    LocalStartNode.PointLoad.AddForce(_pointLoadStart.Force);
                    LocalStartNode.PointLoad.AddMoment(_pointLoadStart.Moment);

                    if (GlobalMidNode != null)
                    {
                        Node localMidNode = LocalMidNode;
                        if (localMidNode == null)
                        {
                            double minMid = 9.999e+100;
                            foreach (Node edgeNode in ElementEdges[0].Nodes)
                            {
                                double dist = GlobalMidNode.Distace(edgeNode);
                                if (dist < minMid)
                                {
                                    localMidNode = edgeNode;
                                    minMid = dist;
                                }
                            }
                        }
                        if (localMidNode != null)
                        {
                            localMidNode.PointLoad.AddForce(GlobalMidNode.PointLoad.Force);
                            localMidNode.PointLoad.AddMoment(GlobalMidNode.PointLoad.Moment);
                        }
                    }

                    LocalEndNode.PointLoad.AddForce(_pointLoadEnd.Force);
                    LocalEndNode.PointLoad.AddMoment(_pointLoadEnd.Moment);
                }
                
                // Do not include the mid nodes again
                if (GlobalMidNode != null)
                {
                    // The mid node may be shared by several node lines, so its load is cleared
                    // after the first one has used it to keep it from being applied twice.
                    GlobalMidNode.PointLoad.Reset();
                }
            }
        }

        /// <summary>
        /// Finds the node on the highest detailed model that matches our global nodes
        /// This function works only if the models are simmilar
        /// </summary>
        public void SetNodeReferences()
        {
            List<Node> globalNodes = new List<Node>();
            List<Node> localNodes = new List<Node>();
            // Filled but not read further here.
            List<Node> highestModelLocalNodes = new List<Node>();

            // Start, mid and end are kept at matching positions in the three lists so index i
            // pairs a global node with its local counterpart; the mid entries may be null.
            globalNodes.Add(GlobalStartNode);
            globalNodes.Add(GlobalMidNode);
            globalNodes.Add(GlobalEndNode);

            localNodes.Add(LocalStartNode);
            localNodes.Add(LocalMidNode);
            localNodes.Add(LocalEndNode);

            foreach (Node node in globalNodes)
            {
                if (node == null)
                {
                    highestModelLocalNodes.Add(null);
                }
                else
                {
                    highestModelLocalNodes.Add(node.RefNode);
                }
            }

            // Not all nodes are always found on the highest detailed model.
            // Need to be sure to check that the set nodes are coincident as well and NULL if not
            for (int i = 0; i < globalNodes.Count; i++)
            {
                if (globalNodes[i] != null && localNodes[i] != null)
                {
                    bool setRefNodes = true;
                    if (globalNodes[i].RefNode != null)
                    {
                        // An existing reference is only replaced when the new local node is no
                        // farther from the global node than the current reference.
                        if (globalNodes[i].Distace(localNodes[i]) > globalNodes[i].Distace(globalNodes[i].RefNode))
                        {
                            setRefNodes = false;
                        }
                    }

                    if (setRefNodes)
                    {
                        // The link is made both ways, so each node points at the other.
                        localNodes[i].RefNode = globalNodes[i];
                        globalNodes[i].RefNode = localNodes[i];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the global start for any node that is not the global start, including nodes
        /// foreign to this line.
        /// </summary>
        public Node GetGlobalNodeAtOtherEnd(Node node)
        {
            Node otherEndNode = GlobalStartNode;
            if (node == GlobalStartNode)
            {
                otherEndNode = GlobalEndNode;
            }
            return otherEndNode;
        }
        #endregion
    }
}
