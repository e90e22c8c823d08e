/*
 * A tree node that also produces tree nodes from a set of results and a concept map.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
  public interface ITreeNodeDefinition: ITreeNode
  {
    IEnumerable<ITreeNode> GetTreeNodes ( IResults results, ConceptMap conceptMap );
  }
}
