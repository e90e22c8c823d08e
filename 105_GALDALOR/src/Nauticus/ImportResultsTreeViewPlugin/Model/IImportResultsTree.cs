/*
 * Contract for a tree of import nodes that exposes the nodes, a settable selected node and ribbon
 * commands, and handles scantling selection changes.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public interface IImportResultsTree
    {
        /// <summary>
        /// Returns a Task, so callers can await the selection handling.
        /// </summary>
        Task OnSelectionChanged(ScantlingsObjectBase[] selectedScantlings, SelectionChanged selectionChanged);

        IEnumerable<IImportTreeNode> TreeNodes { get; }

        IImportTreeNode SelectedNode { get; set; }
        IEnumerable<ICommand> RibbonCommands { get; }
        bool SelectScantlingResultNode(string iNodeName, string iNodeParentName, IEnumerable<IImportTreeNode> iStartTreeNode = null);
    }
}
