/*
 * Builds a root node named by the caller from a cross-section result. Each entry in the static
 * TreeNodeDefinitions is asked for nodes from the result's Results and ConceptMap. The nodes are
 * flattened under the root, and then ids are assigned across the whole tree.
 */
using System.Linq;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ObbeBexRUNAVProfilePlotTreeBuilder : ITreeBuilder
    {
        private readonly GALDALOR.Nauticus.RuleInprocService.Model.CrossSectionResult _crossSectionResult;
        private readonly string _nodeName;

        private static readonly ITreeNodeDescriptionProvider StrengthAssessmentDescriptions 
            = new StrengthAssessmentTreeNodeDescriptionProvider();
        
        private static readonly ITreeNodeDescriptionProvider FatigueAssessmentDescriptions 
            = new FatigueAssessmentTreeNodeDescriptionProvider();
        
        private static readonly ITreeNodeDefinition[] TreeNodeDefinitions =
        {

        };

        public ObbeBexRUNAVProfilePlotTreeBuilder(GALDALOR.Nauticus.RuleInprocService.Model.CrossSectionResult crossSectionResult, string nodeName)
        {
            // Build reads Results and ConceptMap from this object, so it is rejected up front. The
            // node name is not checked.
            if (crossSectionResult == null)
            {
                throw new System.ArgumentNullException(nameof(crossSectionResult));
            }

            _crossSectionResult = crossSectionResult;
            _nodeName = nodeName;
        }

        public ITreeNode Build()
        {
            // SelectMany keeps the definitions in their declared order, and the nodes each
            // definition returns stay in order under the root.
            var node = new TreeNode(_nodeName, TreeNodeDefinitions
                .SelectMany(c => c.GetTreeNodes(_crossSectionResult.Results, _crossSectionResult.ConceptMap))
                .ToArray());

            // Ids are set only after every child is attached, so the whole tree is covered.
            node.SetUniqueIds(2u);
            return node;
        }
    }
}
