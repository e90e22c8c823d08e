/*
 * Builds a results tree for one cross-section result: a root node named by the caller, whose
 * children come from a fixed list of node definitions. Each definition is expanded against the
 * result's Results and ConceptMap. The produced nodes are flattened in definition order, so
 * strength nodes come before fatigue nodes. After assembly the nodes receive unique ids starting
 * at 2. The definitions are static, so every builder instance reuses the same definition objects
 * and only the cross-section result and root name vary.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
	/// <summary>
	/// Builds profile plot tree for CSRH result
	///
	/// Results
	///		=> Strength assessment
	///		=> Fatigue assessment
	/// </summary>
	public class CsrhProfilePlotTreeBuilder : ITreeBuilder
	{
		private readonly CrossSectionResult _crossSectionResult;
		private readonly string _nodeName;

		/// <summary>
		/// nodeName is not checked and is used as given for the root label; only crossSectionResult
		/// is required, since Build reads its Results and ConceptMap.
		/// </summary>
		public CsrhProfilePlotTreeBuilder(CrossSectionResult crossSectionResult, string nodeName)
		{
			if (crossSectionResult == null) { throw new ArgumentNullException(nameof(crossSectionResult)); }
			_crossSectionResult = crossSectionResult;
			_nodeName = nodeName;
		}

		/// <summary>
		/// One provider per assessment group, passed both to the group node and to each of its
		/// children so they draw descriptions from the same source.
		/// </summary>
		private static readonly ITreeNodeDescriptionProvider StrengthAssessmentDescriptions = new StrengthAssessmentTreeNodeDescriptionProvider();
		private static readonly ITreeNodeDescriptionProvider FatigueAssessmentDescriptions = new FatigueAssessmentTreeNodeDescriptionProvider();

		/// <summary>
		/// Holds two merged groups. Under strength, the σ_hg and τ_hg entries read paired columns
		/// (sigma_hg1/sigma_hg2, tau_hg1/tau_hg2) from the buckling intermediate results and differ
		/// in the SagHog versus PosNeg argument. The seven pressure entries share the same yielding
		/// path and identifier columns, differing only in label and result column, from P to
		/// P_d_ex. Under fatigue, σ HS1 and σ HS2 read the same sigma_HS column filtered by HotSpot
		/// 1 or 2, and P tot passes an empty filter. The two Δσ entries pass 1 or 2 to the
		/// stress-range facade, matching their HS1/HS2 labels.
		/// </summary>
		private static readonly ITreeNodeDefinition[] TreeNodeDefinitions = new ITreeNodeDefinition[]
		{
			new MergedTreeNodeDefinition("Strength assessment", StrengthAssessmentDescriptions, new ITreeNodeDefinition[]
			{
				new ProfilePlotOnEppWithTwoValuesNodeDefinition("σ_hg", StrengthAssessmentDescriptions, "Buckling/{CrossSectionName}", "PlateBucklingIntermediateResults", "sigma_hg1", "sigma_hg2", new[] {"loadCondition", "loadCase"}, "SagHog", "PanelScriptId", "PanelName", "PlateScriptId", "PlateName", "EppScriptId"),
				new ProfilePlotOnEppWithTwoValuesNodeDefinition("τ_hg", StrengthAssessmentDescriptions, "Buckling/{CrossSectionName}", "PlateBucklingIntermediateResults", "tau_hg1", "tau_hg2", new[] {"loadCondition", "loadCase"}, "PosNeg", "PanelScriptId", "PanelName", "PlateScriptId", "PlateName", "EppScriptId"),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("P", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("Ps (internal + external)", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P_s", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("Pd (internal + external)", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P_d", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("Ps internal", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P_s_in", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("Pd internal", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P_d_in", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("Ps external", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P_s_ex", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
				new ProfilePlotOnEppGroupedByDesignLoadSetNodeDefinition("Pd external", StrengthAssessmentDescriptions, ProfilePlotOnEppGroupedByDesignLoadSetYieldingResultsFacade.GetConstructor("Yielding/{CrossSectionName}/{PanelScriptId}", "Plates", "PanelScriptID", "Panel", "PlateScriptID", "Name", "EPPId", "P_d_ex", new[]  {"loadCondition", "DesignLoadSet", "loadCase"})),
			}),
			new MergedTreeNodeDefinition("Fatigue assessment", FatigueAssessmentDescriptions, new ITreeNodeDefinition[]
			{
				new ProfilePlotOnStiffenerNodeDefinition("P tot", FatigueAssessmentDescriptions, ProfilePlotOnStiffenerResultsFacade.GetConstructor("Fatigue/{CrossSectionName}", "FatigueIntermediateResults", "P_tot", new[]  {"LoadCondition", "LoadCase"}, new FilterEntry[] {}, "StiffenerScriptId", "PanelScriptId")),
				new ProfilePlotOnStiffenerNodeDefinition("σ HS1", FatigueAssessmentDescriptions, ProfilePlotOnStiffenerResultsFacade.GetConstructor("Fatigue/{CrossSectionName}", "FatigueIntermediateResults", "sigma_HS", new[]  {"LoadCondition", "LoadCase"}, new[] { new FilterEntry("HotSpot", 1) }, "StiffenerScriptId", "PanelScriptId")),
				new ProfilePlotOnStiffenerNodeDefinition("σ HS2", FatigueAssessmentDescriptions, ProfilePlotOnStiffenerResultsFacade.GetConstructor("Fatigue/{CrossSectionName}", "FatigueIntermediateResults", "sigma_HS", new[]  {"LoadCondition", "LoadCase"}, new[] { new FilterEntry("HotSpot", 2) }, "StiffenerScriptId", "PanelScriptId")),
				new ProfilePlotOnStiffenerNodeDefinition("Δσ HS1", FatigueAssessmentDescriptions, ProfilePlotOnStiffenerFatigueStressRangeFacade.GetConstructor("Fatigue/{CrossSectionName}", "FatigueStressRange", 1)),
				new ProfilePlotOnStiffenerNodeDefinition("Δσ HS2", FatigueAssessmentDescriptions, ProfilePlotOnStiffenerFatigueStressRangeFacade.GetConstructor("Fatigue/{CrossSectionName}", "FatigueStressRange", 2)),
			})
		};

		public ITreeNode Build()
		{
			// Each definition may return any number of nodes, including none; ToArray runs the
			// expansion once, here, before the root is created.
			var tree = new TreeNode(_nodeName, TreeNodeDefinitions
				.SelectMany(c => c.GetTreeNodes(_crossSectionResult.Results, _crossSectionResult.ConceptMap)).ToArray());

			// Top level node is 1
			tree.SetUniqueIds(2);

			return tree;
		}
	}
}
