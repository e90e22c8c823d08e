/*
 * Describes a node of an import-results tree: its name, settable id and description, its parent,
 * children and descendants, a way to add children, and view state such as selection, expansion, an
 * open command and whether it has a result table or plot.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public interface IImportTreeNode
    {
        string Name { get; }
        uint Id { get; set; }
        string Description { get; }

        IEnumerable<IImportTreeNode> Children { get; }
        IImportTreeNode Parent { get; }
        IEnumerable<IImportTreeNode> Descendants { get; }
        int ChildrenCount { get; }
        void AddNode(IImportTreeNode node);

        ICommand OpenCommand { get; }
        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }
        ScantlingNodeDescriptor Descriptor { get; }
        void SetUniqueIds(uint startId);
        bool HasResultTable { get; }
        bool HasResultPlot { get; }
    }
}
