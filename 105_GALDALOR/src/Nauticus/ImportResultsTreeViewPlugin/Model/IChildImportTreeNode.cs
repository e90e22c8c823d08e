/*
 * Contract for a tree node that can be handed its parent node.
 */
namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;
internal interface IChildImportTreeNode
{
    void SetParent(IImportTreeNode treeNode);
}
