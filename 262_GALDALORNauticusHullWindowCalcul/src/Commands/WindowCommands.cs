/*
 * Provides the window-calculation actions of the plugin: creating a window part, renaming it,
 * printing or dumping its views, building a report over several rule set entries, and opening the
 * report folder. All but the folder action are exposed twice, as a DelegateCommand property and as
 * a routed command bound at class level for every WPF Window. Report, dump and print all start
 * from the workspace's current WindowPart. CreateListOfAllItems builds that part's views together
 * with a parallel list of rule set indexes, and the results go out through the event aggregator as
 * print, bulk-print or dump messages. Model edits run inside an undo scope and then publish
 * WorkspaceChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.GenericDataControl.Messages;
using GALDALOR.Commons.GenericDataControl.PrintOut;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.WindowsCalculationsPlugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Commands
{
    public class WindowCommands: INotifyPropertyChanged
    {
        readonly IEventAggregator _eventAggregator;
        readonly IWorkspaceService _workspaceService;
        readonly IPluginService _pluginService;
        /// <summary>
        /// Resolved in the constructor but not read by any method here; undo grouping goes through
        /// the workspace's BeginUndoScope instead.
        /// </summary>
        private IUndoRedoService _undoRedoService;
        readonly private IPluginStorageService _pluginStorageService;
        /// <summary>
        /// Fixed once at construction, so it keeps pointing at the workspace that was current then,
        /// even if another workspace is opened later.
        /// </summary>
        private string _reportPath;

        // Notify that window values are changed
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public static WindowCommands Current { get; set; }

        /// <summary>
        /// Requires ServiceContainer.Current to hold every service below and a current workspace to
        /// exist, because the report path reads CurrentWorkspace.RelativePath right away.
        /// </summary>
        public WindowCommands()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            _pluginService = ServiceContainer.Current.Resolve<IPluginService>();
            _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
            // The path is client root, then workspace relative path, then a "Report" folder under
            // it.
            _reportPath = Path.Combine(_pluginStorageService.ClientRoot, _workspaceService.CurrentWorkspace.RelativePath, "Report");
            
            NewWindowCalcCommand = new DelegateCommand(NewWindowCalc, CanNewWindowCalc);
            WindowReportCommand = new DelegateCommand(WindowReport, CanWindowReport);
            WindowPrintCommand = new DelegateCommand(WindowPrint, CanWindowPrint);
            WindowRenameCommand = new DelegateCommand(WindowRename, CanWindowRename);
            OpenReportFolderCommand = new DelegateCommand(OpenReportFolder, CanOpenReportFolder);

            // Class bindings attach the handlers to every Window instance, so the routed commands
            // work from any window. The can-execute handlers then narrow them to specific tree
            // nodes.
            CommandManager.RegisterClassCommandBinding(
                typeof(Window),
                new CommandBinding(GlobalCommands.NewWindowCalculation, Command_NewWindowCalculation, Command_CanNewWindowCalculation)
                );
            
            CommandManager.RegisterClassCommandBinding(
                typeof(Window),
                new CommandBinding(GlobalCommands.WindowReport, Command_WindowReport, Command_CanWindowReport)
                );

            CommandManager.RegisterClassCommandBinding(
                typeof(Window),
                new CommandBinding(GlobalCommands.WindowPrint, Command_WindowPrint, Command_CanWindowPrint)
                );
            
            CommandManager.RegisterClassCommandBinding(
                typeof(Window),
                new CommandBinding(GlobalCommands.WindowRename, Command_WindowRename, Command_CanWindowRename)
                );

        }

        /// <summary>
        /// Returns the views to print for the current WindowPart and appends one entry per returned
        /// view to RuleSetIndexList, each holding RuleSetIndex. For example, with the example model
        /// enabled and RuleSetIndex 2, it returns [ExampleView] and adds [2]. The two lists
        /// therefore stay the same length and in the same order, which CreateWindowReport relies on
        /// when it filters both by position.
        /// </summary>
        private List<FrameworkElement> CreateListOfAllItems(PluginWorkspace iWorkSpace, int RuleSetIndex, ref List<int> RuleSetIndexList)
        {
            WindowPart lWindowPart = iWorkSpace.CurrentItem as WindowPart;
            List<int>? lRuleSetIndexList = null;

            var itemList = new List<FrameworkElement>();
            if (lWindowPart != null)
            {
                lRuleSetIndexList = new List<int>();
                // The result is thrown away. Single throws unless the workspace has exactly one
                // ShipData child, so this line only checks that condition.
                iWorkSpace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();

                // Include example
                if (lWindowPart.WindowDataChild.ExampleModel.IsEnabled())
                {
                    ExampleView _ExampleView = new ExampleView() { DataContext = new ExampleViewModel(lWindowPart.WindowDataChild.ExampleModel) };
                    (_ExampleView.DataContext as ExampleViewModel).TopTitle = _ExampleView.gdc.Title;
                    itemList.Add(_ExampleView);
                    lRuleSetIndexList.Add(RuleSetIndex);
                }
            }

            // Callers may pass a null list; one is created so the indexes still have somewhere to
            // go.
            if (RuleSetIndexList == null)
                RuleSetIndexList = new List<int>();

            RuleSetIndexList.AddRange(lRuleSetIndexList);
            return itemList;
        }

        /// <summary>
        /// Searches the GUI providers of the current category for a WindowCalculationsPlugin edit
        /// view whose control has exactly the requested type, not a subclass. Returns the first
        /// such control, or null if none matches.
        /// </summary>
        object GetViewOfType(Type typeOfView)
        {
            var activeCategory = (_pluginService as PluginService).CurrentCategory;
            var providers = activeCategory.GetGuiProviders();

            foreach (var provider in providers)
            {
                var plugin = provider as WindowCalculationsPlugin;

                if (plugin == null)
                    continue; // not important

                foreach (var view in plugin.EditViewEntries)
                {
                    if (view.Control.GetType() == typeOfView)
                    {
                        return view.Control;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Writes diagnostics to iDumpFile and publishes a GenericDataControlDump carrying the
        /// node, the collected views and the file. Each failure is written to the file and logged,
        /// and the method then returns without throwing. The exception is a null iNode, which
        /// throws before anything is written.
        /// </summary>
        public void DumpWindow(BrowserNode iNode, StreamWriter iDumpFile, string? iviewName = null)
        {
            if (iNode == null)
            {
                throw new ArgumentNullException(nameof(iNode));
            }

            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (lWorkspace == null)
            {
                iDumpFile.WriteLine("DumpWindow: workspace=null");
                return;
            }

            WindowPart? lWindowPart = lWorkspace.CurrentItem as WindowPart;

            if (lWindowPart == null)
            {
                iDumpFile.WriteLine("DumpWindow: windowpart=null");
                return;
            }

            int lNrOfRuleSetEntries = lWindowPart.WindowDataChild.RuleSetEntryList.Count;
            int lruleSetEntryIndex = 0;

            // With a view name given, the count becomes -1, so the do-while runs exactly once with
            // index 0 and the name "Default" instead of once per rule set entry.
            if (iviewName != null)
            {
                lNrOfRuleSetEntries = -1;
            }

            List<FrameworkElement> iItemsToPrint = new List<FrameworkElement>();
            List<int> lRuleSetIndex = null;

            try
            {
                using (ListOfAllItems itemList = new ListOfAllItems(true))
                {
                    do
                    {
                        string lruleSetEntryString;
                        // Indexes at or past the end of the list get "Default". This also covers
                        // an empty RuleSetEntryList, where the do-while still runs once.
                        if (lruleSetEntryIndex < lNrOfRuleSetEntries)
                        {
                            lruleSetEntryString = lWindowPart.WindowDataChild.RuleSetEntryList[lruleSetEntryIndex].Name;
                        }
                        else
                        {
                            lruleSetEntryString = "Default";
                        }

                        List<int> lIndexList = null;

                        var lItems = CreateListOfAllItems(
                            lWorkspace,
                            lruleSetEntryIndex,
                            ref lIndexList);

                        if (iviewName != null)
                        {
                            // Keeps only items whose ToString text ends with the given view name.
                            lItems.RemoveAll(p => !p.ToString().EndsWith(iviewName));
                        }

                        if (lItems.Count <= 0)
                        {
                            iDumpFile.WriteLine("DumpWindow: itemlist==null");
                            // An empty item list counts as failure. The catch below writes the
                            // message to the file, logs it and returns, so nothing is published.
                            throw new Exception();
                        }

                        itemList.AddRange(lItems);
                        lruleSetEntryIndex++;
                    } while (lruleSetEntryIndex < lNrOfRuleSetEntries);


                    // The dump message is published while itemList is still inside its using
                    // block, before it is disposed.
                    ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new GenericDataControlDump(iNode, itemList, iDumpFile));
                }
                
            }
            catch (Exception e)
            {
                iDumpFile.WriteLine(e.Message);
                LogService.Error(e.Message);
                return;
            }
        }
   
        public DelegateCommand WindowReportCommand { get; }

        /// <summary>
        /// Runs in two steps: the configuration dialog first, then report generation. A cancelled
        /// or failed dialog gives a null table, and CreateWindowReport stops at once on null.
        /// </summary>
        public void WindowReport()
        {
            var configTable = ConfigWindowReport();
            CreateWindowReport(configTable);
        }

        /// <summary>
        /// Enabled whenever anything is selected in the current plugin workspace, whatever its
        /// type.
        /// </summary>
        private bool CanWindowReport()
        {
            var selectionContext = (_workspaceService.CurrentWorkspace as PluginWorkspace)?.SelectionContext;

            var windowCalculation = selectionContext?.Selected;
            if (windowCalculation != null)
            {
                return true;
            }
            return false;

        }

        void Command_WindowReport(object sender, ExecutedRoutedEventArgs e)
        {
            WindowReport();
        }

        /// <summary>
        /// Only sets CanExecute when the source is a TreeViewItem bound to a BrowserNode whose help
        /// context starts with "3". In every other case the event is left unhandled, so routing
        /// carries on to other bindings.
        /// </summary>
        private void Command_CanWindowReport(object sender, CanExecuteRoutedEventArgs e)
        {
            var treeItem = e.OriginalSource as TreeViewItem;
            if (treeItem == null)
            {
                return;
            }

            if (treeItem.DataContext is BrowserNode node && node.HelpContextStartWith("3"))
            {
                if (_workspaceService?.CurrentWorkspace is PluginWorkspace)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shows the report configuration dialog. Its rows are the titles of the current part's
        /// views and its columns are the rule set entry names. Returns the dialog's ConfigDataTable
        /// on OK, or null when there is no workspace, the user cancels, or anything throws.
        /// </summary>
        private System.Data.DataTable ConfigWindowReport()
        {
            System.Data.DataTable configTable = null;

            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;

            if (lWorkspace == null)
            {
                return configTable;
            }

            try
            {
                using (UndoTransactionScope transaction = lWorkspace.BeginUndoScope())
                {
                    ShipData.Plugin.Model.ShipData sd = lWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();
                    WindowPart? lWindowPart = lWorkspace.CurrentItem as WindowPart;
                    List<int> lRuleSetIndex = null;
                    List<string> lReportHeaders = new List<string>();

                    // Create ListOfAllItems
                    using (ListOfAllItems iItemsToPrint = new ListOfAllItems(true))
                    {
                        // The items are built only for rule set index 0. Here they serve to
                        // collect the view titles that become the dialog's row headers.
                        var lItems = CreateListOfAllItems(
                            lWorkspace,
                            0,
                            ref lRuleSetIndex);

                        iItemsToPrint.AddRange(lItems);

                        foreach (var lItem in lItems)
                        {
                            // Each item's DataContext must implement
                            // IGenericGlobalDataBaseViewModel; otherwise the as-cast yields null
                            // and the exception is caught and logged below.
                            lReportHeaders.Add((lItem.DataContext as GALDALOR.Commons.GenericDataControl.Interface.IGenericGlobalDataBaseViewModel).TopTitle);
                        }
                    }

                    //Create header from the datasets
                    var iDataSet = new List<string>();
                    foreach (RuleSetEntry ruleSet in lWindowPart.WindowDataChild.RuleSetEntryList)
                    {
                        iDataSet.Add(ruleSet.Name);
                    }

                    WindowReportConfigViewModel windowReportVM = new WindowReportConfigViewModel("Select data to include in report", iDataSet, lReportHeaders);
                    WindowReportConfigWindow windowReport = new WindowReportConfigWindow()
                    {
                        DataContext = windowReportVM,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = Application.Current.MainWindow
                    };
                    // ShowDialog blocks until the dialog closes. A null result, as well as false,
                    // counts as cancelled.
                    var result = windowReport.ShowDialog();

                    if (result.GetValueOrDefault())
                    {
                        configTable = (windowReport.DataContext as WindowReportConfigViewModel).ConfigDataTable;
                    }

                    // Complete runs whether or not the dialog was accepted.
                    transaction.Complete();
                }
            }
            catch (Exception e)
            {
                LogService.Error(e.Message);
                return configTable;
            }

            return configTable;
        }

        /// <summary>
        /// For each rule set entry it builds the view list and keeps the views whose row is ticked
        /// in that entry's column of configTable. The kept views and their rule set indexes go to
        /// ReportGeneration as one bulk print. Afterwards the screen is reset to rule set entry 0.
        /// </summary>
        private void CreateWindowReport(System.Data.DataTable configTable)
        {
            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (lWorkspace == null) 
            {
                return;
            }

            if (configTable == null)
            {
                return;
            }


            WindowPart? lWindowPart = lWorkspace.CurrentItem as WindowPart;

            if (lWindowPart == null)
            {
                return;
            }

            

            //Save selected data
            lWindowPart.WindowDataChild.RuleSetEntry.DataSet = lWindowPart.WorkSpace2DataSetString();
            // Before building report items, the current workspace is saved into the active entry's
            // DataSet string and reloaded from entry 0.
            lWindowPart.DataSetString2Workspace(lWindowPart.WindowDataChild, 0 /*index in rule set entry*/, false/*lCopy*/);
            // Get all RuleSetEntry
            int lNrOfRuleSetEntries = lWindowPart.WindowDataChild.RuleSetEntryList.Count;
            // With an empty RuleSetEntryList the do-while still runs once, reading the column
            // named "Default".
            int lruleSetEntryIndex = 0;

            // DO THE RULECALC & REDRAW is done in the DataSetString2Workspace
            List<FrameworkElement> iItemsToPrint = new List<FrameworkElement>();
            List<int> lRuleSetIndex = new List<int>();
            try
            {
  

                using (ListOfAllItems itemList = new ListOfAllItems(true))
                {
                    do
                    {
                        string lruleSetEntryString;
                        if (lruleSetEntryIndex < lNrOfRuleSetEntries)
                        {
                            lruleSetEntryString = lWindowPart.WindowDataChild.RuleSetEntryList[lruleSetEntryIndex].Name;
                        }
                        else
                        {
                            lruleSetEntryString = "Default";
                        }


                        List<int> lIndexList = null;

                        // Read all items
                        var lItems = CreateListOfAllItems(
                            lWorkspace,
                            lruleSetEntryIndex,
                            ref lIndexList);

                        // Every built view is added to itemList, not just the ticked ones; only
                        // the filtered list is printed.
                        itemList.AddRange(lItems);

                        // Filter view that needs to be included
                        var lFilterItems = new List<FrameworkElement>();
                        var lFilterIndexList = new List<int>();
                        if (configTable != null)
                        {

                            // Reads one Boolean per table row from the column named after the
                            // current entry. Row i is matched to lItems[i] and lIndexList[i] by
                            // position. For example, values true,false,true for entry "A" at index
                            // 1 keep views 0 and 2, each with index 1. Field<Boolean> throws on a
                            // missing column or a DBNull cell, and that ends the loop in the
                            // catch.
                            List<Boolean> booleanList = configTable.AsEnumerable().Select(r => r.Field<Boolean>(lruleSetEntryString)).ToList();
                            for (int i = 0; i < booleanList.Count; i++)
                            {
                                if (booleanList[i])
                                {
                                    lFilterItems.Add(lItems[i]);
                                    lFilterIndexList.Add(lIndexList[i]);
                                }
                            }
                        }

                        iItemsToPrint.AddRange(lFilterItems);
                        lRuleSetIndex.AddRange(lFilterIndexList);

                        lruleSetEntryIndex++;
                    } while (lruleSetEntryIndex < lNrOfRuleSetEntries);

                    // No report is requested when nothing was ticked in any column.
                    if (iItemsToPrint.Count > 0)
                    {
                        ReportGeneration(this, iItemsToPrint, lRuleSetIndex);
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error(e.Message);

                // Restore screen
                if (iItemsToPrint.Count > 0)
                {
                    // DO THE RULECALC & REDRAW is done in the DataSetString2Workspace
                    lWindowPart.DataSetString2Workspace(lWindowPart.WindowDataChild, 0 /*index in rule set entry*/, false/*lCopy*/);
                    // Reselect window
                    lWindowPart.WindowDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(null);
                    // Setting the combo to null and then to entry 0 forces a real change, so the
                    // selection is refreshed even if entry 0 was already shown.
                    lWindowPart.WindowDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(lWindowPart.WindowDataChild.RuleSetEntryList[0]);
                    lWindowPart.WindowDataChild.RuleSetEntry = lWindowPart.WindowDataChild.RuleSetEntryList[0];
                }

            }
            // Restore screen
            lWindowPart.DataSetString2Workspace(lWindowPart.WindowDataChild, 0 /*index in rule set entry*/, false/*lCopy*/);
            // Reselect window
            lWindowPart.WindowDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(null);
            // This restore follows the try/catch, so it runs after a successful report and after a
            // caught failure alike.
            lWindowPart.WindowDataChild.SetComboRuleSetEntryWithoutRuleSetEntry(lWindowPart.WindowDataChild.RuleSetEntryList[0]);
            lWindowPart.WindowDataChild.RuleSetEntry = lWindowPart.WindowDataChild.RuleSetEntryList[0];
        }

        /// <summary>
        /// Publishes a single WindowBulkPrint holding the views, a new cover page and the rule set
        /// index list, which matches itemsToPrint in length and order. The context argument is not
        /// read.
        /// </summary>
        private void ReportGeneration(WindowCommands context, List<FrameworkElement> itemsToPrint, List<int> ruleSetIndex)
        {

            if (itemsToPrint.Count == 0)
            {
                return;
            }

            // Create title page
            WindowReportCoverPage coverPage = new WindowReportCoverPage();

            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new WindowBulkPrint(itemsToPrint, coverPage, ruleSetIndex));

        }

        public DelegateCommand WindowPrintCommand { get; }

        void WindowPrint()
        {
            CreateWindowPrint();
        }

        /// <summary>
        /// Stricter than CanWindowReport: the selection must be a WindowBaseModel.
        /// </summary>
        private bool CanWindowPrint()
        {
            var selectionContext = (_workspaceService.CurrentWorkspace as PluginWorkspace)?.SelectionContext;
            var window = selectionContext?.Selected as WindowBaseModel;

            if (window != null)
            {
                return true;
            }

            return false;
        }

        void Command_WindowPrint(object sender, ExecutedRoutedEventArgs e)
        {
            WindowPrint();
        }


        private void Command_CanWindowPrint(object sender, CanExecuteRoutedEventArgs e)
        {
            var treeItem = e.OriginalSource as TreeViewItem;
            if (treeItem == null)
            {
                return;
            }

            if (treeItem.DataContext is BrowserNode node && node.HelpContextStartWith("3"))
            {
                if (_workspaceService?.CurrentWorkspace is PluginWorkspace)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Looks up the edit view registered for the selected item's type and publishes a print
        /// request for it, but only when the workspace's current item is a WindowPart. A null
        /// selection throws inside the try and is logged.
        /// </summary>
        private void CreateWindowPrint()
        {
            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            PluginService _pluginServiceConcrete = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            if (lWorkspace == null || _pluginServiceConcrete == null)
            {
                return;
            }

            try
            {

                //Get Template
                var template = _pluginServiceConcrete.CurrentCategory.GetEditView(lWorkspace.SelectionContext.Selected.GetType());
                if (lWorkspace.CurrentItem is WindowPart)
                {
                    ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new GenericDataControlPrint(template));
                }
            }
            catch (Exception e)
            {
                LogService.Error(e.Message);
            }
        }


        public DelegateCommand NewWindowCalcCommand { get; }

        /// <summary>
        /// Any exception from AddWindowCalculation is logged here with its exception object, so it
        /// never reaches the command caller.
        /// </summary>
        public void NewWindowCalc()
        {
            try
            {
                AddWindowCalculation();
            }
            catch (Exception e)
            {
                LogService.Error("New Window calculation failed: ", e);
            }
        }

        /// <summary>
        /// Enabled only when nothing is selected in a plugin workspace.
        /// </summary>
        public bool CanNewWindowCalc()
        {
            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (lWorkspace == null)
            {
                return false;
            }

            var selectionContext = lWorkspace.SelectionContext;
            var lWindowPart = selectionContext.Selected;

            if (lWindowPart == null)
            {
                return true;
            }

            return false;
        }

        void Command_NewWindowCalculation(object sender, ExecutedRoutedEventArgs e)
        {
            NewWindowCalc();
        }

        private void Command_CanNewWindowCalculation(object sender, CanExecuteRoutedEventArgs e)
        {
            var treeItem = e.OriginalSource as TreeViewItem;
            if (treeItem == null)
            {
                return;
            }

            // Enabled only for tree nodes whose help context starts with "Window_Xx".
            if (treeItem.DataContext is BrowserNode node && node.HelpContextStartWith("Window_Xx"))
            {
                if (_workspaceService?.CurrentWorkspace is PluginWorkspace)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

     
        public DelegateCommand OpenReportFolderCommand { get; }

        /// <summary>
        /// Walks up from the report path to the nearest folder that exists and opens it through the
        /// shell. For example, if "Report" is missing but its workspace folder exists, the
        /// workspace folder opens. Errors are shown through LogService.ErrorMessage.
        /// </summary>
        private void OpenReportFolder()
        {
            try
            {
                var folderInfo = new DirectoryInfo(_reportPath);

                while (!folderInfo.Exists)
                {
                    folderInfo = folderInfo.Parent;
                }

                System.Diagnostics.Process.Start(new ProcessStartInfo()
                {
                    FileName = folderInfo.FullName,
                    UseShellExecute = true,
                    Verb = "open"
                });
            }
            catch (Exception e)
            {
                LogService.ErrorMessage("Cross section", "Could not open Report folder. " + e.Message);
            }
        }

        /// <summary>
        /// Through the DelegateCommand, the folder only opens once the Report folder itself exists,
        /// so the parent walk above is only needed when it disappears between the check and the
        /// click.
        /// </summary>
        public bool CanOpenReportFolder()
        {
            if (_workspaceService.CurrentWorkspace == null)
            {
                return false;
            }

            var folderInfo = new DirectoryInfo(_reportPath);
            if (!folderInfo.Exists)
            {
                return false;
            }

            return true;
        }

        public DelegateCommand WindowRenameCommand { get; }

        private void Command_CanWindowRename(object sender, CanExecuteRoutedEventArgs e)
        {
            var treeItem = e.OriginalSource as TreeViewItem;
            if (treeItem == null)
            {
                return;
            }

            // The rename binding needs an exact help context match on "X", not a prefix like the
            // other bindings.
            if (treeItem.DataContext is BrowserNode node && node.HelpContext == "X")
            {
                if (_workspaceService?.CurrentWorkspace is PluginWorkspace)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shows the name dialog pre-filled with the selected part's WindowId. On OK the same name
        /// is written to WindowId, ScriptableName and the part's Name, and WorkspaceChanged is
        /// published. All of this happens inside one undo scope.
        /// </summary>
        void Command_WindowRename(object sender, ExecutedRoutedEventArgs e)
        {
            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (lWorkspace == null) 
            {
                return;
            }

            // Start transaction to rename
            var selectionContext = lWorkspace.SelectionContext;
            // If the selection is not a WindowPart this is null; reading WindowId below then
            // throws, and the exception is caught and logged.
            WindowPart ? lWindowPart = selectionContext.Selected as WindowPart;
            try
            {
                using (UndoTransactionScope transaction = lWorkspace.BeginUndoScope())
                {
                    NewWindowWindowViewModel newWindow = new NewWindowWindowViewModel();

                    NewWindowWindow newWindowWindow = new NewWindowWindow()
                    {
                        DataContext = newWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = Application.Current.MainWindow
                    };
                    newWindow.WindowAction = "Rename window";
                    newWindow.WindowName = lWindowPart.WindowDataChild.WindowId;

                    var result = newWindowWindow.ShowDialog();
                    if (result.GetValueOrDefault())
                    {

                        lWindowPart.WindowDataChild.WindowId = newWindow.WindowName;
                        lWindowPart.WindowDataChild.ScriptableName = newWindow.WindowName;
                        lWindowPart.Name = newWindow.WindowName;

                        //Distribute the event so that editview are reloaded
                        _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, _workspaceService.CurrentWorkspace));

                    }
                    // Called on cancel too, so the scope always closes as completed.
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                // Log
                LogService.Error(ex.Message);
            }

        }

        /// <summary>
        /// The DelegateCommand form is always enabled and its execute method WindowRename has an
        /// empty body; the rename itself runs through the routed handler Command_WindowRename.
        /// </summary>
        private bool CanWindowRename()
        {
            return true;
        }

        private void WindowRename()
        {
        }

        /// <summary>
        /// Asks for a name in a modal dialog and, on OK, creates a WindowPart concept in the
        /// workspace inside an undo scope. It then names the part, gives it a file name, creates
        /// its WindowData, selects it and publishes WorkspaceChanged. Errors are logged and not
        /// rethrown.
        /// </summary>
        private void AddWindowCalculation()
        {
            PluginWorkspace? lWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (lWorkspace == null) 
            {
                return;
            }

            // Start transaction to add Window
            try
            {
                using (UndoTransactionScope transaction = lWorkspace.BeginUndoScope())
                {
                    NewWindowWindowViewModel newWindow = new NewWindowWindowViewModel();

                    NewWindowWindow newWindowWindow = new NewWindowWindow()
                    {
                        DataContext = newWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = Application.Current.MainWindow
                    };
                    newWindow.WindowAction = "New window";

                    var result = newWindowWindow.ShowDialog();
                    if (result.GetValueOrDefault())
                    {

                        var Window = _workspaceService.CreateConcept<WindowPart>(lWorkspace, newWindow.WindowName);

                        Window.Name = newWindow.WindowName;
                        // The file name comes from the workspace's suggestion for the part's
                        // ScriptableName, with ".rdpart" appended.
                        Window.FileName = lWorkspace.SuggestFileName(Window.ScriptableName) + ".rdpart";

                        // The new WindowData is constructed with the part and its name; its
                        // reference is not kept in a variable.
                        new WindowData(Window, Window.Name);

                        // Selecting the new part makes the selection non-null, so CanNewWindowCalc
                        // turns false afterwards.
                        Window.SetObjectAsSelected();

                        _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, lWorkspace));
                        Console.WriteLine($"Window Part \"{Window.Name}\" added successfully.");
                    }
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                // Log
                LogService.Error(ex.Message);
            }

        }

    }
}
