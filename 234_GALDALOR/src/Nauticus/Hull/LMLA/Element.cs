using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.DataTypes;
using GALDALOR.Nauticus.SifWrapper;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Obrezo.Hull.LMLA;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// An element of the SIF model. Id is the internal element number (ELNO), the one load cards
    /// refer to; the nodes stand in the order of GELMNT1 and are shared with the data source, so
    /// nodes compare by reference. Lines are numbered from 1 to NumberOfLines; a plain element has
    /// none. LocalElements holds the elements of a finer model mapped onto this one, and the local
    /// node lines are built from them on first request.
    /// </summary>
    public class Element : Base
    {
        private readonly SifApiReader _reader;
        private Gelref1 _gelref1;
        private List<Triangle> _triangles;
        protected Vector _centre;
        protected Dictionary<int, NodeLine> _localNodeLines;

        public Element(SifApiReader reader, Gelmnt1 gelmnt1) : base(gelmnt1.Elno)
        {
            _reader = reader;
            Gelmnt1 = gelmnt1;
            Nodes = new List<Node>();
            LocalElements = new List<Element>();
        }

        public int Id { get { return Ident; } }

        public Gelmnt1 Gelmnt1 { get; private set; }

        /// <summary>
        /// The GELREF1 card of the element, read on first use; null when the model has none.
        /// </summary>
        public Gelref1 Gelref1
        {
            get
            {
                if (_gelref1 == null)
                {
                    var gelref1Arr = _reader.ReadSelectedCards<Gelref1>(new[] { Id });
                    if (gelref1Arr != null && gelref1Arr.Length > 0)
                    {
                        _gelref1 = new Gelref1(Gelmnt1.Eltyp, gelref1Arr[0].Data, false);
                    }
                }
                return _gelref1;
            }
        }

        public ElementType ElementType { get { return (ElementType)Gelmnt1.Eltyp; } }

        public List<Node> Nodes { get; private set; }

        public List<Element> LocalElements { get; private set; }

        public virtual int NumberOfLines { get { return 0; } }

        protected virtual List<Node> CornerNodes { get { return Nodes; } }

        /// <summary>
        /// A fan of triangles over the corner nodes; none for fewer than three corners.
        /// </summary>
        public List<Triangle> Triangles
        {
            get
            {
                if (_triangles == null)
                {
                    _triangles = new List<Triangle>();
                    List<Node> corners = CornerNodes;
                    for (int i = 1; i < corners.Count - 1; i++)
                    {
                        _triangles.Add(new Triangle(corners[0].Gcoord, corners[i].Gcoord, corners[i + 1].Gcoord));
                    }
                }
                return _triangles;
            }
        }

        public double Area
        {
            get
            {
                double area = 0.0;
                foreach (Triangle triangle in Triangles)
                {
                    area += triangle.Area;
                }
                return area;
            }
        }

        /// <summary>
        /// The mean of the corner nodes.
        /// </summary>
        public virtual Vector Centre
        {
            get
            {
                if (_centre == null && CornerNodes.Count > 0)
                {
                    _centre = new Vector();
                    foreach (Node node in CornerNodes)
                    {
                        _centre.add(node.Gcoord);
                    }
                    _centre.scale(1.0 / CornerNodes.Count);
                }
                return _centre;
            }
        }

        public virtual List<Node> GetNodesLine(int line)
        {
            return new List<Node>();
        }

        protected virtual bool IsEdgeLine(int line)
        {
            return false;
        }

        protected virtual bool LineInElementDirection(int line)
        {
            return true;
        }

        /// <summary>
        /// Whether this element lies on the given element of a coarser model.
        /// </summary>
        public virtual bool ElementMaps(Element element, double distTol, double angleTol)
        {
            return false;
        }

        public virtual void CreateLocalNodeLines()
        {
            _localNodeLines = new Dictionary<int, NodeLine>();
        }

        /// <summary>
        /// The local node line of a line of this element, null when it has none.
        /// </summary>
        public NodeLine GetLocalNodeLine(int line)
        {
            if (_localNodeLines == null)
            {
                CreateLocalNodeLines();
            }
            NodeLine nodeLine;
            return _localNodeLines.TryGetValue(line, out nodeLine) ? nodeLine : null;
        }

        /// <summary>
        /// The edge on an outline line, running in the element's loop direction; null for a line
        /// that is not an edge.
        /// </summary>
        public ElementEdge GetElementEdge(int line)
        {
            if (!IsEdgeLine(line))
            {
                return null;
            }
            ElementEdge edge = new ElementEdge(GetNodesLine(line), this, line);
            if (!LineInElementDirection(line))
            {
                edge.Reverse();
            }
            return edge;
        }

        /// <summary>
        /// The number of the line running from node1 to node2, negative when it runs from node2 to
        /// node1, zero when no line joins them.
        /// </summary>
        public int GetLineNo(Node node1, Node node2)
        {
            for (int line = 1; line <= NumberOfLines; line++)
            {
                List<Node> nodes = GetNodesLine(line);
                if (nodes.Count < 2)
                {
                    continue;
                }
                if (nodes[0] == node1 && nodes[nodes.Count - 1] == node2)
                {
                    return line;
                }
                if (nodes[0] == node2 && nodes[nodes.Count - 1] == node1)
                {
                    return -line;
                }
            }
            return 0;
        }

        public void GetBoundingBox(out Vector min, out Vector max)
        {
            min = new Vector(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Vector(double.MinValue, double.MinValue, double.MinValue);
            foreach (Node node in Nodes)
            {
                Vector p = node.Gcoord;
                min.init(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                max.init(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
            }
        }

        #region Equals member functions
        /// <summary>
        /// Elements are equal when their ids are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Element)
            {
                return Equals((Element)obj);
            }
            return base.Equals(obj);
        }

        public bool Equals(Element other)
        {
            return other != null && Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
        #endregion

        protected virtual void OnPrint()
        {
        }

        protected void Print(string text)
        {
            Logger.Info(this, text);
        }
    }
}
