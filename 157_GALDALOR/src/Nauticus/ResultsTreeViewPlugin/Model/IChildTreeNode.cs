/*
 * Lets a node be attached under a given parent tree node.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  internal interface IChildTreeNode
  {
    void SetParent ( ITreeNode treeNode );
  }
}
