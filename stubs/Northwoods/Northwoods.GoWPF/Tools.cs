// Stand-in for Northwoods GoXam for WPF (Northwoods.GoWPF): the mouse tools a diagram owns; they hold state only.
using System.Windows;

namespace Northwoods.GoXam.Tool
{
    public class DiagramTool
    {
        public Diagram Diagram { get; set; }
        public bool Active { get; set; }

        public virtual void DoStart() { Active = true; }
        public virtual void DoStop() { Active = false; }
        protected virtual void OnDragLeave(DragEventArgs e) { }
    }

    public class DraggingTool : DiagramTool
    {
    }

    public class PanningTool : DiagramTool
    {
    }

    public class LinkingBaseTool : DiagramTool
    {
        /// <summary>
        /// A link needs two nodes; a node does not link to itself.
        /// </summary>
        public virtual bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            return fromnode != null && tonode != null && fromnode != tonode;
        }
    }

    public class LinkingTool : LinkingBaseTool
    {
    }

    public class RelinkingTool : LinkingBaseTool
    {
    }

    public class LinkReshapingTool : DiagramTool
    {
        public virtual void UpdateAdornments(Part part) { }
    }
}
