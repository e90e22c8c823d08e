using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    /// <summary>
    /// An element of the FE model. Id is the internal element number, the one load and result cards
    /// refer to; the nodes are in the order of the element definition (GELMNT1).
    /// </summary>
    public class Element : Base
    {
        public Element(int id, List<Node> nodes) : base(id)
        {
            Nodes = nodes;
        }

        public int Id { get { return Ident; } }

        public List<Node> Nodes { get; private set; }
    }
}
