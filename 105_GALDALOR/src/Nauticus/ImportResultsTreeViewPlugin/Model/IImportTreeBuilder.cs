/*
 * Contract whose Build call produces and returns one IImportTreeNode.
 */
namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;

public interface IImportTreeBuilder
{
    IImportTreeNode Build();
}
