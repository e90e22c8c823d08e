/*
 * Builds a profile plot tree from the base definition and then merges its branches. Sibling
 * branches with the same name become one node that holds all of their children, and this is
 * repeated down the tree. Leaves are never merged, so duplicate leaf names survive.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class MergedTreeNodeDefinition : ProfilePlotTreeNodeDefinition
    {
        public MergedTreeNodeDefinition(string name, ITreeNodeDescriptionProvider descriptionProvider, params ITreeNodeDefinition[] childrenDefinitions) : base(name, descriptionProvider, childrenDefinitions)
        {
        }

        public override IEnumerable<ITreeNode> GetTreeNodes(IResults results, ConceptMap conceptMap)
        {
            // Only the first node produced by the base is kept, and First throws if the base
            // yields none.
            var nodes = base.GetTreeNodes(results, conceptMap).First();
            return new[] {GetMergedTreeNode(nodes)};
        }

        private ITreeNode GetMergedTreeNode(ITreeNode unmergedNode)
        {
            // A node with no children ends the recursion and is returned unchanged.
            if (IsLeaf(unmergedNode))
            {
                return unmergedNode;
            }
            
            // Children are split into leaf and branch groups, in order of first appearance.
            // Branches with the same name are fused, and their children are concatenated and
            // merged again. For example, two "A" branches with children [x] and [y] become one "A"
            // holding [x, y].
            return new TreeNodeWithDescription(unmergedNode.Name, DescriptionProvider, unmergedNode.Children
                .GroupBy(IsLeaf)
                .SelectMany(isLeafGroup =>
                {
                    if (isLeafGroup.Key == false)
                    {
                        return isLeafGroup.GroupBy(node => node.Name)
                            .Select(nameGroup => new TreeNodeWithDescription(nameGroup.Key, DescriptionProvider,
                                nameGroup.SelectMany(node => node.Children).ToArray()))
                            .Select(GetMergedTreeNode);
                    }

                    return isLeafGroup;
                })
                .ToArray());
        }

        private static bool IsLeaf(ITreeNode treeNode)
        {
            return treeNode.ChildrenCount == 0;
        }
    }
}
