/*
 * Builds the top tree node for one cross section's FEA displacements. It wraps the cross section,
 * maps its concepts once, and makes one panel child per distinct PanelScriptId. All children share
 * that concept map. Its results table is built lazily on first open by merging every panel's data
 * set under the first panel's column metadata. UseInCalculations is a tri-state summary of the
 * panels, and setting it pushes the value down through panels to stiffeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleInprocService;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.RelativeDisplacements
{
	public class RelativeDisplacementsCrossSectionNode : TreeNode, IRelativeDisplacementsNode
	{
		readonly RelativeDisplacementsPanelNode[] _childrenDisplacementNodes;
		readonly Lazy<ProfilePlotOnStiffenerTable> _relativeDisplacementsTable;

		public RelativeDisplacementsCrossSectionNode(string name, CrossSectionPart crossSectionPart,
			IEnumerable<FeaDisplacement> displacements) : base(name, new ITreeNode[0])
		{
			var crossSectionWrapper = CrossSectionWrapper.Wrap(crossSectionPart);
			var conceptMap = ConceptMapper.Map(crossSectionWrapper);
			// GroupBy keeps the input order of displacements inside each panel group, so each
			// panel receives a non-empty array.
			_childrenDisplacementNodes = displacements
				.GroupBy(c => c.PanelScriptId)
				.Select(panelGroup => new RelativeDisplacementsPanelNode(panelGroup.Key, conceptMap, panelGroup.ToArray()))
				.ToArray();
			AddNodes(_childrenDisplacementNodes.ToArray());
			// The merge is deferred until the table is first requested, since it forces every
			// panel's own lazy table to be built.
			_relativeDisplacementsTable = new Lazy<ProfilePlotOnStiffenerTable>(GetRelativeDisplacementsTable);

			OpenCommand = new DelegateCommand(OpenAction);
		}

		ProfilePlotOnStiffenerTable GetRelativeDisplacementsTable()
		{
			// The first panel's metadata is used for the whole merged table; with no panels there
			// is no metadata, so null is returned.
			var metaData = _childrenDisplacementNodes.FirstOrDefault()?.RelativeDisplacementsTable.MetaData;
			if(metaData == null)
				return null;

			var mergedDataSet = new MergedDataSet(
				"CrossSectionRelativeDisplacements",
				_childrenDisplacementNodes.Select(c => c.RelativeDisplacementsTable.DataSet));
			return new RelativeDisplacementsResultsTable(mergedDataSet, metaData);
		}

		void OpenAction()
		{
			// When GridViewModel is null, opening does nothing; otherwise the first call builds
			// the table, which is null if there are no panels.
			ResultsTreeViewPlugin.GridViewModel?.OpenResultsTable(_relativeDisplacementsTable.Value);
		}

		#region  Implementation of ITreeNode

		public override ICommand OpenCommand { get; }

		#endregion

		#region Implementation of IRelativeDisplacementsNode

		/// <summary>
		/// True when every panel is true, false when every panel is false, and null when they are
		/// mixed; with no panels All is vacuously true.
		/// </summary>
		public bool? UseInCalculations
		{
			get
			{
				if(_childrenDisplacementNodes.All(c => c.UseInCalculations == true))
					return true;
				if(_childrenDisplacementNodes.All(c => c.UseInCalculations == false))
					return false;
				return null;
			}
			set
			{
				// Setting null reaches the stiffeners, which ignore it, so a null assignment
				// changes no flags but still raises the notification.
				foreach(var childrenDisplacementNode in _childrenDisplacementNodes)
					childrenDisplacementNode.UseInCalculations = value;

				RaiseUseInCalculationsChanged();
			}
		}

		/// <summary>
		/// Unlike the panel and stiffener nodes, this does not forward the change to a parent, so
		/// notifications stop at the cross-section level.
		/// </summary>
		public void RaiseUseInCalculationsChanged()
		{
			RaisePropertyChanged(nameof(UseInCalculations));
		}

		#endregion
	}
}
