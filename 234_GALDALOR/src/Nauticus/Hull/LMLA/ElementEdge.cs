using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.LMLA
{
    /// <summary>
    /// The nodes of one line of an element, in the order they run along it. The edge keeps its own
    /// node list, so reversing it never reorders the element's nodes.
    /// </summary>
    public class ElementEdge
    {
        public ElementEdge(List<Node> nodes, Element element, int elementLine)
        {
            Nodes = new List<Node>(nodes);
            Element = element;
            ElementLine = elementLine;
        }

        public List<Node> Nodes { get; private set; }

        public Element Element { get; private set; }

        /// <summary>The line number of the edge in its element (1 for a beam or truss).</summary>
        public int ElementLine { get; private set; }

        public Node StartNode { get { return Nodes[0]; } }

        public Node EndNode { get { return Nodes[Nodes.Count - 1]; } }

        /// <summary>Length along the nodes of the edge.</summary>
        public double Length
        {
            get
            {
                double length = 0.0;
                for (int i = 1; i < Nodes.Count; i++)
                {
                    length += Nodes[i - 1].Distace(Nodes[i]);
                }
                return length;
            }
        }

        public void Reverse()
        {
            Nodes.Reverse();
        }

        public ElementEdge Duplicate()
        {
            return new ElementEdge(Nodes, Element, ElementLine);
        }
    }
}
