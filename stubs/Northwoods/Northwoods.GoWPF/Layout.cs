// Stand-in for Northwoods GoXam for WPF (Northwoods.GoWPF): the layouts a diagram names; they place nothing.
using System.Collections.Generic;

namespace Northwoods.GoXam.Layout
{
    public class DiagramLayout
    {
        public Diagram Diagram { get; set; }
        public virtual void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links) { }
    }

    public class GridLayout : DiagramLayout
    {
        public int WrappingColumn { get; set; }
        public double WrappingWidth { get; set; }
    }

    public class TreeVertex
    {
        public Node Node { get; set; }
    }

    public class TreeLayout : DiagramLayout
    {
        public double Angle { get; set; }
        public IComparer<TreeVertex> Comparer { get; set; }
    }
}
