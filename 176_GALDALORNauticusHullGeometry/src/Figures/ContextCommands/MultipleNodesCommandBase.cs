/*
 * Serves as a base for commands on several selected nodes. It is visible outside the global model
 * and enabled whenever multiple nodes are selected.
 */
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public abstract class MultipleNodesCommandBase : ContextCommandBase
    {
        public override bool IsVisible(ContextMenuContext context)
        {
            return !context.IsGlobalModel && context.AreMultipleNodesSelected;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleNodesSelected;
        }

        protected bool AreNodesOnSamePanelSelected(ContextMenuContext context) 
        {
            // True only when all selected figures are nodes, there are at least two of them, and
            // each shares the first node's parent panel. A null figure list yields false.
            return context.SelectedFigures != null && context.SelectedFigures.Count == context.SelectedNodes.Count && context.SelectedNodes.Count > 1 &&
                context.SelectedNodes.TrueForAll(n => n.ParentPanel == context.SelectedNodes.First().ParentPanel);
        }
    }
}
