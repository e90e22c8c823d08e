using System;
using GALDALOR.Nauticus.SifWrapper;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Obrezo.Hull.LMLA;
using OBBEBEX.Sesam.SifApi.DataTypes;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// Identity is the node number.
    /// </summary>
    public class Node : Base
    {
        private readonly SifApiReader _reader;
        private Gcoord _gcoord;
        private Gnode _gnode;
        private Bnbcd _bnbcd;
        private Bndof _bndof;
        private Node _refNode;
        private PointLoad _pointLoad;

        /// <summary>
        /// Creates an instance of <see cref="Node"/>.
        /// </summary>
        /// <param name="reader">A <see cref="SifApiReader"/>.</param>
        /// <param name="id">The node number.</param>
        public Node(SifApiReader reader, int id) : base(id)
        {
            _reader = reader;
            _bnbcd = null;
            _bndof = null;
            _gcoord = null;
            _gnode = null;
            _refNode = null;
            _pointLoad = null;
        }

        /// <summary>
        /// Initializes a Node instance.
        /// </summary>
        public void Initialize()
        {
            // Each card type is optional. Only the first matching card per node id is used; when
            // none is found the field stays null.
            var bnbcdArr = _reader.ReadSelectedCards<Bnbcd>(new[] { Id });
            if (bnbcdArr != null && bnbcdArr.Length > 0)
            {
                _bnbcd = new Bnbcd();
                _bnbcd.Initialize(bnbcdArr[0].Data);
            }
            var bndofArr = _reader.ReadSelectedCards<Bndof>(new[] { Id });
            if (bndofArr != null && bndofArr.Length > 0)
            {
                _bndof = new Bndof();
                _bndof.Initialize(bndofArr[0].Data);
            }
            var gcoordArr = _reader.ReadSelectedCards<Gcoord>(new[] { Id });
            if (gcoordArr != null && gcoordArr.Length > 0)
            {
                _gcoord = new Gcoord();
                _gcoord.Initialize(gcoordArr[0].Data);
            }
            var gnodeArr = _reader.ReadSelectedCards<Gnode>(new[] { Id });
            if (gnodeArr != null && gnodeArr.Length > 0)
            {
                _gnode = new Gnode();
                _gnode.Initialize(gnodeArr[0].Data);
            }
        }

        /// <summary>
        /// Gets the Bnbcd for this node.
        /// </summary>
        public Bnbcd Bnbcd { get { return _bnbcd; } }
        /// <summary>
        /// Gets the Bndof for this node.
        /// </summary>
        public Bndof Bndof { get { return _bndof; } }
        /// <summary>
        /// Gets the Gcoord for this node.
        /// </summary>
        public Vector Gcoord { get { return _gcoord != null ? new Vector(_gcoord.Xcoord, _gcoord.Ycoord, _gcoord.Zcoord) : new Vector(); } }
        /// <summary>
        /// Gets the Gnode for this node.
        /// </summary>
        public Gnode Gnode { get { return _gnode; } }
        /// <summary>
        /// Gets the Id for this node.
        /// </summary>
        public int Id { get { return Ident; } }
        /// <summary>
        /// Get or sets this node's reference node.
        /// </summary>
        public Node RefNode { get { return _refNode; } set { _refNode = value; } }
        /// <summary>
        /// Gets this node's <see cref="PointLoad"/>.
        /// </summary>
        public PointLoad PointLoad
        {
            get
            {
                if (_pointLoad == null)
                {
                    _pointLoad = new PointLoad();
                }
                return _pointLoad;
            }
        }

        #region Equals member functions
        /// <summary>
        /// Nodes are equal when their ids are equal, whatever their coordinates or cards.
        /// Equals(Node) throws when passed null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Node)
            {
                return this.Equals(obj as Node);
            }
            return base.Equals(obj);
        }

        public bool Equals(Node other)
        {
            return (this.Id == other.Id);
        }

        public override int GetHashCode()
        {
            return this.Id;
        }
        #endregion

        /// <summary>
        /// Gets the distance from this node to a given node.
        /// </summary>
        /// <param name="node">The given node.</param>
        /// <returns>The distance.</returns>
        public double Distace(Node node)
        {
            var result = 1e+99;
            if (node != null)
            {
                result = Gcoord.distance(node.Gcoord);
            }

            return result;
        }
    }
}
