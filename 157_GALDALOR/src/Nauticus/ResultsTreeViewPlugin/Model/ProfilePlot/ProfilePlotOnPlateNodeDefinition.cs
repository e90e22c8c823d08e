/*
 * Builds the tree of plate profile-plot results. GetTreeNodes creates a results facade for the
 * given results and concept map, reads the distinct compound keys, and turns them recursively into
 * nested nodes. Each level groups keys by their first value into a described node and strips that
 * value. Once keys of one value remain, they become a single leaf node that carries the prefix
 * gathered on the way down.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  using System.Collections.Generic;
  using System.Linq;
  using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
  using GALDALOR.Nauticus.RuleInprocService.Model;

  public class ProfilePlotOnPlateNodeDefinition : TreeNodeDefinition
  {
    private readonly string _displayName;
    private readonly string _resultsPath;
    private readonly string _dataSetName;
    private readonly string _profilePlotValuePropertyName;
    private readonly string[] _keys;
    private readonly string _scriptIdPropertyName;
    private readonly string _panelScriptIdPropertyName;
    private static readonly ITreeNodeDescriptionProvider DescriptionProvider = new TreeNodeDescriptionProvider();
    /// <summary>
    /// Replaced on every GetTreeNodes call. Leaf nodes keep the instance that was current when they
    /// were created.
    /// </summary>
    private ProfilePlotOnPlateResultsFacade _resultsFacade;

    public ProfilePlotOnPlateNodeDefinition(string name, string displayName, string resultPath,
      string dataSetName, string profilePlotValuePropertyName, string[] keys, string scriptIdPropertyName,
      string panelScriptIdPropertyName,
      params ITreeNodeDefinition[] childrenDefinitions)
      : base(name, childrenDefinitions)
    {
      _displayName = displayName;
      _resultsPath = resultPath;
      _dataSetName = dataSetName;
      _profilePlotValuePropertyName = profilePlotValuePropertyName;
      _keys = keys;
      _scriptIdPropertyName = scriptIdPropertyName;
      _panelScriptIdPropertyName = panelScriptIdPropertyName;
    }

    public override IEnumerable<ITreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap)
    {
      _resultsFacade = new ProfilePlotOnPlateResultsFacade(results, conceptMap, _resultsPath, _dataSetName,
        _panelScriptIdPropertyName, _scriptIdPropertyName, _profilePlotValuePropertyName, _keys);

      // The recursion starts with an empty prefix, which the leaves receive when the keys already
      // hold a single value.
      return GetNodes(_resultsFacade.GetCompoundKeys().ToArray(), new CompoundKey(new string[] { }));
    }

    private ITreeNode[] GetNodes(CompoundKey[] compoundKeys, CompoundKey currentKey)
    {
      if (compoundKeys.Any() == false)
      {
        return new ITreeNode[] { };
      }

      // Only the first key is checked. The facade gives every key one value per configured key
      // name, so all keys at one level share a length. For example, (A,X), (A,Y), (B,X) give nodes
      // A and B, with leaves of prefix (A) with keys X and Y, and of prefix (B) with key X.
      if (compoundKeys.First().Count == 1)
      {
        return new ITreeNode[]
          { new ProfilePlotOnPlateNode(_displayName, DescriptionProvider, _resultsFacade, currentKey, compoundKeys) };
      }

      return compoundKeys
        .GroupBy(compoundKey => compoundKey.Keys.First(),
          compoundKey => new CompoundKey(compoundKey.Keys.Skip(1)))
        .Select(group =>
          new TreeNodeWithDescription(group.Key, DescriptionProvider,
            GetNodes(group.ToArray(), new CompoundKey(currentKey.Keys.Concat(new []{group.Key}))))
            as ITreeNode)
        .ToArray();
    }

    /// <summary>
    /// Shared by every node of this definition. It returns no description for any node.
    /// </summary>
    private class TreeNodeDescriptionProvider : ITreeNodeDescriptionProvider
    {
      public string GetDescription(ITreeNode nodeName)
      {
        return null;
      }
    }
  }
}
