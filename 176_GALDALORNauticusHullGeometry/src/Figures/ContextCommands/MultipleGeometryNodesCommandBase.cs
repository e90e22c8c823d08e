/*
 * Serves as a base for commands that act on several selected geometry nodes. It is visible outside
 * the global model and enabled whenever multiple geometry nodes are selected.
 */
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class MultipleGeometryNodesCommandBase : ContextCommandBase
    {
        public override bool IsVisible(ContextMenuContext context)
        {
            return !context.IsGlobalModel && context.AreMultipleGeometryNodesSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleGeometryNodesSelected;
        }

        protected bool AreNodesOnSamePanelSelected(ContextMenuContext context) 
        {
            // True only when every selected figure is a node (the counts match), there are at
            // least two nodes, and all share the first node's parent panel. A null figure list
            // gives false.
            return context.SelectedFigures != null && context.SelectedFigures.Count == context.SelectedNodes.Count && context.SelectedNodes.Count > 1 &&
                context.SelectedNodes.TrueForAll(n => n.ParentPanel == context.SelectedNodes.First().ParentPanel);
        }
    }
}
