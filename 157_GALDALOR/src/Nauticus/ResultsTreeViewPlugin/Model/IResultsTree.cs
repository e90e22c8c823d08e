/*
 * Describes the results tree: its top-level nodes, the selected node, ribbon commands and an
 * asynchronous handler for workspace selection changes. A node can be selected by its name and its
 * parent's name. Start nodes for that search are optional.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  public interface IResultsTree
  {
    IEnumerable<ITreeNode> TreeNodes { get; }

    Task OnSelectionChanged(WorkspaceObject[] selectedScantlings, SelectionChanged selectionChanged);

    ITreeNode SelectedNode { get; set; }

    IEnumerable<ICommand> RibbonCommands { get; }

    bool SelectScantlingResultNode(string iNodeName, string iNodeParentName, IEnumerable<ITreeNode> iStartTreeNode = null);

    void FillReportContent();
  }
}
