/*
 * Builds a tree and returns its root node.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  public interface ITreeBuilder
  {
    ITreeNode Build ();
  }
}
