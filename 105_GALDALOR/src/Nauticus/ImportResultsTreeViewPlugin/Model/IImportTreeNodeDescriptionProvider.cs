using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// Supplies the text for a node's Description, so the wording can be changed apart from the
    /// node itself.
    /// </summary>
    public interface IImportTreeNodeDescriptionProvider
    {
        /// <summary>
        /// Returns the description of the node given as parameter
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        string GetDescription(IImportTreeNode node);
    }
}
