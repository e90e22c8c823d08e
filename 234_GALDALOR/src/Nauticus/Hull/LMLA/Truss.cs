using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.DataTypes;
using GALDALOR.Nauticus.SifWrapper;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Two-node line element whose local node line comes either from matching local elements or
    /// from an edge of the connected flat shell.
    /// </summary>
    public class Truss : Element
    {
        #region Fields
        private Dictionary<int, double> _axialForces = new Dictionary<int, double>();
        private FlatShell _connectedShellElement;
        #endregion

        #region Constructors
        public Truss(SifApiReader reader, Gelmnt1 gelmnt1) : base(reader, gelmnt1)
        {
            _connectedShellElement = null;
        }
        #endregion
       
        #region Properties
        /// <summary>
        /// The Gbeamg corresponding to the element
        /// </summary>
        public Gbeamg Gbeamg { get; set; }

        /// <summary>
        /// One single line - TRUE
        /// </summary>
        public override int NumberOfLines
        {
            get { return 1;}
        }

        /// <summary>
        /// The corner nodes consists of start and end node
        /// </summary>
        protected override List<Node> CornerNodes
        {
            get
            {
                List<Node> retVal = new List<Node>();
                if (Nodes.Count > 0)
                {
                    retVal.Add(Nodes[0]);
                    retVal.Add(Nodes[Nodes.Count - 1]);
                }
                return retVal;
            }
        }

        /// <summary>
        /// The FlatShell element that the truss dublicates
        /// </summary>
        public FlatShell ConnectedShellElement
        {
            get { return _connectedShellElement; }
            set { _connectedShellElement = value; }
        }

        /// <summary>
        /// The cross section area
        /// </summary>
        public double CrossSectionArea
        {
            get 
            {
                // Throws if Gbeamg has not been set.
                return Gbeamg.Area;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns the nodes on a given line.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public override List<Node> GetNodesLine(int line)
        {
            List<Node> retVal = new List<Node>();
            if (line == 1)
            {
                retVal.AddRange(Nodes);
            }
            return retVal;
        }

        /// <summary>
        /// Checks if the the given line is an edgeline.
        /// One single line - TRUE
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        protected override bool IsEdgeLine(int line)
        {
            // A truss has only line 1; every other line number is reported as not an edge line.
            return (line == 1); // A beam has only one (first) line - always edge line.
        }

        /// <summary>
        /// Checks if a given line is oriented in element direction. A beam only has
        /// one line - always in element direction
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        protected override bool LineInElementDirection(int line)
        {
            return true;
        }

        /// <summary>
        /// Checks if the elements map - Used for parent element search
        /// </summary>
        /// <param name="element"></param>
        /// <param name="distTol"></param>
        /// <param name="angleTol"></param>
        /// <returns></returns>
        public override bool ElementMaps(Element element, double distTol, double angleTol)
        {
            // Only beams and trusses can map. Start, midpoint and end of this truss are projected
            // onto the chord of the other element, and at least two of the three must lie within
            // the segment and within distTol.
            if (element == null)
            {
                return false;
            }
            if (!(element is Beam || element is Truss))
            {
                return false;
            }
            // Just checking if we are within the tols
            List<Vector> truss = new List<Vector>();
             // Start point
            truss.Add(Nodes[0].Gcoord);
            // and some intermediate points
            truss.Add(new Vector((Nodes[0].Gcoord.x + Nodes[Nodes.Count-1].Gcoord.x) / 2.0,
                                     (Nodes[0].Gcoord.y + Nodes[Nodes.Count - 1].Gcoord.y) / 2.0,
                                     (Nodes[0].Gcoord.z + Nodes[Nodes.Count - 1].Gcoord.z) / 2.0));
            // end point
            truss.Add(Nodes[Nodes.Count - 1].Gcoord);
            
            // Projection tolerance of one tenth of this truss's chord length, e.g. 0.5 for a truss
            // 5 long; separate from distTol, which limits the perpendicular distance.
            double maxDistToThisElement = Nodes[0].Gcoord.distance(Nodes[Nodes.Count - 1].Gcoord) / 10;
            int numPointsClose = 0;
            for (int i = 0; i < truss.Count; i++)
            {
                Vector tPoint = truss[i];
                List<Vector> elementPoints = new List<Vector>();
                elementPoints.Add(element.Nodes[0].Gcoord);
                elementPoints.Add(element.Nodes[element.Nodes.Count - 1].Gcoord);
                for (int m = 0; m < elementPoints.Count - 1; m++)
                {
                    Vector p1 = elementPoints[m];
                    Vector p2 = elementPoints[m + 1];
                    bool onlyWithinSegment = false;
                    Vector proj = Vector.ProjectPointOnLine(p1, p2, tPoint, maxDistToThisElement, ref onlyWithinSegment);
                    if (proj != null && onlyWithinSegment && tPoint.distance(proj) < distTol)
                    {
                        numPointsClose = numPointsClose + 1;
                    }
                }
            }
            return (numPointsClose >= 2);
        }

        public override void CreateLocalNodeLines()
        {
            // Replaced on each call; stays empty when there are no local elements and no usable
            // shell edge.
            _localNodeLines = new Dictionary<int, NodeLine>();

            if (LocalElements.Count > 0)
            {
                // A truss has only one local line.
                // As this is not the global geometry it is better to create the nodeline manually.
                // A problem is that in local model, the first element does not necesarily have the global start node
                // as start node. So reorder the local elements so that start node in first elements is a
                // a local node close to the global start node
                Node gnStart = Nodes[0];
                Node gnEnd = Nodes[Nodes.Count - 1];
                Node gnMid = null;
                if (Nodes.Count > 2)
                {
                    gnMid = Nodes[1];
                }

                List<ElementEdge> edges = new List<ElementEdge>();
                foreach (Element el in LocalElements)
                {
                    ElementEdge edge = new ElementEdge(el.Nodes, el, 1);
                    // Each local edge is turned so that its end nearer the global start comes
                    // first.
                    if (gnStart.Distace(edge.EndNode) < gnStart.Distace(edge.StartNode))
                    {
                        edge.Reverse();
                    }
                    edges.Add(edge);
                }
                // bubble sort
                for (int i = 0; i < edges.Count - 1; i++)
                {
                    for (int j = i + 1; j < edges.Count; j++)
                    {
                        ElementEdge edge1 = edges[i];
                        ElementEdge edge2 = edges[j];
                        if (edge2.StartNode.Distace(gnStart) < edge1.StartNode.Distace(gnStart))
                        {
                            edges[i] = edge2;
                            edges[j] = edge1;
                        }
                    }
                }
                NodeLine ln = new NodeLine(edges, gnStart, gnMid, gnEnd);
                _localNodeLines.Add(1, ln);
            }
            else if (ConnectedShellElement != null)
            {
                // A beam is based on nodes from a FlatShell element
                Node nd1 = Nodes[0];
                Node nd2 = Nodes[Nodes.Count - 1];
                // The sign of the line number gives the direction: a negative value means the
                // shell line runs from nd2 to nd1, and zero means no shell line was found.
                int lineNo = ConnectedShellElement.GetLineNo(nd1, nd2);
                if (lineNo != 0)
                {
                    NodeLine ln = ConnectedShellElement.GetLocalNodeLine(Math.Abs(lineNo));
                    if (ln != null)
                    {
                       // Dublicate the nodeline - as one may be reversed
                       NodeLine fsNl = ln.Duplicate();
                       if (lineNo < 0)
                       {
                           fsNl.Reverse();
                       }
                       _localNodeLines.Add(1, fsNl);
                   }
                }
            }
        }

        /// <summary>
        ///  Adds an axial force with a RC-name 
        /// </summary>
        /// <param name="rc"></param>
        /// <param name="force"></param>
        public void AddAxialForce(int rc, double force)
        {
            // Dictionary.Add throws if the same load case is added twice.
            _axialForces.Add(rc, force);
        }

        /// <summary>
        /// Returns a specific axial force
        /// </summary>
        /// <param name="rc"></param>
        /// <returns></returns>
        public double GetAxialForce(int rc)
        {
            double force = 0.0;
            // A load case that was never added reads as zero force.
            if (!_axialForces.TryGetValue(rc, out force))
            {
                return 0.0;
            }
            return force;
        }

        #endregion Methods
    }
}
