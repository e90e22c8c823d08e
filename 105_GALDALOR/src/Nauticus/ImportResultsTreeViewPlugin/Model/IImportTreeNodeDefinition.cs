using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    /// <summary>
    /// A node that can build further tree nodes from stored results, using the concept map to match
    /// them.
    /// </summary>
    public interface IImportTreeNodeDefinition : IImportTreeNode
    {
        /// <summary>
        /// Creates a VM with the updated list of child and grand child nodes and parents matching
        /// the given case name
        /// </summary>
        /// <param name="results"></param>
        /// <param name="conceptMap"></param>
        /// <returns></returns>
        IEnumerable<IImportTreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap);
    }
}
