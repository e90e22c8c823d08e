/*
 * Models the panel and stiffener levels of the relative-displacement tree, plus the table type
 * both display. A panel groups its displacements by ScriptId and makes one stiffener node per
 * group. Each stiffener resolves its Stiffener concept through the shared concept map. It also
 * builds a profile-plot row whose values are keyed by the property name of a loading condition,
 * load case and hot spot key. The panel lazily combines its stiffener rows into a table whose
 * extra columns use the same key names in brackets. RelativeDisplacementsResultsTable strips the
 * brackets to look values up again. Changing UseInCalculations on a stiffener raises change
 * notifications upward through the panel to the cross-section node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleInprocService;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Commons.PresentationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.RelativeDisplacements
{
	public class RelativeDisplacementsPanelNode : TreeNode, IRelativeDisplacementsNode
	{
		readonly RelativeDisplacementsStiffenerNode[] _childrenDisplacementNodes;
		readonly ConceptMap _conceptMap;
		/// <summary>
		/// The groups are kept so that GetChildren can turn each ScriptId group into a stiffener
		/// node.
		/// </summary>
		readonly IGrouping<string, FeaDisplacement>[] _displacementsGroups;
		readonly string _panelScriptId;
		readonly Lazy<ProfilePlotOnStiffenerTable> _relativeDisplacementsTable;

		public RelativeDisplacementsPanelNode(string panelScriptId, ConceptMap conceptMap,
			IEnumerable<FeaDisplacement> displacements) : base(panelScriptId, new ITreeNode[0])
		{
			_panelScriptId = panelScriptId;
			_conceptMap = conceptMap;
			_displacementsGroups = displacements
				.GroupBy(displacement => displacement.ScriptId)
				.ToArray();
			// GetChildren reads _panelScriptId, _conceptMap and _displacementsGroups, so these
			// must be assigned before this call.
			_childrenDisplacementNodes = GetChildren();
			AddNodes(_childrenDisplacementNodes.ToArray());
			_relativeDisplacementsTable = new Lazy<ProfilePlotOnStiffenerTable>(GetRelativeDisplacementsTable);

			OpenCommand = new DelegateCommand(OpenAction);
		}

		/// <summary>
		/// Reading this forces the lazy build; the cross-section node reads it on every panel when
		/// merging.
		/// </summary>
		public ProfilePlotOnStiffenerTable RelativeDisplacementsTable { get => _relativeDisplacementsTable.Value; }

		ProfilePlotOnStiffenerTable GetRelativeDisplacementsTable()
		{
			var firstStiffenerNode = _childrenDisplacementNodes.FirstOrDefault();
			if(firstStiffenerNode == null)
				return null;

			var dataSet = new ProfilePlotDataSet(
				"RelativeDisplacements",
				_childrenDisplacementNodes.Select(c => c.ProfilePlotRow));
			// The columns are the standard stiffener row columns followed by one double column per
			// displacement of the first stiffener. A key that appears only on other stiffeners
			// therefore gets no column. Each column name is the key's property name in square
			// brackets, matching the keys of each row's value dictionary.
			var metaData = new CustomTableMetaData(
				ProfilePlotOnStiffenerRow.MetaData.Concat<IColumnMetaData>(
					firstStiffenerNode.Displacements
						.Select(RelativeDisplacementsStiffenerNode.GetDisplacementKey)
						.Select(key => new CustomColumnMetaData("[" + key.GetPropertyName() + "]", typeof(double))
						{
							DisplayName = key.ToString(),
							NumberOfDecimals = 3,
							IsProfilePlottable = true
						})));
			return new RelativeDisplacementsResultsTable(dataSet, metaData);
		}

		void OpenAction()
		{
			ResultsTreeViewPlugin.GridViewModel?.OpenResultsTable(_relativeDisplacementsTable.Value);
		}

		#region  Implementation of ITreeNode

		public override ICommand OpenCommand { get; }

		#endregion

		#region Implementation of IRelativeDisplacementsNode

		/// <summary>
		/// Same tri-state rule as the cross-section node; a panel is built from a non-empty group,
		/// so it always has at least one stiffener.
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
				foreach(var childrenDisplacementNode in _childrenDisplacementNodes)
					childrenDisplacementNode.UseInCalculations = value;

				RaiseUseInCalculationsChanged();
			}
		}

		/// <summary>
		/// The event is raised here and then passed to the parent when it is a
		/// relative-displacements node, so a stiffener change refreshes every checkbox above it.
		/// </summary>
		public void RaiseUseInCalculationsChanged()
		{
			RaisePropertyChanged(nameof(UseInCalculations));
			(Parent as IRelativeDisplacementsNode)?.RaiseUseInCalculationsChanged();
		}

		#endregion

		/// <summary>
		/// Each child receives its ScriptId group together with the same panel id and concept map.
		/// </summary>
		RelativeDisplacementsStiffenerNode[] GetChildren()
		{
			return _displacementsGroups
				.Select(displacementGroup => new RelativeDisplacementsStiffenerNode(
					displacementGroup.Key,
					_panelScriptId,
					_conceptMap,
					displacementGroup.ToArray()))
				.ToArray();
		}
	}

	public class RelativeDisplacementsStiffenerNode : TreeNode, IRelativeDisplacementsNode
	{
		readonly FeaDisplacement[] _displacements;
		readonly ProfilePlotOnStiffenerRow _profilePlotOnStiffenerRow;
		readonly Stiffener _stiffener;

		public RelativeDisplacementsStiffenerNode(
			string scriptId,
			string panelScriptId,
			ConceptMap conceptMap,
			FeaDisplacement[] displacements) : base(scriptId, new ITreeNode[0])
		{
			_displacements = displacements;
			// The concept is looked up by stiffener and panel script id; if the mapped concept is
			// not a Stiffener, the cast leaves _stiffener null.
			_stiffener = conceptMap.GetConcept(new ResultLink(scriptId, panelScriptId)) as Stiffener;
			_profilePlotOnStiffenerRow = new ProfilePlotOnStiffenerRow(
				_stiffener,
				GetDisplacementsForLoadCases(displacements));

			OpenCommand = new DelegateCommand(OpenAction);
		}

		/// <summary>
		/// Opening a stiffener runs its parent's open command, so the panel's table is what gets
		/// shown.
		/// </summary>
		void OpenAction()
		{
			Parent.OpenCommand.Execute(null);
		}

		#region  Implementation of ITreeNode

		public override ICommand OpenCommand { get; }

		#endregion

		#region Implementation of IRelativeDisplacementsNode

		public ProfilePlotOnStiffenerRow ProfilePlotRow { get => _profilePlotOnStiffenerRow; }

		public bool? UseInCalculations
		{
			// A stiffener is never in the mixed state: it is true only when every displacement is
			// used, and an empty array gives true.
			get { return _displacements.All(c => c.UseInCalculations); }
			set
			{
				// A null value comes from a parent in the mixed state and is ignored, so the
				// individual flags are not overwritten.
				if(!value.HasValue)
					return;
				foreach(var step in _displacements)
					step.UseInCalculations = value.Value;
				RaiseUseInCalculationsChanged();
			}
		}

		public FeaDisplacement[] Displacements { get => _displacements; }
		public Stiffener Stiffener { get => _stiffener; }

		public void RaiseUseInCalculationsChanged()
		{
			RaisePropertyChanged(nameof(UseInCalculations));
			(Parent as IRelativeDisplacementsNode)?.RaiseUseInCalculationsChanged();
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// The same key is used both for the row dictionary and for the panel's column names, which
		/// is what lets a column find its cell value.
		/// </summary>
		public static CompoundKey GetDisplacementKey(FeaDisplacement displacement)
		{
			return new CompoundKey(
				displacement.LoadingCondition,
				displacement.LoadCase,
				displacement.HotSpot);
		}

		static System.Collections.Generic.Dictionary<string, double> GetDisplacementsForLoadCases(
			FeaDisplacement[] displacements)
		{
			// ToDictionary throws if two displacements of one stiffener share loading condition,
			// load case and hot spot, because their property names collide.
			var dict = displacements.ToDictionary(
				displacement => GetDisplacementKey(displacement).GetPropertyName(),
				displacement => displacement.Value);
			return dict;
		}

		#endregion
	}

	/// <summary>
	/// Turns a bracketed displacement column into a value per stiffener for the profile plot.
	/// </summary>
	class RelativeDisplacementsResultsTable : ProfilePlotOnStiffenerTable
	{
		public RelativeDisplacementsResultsTable(GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IDataSet dataSet, GALDALOR.Nauticus.RuleInprocService.MetaData.ITableMetaData metaData) : base(dataSet, metaData)
		{
		}

		public override ProfilePlotDataChanged GetProfilePlotDataFor(GALDALOR.Nauticus.RuleInprocService.MetaData.IColumnMetaData column, bool usePercentColors)
		{
			// The brackets added for the column name are removed so the key matches the row
			// dictionary; for example "[abc]" becomes "abc".
			var key = column.PropertyName.TrimStart('[').TrimEnd(']');
			// Missing values plot as 0. Stiffeners on the back side have their sign flipped so
			// displacements point the same way across both panel sides.
			return new ProfilePlotDataChanged(
				new GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.StiffenerProfilePlotData(
				DataSet.OfType<ProfilePlotOnStiffenerRow>()
				.ToDictionary(c => c.Stiffener,
				c => c.PlotData.GetSomeValueOrNone(key)
				.DefaultIfNone(0.0).Value * GetSign(c.Stiffener.PanelSideValue))), column.DisplayName, column.DisplayFormat, column.Description, usePercentColors);
		}

		/// <summary>
		/// With this sign, a value of 0.5 on a back-side stiffener plots as -0.5, while any other
		/// panel side keeps 0.5.
		/// </summary>
		double GetSign(PanelSides panelSide)
		{
			if(panelSide == PanelSides.BackSide)
				return -1.0;
			return 1.0;
		}
	}
}
