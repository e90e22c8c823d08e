/*
 * Base element card that keeps node ids in an array copied at construction; Nodes returns that
 * same array, so writes through it change the element.
 */
namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements
{
    public abstract class Element : IElementCard
    {
        protected int[] nodes;

        protected Element(int[] nodes)
        {
            this.nodes = new int[nodes.Length];
            System.Array.Copy(nodes, this.nodes, nodes.Length);
        }

        public virtual int Eid { get; set; }

        public virtual int[] Nodes
        {
            get { return this.nodes; }
        }
    }
}
