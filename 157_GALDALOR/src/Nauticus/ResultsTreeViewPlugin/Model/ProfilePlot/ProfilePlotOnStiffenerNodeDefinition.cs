/*
 * Turns the compound keys found by a results facade into a tree. The first key part becomes a
 * description node, and the remaining parts nest below it. When one part is left, a single
 * profile-plot leaf is created that holds the prefix walked so far and the list of remaining
 * one-part keys. GetTreeNodes must create the facade before GetNodes runs, because GetNodes passes
 * that field to every leaf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnStiffenerNodeDefinition : ProfilePlotTreeNodeDefinition
    {
        private readonly string _name;
        private readonly Func<IResults, ConceptMap, IProfilePlotOnStiffenerResultsFacade> _resultsFacadeConstructor;
        /// <summary>
        /// Replaced on each GetTreeNodes call, and leaves keep the instance they were given.
        /// </summary>
        private IProfilePlotOnStiffenerResultsFacade _profilePlotResultsFacade;

        public ProfilePlotOnStiffenerNodeDefinition(string name, ITreeNodeDescriptionProvider descriptionProvider,
            Func<IResults, ConceptMap, IProfilePlotOnStiffenerResultsFacade> resultsFacadeConstructor, params ITreeNodeDefinition[] childrenDefinitions)
            : base(name, descriptionProvider, childrenDefinitions)
        {
            _name = name;
            _resultsFacadeConstructor = resultsFacadeConstructor;
        }

        public override IEnumerable<ITreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap)
        {
            // The facade is built here from the supplied results and concept map, so its keys
            // reflect that data.
            _profilePlotResultsFacade = _resultsFacadeConstructor(results, conceptMap);
            var compoundKeys = _profilePlotResultsFacade.GetCompoundKeys();

            return GetNodes(compoundKeys, new CompoundKey());
        }

        private ITreeNode[] GetNodes(IEnumerable<CompoundKey> compoundKeys, CompoundKey currentKey)
        {
            var compoundKeyList = compoundKeys.ToList();
            if (!compoundKeyList.Any())
            {
                return new ITreeNode[0];
            }

            // Only the first key's length is checked, so this assumes all keys at this level have
            // the same number of parts.
            if (compoundKeyList.First().Count == 1)
            {
                return new ITreeNode[] { new ProfilePlotOnStiffenerNode(_name, DescriptionProvider, _profilePlotResultsFacade, currentKey, compoundKeyList) };
            }

            // Groups keys by their first part and recurses on the rest. For example, keys (A, x),
            // (A, y) and (B, x) give nodes A and B. Node A holds one leaf with prefix (A) and
            // column keys (x) and (y).
            return compoundKeyList.GroupBy(compoundKey => compoundKey.Keys.First(), compoundKey => new CompoundKey(compoundKey.Keys.Skip(1)))
                .Select(group => new TreeNodeWithDescription(group.Key, DescriptionProvider, GetNodes(@group, new CompoundKey(currentKey.Keys.Concat(new[] { @group.Key })))))
                .OfType<ITreeNode>().ToArray();
        }
    }
}
