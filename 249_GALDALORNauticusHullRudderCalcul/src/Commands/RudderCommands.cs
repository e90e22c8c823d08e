/*
 * Wires the rudder-calculation actions (new calculation, report, print, rename and open report
 * folder) into view-model DelegateCommands and into window-level routed command bindings, using
 * the event aggregator, workspace and storage services resolved from the service container at
 * construction. Each routed CanExecute handler enables its command only when the event comes from
 * a tree view item whose BrowserNode help context matches a given prefix or code. The report path
 * is built from the storage root and the current workspace's relative path, and it is rebuilt when
 * a workspace open event arrives. Report creation refreshes the current rudder's data, writes
 * canvas and chart temp files, builds the section view models, dumps the data and collects
 * material lists, then passes the dump to a task runner chosen by rule category. The new and
 * rename actions both show a modal dialog inside a workspace undo scope and publish a Modified
 * workspace event when the user confirms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.GenericDataControl.Messages;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.UserControls;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using MessageBox = System.Windows.MessageBox;
using PluginServiceConfig = GALDALOR.Commons.Plugin.Service.PluginServiceConfig;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Commands
{
    /// <summary>
    /// Exposes the commands as properties for binding, and also handles the matching GlobalCommands
    /// routed commands for every Window.
    /// </summary>
    public class RudderCommands : INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved once in the constructor and reused by the handlers; DumpRules and
        /// CreateRudderPrint resolve the aggregator again instead of using this field.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceService _workspaceService;
        private readonly IPluginStorageService _pluginStorageService;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Report folder of the current workspace, for example storage root "root" and relative
        /// path "ws1" give "root\ws1\Report". The folder may not exist yet, which OpenReportFolder
        /// and CanOpenReportFolder handle in different ways.
        /// </summary>
        private string _reportPath;

        /// <summary>
        /// The constructor does not assign this static, so it refers to whatever instance other
        /// code stores in it.
        /// </summary>
        public static RudderCommands Current { get; set; }

        public RudderCommands()
        {
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            // The constructor requires a current workspace, because it reads the workspace's
            // RelativePath here.
            _reportPath = Path.Combine(_pluginStorageService.ClientRoot, _workspaceService.CurrentWorkspace.RelativePath, "Report");

            // Each DelegateCommand pairs an execute method with its can-execute check. These are
            // separate from the routed bindings below, which use their own CanExecute handlers.
            NewRudderCalcCommand = new DelegateCommand(NewRudderCalc, CanNewRudderCalc);
            RudderReportCommand = new DelegateCommand(RudderReport, CanRudderReport);
            RudderPrintCommand = new DelegateCommand(RudderPrint, CanRudderPrint);
            RudderRenameCommand = new DelegateCommand(RudderRename, CanRudderRename);
            OpenReportFolderCommand = new DelegateCommand(OpenReportFolder, CanOpenReportFolder);


            // A class command binding applies to every instance of Window, so the routed rudder
            // commands work from any window. OpenReportFolderCommand gets no routed binding and is
            // reachable only through its DelegateCommand.
            CommandManager.RegisterClassCommandBinding(typeof(Window),
                new CommandBinding(GlobalCommands.NewRudderCalculation, Command_NewRudderCalculation,
                    Command_CanNewRudderCalculation));

            CommandManager.RegisterClassCommandBinding(typeof(Window),
                new CommandBinding(GlobalCommands.RudderReport, Command_RudderReport,
                    Command_CanRudderReport));

            CommandManager.RegisterClassCommandBinding(typeof(Window),
                new CommandBinding(GlobalCommands.RudderPrint, Command_RudderPrint,
                    Command_CanRudderPrint));

            CommandManager.RegisterClassCommandBinding(typeof(Window),
                new CommandBinding(GlobalCommands.RudderRename, Command_RudderRename,
                    Command_CanRudderRename));

            // The workspace subscription is skipped whenever RunGenericControlTest holds any text.
            if (PluginServiceConfig.RunGenericControlTest == "")
            {
                var token = _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                // The token is stored only if the application-wide "BaseEventTokens" entry exists
                // and is a List of SubscriptionToken; otherwise this class keeps no reference to
                // the token.
                if (Application.Current.Properties.Contains("BaseEventTokens"))
                {
                    var tokens = Application.Current.Properties["BaseEventTokens"] as List<SubscriptionToken>;
                    if (tokens != null)
                    {
                        tokens.Add(token);
                    }
                }
            }
        }

        /// <summary>
        /// Only the Opened and Open actions rebuild the report path. Modified events, such as those
        /// published by new and rename, leave it unchanged.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if ((workspaceChanged.Action == WorkspaceChangeAction.Opened) || (workspaceChanged.Action == WorkspaceChangeAction.Open))
            {
                _reportPath = Path.Combine(_pluginStorageService.ClientRoot,_workspaceService.CurrentWorkspace.RelativePath, "Report");
                
            }
        }

        /// <summary>
        /// Returns null when the current item is not a RudderPart. Otherwise it returns twenty
        /// views, each bound to a fresh view model over the matching sub-model of RudderDataChild.
        /// DumpRules relies on this fixed set.
        /// </summary>
        private List<FrameworkElement> CreateListOfAllItems(PluginWorkspace iWorkSpace)
        {
            var rudder = iWorkSpace.CurrentItem as RudderPart;

            List<FrameworkElement> itemlist = null;
            if (rudder != null)
            {
                itemlist = new List<FrameworkElement>();
                
                var design = rudder.RudderDataChild;
                
                itemlist.Add(new DesignView {DataContext = new DesignViewModel(rudder.RudderDataChild.RudderDesignModel) });
                itemlist.Add(new SummaryInputDesignLoadsViewGDC{DataContext = new SummaryInputDesignLoadsViewModelGDC(rudder.RudderDataChild.SummaryOfInputAndDesignLoadsModelGDC)});
                itemlist.Add(new RudderBendingView { DataContext = new RudderBendingViewModel(rudder.RudderDataChild.RudderBendingModel) });
                itemlist.Add(new RudderStockView { DataContext = new RudderStockViewModel(rudder.RudderDataChild.RudderStockModel) });
                itemlist.Add(new RudderShaftView { DataContext = new RudderShaftViewModel(rudder.RudderDataChild.RudderShaftModel) });
                itemlist.Add(new RudderStockToRudderCouplingView { DataContext = new RudderStockToRudderCouplingViewModel(rudder.RudderDataChild.RudderStockToRudderCouplingModel) });
                itemlist.Add(new HornPintleCouplingView { DataContext = new HornPintleCouplingViewModel(rudder.RudderDataChild.HornPintlePintleCouplingModel) });
                itemlist.Add(new SternPintleCouplingView { DataContext = new SternPintleCouplingViewModel(rudder.RudderDataChild.SternPintleCouplingModel) });
                itemlist.Add(new HeelPintleCouplingView { DataContext = new HeelPintleCouplingViewModel(rudder.RudderDataChild.HeelPintleCouplingModel) });
                itemlist.Add(new HorizontalFlangeCouplingView { DataContext = new HorizontalFlangeCouplingViewModel(rudder.RudderDataChild.HorizontalFlangeCouplingModel) });
                itemlist.Add(new NeckBearingView { DataContext = new NeckBearingViewModel(rudder.RudderDataChild.NeckBearingModel) });
                itemlist.Add(new UpperBearingView { DataContext = new UpperBearingViewModel(rudder.RudderDataChild.UpperBearingModel) });
                itemlist.Add(new SternPintleBearingView { DataContext = new SternPintleBearingViewModel(rudder.RudderDataChild.SternPintleBearingModel) });
                itemlist.Add(new HornPintleBearingView { DataContext = new HornPintleBearingViewModel(rudder.RudderDataChild.HornPintleBearingModel) });
                itemlist.Add(new HeelPintleBearingView { DataContext = new HeelPintleBearingViewModel(rudder.RudderDataChild.HeelPintleBearingModel) });
                itemlist.Add(new SolePieceView1 { DataContext = new SolePieceViewModel1(rudder.RudderDataChild.SolePieceModel) });
                itemlist.Add(new RudderHornView { DataContext = new RudderHornViewModel(rudder.RudderDataChild.RudderHornModel) });
                itemlist.Add(new RudderBladePlatingView { DataContext = new RudderBladePlatingViewModel(rudder.RudderDataChild.RudderBladePlatingModel) });
                itemlist.Add(new RudderBladeConnectionsView { DataContext = new RudderBladeConnectionsViewModel(rudder.RudderDataChild.RudderBladeConnectionsModel) });
                itemlist.Add(new RudderTrunkView { DataContext = new RudderTrunkViewModel(rudder.RudderDataChild.RudderTrunkModel) });
            }


            return itemlist;
        }

        /// <summary>
        /// Builds every rudder view, optionally narrows them to one view name, and publishes them
        /// with the dump writer so a GenericDataControlDump handler can write the rules. Failures
        /// go to the dump file and the log; they are not thrown.
        /// </summary>
        public void DumpRules(BrowserNode iNode, StreamWriter iDumpFile, string iviewName = null)
        {
            if (iNode == null)
                throw new ArgumentNullException("iNode");

            // A workspace that is not a PluginWorkspace writes a note to the dump file and returns
            // before any view is built.
            var workSpace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (workSpace == null)
            {
                iDumpFile.WriteLine("DumpRules: worspace=null");
                return;
            }

            try
            {
                List<FrameworkElement> itemlist = null;

                // With no RudderPart current, this returns null, and the RemoveAll or Count below
                // throws. The catch then writes that exception's message to the dump file.
                itemlist = CreateListOfAllItems(workSpace);

                
                if (iviewName != null)
                {
                    // This is a suffix match on ToString(). If that string ends with the type
                    // name, a filter of "PintleBearingView" keeps the horn, stern and heel pintle
                    // bearing views together.
                    itemlist.RemoveAll(p => !p.ToString().EndsWith(iviewName));
                }

                // If the filter leaves nothing, a note is written and a plain Exception is thrown
                // so that the catch also logs the failure.
                if (itemlist.Count <= 0)
                {
                    iDumpFile.WriteLine("DumpRules: itemlist==null");
                    throw new Exception();
                }

                var evAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                // This method does no dumping itself; the subscriber to GenericDataControlDump
                // receives the node, the views and the open writer.
                evAggregator.Publish(new GenericDataControlDump(iNode, itemlist,iDumpFile));
            }
            catch (Exception ex)
            {
                iDumpFile.WriteLine(ex.Message);
                LogService.Error(ex.Message);
            };

        }

        #region report

        public DelegateCommand RudderReportCommand { get; }

        private void RudderReport()
        {
            CreateRudderReport();
        }

        /// <summary>
        /// Enabled only when the selection is a RudderPart; the direct cast expects the current
        /// workspace to be a PluginWorkspace.
        /// </summary>
        private bool CanRudderReport()
        {
            var selected = ((PluginWorkspace)_workspaceService.CurrentWorkspace).SelectionContext.Selected;
            return selected is RudderPart;
        }


        private void Command_RudderReport(object sender, ExecutedRoutedEventArgs e)
        {
            RudderReport();
        }

        /// <summary>
        /// Leaving CanExecute false and Handled unset lets the query keep routing, so another
        /// binding can still answer it.
        /// </summary>
        private void Command_CanRudderReport(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!(((RoutedEventArgs)e).OriginalSource is TreeViewItem treeViewItem))
                return;
            var currentWorkspace = _workspaceService?.CurrentWorkspace;
            var workSpace = currentWorkspace as PluginWorkspace;
            if (workSpace == null)
                return;

            var tvDataContext = ((FrameworkElement)treeViewItem).DataContext;
            var viewContext = tvDataContext as BrowserNode;
            // HelpContextStartWith returns a nullable result through the null-conditional call, so
            // a data context that is not a BrowserNode gives null and fails the != true test.
            var helpContext = viewContext?.HelpContextStartWith("3");
            if (helpContext != true) return;
            
            e.CanExecute = true;
            ((RoutedEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Produces the rudder report. The order matters: refresh the data, write the temp files,
        /// build the view models, dump the data, build the material lists, then run the task runner
        /// for the rule category.
        /// </summary>
        private void CreateRudderReport()
        {
            var workspace = PluginWorkspace.CurrentInstance();

            if (workspace == null)
                return;

            ShipData.Plugin.Model.ShipData shipData = ((CompositeConcept)workspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            // A workspace without a ShipData child throws here, before any rudder work is done.
            if (null == shipData) { throw new NullReferenceException("Ship Data not found in Workspace"); }

            CsisShipData csisShipData = shipData.CsisShipData;

            var additionalInputArgs = new Dictionary<string, object>();

            // If the current item is not a RudderPart, dumpContent stays null and the runner
            // branch below is skipped, so nothing more happens.
            var rudder = workspace.CurrentItem as RudderPart;
            string[] dumpContent = null;
            if (rudder != null)
            {

                // Refreshes all sub-models before any file or dump is produced from them.
                rudder.RudderDataChild.RefreshAll();

                //Stop trace in all io logic
                var currentDebugFlag = GALDALOR.Commons.GenericDataControl.GenericDataControl.DebugFlag;
                // If one of the file steps below throws, the DebugFlag restore further down is not
                // reached.
                GALDALOR.Commons.GenericDataControl.GenericDataControl.DebugFlag = false;

                //Create all file for canvas
                string tempPlotFile;
                {
                    // Writes the canvas temp file, then stores the returned temp path back on
                    // RudderPlotFile, replacing the previous value. The same tempPlotFile variable
                    // is reused by every block that follows.
                    var dv = new DesignViewModel(rudder.RudderDataChild.RudderDesignModel);
                    dv.CreateReportCanvasTempFiles(dv.GetCanvas, "RudderData%", "RudderPlotFile", out tempPlotFile,
                        dv.RudderData.RudderPlotFile, additionalInputArgs);
                    dv.RudderData.RudderPlotFile = tempPlotFile;
                }


                //Create all file for chart
                {
                    // Each chart block follows one pattern: the view model passes itself as the
                    // chart source, the key names the RudderData property to fill, and any extra
                    // entries go into the shared additionalInputArgs.
                    var ucb = new RudderBendingViewModel(rudder.RudderDataChild.RudderBendingModel);
                    ucb.CreateReportChartTempFiles(ucb.getChartProperty, "RudderData%", "BendingChartFile", out tempPlotFile, ucb.RudderData.BendingChartFile, ucb, additionalInputArgs);
                    ucb.RudderData.BendingChartFile = tempPlotFile;
                }

                {
                    var rsvm = new RudderStockViewModel(rudder.RudderDataChild.RudderStockModel);
                    rsvm.CreateReportChartTempFiles(rsvm.getChartProperty, "RudderData%", "StockChartFile", out tempPlotFile,
                        rsvm.RudderData.StockChartFile, rsvm, additionalInputArgs);
                    rsvm.RudderData.StockChartFile = tempPlotFile;
                }

                //BladeConnections
                {
                    var rvm = new RudderBladeConnectionsViewModel(rudder.RudderDataChild.RudderBladeConnectionsModel);
                    rvm.CreateReportChartTempFiles(rvm.getChartProperty, "RudderData%", "BladeConnectionsChartFile",
                        out tempPlotFile, rvm.RudderData.BladeConnectionsChartFile, rvm, additionalInputArgs);
                    rvm.RudderData.BladeConnectionsChartFile = tempPlotFile;
                }

                //SolePiece
                {
                    var svm = new SolePieceViewModel1(rudder.RudderDataChild.SolePieceModel);
                    svm.CreateReportChartTempFiles(svm.getChartProperty, "RudderData%", "SolePieceChartFile",
                        out tempPlotFile, svm.RudderData.SolePieceChartFile, svm, additionalInputArgs);
                    svm.RudderData.SolePieceChartFile = tempPlotFile;
                }

                {
                    var rhvm = new RudderHornViewModel(rudder.RudderDataChild.RudderHornModel);
                    rhvm.CreateReportChartTempFiles(rhvm.getChartProperty, "RudderData%", "HornChartFile",
                        out tempPlotFile, rhvm.RudderData.HornChartFile, rhvm, additionalInputArgs);
                    rhvm.RudderData.HornChartFile = tempPlotFile;
                }

                //restore trace
                GALDALOR.Commons.GenericDataControl.GenericDataControl.DebugFlag = currentDebugFlag;

                //Create all viewmodels, they will write UI values also Mat
                new HeelPintleBearingViewModel(rudder.RudderDataChild.HeelPintleBearingModel);
                // These view models are discarded at once, so only what their constructors do to
                // the shared models counts. They run before RudderDataDump, so the dump sees
                // whatever they set.
                new HeelPintleCouplingViewModel(rudder.RudderDataChild.HeelPintleCouplingModel);
                new HorizontalFlangeCouplingViewModel(rudder.RudderDataChild.HorizontalFlangeCouplingModel);
                new HornPintleBearingViewModel(rudder.RudderDataChild.HornPintleBearingModel);
                new HornPintleCouplingViewModel(rudder.RudderDataChild.HornPintlePintleCouplingModel);
                new NeckBearingViewModel(rudder.RudderDataChild.NeckBearingModel);
                new RudderBladePlatingViewModel(rudder.RudderDataChild.RudderBladePlatingModel);
                new RudderShaftViewModel(rudder.RudderDataChild.RudderShaftModel);
                new RudderStockToRudderCouplingViewModel(rudder.RudderDataChild.RudderStockToRudderCouplingModel);
                new RudderTrunkViewModel(rudder.RudderDataChild.RudderTrunkModel);
                new SternPintleBearingViewModel(rudder.RudderDataChild.SternPintleBearingModel);
                new SternPintleCouplingViewModel(rudder.RudderDataChild.SternPintleCouplingModel);
                new UpperBearingViewModel(rudder.RudderDataChild.UpperBearingModel);



                // Dump
                dumpContent = rudder.RudderDataChild.RudderDataDump(false, additionalInputArgs);

                // Fifteen material-list calls each receive the same dictionary that the task
                // runner gets later, after the dump has been taken.
                rudder.RudderDataChild.CreateHeelBearingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateHeelPintleCouplingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateHorizontalFlangeCouplingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateHornBearingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateHornMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateHornPintleCouplingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateNeckBearingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreatePlatingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateRudderStockToRudderCouplingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateShaftMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateSolePieceMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateSternBearingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateSternPintleCouplingMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateStockMaterialList(additionalInputArgs);
                rudder.RudderDataChild.CreateUpperBearingMaterialList(additionalInputArgs);
            }
            // The runner needs both CSIS ship data and a dump, and a dump exists only when a
            // RudderPart was current.
            if ((null != csisShipData) && (null != dumpContent))
            {
                var cShip = new Ship();
                // The Ship wrapper is built from the ship data's vessel id and data, and Init runs
                // only after its CsisShip has been assigned.
                var shipCsis = new CsisShip(shipData.CsisShipData.VesselId);
                shipCsis.SetShipData(shipData.CsisShipData);
                cShip.CsisShip = shipCsis;
                cShip.Init();


                try
                {
                    // Prepares the vessel folder for this vessel id before any runner is called.
                    WorkspaceInfo.InitializeSpecialVesselFolder(new WorkspaceFacade().ShipData.CsisShipData.VesselId);


                    // The category is matched by comparing the workspace's string with each enum
                    // member's ToString name. Any category other than the three tested here throws
                    // NotImplementedException.
                    if (workspace.CurrentRuleCategory == RuleCategory.CSR_H.ToString())
                    {
                        CSRHTaskModelRunner.TryRunRudderReportTaskModelRunner(rudder.Name, cShip, dumpContent,
                            additionalInputArgs);
                    }
                    else if (workspace.CurrentRuleCategory == RuleCategory.OBBEBEX_Offshore.ToString())
                    {
                        OBBEBEXOffshoreTaskModelRunner.TryRunRudderReportTaskModelRunner(rudder.Name, cShip, dumpContent,
                            additionalInputArgs);

                    }
                    else if (workspace.CurrentRuleCategory == RuleCategory.DNVmax.ToString())
                    {
                        OBBEBEXTaskModelRunner.TryRunRudderReportTaskModelRunner(rudder.Name, cShip, dumpContent,
                            additionalInputArgs);
                    }
                    else
                    {
                        throw new NotImplementedException($"Rudder report is not implemented for {workspace.CurrentRuleCategory} yet!");
                    }

                }
                catch (Exception ex)
                {
                    // The exception is printed and rethrown unchanged; neither RudderReport nor
                    // Command_RudderReport catches it, so it reaches the caller of the command.
                    Console.WriteLine(ex);
                    throw;
                }
            }

        }
#endregion

        #region print

        public DelegateCommand RudderPrintCommand { get; }

        private void RudderPrint()
        {
            CreateRudderPrint();
        }
        /// <summary>
        /// This check accepts any RudderBaseModel selection, while CreateRudderPrint publishes only
        /// when the current item is a RudderPart.
        /// </summary>
        private bool CanRudderPrint()
        {
            var selected = ((PluginWorkspace)_workspaceService.CurrentWorkspace).SelectionContext.Selected;
            return selected is RudderBaseModel;
        }


        private void Command_RudderPrint(object sender, ExecutedRoutedEventArgs e)
        {
            RudderPrint();
        }

        /// <summary>
        /// Same test as the report command: the source must be a tree view item whose node help
        /// context starts with "3".
        /// </summary>
        private void Command_CanRudderPrint(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!(((RoutedEventArgs)e).OriginalSource is TreeViewItem treeViewItem))
                return;
            var currentWorkspace = _workspaceService?.CurrentWorkspace;
            var workSpace = currentWorkspace as PluginWorkspace;
            if (workSpace == null)
                return;

            var tvDataContext = ((FrameworkElement)treeViewItem).DataContext;
            var viewContext = tvDataContext as BrowserNode;
            var helpContext = viewContext?.HelpContextStartWith("3");
            if (helpContext != true) return;

            e.CanExecute = true;
            ((RoutedEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Looks up the edit view registered for the selected object's type and asks a
        /// GenericDataControlPrint subscriber to print it. A null selection or a missing service
        /// ends in a logged error, not an exception.
        /// </summary>
        private void CreateRudderPrint()
        {
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            // The resolved service must be the concrete PluginService, because CurrentCategory is
            // read from it.
            var pluginSvc = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            if (workspace == null || pluginSvc == null)
                return;
            try
            {
                var uc = pluginSvc.CurrentCategory.GetEditView(workspace.SelectionContext.Selected.GetType());
                if (workspace.CurrentItem is RudderPart)
                {
                    var evAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                    evAggregator.Publish(new GenericDataControlPrint(uc));
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex.Message);
            }
        }

#endregion

        #region new

        public DelegateCommand NewRudderCalcCommand { get; }

        /// <summary>
        /// Errors that reach this point are logged with the exception. AddRudderCalculation already
        /// catches and logs its own failures.
        /// </summary>
        public void NewRudderCalc()
        {
            try
            {
                AddRudderCalculation();    
            }
            catch (Exception ex)
            {
                LogService.Error("New Rudder calculation failed: ", ex);
            }
        }

        /// <summary>
        /// Enabled only while nothing is selected in the workspace.
        /// </summary>
        public bool CanNewRudderCalc()
        {
            if (((PluginWorkspace)_workspaceService.CurrentWorkspace).SelectionContext.Selected == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void Command_NewRudderCalculation(object sender,  ExecutedRoutedEventArgs e)
        {
            NewRudderCalc();
        }

        private void Command_CanNewRudderCalculation(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!(((RoutedEventArgs)e).OriginalSource is TreeViewItem treeViewItem))
                return;

            var currentWorkspace = _workspaceService?.CurrentWorkspace;
            var workSpace = currentWorkspace as PluginWorkspace;
            if (workSpace == null)
                return;

            var tvDataContext = ((FrameworkElement)treeViewItem).DataContext;
            var viewContext = tvDataContext as BrowserNode;

            // Unlike report and print, this is enabled by a "Rudder_Xx" help context prefix.
            var helpContext = viewContext?.HelpContextStartWith("Rudder_Xx");

            if (helpContext != true) return;

            e.CanExecute = true;
            ((RoutedEventArgs)e).Handled = true;
        }

#endregion

       
        #region OpenReportFolder
        public DelegateCommand OpenReportFolderCommand { get; }

        /// <summary>
        /// Walks up from the report path to the nearest folder that exists and opens it through the
        /// shell. If no ancestor exists, Parent becomes null and the next Exists check throws,
        /// which is logged.
        /// </summary>
        private void OpenReportFolder()
        {
            try
            {
                var _directoryInfo = new DirectoryInfo(_reportPath);
                while (!_directoryInfo.Exists)
                    _directoryInfo = _directoryInfo.Parent;
                
                var processStartInfo = new ProcessStartInfo() { FileName = _directoryInfo.FullName, UseShellExecute = true, Verb = "open" };
                Process.Start(processStartInfo);
            }
            catch (Exception e)
            {
                LogService.ErrorMessage("Cross section", "Could not open Report folder. " + e.Message);
            }
        }

        /// <summary>
        /// Requires the exact report folder to exist, so the command stays disabled until the
        /// folder is created, even though OpenReportFolder could fall back to a parent folder.
        /// </summary>
        public bool CanOpenReportFolder()
        {
            if (_workspaceService.CurrentWorkspace == null)
            {
                return false;
            }

            var _directoryInfo = new DirectoryInfo(_reportPath);
            if (!_directoryInfo.Exists)
            {
                return false;
            }

            return true;
        }

        #endregion
        
        #region rename

        public DelegateCommand RudderRenameCommand { get; }

        private void Command_CanRudderRename(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!(((RoutedEventArgs)e).OriginalSource is TreeViewItem treeViewItem))
                return;
            var currentWorkspace = _workspaceService?.CurrentWorkspace;
            var workSpace = currentWorkspace as PluginWorkspace;
            if (workSpace == null)
                return;

            var tvDataContext = ((FrameworkElement)treeViewItem).DataContext;
            var viewContext = tvDataContext as BrowserNode;
            // This is an exact match on "RUD", not a prefix test like the other commands use.
            var helpContext = viewContext?.HelpContext == "RUD";
            if (helpContext != true) return;

            e.CanExecute = true;
            ((RoutedEventArgs)e).Handled = true;
        }
        
        /// <summary>
        /// Renaming happens only through this routed handler.
        /// </summary>
        private void Command_RudderRename(object sender,  ExecutedRoutedEventArgs e)
        {
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
                return;

            // If the selection is not a RudderPart, this is null and the dereference below throws
            // inside the try, so the error is logged.
            var selected = workspace.SelectionContext.Selected as RudderPart;
            try
            {
                // Complete is called whether or not the dialog was confirmed, so a cancelled
                // dialog closes the scope with no changes made in it.
                using (var transaction = workspace.BeginUndoScope())
                {
                    var vm = new NewRudderWindowViewModel();

                    var createRudderWindow = new NewRudderWindow { DataContext = vm, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current.MainWindow };
                    
                    vm.RudderAction = "Rename Rudder";
                    vm.RudderName = selected.RudderDataChild.RudderId;
                    // The stored type is an int and is cast back to the enum so the dialog opens
                    // with the current rudder type selected.
                    vm.SelectedRudder = Rudder.GetRudderFromList((Rudder.ERudderType)selected.RudderDataChild.RudderType);
                    if (createRudderWindow.ShowDialog() == true)
                    {
                        var rudder = vm.SelectedRudder;
                        selected.RudderDataChild.RudderType = (int)rudder.RudderType;
                        // The same new name goes to RudderId, ScriptableName and the part's Name,
                        // so these three stay the same.
                        selected.RudderDataChild.RudderId = vm.RudderName;
                        selected.RudderDataChild.ScriptableName = vm.RudderName;
                        selected.Name = vm.RudderName;
                        // Publishes a Modified event, which the report-path handler ignores.
                        _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified,
                            _workspaceService.CurrentWorkspace));
                    }

                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex.Message);
            }
        }

        private bool CanRudderRename()
        {
            return true;
        }

        private void RudderRename()
        {
        }

#endregion

        /// <summary>
        /// Shows a rules-edition notice, then the new-rudder dialog. On confirmation it creates a
        /// RudderPart with its RudderData under the workspace, selects it and publishes a Modified
        /// event, all inside one undo scope.
        /// </summary>
        private void AddRudderCalculation()
        {
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
                return;

            try
            {
                using (var transaction = workspace.BeginUndoScope())
                {
                    var vm = new NewRudderWindowViewModel();

                    var createRudderWindow = new NewRudderWindow
                    {
                        DataContext = vm,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        Owner = Application.Current.MainWindow
                    };

                    vm.RudderAction = "New rudder";
                    
                    // Single throws if the workspace has no ShipData child or more than one; the
                    // catch below logs the error.
                    var shipData = ((CompositeConcept)workspace).Children.OfType<ShipData.Plugin.Model.ShipData>().Single();
                    if (shipData.ApplicableRules.RuleCategory != RuleCategory.DNVmax)
                    {
                        // For categories other than OBBEBEX: 202407 gives the July 2024 message,
                        // 202406 and 202101 give July 2020, 201912 gives July 2019, and 201906 or
                        // lower gives July 2018. The bounds are strict, so a version equal to a
                        // bound falls to the next older edition.
                        if (shipData.ApplicableRules.RuleVersion > 202406)
                        {
                            MessageBox.Show("MELVENIX-RU-SHIP Pt.3 Ch.14 Edition July 2024 will be applied", "Applied rules", MessageBoxButton.OK,
                            MessageBoxImage.Information);
                        }
                        else if (shipData.ApplicableRules.RuleVersion > 202006)
                        {
                            MessageBox.Show("OBBEBEX-RU-SHIP Pt.3 Ch.14 Edition July 2020 will be applied", "Applied rules", MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }
                        else if (shipData.ApplicableRules.RuleVersion > 201906)
                        {
                            MessageBox.Show("OBBEBEX-RU-SHIP Pt.3 Ch.14 Edition July 2019 will be applied", "Applied rules", MessageBoxButton.OK,
                                MessageBoxImage.Information);    
                        }
                        else
                        {
                            MessageBox.Show("OBBEBEX-RU-SHIP Pt.3 Ch.14 Edition July 2018 will be applied", "Applied rules", MessageBoxButton.OK,
                                MessageBoxImage.Information);
                        }

                    }
                    else if (shipData.ApplicableRules.RuleVersion < 201806)
                    {
                        MessageBox.Show("OBBEBEX-RU-SHIP Pt.3 Ch.14 Edition July 2018 will be applied", "Applied rules", MessageBoxButton.OK,
                            MessageBoxImage.Information);    
                    }

                    // The notice is shown before the dialog opens, so it is displayed even if the
                    // user then cancels.
                    if (createRudderWindow.ShowDialog() == true)
                    {
                        var rudder = vm.SelectedRudder;
                        // The new part is created under the current workspace as its composite
                        // parent, and vm.RudderName is passed as its name.
                        var rud = _workspaceService.CreateConcept<RudderPart>((CompositeConcept)((PluginWorkspace)_workspaceService.CurrentWorkspace), vm.RudderName);
                        rud.Name = vm.RudderName;
                        // The file name comes from the workspace's suggestion for the part's
                        // scriptable name, plus the ".rdpart" extension.
                        rud.FileName = workspace.SuggestFileName(rud.ScriptableName) + ".rdpart";
                        // The RudderData is constructed with the new part and its name, then given
                        // the dialog's type and id.
                        var data = new RudderData(rud, rud.Name);
                        data.RudderType = (int)rudder.RudderType;
                        data.RudderId = vm.RudderName;
                        // Selecting the new part makes CanNewRudderCalc false until the selection
                        // is cleared.
                        rud.SetObjectAsSelected();
                        _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace));
                        Console.WriteLine($"Rudder Part \"{rud.Name}\" added successfully.");
                    }

                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex.Message);
            }
        }
    }
}
