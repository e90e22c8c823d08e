using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    /// <summary>
    /// A node of the FE model. Id is the internal node number, the one load cards (BNLOAD) refer to.
    /// </summary>
    public class Node : Base
    {
        public Node(int id, Vector gcoord) : base(id)
        {
            Gcoord = gcoord;
        }

        public int Id { get { return Ident; } }

        public Vector Gcoord { get; private set; }
    }
}
