/*
 * Provides the commands that create a new FE analysis and export the active one. It also registers
 * a routed NewFEAnalysis binding on every Window so the browser tree can create one. Export takes
 * the FEAnalysis above the selected GeneralSettings or Extrude node, picks an ExportMain subclass
 * from the model type and extrude mode, and runs it. Creation runs inside an undo scope: it makes
 * sure an FEAnalyses container exists, shows the dialog, creates the concept and a uniquely named
 * folder, selects it, publishes a WorkspaceChanged event and warns about unassigned load
 * conditions. Workspace, storage and event services are resolved from ServiceContainer on each
 * call and are not cached.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.FEAPlugin.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Commands
{
    public class FEACommands : INotifyPropertyChanged
    {
        /// <summary>
        /// Handed to every exporter that SetExportFeModel builds.
        /// </summary>
        private Dispatcher _dispatcher;

        public FEACommands(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;

            // Without a PluginWorkspace this returns early, so both command properties stay null
            // and the class binding is never registered.
            if (!HasValidWorkspace()) return;

            ExportFeModelCommand = new DelegateCommand(ExportFeaModel, CanExportFeaModel);
            NewFEACommand = new DelegateCommand(NewFEA, CanNewFEA);

            // The binding is registered at class level for Window, so it applies to every window,
            // not only the one that owns this instance.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.NewFEAnalysis, Command_NewFEAnalysis, Command_CanNewFEAnalysis));
        }

        #region Command properties
        public DelegateCommand NewFEACommand { get; private set; }

        public DelegateCommand ExportFeModelCommand { get; private set; }

        /// <summary>
        /// Only a selected GeneralSettings or Extrude node resolves to an analysis. Any other
        /// selection, including the FEAnalysis node itself, returns null and disables export.
        /// </summary>
        private FEAnalysis GetActiveFEAnalysis()
        {
            var ws = GetWorkspace();
            if (ws == null) return null;
            if (ws.SelectionContext.Selected is GeneralSettings || ws.SelectionContext.Selected is Extrude)
            {
                var feAnalysis = ((IRelationalObject)ws.SelectionContext.Selected).GetAncestor<FEAnalysis>();
                return feAnalysis;
            }

            return null;
        }

        private bool CanExportFeaModel()
        {
            var feAnalysis = GetActiveFEAnalysis();
            if (feAnalysis == null) return false;

            // Export stays disabled until the analysis's extrude has a non-empty GeniE workspace
            // name.
            bool isWorkspaceNameNotEmpty = !String.IsNullOrEmpty(feAnalysis.Extrude.GeniEWorkspaceName);
            return isWorkspaceNameNotEmpty;
        }

        private void ExportFeaModel()
        {
            try
            {
                // The en-US culture with a "." decimal separator is set on the current thread and
                // is not restored afterwards, so it remains in effect on that thread after the
                // export.
                CultureInfo customCulture = new CultureInfo("en-US");
                customCulture.NumberFormat.NumberDecimalSeparator = ".";

                Thread.CurrentThread.CurrentCulture = customCulture;
                Thread.CurrentThread.CurrentUICulture = customCulture;
                // Earlier FE manager messages are removed, so the log shows only this run's
                // output.
                LogService.ClearMessageCategory(Constants.LogServiceFEManagerCategory);

                ExportMain exportMainFe = SetExportFeModel();
                if (exportMainFe == null) return;

                exportMainFe.Execute();

                exportMainFe = null;
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceFEManagerCategory,
                    ex.Message, true);
            }
        }

        /// <summary>
        /// The type of model is compared case-insensitively: option [1] selects the global exporter
        /// and option [2] the local one. Otherwise 3D mode selects the cargo-hold exporter. Any
        /// other case falls through to the cross-section part exporter.
        /// </summary>
        private ExportMain SetExportFeModel()
        {
            FEAnalysis _feAnalysis = GetActiveFEAnalysis();
            if (_feAnalysis == null) return null;
            // A null TypeOfModel makes ToUpper throw a NullReferenceException, which
            // ExportFeaModel catches and logs.
            if (_feAnalysis.GeneralSettings.TypeOfModel.ToUpper() == FeaConstants.ModelTypeOptions[1].ToUpper())
            {
                return new Export3dGlobalModel(_feAnalysis, _dispatcher);
            }
            else if (_feAnalysis.GeneralSettings.TypeOfModel.ToUpper() == FeaConstants.ModelTypeOptions[2].ToUpper())
            {
                return new Export3dLocalModel(_feAnalysis, _dispatcher);
            }

            if (_feAnalysis.Extrude.Is3dMode)
                return new Export3dCargoHold(_feAnalysis, _dispatcher);

            // The CS-part exporter is built first because the plate-segment support check is an
            // instance method. For example, with Is3dMode false, IsExtrudingModeCrossSection true
            // and the check returning false, this instance is discarded and Export2d is returned.
            var csPartExport = new Export3dCsPart(_feAnalysis, _dispatcher);
            if (_feAnalysis.Extrude.IsExtrudingModeCrossSection && !csPartExport.IsPlateSegmentPropertiesSupported(false))
                return new Export2d(_feAnalysis, _dispatcher);

            return csPartExport;
        }


        #endregion

        private IWorkspaceService GetWorkspaceService()
        {
            return ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        private PluginWorkspace GetWorkspace()
        {
            return GetWorkspaceService().CurrentWorkspace as PluginWorkspace;
        }

        private IPluginStorageService GetStorageService()
        {
            return ServiceContainer.Current.Resolve<IPluginStorageService>();
        }

        private IEventAggregator GetEventAggregator()
        {
            return ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        private void Command_NewFEAnalysis(object sender, ExecutedRoutedEventArgs e)
        {
            NewFEA();
        }

        private void Command_CanNewFEAnalysis(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only a TreeViewItem source is handled. For any other source the event stays
            // unhandled and CanExecute stays false, so other bindings may still answer.
            var treeItem = e.OriginalSource as System.Windows.Controls.TreeViewItem;
            if (treeItem == null) return;

            if (!HasValidWorkspace()) return;

            BrowserNode dataContext = treeItem.DataContext as BrowserNode;
            // A null DataContext or a non-BrowserNode counts as false. The command is enabled only
            // for nodes whose help context starts with "7_2".
            var isHelpContextStartWithShell = dataContext?.HelpContextStartWith("7_2") ?? false;
            if (isHelpContextStartWithShell)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void NewFEA()
        {
            IWorkspaceService workspaceService = GetWorkspaceService();
            PluginWorkspace workspace = GetWorkspace();
            IPluginStorageService storageService = GetStorageService();
            IEventAggregator eventAggregator = GetEventAggregator();
            // Complete is reached both when the dialog is accepted and when it is cancelled. If an
            // exception occurs, Complete is skipped and the scope is disposed without it.
            using (var undoScope = workspace.BeginUndoScope())
            {
                try
                {
                    var feaParent = workspace.Children.OfType<FEAnalyses>().FirstOrDefault();
                    // The first FEAnalyses child is reused. If there is none, one is created and
                    // the workspace is saved immediately, before the dialog opens.
                    if (feaParent == null)
                    {
                        feaParent = workspaceService.CreateConcept<FEAnalyses>((CompositeConcept)workspaceService.CurrentWorkspace);
                        workspace.Save(false);
                    }

                    var feAnalysis = new CreateFEAViewModel();
                    NewFEADialog newFeaInputDialog = new NewFEADialog(feAnalysis) { Owner = Application.Current.MainWindow };
                    // ShowDialog returns bool?, and a null result is treated like Cancel.
                    if (newFeaInputDialog.ShowDialog() ?? false)
                    {
                        var feAnalysisConcept = workspaceService.CreateConcept<FEAnalysis>(feaParent, suggestedName: feAnalysis.FeaName);

                        // Name is set explicitly even though it was passed as the suggested name,
                        // so the concept ends up with exactly the name entered in the dialog.
                        feAnalysisConcept.Name = feAnalysis.FeaName;
                        feAnalysisConcept.GeneralSettings.TypeOfModel = feAnalysis.FeAnalysis.GeneralSettings.TypeOfModel;
                        // This comparison with option [0] is exact and case-sensitive, unlike the
                        // ToUpper comparison used during export. A match resets the export mode to
                        // 0 and reinitialises the extrude.
                        if (feAnalysisConcept.GeneralSettings.TypeOfModel == FeaConstants.ModelTypeOptions[0])
                        {
                            feAnalysisConcept.Extrude.ModelExportMode = 0;
                            feAnalysisConcept.Extrude.InitializeExtrudeMode();
                        }

                        var path = System.IO.Path.Combine(storageService.ClientRoot, workspace.RelativePath, "FEAnalyses");
                        var folder = System.IO.Path.Combine(path, feAnalysisConcept.ScriptableName);
                        // The sequence number is appended without a separator. If ScriptableName
                        // "FEA" already has a folder, "FEA1" is tried next, then "FEA2", until a
                        // free name is found.
                        var folderSequence = 1;
                        while (Directory.Exists(folder)) folder = System.IO.Path.Combine(path, feAnalysisConcept.ScriptableName + (folderSequence++).ToString());
                        Directory.CreateDirectory(folder);
                        // Only the last path segment is stored, so FolderName is relative to the
                        // workspace's FEAnalyses directory.
                        feAnalysisConcept.FolderName = System.IO.Path.GetFileName(folder);

                        feAnalysisConcept.SetObjectAsSelected();
                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace));
                        CheckCommonLoadsForNewFeManager();
                        Console.WriteLine("Part \"{0}\" added successfully.", feAnalysisConcept.Name);
                    }

                    undoScope.Complete();
                }
                catch (Exception ex)
                {

                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory,
                        ex.Message, ex, true);
                }
            }
        }

        /// <summary>
        /// Counts CompLoad rows whose load condition has a mid-hold number but no FE analysis load
        /// id. The count is per row, so a condition referenced by three such rows adds 3 to the
        /// total. Nothing is counted when no CompAndLoads child exists.
        /// </summary>
        private void CheckCommonLoadsForNewFeManager()
        {
            var ws = GetWorkspace();

            var feAnalysisService = ws.Children.OfType<FEAnalyses>().ToList();

            var oldCommonCount = 0;
            var loadConditions = ws.Children.OfType<Hull.CompAndLoadsPlugin.Model.CompAndLoads>().FirstOrDefault();
            if (loadConditions != null)
            {
                var compLoadColumns = loadConditions.CsisShip.CompAndLoads.DataSet.CCompLoadTable.Select();
                foreach (CompAndLoadsDS.CCompLoad row in compLoadColumns)
                {
                    CompAndLoadsDS.CLoadCondition cLoadConditionRow = row?.CLoadCondition;
                    if (cLoadConditionRow != null && !cLoadConditionRow.IsmMidHoldNoNull())
                    {
                        if (cLoadConditionRow.IsmFeAnalysisLoadIdNull()) oldCommonCount++;
                    }
                }
            }

            if (oldCommonCount > 0)
            {
                var msg =
                    "Warning: There are " + oldCommonCount +
                    " old common load conditions that are not assigned to a specific GeniE export. " +
                    "\nPlease consider to delete these and recreate them to get them assigned to this GeniE export. " +
                    "(If not they will be common for all GeniE export categories)";

                // The message box is queued asynchronously on the calling thread's dispatcher
                // rather than shown inline, so NewFEA continues without waiting for it.
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    MessageBox.Show(msg, "Old common load combinations are found",
                        MessageBoxButton.OK, MessageBoxImage.Warning)));
            }
        }

        private bool CanNewFEA()
        {
            return HasValidWorkspace();
        }

        #region Command Helpers


        private bool HasValidWorkspace()
        {
            return GetWorkspace() != null;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name. The handler is copied to a local
        /// first, so an unsubscribe between the null check and the call cannot cause a null
        /// invocation.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
