/*
 * Turns the compound keys from a results facade into a tree. Each leading key part becomes a named
 * level. Once two parts remain, the keys are grouped by the text before the first '-' of the first
 * remaining part. Each such group gets one ProfilePlotOnEppNode, which carries the path walked so
 * far and the group's keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition : ProfilePlotTreeNodeDefinition
    {
        private readonly string _displayName;
        private readonly Func<IResults, ConceptMap, IProfilePlotOnEppResultsFacade> _resultsFacadeConstructor;

        public ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition(string displayName,
            ITreeNodeDescriptionProvider descriptionProvider,
            Func<IResults, ConceptMap, IProfilePlotOnEppResultsFacade> resultsFacadeConstructor,
            params ITreeNodeDefinition[] childrenDefinitions) : base(displayName, descriptionProvider,
            childrenDefinitions)
        {
            _displayName = displayName;
            _resultsFacadeConstructor = resultsFacadeConstructor;
        }

        public override IEnumerable<ITreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap)
        {
            // The facade is built per call from the given results and concept map, so each call
            // reads fresh data.
            var resultsFacade = _resultsFacadeConstructor(results, conceptMap);
            var compoundKeys = resultsFacade.GetCompoundKeys();
            // The recursion starts with an empty path prefix.
            return GetNodes(compoundKeys, new CompoundKey(new string[0]), resultsFacade);
        }

        private ITreeNode[] GetNodes(IEnumerable<CompoundKey> compoundKeys, CompoundKey currentKey, IProfilePlotOnEppResultsFacade resultsFacade)
        {
            var keys = compoundKeys.ToList();
            
            // Returning an empty array here means an empty facade yields no nodes.
            if (!keys.Any())
            {
                return Array.Empty<ITreeNode>();
            }

            // Only the first key's length is checked, so all keys are expected to have the same
            // length.
            if (keys.First().Count == 2)
            {
                // Given the keys (X-1, C1), (X-2, C1) and (Y-1, C1), this makes node "X" with one
                // plot node over its two keys and node "Y" with one plot node over its single key.
                // The current path is passed along as their shared prefix.
                return keys
                    .GroupBy(compoundKey => compoundKey.Keys.First().Split('-').First())
                    .Select(compoundKeyGroup => new TreeNodeWithDescription(compoundKeyGroup.Key, DescriptionProvider,
                        new ITreeNode[]
                        {
                            new ProfilePlotOnEppNode(_displayName, DescriptionProvider, resultsFacade, currentKey, compoundKeyGroup)
                        }))
                    .OfType<ITreeNode>()
                    .ToArray();
            }

            // One level is added per leading value. The value is stripped from the keys of its
            // group and appended to the path before recursing, so (L1, X-1, C1) becomes the node
            // "L1" with the path [L1] and the remaining key (X-1, C1).
            return keys
                .GroupBy(compoundKey => compoundKey.Keys.First(),
                    compoundKey => new CompoundKey(compoundKey.Keys.Skip(1)))
                .Select(group => new TreeNodeWithDescription(group.Key, DescriptionProvider,
                    GetNodes(group, new CompoundKey(currentKey.Keys.Concat(new[] {group.Key}))
                        , resultsFacade)))
                .OfType<ITreeNode>()
                .ToArray();
        }
    }
}
