/*
 * Builds and runs the plugin's commands for PULSPart results: creating a new calculation, report,
 * print, dump and opening the report folder. The constructor resolves every service from
 * ServiceContainer.Current, so those services and a current workspace must exist before it runs.
 * It also registers class bindings on Window whose CanExecute handlers enable a routed command
 * only for tree items whose browser node help context matches. CreateListOfAllItems is the shared
 * step: it builds a fresh view and view model for each enabled result model and records one rule
 * set index per view. Report, print and dump do not render anything here; they hand the views to
 * the generic data control by publishing messages on the event aggregator.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.GenericDataControl.Messages;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Commands
{
	public class PULSCommands : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private readonly IEventAggregator _eventAggregator;

		private readonly GALDALOR.Commons.Plugin.Service.IWorkspaceService _workspaceService;

		private readonly GALDALOR.Commons.Plugin.Interfaces.IPluginService _pluginService;

		private IUndoRedoService _undoRedoService;

		private readonly GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService _pluginStorageService;

		private string _reportPath;

		public static PULSCommands Current { get; set; }

		public PULSCommands()
		{
			this._eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
			this._workspaceService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>();
			this._pluginStorageService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService>();
			this._pluginService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Interfaces.IPluginService>();
			this._undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
			// _reportPath is computed once, from the workspace that is current at construction,
			// and is not recomputed when the workspace changes. CurrentWorkspace must be non-null
			// here, or reading RelativePath throws.
			this._reportPath = System.IO.Path.Combine(this._pluginStorageService.ClientRoot, this._workspaceService.CurrentWorkspace.RelativePath, "Report");
			// These DelegateCommands pair each action with its can-execute check for binding from
			// views. They are separate from the routed command bindings below, which have their
			// own CanExecute handlers.
			this.NewRulesCalcCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(new Action(this.NewRulesCalc), new Func<bool>(this.CanNewRulesCalc));
			this.RulesReportCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(new Action(this.RulesReport), new Func<bool>(this.CanRulesReport));
			this.RulesPrintCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(new Action(this.RulesPrint), new Func<bool>(this.CanRulesPrint));
			this.RulesRenameCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(new Action(this.RulesRename), new Func<bool>(this.CanRulesRename));
			this.OpenReportFolderCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(new Action(this.OpenReportFolder), new Func<bool>(this.CanOpenReportFolder));
			// Class command bindings on Window apply to every window in the application. The
			// handlers set CanExecute only when a matching TreeViewItem is the source; otherwise
			// Handled stays false and routing continues.
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GALDALOR.Commons.Plugin.Service.Commands.GlobalCommands.NewRulesCalculation, new ExecutedRoutedEventHandler(this.Command_NewRulesCalculation), new CanExecuteRoutedEventHandler(this.Command_CanNewRulesCalculation)));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GALDALOR.Commons.Plugin.Service.Commands.GlobalCommands.RulesReport, new ExecutedRoutedEventHandler(this.Command_RulesReport), new CanExecuteRoutedEventHandler(this.Command_CanRulesReport)));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GALDALOR.Commons.Plugin.Service.Commands.GlobalCommands.RulesPrint, new ExecutedRoutedEventHandler(this.Command_RulesPrint), new CanExecuteRoutedEventHandler(this.Command_CanRulesPrint)));
			CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GALDALOR.Commons.Plugin.Service.Commands.GlobalCommands.RulesRename, new ExecutedRoutedEventHandler(this.Command_RulesRename), new CanExecuteRoutedEventHandler(this.Command_CanRulesRename)));
		}

		/// <summary>
		/// Builds one new view per enabled result model of the current PULSPart, in a fixed order:
		/// unstiffened panel, 3D result, stiffened panel, stiffened 3D result, capacity curves. For
		/// each view it appends RuleSetIndex once to RuleSetIndexList, creating the list if it is
		/// null. The returned views and the appended indexes stay aligned. For example, with two
		/// enabled models and RuleSetIndex 2, it returns two views and appends [2, 2].
		/// </summary>
		private List<FrameworkElement> CreateListOfAllItems(GALDALOR.Commons.Plugin.Model.PluginWorkspace iWorkSpace, int RuleSetIndex, ref List<int> RuleSetIndexList)
		{
			PULSPart pULSPart = iWorkSpace.CurrentItem as PULSPart;
			List<int> ruleSetIndexes = null;
			List<FrameworkElement> views = new List<FrameworkElement>();
			if (pULSPart != null)
			{
				ruleSetIndexes = new List<int>();
				// IsEnabled gates each view. DumpRules disables capacity curves before calling, so
				// that view is skipped there.
				if (pULSPart.RulesDataChild.PULSUnstiffenedPanelModel.IsEnabled())
				{
					PULSUnstiffenedPanelView pULSUnstiffenedPanelView = new PULSUnstiffenedPanelView();
					pULSUnstiffenedPanelView.DataContext = new PULSUnstiffenedPanelViewModel(pULSPart.RulesDataChild.PULSUnstiffenedPanelModel);
					(pULSUnstiffenedPanelView.DataContext as PULSUnstiffenedPanelViewModel).TopTitle = pULSUnstiffenedPanelView.gdc.Title;
					views.Add(pULSUnstiffenedPanelView);
					ruleSetIndexes.Add(RuleSetIndex);
				}
				if (pULSPart.RulesDataChild.PULS3DResultModel.IsEnabled())
				{
					PULS3DResultView pULS3DResultView = new PULS3DResultView();
					pULS3DResultView.DataContext = new PULS3DResultViewModel(pULSPart.RulesDataChild.PULS3DResultModel);
					(pULS3DResultView.DataContext as PULS3DResultViewModel).TopTitle = pULS3DResultView.gdc.Title;
					views.Add(pULS3DResultView);
					ruleSetIndexes.Add(RuleSetIndex);
				}
				if (pULSPart.RulesDataChild.PULSStiffenedPanelModel.IsEnabled())
				{
					PULSStiffenedPanelView pULSStiffenedPanelView = new PULSStiffenedPanelView();
					pULSStiffenedPanelView.DataContext = new PULSStiffenedPanelViewModel(pULSPart.RulesDataChild.PULSStiffenedPanelModel);
					(pULSStiffenedPanelView.DataContext as PULSStiffenedPanelViewModel).TopTitle = pULSStiffenedPanelView.gdc.Title;
					views.Add(pULSStiffenedPanelView);
					ruleSetIndexes.Add(RuleSetIndex);
				}
				if (pULSPart.RulesDataChild.PULSStiffened3DResultModel.IsEnabled())
				{
					PULSStiffened3DResultView pULSStiffened3DResultView = new PULSStiffened3DResultView();
					pULSStiffened3DResultView.DataContext = new PULSStiffened3DResultViewModel(pULSPart.RulesDataChild.PULSStiffened3DResultModel);
					(pULSStiffened3DResultView.DataContext as PULSStiffened3DResultViewModel).TopTitle = pULSStiffened3DResultView.gdc.Title;
					views.Add(pULSStiffened3DResultView);
					ruleSetIndexes.Add(RuleSetIndex);
				}
				if (pULSPart.RulesDataChild.PULSCapacityCurvesModel.IsEnabled())
				{
					PULSCapacityCurvesView pULSCapacityCurvesView = new PULSCapacityCurvesView();
					pULSCapacityCurvesView.DataContext = new PULSCapacityCurvesViewModel(pULSPart.RulesDataChild.PULSCapacityCurvesModel);
					(pULSCapacityCurvesView.DataContext as PULSCapacityCurvesViewModel).TopTitle = pULSCapacityCurvesView.gdc.Title;
					views.Add(pULSCapacityCurvesView);
					ruleSetIndexes.Add(RuleSetIndex);
				}
			}
			if (RuleSetIndexList == null)
			{
				RuleSetIndexList = new List<int>();
			}
			RuleSetIndexList.AddRange(ruleSetIndexes);
			return views;
		}

		/// <summary>
		/// Searches the current category's GUI providers for a PULSCalculationsPlugin. Returns the
		/// first edit-view control whose runtime type equals typeOfView exactly (subclasses do not
		/// match), or null if none does. The cast to PluginService throws if the plugin service is
		/// a different implementation.
		/// </summary>
		private object GetViewOfType(Type typeOfView)
		{
			foreach (GALDALOR.Commons.Plugin.Interfaces.IWinMDIGuiProvider guiProvider in ((GALDALOR.Commons.Plugin.Service.PluginService)this._pluginService).CurrentCategory.GetGuiProviders())
			{
				PULSCalculationsPlugin pULSCalculationsPlugin = guiProvider as PULSCalculationsPlugin;
				if (pULSCalculationsPlugin != null)
				{
					foreach (GALDALOR.Commons.Plugin.Interfaces.IControlEntry controlEntry in pULSCalculationsPlugin.EditViewEntries)
					{
						if (controlEntry.Control.GetType() == typeOfView)
						{
							return controlEntry.Control;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Collects the result views of the current PULSPart and publishes them as a
		/// GenericDataControlDump that writes to iDumpFile. When iviewName is given, only views
		/// whose ToString ends with it are kept. A missing workspace or part is noted in the dump
		/// file. Any later exception is written to the file and logged rather than thrown; only a
		/// null iNode throws.
		/// </summary>
		public void DumpRules(GALDALOR.Commons.Plugin.Model.BrowserNode iNode, System.IO.StreamWriter iDumpFile, string iviewName = null)
		{
			if (iNode == null)
			{
				throw new ArgumentNullException("iNode");
			}
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			if (pluginWorkspace == null)
			{
				iDumpFile.WriteLine("DumpRules: workspace=null");
				return;
			}
			PULSPart pULSPart = pluginWorkspace.CurrentItem as PULSPart;
			if (pULSPart == null)
			{
				iDumpFile.WriteLine("DumpRules: PULSPart=null");
				return;
			}
			// A non-null view name forces ruleSetCount to -1, so the do-while runs exactly once for index
			// 0. With zero rule set entries it also runs once.
			int ruleSetCount = pULSPart.RulesDataChild.RuleSetEntryList.Count;
			int currentRuleSet = 0;
			if (iviewName != null)
			{
				ruleSetCount = -1;
			}
			List<FrameworkElement> list = new List<FrameworkElement>();
			List<int> ruleSetIndexList = new List<int>();
			try
			{
				using (ListOfAllItems listOfAllItems = new ListOfAllItems(true))
				{
					do
					{
						if (currentRuleSet < ruleSetCount)
						{
							string name = pULSPart.RulesDataChild.RuleSetEntryList[currentRuleSet].Name;
						}
						List<int> viewRuleSetIndexes = null;
						// Disabled before every build, so capacity curves never appear in a dump;
						// the model is not re-enabled here.
						pULSPart.RulesDataChild.PULSCapacityCurvesModel.Disable();
						List<FrameworkElement> views = this.CreateListOfAllItems(pluginWorkspace, currentRuleSet, ref viewRuleSetIndexes);
						if (iviewName != null)
						{
							views.RemoveAll((FrameworkElement p) => !p.ToString().EndsWith(iviewName));
						}
						// An empty view list aborts the whole dump. The thrown exception goes to
						// the catch below, so nothing is published.
						if (views.Count <= 0)
						{
							iDumpFile.WriteLine("DumpRules: itemlist==null");
							throw new Exception();
						}
						listOfAllItems.AddRange(views);
						currentRuleSet++;
					}
					while (currentRuleSet < ruleSetCount);
					// Published before the using block disposes listOfAllItems.
					ServiceContainer.Current.Resolve<IEventAggregator>().Publish<GenericDataControlDump>(new GenericDataControlDump(iNode, listOfAllItems, iDumpFile));
				}
			}
			catch (Exception ex)
			{
				iDumpFile.WriteLine(ex.Message);
				LogService.Error(ex.Message, true, false);
			}
		}

		public GALDALOR.Commons.Plugin.Commands.DelegateCommand RulesReportCommand { get; }

		/// <summary>
		/// The config dialog returns the selection table, then CreateRulesReport prints from it. A
		/// null table, from a cancel or a failure, makes the second step return at once.
		/// </summary>
		public void RulesReport()
		{
			DataTable configTable = this.ConfigRulesReport();
			this.CreateRulesReport(configTable);
		}

		private bool CanRulesReport()
		{
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			// Requires the current workspace to be a PluginWorkspace. The command is enabled whenever
			// anything is selected.
			return pluginWorkspace != null && pluginWorkspace.SelectionContext.Selected != null;
		}

		private void Command_RulesReport(object sender, ExecutedRoutedEventArgs e)
		{
			this.RulesReport();
		}

		/// <summary>
		/// Enables the routed report command only when the source is a TreeViewItem, the workspace
		/// is a PluginWorkspace, and the item's BrowserNode help context starts with "3". Otherwise
		/// CanExecute and Handled are left untouched.
		/// </summary>
		private void Command_CanRulesReport(object sender, CanExecuteRoutedEventArgs e)
		{
			TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
			if (treeViewItem != null && this._workspaceService?.CurrentWorkspace is GALDALOR.Commons.Plugin.Model.PluginWorkspace)
			{
				bool? startsWithHelpContext = (treeViewItem.DataContext as GALDALOR.Commons.Plugin.Model.BrowserNode)?.HelpContextStartWith("3");
				bool expected = true;
				// This test is true only when the nullable result is present and true. A
				// DataContext that is not a BrowserNode gives null, so the command stays
				// unhandled.
				if (startsWithHelpContext.GetValueOrDefault() == expected & startsWithHelpContext != null)
				{
					e.CanExecute = true;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Asks, in the rules plugin's report dialog, which views (rows, as built for rule set 0) go
		/// into the report for which rule set (columns). Null when there is no workspace, the dialog
		/// is cancelled or an exception is logged.
		/// </summary>
		private DataTable ConfigRulesReport()
		{
			DataTable dataTable = null;
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			if (pluginWorkspace == null)
			{
				return dataTable;
			}
			try
			{
				// The dialog runs inside an undo scope. Complete is reached only if no exception
				// is thrown, including after a cancel.
				using (GALDALOR.Commons.ModelCore.UndoTransactionScope undoTransactionScope = pluginWorkspace.BeginUndoScope(null, null))
				{
					PULSPart pULSPart = pluginWorkspace.CurrentItem as PULSPart;
					List<int> ruleSetIndexList = null;
					List<string> viewNames = new List<string>();
					// The built views are needed only to read their titles; the using disposes the
					// list once the titles are collected.
					using (ListOfAllItems listOfAllItems = new ListOfAllItems(true))
					{
						// Rows come from a build at rule set 0. CreateRulesReport later assumes
						// each per-rule-set build yields views in this same row order.
						List<FrameworkElement> views = this.CreateListOfAllItems(pluginWorkspace, 0, ref ruleSetIndexList);
						listOfAllItems.AddRange(views);
						foreach (FrameworkElement item in views)
						{
							// A DataContext that is not an IGenericGlobalDataBaseViewModel adds a
							// null name, which keeps the names aligned with the rows.
							viewNames.Add((item.DataContext as GALDALOR.Commons.GenericDataControl.Interface.IGenericGlobalDataBaseViewModel)?.TopTitle);
						}
					}
					// The rule set names become the column names. CreateRulesReport reads the
					// table's columns by these same names.
					List<string> dataSets = pULSPart.RulesDataChild.RuleSetEntryList.Select((PULSSetEntry p) => p.Name).ToList<string>();
					var viewModel = new GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels.RulesReportConfigViewModel("Select data to include in report", dataSets, viewNames);
					var window = new GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls.RulesReportConfigWindow();
					window.DataContext = viewModel;
					window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					window.Owner = Application.Current.MainWindow;
					if (window.ShowDialog().GetValueOrDefault())
					{
						dataTable = viewModel.ConfigDataTable;
					}
					undoTransactionScope.Complete();
				}
			}
			catch (Exception ex)
			{
				LogService.Error(ex.Message, true, false);
			}
			return dataTable;
		}

		/// <summary>
		/// For each rule set, rebuilds the views and keeps those ticked in that rule set's column
		/// of configTable. All kept views are then printed in one batch. Afterwards it calls
		/// DataSetString2Workspace with 0 and selects the first rule set entry again, on both the
		/// success and the failure path.
		/// </summary>
		private void CreateRulesReport(DataTable configTable)
		{
			string datasetName = null;
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			if (pluginWorkspace == null)
			{
				return;
			}
			if (configTable == null)
			{
				return;
			}
			PULSPart pULSPart = pluginWorkspace.CurrentItem as PULSPart;
			if (pULSPart == null)
			{
				return;
			}
			// Before DataSetString2Workspace is called with 0, the workspace state is written into
			// the active set entry's DataSet.
			pULSPart.RulesDataChild.PULSSetEntry.DataSet = pULSPart.WorkSpace2DataSetString();
			pULSPart.DataSetString2Workspace(pULSPart.RulesDataChild, 0, false);
			int ruleSetCount = pULSPart.RulesDataChild.RuleSetEntryList.Count;
			int currentRuleSet = 0;
			List<FrameworkElement> reportViews = new List<FrameworkElement>();
			List<int> ruleSetIndexList = new List<int>();
			try
			{
				using (ListOfAllItems listOfAllItems = new ListOfAllItems(true))
				{
					// The loop always runs at least once. With no rule set entries, currentRuleSet
					// 0 is not below ruleSetCount 0, so the "Default" column is read once.
					for (; ; )
					{
						if (currentRuleSet < ruleSetCount)
						{
							datasetName = pULSPart.RulesDataChild.RuleSetEntryList[currentRuleSet].Name;
						}
						else
						{
							datasetName = "Default";
						}
						List<int> ruleSetIndex = null;
						List<FrameworkElement> builtViews = this.CreateListOfAllItems(pluginWorkspace, currentRuleSet, ref ruleSetIndex);
						listOfAllItems.AddRange(builtViews);
						List<FrameworkElement> selectedViews = new List<FrameworkElement>();
						List<int> selectedRuleSetIndexes = new List<int>();
						if (configTable != null)
						{
							// Row i of the table is matched to builtViews[i]. This relies on the
							// same models being enabled, in the same order, as when the dialog was
							// built. For example, take rule sets "A" and "B" with two views, where
							// A ticks [true, false] and B ticks [true, true]. Three views are
							// printed, with indexes [0, 1, 1]. A missing column or a non-bool cell
							// throws, and the catch below handles it.
							List<bool> viewSelected = (from r in configTable.AsEnumerable()
												select r.Field<bool>(datasetName)).ToList<bool>();
							for (int i = 0; i < viewSelected.Count; i++)
							{
								if (viewSelected[i])
								{
									selectedViews.Add(builtViews[i]);
									selectedRuleSetIndexes.Add(ruleSetIndex[i]);
								}
							}
						}
						reportViews.AddRange(selectedViews);
						ruleSetIndexList.AddRange(selectedRuleSetIndexes);
						currentRuleSet++;
						if (currentRuleSet >= ruleSetCount)
						{
							break;
						}
					}
					// Nothing is printed when no view is ticked in any column.
					if (reportViews.Count > 0)
					{
						this.ReportGeneration(this, reportViews, ruleSetIndexList);
					}
				}
			}
			catch (Exception ex)
			{
				LogService.Error(ex.Message, true, false);
				// This restore runs only if some views were collected before the failure. The
				// unconditional restore after the try runs as well.
				if (reportViews.Count > 0)
				{
					pULSPart.DataSetString2Workspace(pULSPart.RulesDataChild, 0, false);
					pULSPart.RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(null);
					pULSPart.RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(pULSPart.RulesDataChild.RuleSetEntryList[0]);
					pULSPart.RulesDataChild.PULSSetEntry = pULSPart.RulesDataChild.RuleSetEntryList[0];
				}
			}
			// Runs whatever happened above. It requires at least one rule set entry, since entry 0
			// is read.
			pULSPart.DataSetString2Workspace(pULSPart.RulesDataChild, 0, false);
			pULSPart.RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(null);
			pULSPart.RulesDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(pULSPart.RulesDataChild.RuleSetEntryList[0]);
			pULSPart.RulesDataChild.PULSSetEntry = pULSPart.RulesDataChild.RuleSetEntryList[0];
		}

		/// <summary>
		/// Prints the chosen views as one document through the generic data control's bulk print (the
		/// rules plugin's reads rules parts only). It switches no rule set between pages, so every view
		/// prints the rule set loaded (0, which CreateRulesReport loads), whichever column ticked it.
		/// </summary>
		private void ReportGeneration(PULSCommands context, List<FrameworkElement> itemsToPrint, List<int> ruleSetIndex)
		{
			// A new cover page is created for each print. Views arrive in rule set order, then in
			// view order within each set.
			ServiceContainer.Current.Resolve<IEventAggregator>().Publish<GenericDataControlBulkPrint>(new GenericDataControlBulkPrint(itemsToPrint, new GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls.RulesReportCoverPage()));
		}

		public GALDALOR.Commons.Plugin.Commands.DelegateCommand RulesPrintCommand { get; }

		private void RulesPrint()
		{
			this.CreateRulesPrint();
		}

		/// <summary>
		/// Unlike the report check, this one requires the selection itself to be a PULSBaseModel.
		/// </summary>
		private bool CanRulesPrint()
		{
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			return pluginWorkspace != null && pluginWorkspace.SelectionContext.Selected is PULSBaseModel;
		}

		private void Command_RulesPrint(object sender, ExecutedRoutedEventArgs e)
		{
			this.RulesPrint();
		}

		/// <summary>
		/// Uses the same "3" help-context test as the report command, so both routed commands are
		/// enabled on the same tree nodes.
		/// </summary>
		private void Command_CanRulesPrint(object sender, CanExecuteRoutedEventArgs e)
		{
			TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
			if (treeViewItem != null && this._workspaceService?.CurrentWorkspace is GALDALOR.Commons.Plugin.Model.PluginWorkspace)
			{
				bool? startsWithHelpContext = (treeViewItem.DataContext as GALDALOR.Commons.Plugin.Model.BrowserNode)?.HelpContextStartWith("3");
				bool expected = true;
				if (startsWithHelpContext.GetValueOrDefault() == expected & startsWithHelpContext != null)
				{
					e.CanExecute = true;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Looks up the edit view registered for the selected object's type and publishes a
		/// single-view print, but only when the current item is a PULSPart. A null selection makes
		/// GetType throw inside the try, and the exception is logged.
		/// </summary>
		private void CreateRulesPrint()
		{
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			GALDALOR.Commons.Plugin.Service.PluginService pluginService = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Interfaces.IPluginService>() as GALDALOR.Commons.Plugin.Service.PluginService;
			if (pluginWorkspace == null || pluginService == null)
			{
				return;
			}
			try
			{
				GALDALOR.Commons.Plugin.Interfaces.IUserControl editView = pluginService.CurrentCategory.GetEditView(pluginWorkspace.SelectionContext.Selected.GetType());
				if (pluginWorkspace.CurrentItem is PULSPart)
				{
					ServiceContainer.Current.Resolve<IEventAggregator>().Publish<GenericDataControlPrint>(new GenericDataControlPrint(editView));
				}
			}
			catch (Exception ex)
			{
				LogService.Error(ex.Message, true, false);
			}
		}

		public GALDALOR.Commons.Plugin.Commands.DelegateCommand NewRulesCalcCommand { get; }

		/// <summary>
		/// Logs anything that escapes AddRulesCalculation, which already logs the exceptions it
		/// catches itself.
		/// </summary>
		public void NewRulesCalc()
		{
			try
			{
				this.AddRulesCalculation();
			}
			catch (Exception ex)
			{
				LogService.Error("New Rules calculation failed: ", ex, true, false);
			}
		}

		/// <summary>
		/// Enabled only when nothing is selected, the reverse of the report check.
		/// </summary>
		public bool CanNewRulesCalc()
		{
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			return pluginWorkspace != null && pluginWorkspace.SelectionContext.Selected == null;
		}

		private void Command_NewRulesCalculation(object sender, ExecutedRoutedEventArgs e)
		{
			this.NewRulesCalc();
		}

		private void Command_CanNewRulesCalculation(object sender, CanExecuteRoutedEventArgs e)
		{
			TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
			if (treeViewItem != null && this._workspaceService?.CurrentWorkspace is GALDALOR.Commons.Plugin.Model.PluginWorkspace)
			{
				// Uses a different help-context prefix from report and print, so this command is
				// enabled on other tree nodes.
				bool? startsWithHelpContext = (treeViewItem.DataContext as GALDALOR.Commons.Plugin.Model.BrowserNode)?.HelpContextStartWith("PULS_Xx");
				bool expected = true;
				if (startsWithHelpContext.GetValueOrDefault() == expected & startsWithHelpContext != null)
				{
					e.CanExecute = true;
					e.Handled = true;
				}
			}
		}

		public GALDALOR.Commons.Plugin.Commands.DelegateCommand OpenReportFolderCommand { get; }

		/// <summary>
		/// Walks up from _reportPath to the nearest existing directory and opens it through the
		/// shell. For example, if …/ws/Report is missing but …/ws exists, …/ws opens. Errors are
		/// reported through LogService.ErrorMessage.
		/// </summary>
		private void OpenReportFolder()
		{
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(this._reportPath);
				for (; !directoryInfo.Exists; directoryInfo = directoryInfo.Parent)
				{
				}
				// UseShellExecute with the open verb makes the shell show the directory in a file
				// browser instead of running it.
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
				{
					FileName = directoryInfo.FullName,
					UseShellExecute = true,
					Verb = "open"
				});
			}
			catch (Exception ex)
			{
				LogService.ErrorMessage("Cross section", "Could not open Report folder. " + ex.Message, true);
			}
		}

		/// <summary>
		/// Checks the path fixed at construction. The command stays disabled until that Report
		/// directory exists.
		/// </summary>
		public bool CanOpenReportFolder()
		{
			if (this._workspaceService.CurrentWorkspace == null)
			{
				return false;
			}
			return new DirectoryInfo(this._reportPath).Exists;
		}

		public GALDALOR.Commons.Plugin.Commands.DelegateCommand RulesRenameCommand { get; }

		/// <summary>
		/// Enabled only for nodes whose help context equals "X" exactly; this is an equality test,
		/// not a prefix test.
		/// </summary>
		private void Command_CanRulesRename(object sender, CanExecuteRoutedEventArgs e)
		{
			TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;
			if (treeViewItem != null && this._workspaceService?.CurrentWorkspace is GALDALOR.Commons.Plugin.Model.PluginWorkspace &&
				(treeViewItem.DataContext as GALDALOR.Commons.Plugin.Model.BrowserNode)?.HelpContext == "X")
			{
				e.CanExecute = true;
				e.Handled = true;
			}
		}

		private void Command_RulesRename(object sender, ExecutedRoutedEventArgs e)
		{
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			if (pluginWorkspace == null)
			{
				return;
			}
			object selected = pluginWorkspace.SelectionContext.Selected;
		}

		private bool CanRulesRename()
		{
			return true;
		}

		private void RulesRename()
		{
		}

		/// <summary>
		/// Shows the new-calculation dialog inside an undo scope. On OK it creates a PULSPart named
		/// from the dialog and gives it a suggested file name with the .rdpart extension. It also
		/// creates a PULSData for the part holding the chosen type and name, selects the part, and
		/// publishes WorkspaceChanged with AfterImport. A cancel still completes the undo scope; an
		/// exception skips Complete and is logged.
		/// </summary>
		private void AddRulesCalculation()
		{
			GALDALOR.Commons.Plugin.Model.PluginWorkspace pluginWorkspace = this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
			if (pluginWorkspace == null)
			{
				return;
			}
			try
			{
				using (GALDALOR.Commons.ModelCore.UndoTransactionScope undoTransactionScope = pluginWorkspace.BeginUndoScope(null, null))
				{
					NewPULSWindowViewModel newPULSWindowViewModel = new NewPULSWindowViewModel();
					NewPULSWindow newPULSWindow = new NewPULSWindow();
					newPULSWindow.DataContext = newPULSWindowViewModel;
					newPULSWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
					newPULSWindow.Owner = Application.Current.MainWindow;
					newPULSWindowViewModel.WindowAction = "New PULS";
					if (newPULSWindow.ShowDialog().GetValueOrDefault())
					{
						PULSPart pULSPart = this._workspaceService.CreateConcept<PULSPart>(this._workspaceService.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace, newPULSWindowViewModel.WindowName);
						pULSPart.Name = newPULSWindowViewModel.WindowName;
						pULSPart.FileName = pluginWorkspace.SuggestFileName(pULSPart.ScriptableName) + ".rdpart";
						PULSData pULSData = new PULSData(pULSPart, pULSPart.Name);
						// The selected entry's PULSType is stored as its integer value.
						pULSData.PULSType = (int)newPULSWindowViewModel.SelectedPULS.PULSType;
						pULSData.PULSIdentification = newPULSWindowViewModel.WindowName;
						pULSPart.SetObjectAsSelected();
						this._eventAggregator.Publish<GALDALOR.Commons.Plugin.Messages.WorkspaceChanged>(new GALDALOR.Commons.Plugin.Messages.WorkspaceChanged(GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction.AfterImport, pluginWorkspace));
						Console.WriteLine("PULS Part \"{0}\" added successfully.", pULSPart.Name);
					}
					undoTransactionScope.Complete();
				}
			}
			catch (Exception ex)
			{
				LogService.Error(ex.Message, true, false);
			}
		}
	}
}
