/*
 * Supplies the description text for a given tree node.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  public interface ITreeNodeDescriptionProvider
  {
    string GetDescription(ITreeNode node);
  }
}
