/*
 * Builds the results tree for a list of calculation results, picking node definitions from the
 * first result's runtime kind and rule category. Cross-section results also get an
 * intermediate-results builder, but only when the list holds exactly one result. Build returns a
 * placeholder proxy node at once, and the real root and the intermediate branch are loaded on
 * background tasks. An empty list makes the constructor stop early and Build return null. An
 * unsupported rule category throws ArgumentException from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    public class TreeBuilder : ITreeBuilder
    {
        /// <summary>
        /// All results are kept, but the tree content comes from the first one.
        /// </summary>
        private readonly List<CalculationResult> _calculationResults;
        private readonly ITreeNodeDefinition[] _treeNodeDefinitions;
        /// <summary>
        /// Set only for a single cross-section result; null otherwise.
        /// </summary>
        private readonly ITreeBuilder _intermediateResultsTreeBuilder;
        private const string IntermediateResultsNodeName = "Intermediate results";

        public TreeBuilder(List<CalculationResult> results)
        {
            _calculationResults = results;
            if (!_calculationResults.Any()) return;

            // Pattern-matches the first result's runtime type; result kinds other than the two
            // handled here match no case and set nothing.
            switch (results.FirstOrDefault())
            {
                case CrossSectionResult crossSectionResult:
                    switch (crossSectionResult.RuleCategory)
                    {
                        // Each cross-section category pairs its own node definitions with a
                        // matching profile-plot builder for the intermediate branch.
                        case RuleCategories.GALRETO:
                            _treeNodeDefinitions = ObbeBexTree.GetNodeDefinitions(_calculationResults);
                            if (results.Count == 1)
                                _intermediateResultsTreeBuilder =
                                    new ObbeBexProfilePlotTreeBuilder(crossSectionResult, IntermediateResultsNodeName);
                            break;
                        // The tanker category uses the same tree and profile builder as GALRETO.
                        case RuleCategories.ObbeBexTanker:
                            _treeNodeDefinitions = ObbeBexTree.GetNodeDefinitions(_calculationResults);
                            if (results.Count == 1)
                                _intermediateResultsTreeBuilder =
                                    new ObbeBexProfilePlotTreeBuilder(crossSectionResult, IntermediateResultsNodeName);
                            break;
                        case RuleCategories.CSR_H:
                            _treeNodeDefinitions = CsrhTree.GetNodeDefinitions(_calculationResults);
                            if (results.Count == 1)
                                _intermediateResultsTreeBuilder =
                                    new CsrhProfilePlotTreeBuilder(crossSectionResult, IntermediateResultsNodeName);
                            break;
                        case RuleCategories.OBBEBEX_HSLC:
                            _treeNodeDefinitions = ObbeBexHSLCTree.GetNodeDefinitions(_calculationResults);
                            if (results.Count == 1)
                                _intermediateResultsTreeBuilder =
                                    new ObbeBexHSLCProfilePlotTreeBuilder(crossSectionResult, IntermediateResultsNodeName);
                            break;
                        case RuleCategories.OBBEBEX_RUNAV:
                            _treeNodeDefinitions = ObbeBexRUNAVTree.GetNodeDefinitions(_calculationResults);
                            if (results.Count == 1)
                                _intermediateResultsTreeBuilder =
                                    new ObbeBexRUNAVProfilePlotTreeBuilder(crossSectionResult, IntermediateResultsNodeName);
                            break;
                        default:
                            throw new ArgumentException(
                                $"Tree builder for {results.FirstOrDefault()!.RuleCategory} is not yet implemented.");
                    }

                    break;
                // Transverse bulkhead trees never get an intermediate-results branch; GALRETO and
                // the tanker category share one definition set.
                case TransverseBulkheadResult transverseBulkheadResult:
                    switch (transverseBulkheadResult.RuleCategory)
                    {
                        case RuleCategories.GALRETO:
                        case RuleCategories.ObbeBexTanker:
                            _treeNodeDefinitions = ObbeBexTrvBhdTree.GetNodeDefinitions(_calculationResults);
                            break;
                        case RuleCategories.CSR_H:
                            _treeNodeDefinitions = CsrhTrvBhdTree.GetNodeDefinitions(_calculationResults);
                            break;
                        default:
                            throw new ArgumentException(
                                $"Tree builder for {results.FirstOrDefault()!.RuleCategory} is not yet implemented.");
                    }

                    break;
            }
        }

        public ITreeNode Build()
        {
            if (!_calculationResults.Any()) return null;
            // The root is built on the thread pool, and the proxy shows "Loading <name>..." until
            // that task finishes.
            var treeBranchesLoader = Task.Run(() => GetRootNode(_calculationResults.FirstOrDefault()!.Name));
            var rootNodeProxy = new TreeNodeAsyncProxy($@"Loading {_calculationResults.FirstOrDefault()!.Name}...",
                treeBranchesLoader, false, true);
            // The intermediate branch becomes a child of the proxy and loads on its own task,
            // separate from the main root.
            if (_intermediateResultsTreeBuilder != null)
                rootNodeProxy.AddNode(new TreeNodeAsyncProxy("Loading Intermediate results...",
                    Task.Run(() => _intermediateResultsTreeBuilder.Build())));
            return rootNodeProxy;
        }

        private ITreeNode GetRootNode(string name)
        {
            // Every definition turns the first result's Results and ConceptMap into nodes. These
            // are flattened into one list and filtered by HasResults before being wrapped in a
            // CrossSectionNode.
            var result = new CrossSectionNode(name, _calculationResults.FirstOrDefault(),
                    _treeNodeDefinitions.SelectMany(c => c.GetTreeNodes(_calculationResults.FirstOrDefault()!.Results,
                        _calculationResults.FirstOrDefault()!.ConceptMap)).Where(HasResults)
                .ToArray());
            // Ids are assigned over the finished tree, starting from 1.
            result.SetUniqueIds(1u);
            return result;
        }

        private static bool HasResults(ITreeNode node)
        {
            // A node whose runtime type is exactly TreeNode is kept only if it has children.
            // Subclasses of TreeNode and other node types are always kept.
            return node.GetType() != typeof(TreeNode) || HasAnyLevel2Node(node);
        }

        private static bool HasAnyLevel2Node(ITreeNode level1Node)
        {
            return level1Node.Children.Any();
        }
    }
}
