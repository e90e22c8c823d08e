namespace OBBEBEX.Commons.FEA.Model
{
    /// <summary>
    /// A node of the finite element model (GCOORD), with the elements that use it.
    /// </summary>
    public class Node
    {
        public Node(int id, TopNode topNode)
        {
            Id = id;
            TopNode = topNode;
        }

        public int Id { get; }

        /// <summary>The node's place in the model.</summary>
        public TopNode TopNode { get; }

        public List<Element> Elements { get; } = new List<Element>();
    }
}
