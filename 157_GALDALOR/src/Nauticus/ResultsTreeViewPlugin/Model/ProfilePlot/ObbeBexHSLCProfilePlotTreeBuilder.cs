/*
 * Builds the same kind of rooted results tree as the other profile plot builders, but its
 * definition list is empty, so Build returns only a root named by the caller with no children.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
	/// <summary>
	/// Builds profile plot tree for high speed light craft strength rules
	/// </summary>
	public class ObbeBexHSLCProfilePlotTreeBuilder : ITreeBuilder
	{
		private readonly CrossSectionResult _crossSectionResult;
		private readonly string _nodeName;

		public ObbeBexHSLCProfilePlotTreeBuilder(CrossSectionResult crossSectionResult, string nodeName)
		{
			if (crossSectionResult == null) { throw new ArgumentNullException(nameof(crossSectionResult)); }
			_crossSectionResult = crossSectionResult;
			_nodeName = nodeName;
		}

		private static readonly ITreeNodeDescriptionProvider StrengthAssessmentDescriptions = new StrengthAssessmentTreeNodeDescriptionProvider();
		private static readonly ITreeNodeDescriptionProvider FatigueAssessmentDescriptions = new FatigueAssessmentTreeNodeDescriptionProvider();

		/// <summary>
		/// With no definitions, SelectMany yields nothing and the root gets an empty child array;
		/// entries added here are what would populate the tree.
		/// </summary>
		private static readonly ITreeNodeDefinition[] TreeNodeDefinitions = new ITreeNodeDefinition[]
		{
		};

		public ITreeNode Build()
		{
			var tree = new TreeNode(_nodeName, TreeNodeDefinitions
				.SelectMany(c => c.GetTreeNodes(_crossSectionResult.Results, _crossSectionResult.ConceptMap)).ToArray());

			// Top level node is 1
			tree.SetUniqueIds(2);

			return tree;
		}
	}
}
