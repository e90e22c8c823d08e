/*
 * Connects a longitudinal strength (hull girder loads) module to the host application and keeps a
 * Longitudinals concept in the current workspace whenever that workspace holds both ship data and
 * a frame table. Initialize builds one CurveViewModel that the commands object, the hull girder
 * loads control and each ribbon share; InitializeSession must follow it, because it resolves the
 * services, subscribes to workspace and category events and fills the edit entries that Initialize
 * created. The workspace and category handlers then create or remove the Longitudinals concept as
 * the user moves between categories or opens workspaces. The hull girder load selector methods
 * work apart from this: InitialiseDialog builds its own view model and window from a ship's moment
 * and shear force data, and ShowModal and GetSelectedCurve then use that stored window.
 */
using System.Xml.Serialization;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Commands;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Messages;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.Plugin.Storage.Interfaces;
    using Hull.CsisModel;
    using Hull.CsisModel.Interfaces;
    using Model;
    using ShipData.Plugin.Utils;
    using OBBEBEX.Sigma.ApplicationCore;
    using UserControls;
    using ViewModels;

    /// <summary>
    /// Serves as the plugin entry point, as the host's MDI GUI provider and as the hull girder load
    /// selector used from elsewhere.
    /// </summary>
    public class LongitudinalStrengthPlugin : IPluginComponent, IWinMDIGuiProvider, IHullGirderLoadSelector
    {
        /// <summary>
        /// Created once in Initialize and shared by the commands, the loads control and every
        /// ribbon, so they all see the same curve selection.
        /// </summary>
        private CurveViewModel _curveViewModel;
        private LongitudinalStrengthCommands _longitudinalCommands;
        private HullGirderLoadsControl _hullGirderLoadsControl;
        /// <summary>
        /// Stays null until InitializeSession resolves it; the handlers that publish through it
        /// only run after that subscription.
        /// </summary>
        private Sesam.Commons.ApplicationCore.IEventAggregator _eventAggregator;
        private IPluginStorageService _pluginStorageService;
        [XmlIgnore]
        public string Name
        {
            get { return "LongitudinalStrengthPlugin"; }
        }
        
        [XmlIgnore]
        public string AssemblyName
        {
            // Full path of the assembly file this type was loaded from.
            get { return GetType().Assembly.Location; }
        }
        
        [XmlIgnore]
        public string FullTypeName
        {
            get { return GetType().FullName; }
        }

        public void Initialize(IContainerFacade container)
        {
            _curveViewModel = new CurveViewModel();
            // The commands wrap the same view model instance rather than a copy, which keeps
            // ribbon actions and the control in step.
            _longitudinalCommands = new LongitudinalStrengthCommands(_curveViewModel);

            // These lists are created here only; InitializeSession calls Clear on EditViewEntries,
            // so Initialize must run first.
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();

            // In silent mode the control is never built, so the edit entry added in
            // InitializeSession carries a null control.
            if(!PluginServiceConfig.RunSilent)
            {
                _hullGirderLoadsControl = new HullGirderLoadsControl()
                {
                    CurveViewModel = _curveViewModel,
                    LongitudinalCommands = _longitudinalCommands
                };

                _hullGirderLoadsControl.DoSubscribeOnEvents();   
            }            
        }

        public void InitializeSession()
        {
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            _eventAggregator = ServiceContainer.Current.Resolve<Sesam.Commons.ApplicationCore.IEventAggregator>();

            // With the null-conditional call, no handlers are registered if no aggregator is
            // resolved.
            _eventAggregator?.Subscribe<CategoryChanged>(CategoryChanged);
            _eventAggregator?.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Both checks fall back to false when there is no current workspace, so First below
            // always finds a ShipData child.
            if (HasShipData() && HasFrameTable())
            {
                PluginWorkspace workspace = (PluginWorkspace) workspaceService.CurrentWorkspace;               
                ShipData.Plugin.Model.ShipData shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().First();
                // An existing Longitudinals child is reused; a new one is created and given
                // default values only when none is found.
                Longitudinals longitudinaseSaved = workspace.Children.OfType<Longitudinals>().FirstOrDefault();

                if (longitudinaseSaved == null)
                {
                    longitudinaseSaved = workspaceService.CreateConcept<Longitudinals>(workspace);
                    workspaceService.CurrentWorkspace.Items.Add(longitudinaseSaved);

                    //Configure workspace children
                    if (workspace.UseSharedShipDataAndLibraries)
                    {
                        longitudinaseSaved.StorageLevel = StorageLevel.Shared;
                        // In shared mode the concept joins the ship data file's shared storage
                        // group, so it is stored alongside that ship data.
                        workspace.AddToSharedStorageGroup("ShipData", shipData.FileName, longitudinaseSaved);
                    }
                    else
                    {
                        longitudinaseSaved.StorageLevel = StorageLevel.Workspace;
                    }

                    longitudinaseSaved.FileName = string.Empty;
                    longitudinaseSaved.LoadDefaultValues();
                }

                // Runs for both a reused and a newly created concept.
                longitudinaseSaved.InitializePluginModels();
            }

            // Clearing first keeps repeated sessions from stacking edit entries.
            EditViewEntries.Clear();
            EditViewEntries.Add(new ControlEntry(typeof(Curves), _hullGirderLoadsControl));
            MainView = new LongitudinalsControl();
        }

        /// <summary>
        /// Handles two cases. A custom change while a user curve is selected and the current item
        /// is in the LongitudinalStrength category makes each curve value raise its sister-changed
        /// notice and then stops. Otherwise only New and Open actions continue.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            try
            {
                if (workspaceChanged.Action == WorkspaceChangeAction.Changed)
                {
                    if (workspaceChanged.ChangeInfo == ChangeIncidents.Custom)
                    {
                        if (this._curveViewModel?.SelectedUserCurve != null)
                        {
                            if (workspaceChanged.Workspace?.CurrentItem?.Category == "LongitudinalStrength")
                            {
                                foreach (CurveValue cv in this._curveViewModel.SelectedUserCurve.CurveValues)
                                {
                                    cv.RaiseSisterHasChanged();
                                }

                                return;
                            }
                        }
                    }
                }

                if (workspaceChanged.Action != WorkspaceChangeAction.New &&
                    workspaceChanged.Action != WorkspaceChangeAction.Open)
                {
                    return;
                }

                // On a new or opened workspace with ship data and a frame table, a fresh
                // Longitudinals concept is created and added each time.
                IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

                if (HasShipData() && HasFrameTable())
                {
                    workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().First();
                    Longitudinals longitudinaseSaved =
                        workspaceService.CreateConcept<Longitudinals>(workspaceService.CurrentWorkspace);

                    foreach (IWorkspaceItem h in workspaceService.CurrentWorkspace.Items)
                    {
                        // If several items are named ShipData, the file name of the last one wins.
                        if (h.Name == "ShipData")
                        {
                            longitudinaseSaved.FileName = h.FileName;
                        }
                    }

                    workspaceService.CurrentWorkspace.Items.Add(longitudinaseSaved);

                    longitudinaseSaved.InitializePluginModels();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// Reacts only to the LongitudinalStrength category. If a Longitudinals concept exists but
        /// ship data is gone, the first such item is removed and the view switches to ShipData; if
        /// none exists, it is either refused with a message or created from the ship data.
        /// </summary>
        private void CategoryChanged(CategoryChanged obj)
        {
            if (obj?.CategoryName != "LongitudinalStrength") return;

            IWorkspaceService workspaceService =
                ServiceContainer.Current.Resolve<IWorkspaceService>();

            if (HasLongitudinalStrength())
            {
                if (HasShipData()) return;

                //remove LongitudinalStrength item
                foreach (IWorkspaceItem longitudinalStrength in workspaceService.CurrentWorkspace.Items.Where(t => t.Category == "LongitudinalStrength"))
                {
                    workspaceService.CurrentWorkspace.Children.Remove(longitudinalStrength as Concept);
                    _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });

                    // Only the first matching item is removed before the loop ends.
                    break;
                }
            }
            else if (!HasLongitudinalStrength())
            {
                if (!HasShipData() || !HasFrameTable())
                {
                    // Alternates the message. Trace: first refused call sets cnt to 1 and shows
                    // the box; the ShipData switch may bring a second call, which sets cnt to 2,
                    // resets it to 0 and returns silently; the next refusal shows the message
                    // again.
                    cnt++;
                    if (cnt > 1)
                    {
                      cnt = 0;
                      return;
                    }
                    MessageBoxResult r = System.Windows.MessageBox.Show("ShipData and FrameTable must be specified", "Missing Data",
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    
                    _eventAggregator.Publish(new CategoryChanged { CategoryName = "ShipData" });

                    return;
                }
               

                if (HasShipData() && HasFrameTable())
                {
       
                    bool b = workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Any();
                    string fileName = "";
                    if (!b)
                    {
                        return;
                    }
                    ShipData.Plugin.Model.ShipData shipData = null;

                    // Builds the path as ClientRoot\RelativePath\Name\FileName; the last item
                    // named ShipData decides it, and shipData stays null if that item is not a
                    // ShipData.
                    foreach (IWorkspaceItem shipdata in workspaceService.CurrentWorkspace.Items.Where(t => t.Name == "ShipData"))
                    {
                        shipData = shipdata as ShipData.Plugin.Model.ShipData;

                        fileName = _pluginStorageService.ClientRoot + "\\"
                                   + workspaceService.CurrentWorkspace.RelativePath
                                   + "\\"
                                   + shipdata.Name
                                   + "\\" + shipdata.FileName;
                    }

                    if (shipData == null) return;

                    //create longitudinal part

                    Longitudinals l = workspaceService
                        .CreateConcept<Longitudinals>(
                            workspaceService.CurrentWorkspace);

                    // Keeps only the last path part, so "root\ws\ShipData\ship.xml" gives
                    // "ship.xml".
                    l.FileName = Path.GetFileName(fileName);
                    workspaceService.CurrentWorkspace.Items.Add(l);

                    // Publishing this category calls this handler again; now a Longitudinals
                    // concept and ship data both exist, so that second call returns at once.
                    _eventAggregator.Publish(new CategoryChanged { CategoryName = "LongitudinalStrength" });

                    Console.WriteLine("Part \"" + l.FileName + "\" added successfully.");
                }
            }
        }


        [XmlIgnore]
        public IUserControl MainView { get; private set; }

        [XmlIgnore]
        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        [XmlIgnore]
        public IList<IUserControl> PropertyTabs
        {
            // A null value here means this plugin offers no property tabs.
            get { return null; }
        }

        [XmlIgnore]
        public IUserControl RibbonControl
        {
            // Every read resets the commands' ship and builds a new ribbon bound to the shared
            // view model.
            get 
            { 
                _longitudinalCommands.ResetShip();

                return new LongitudinalStrengthRibbon(_curveViewModel) {DataContext = _longitudinalCommands}; 
            }
        }

        [XmlIgnore]
        public IUserControl EditView { get { return null; }}

        [XmlIgnore]
        public IList<IControlEntry> EditViewEntries { get; private set; }

        [XmlIgnore]
        public IList<IUserControl> OutputPaneTabs { get { return null; } }

        [XmlIgnore]
        public IList<IControlEntry> OptionsControlEntries { get { return null; } }

        /// <summary>
        /// Counts refused category switches for the message alternation in CategoryChanged.
        /// </summary>
        private int cnt = 0;

        /// <summary>
        /// Each of these helpers resolves the workspace service anew and returns false when there
        /// is no current workspace.
        /// </summary>
        private bool HasShipData()
        {
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            return workspaceService.CurrentWorkspace != null &&
                   workspaceService.CurrentWorkspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Any();            
        }

        private bool HasFrameTable()
        {
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            return workspaceService.CurrentWorkspace != null &&
                   workspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().Any();
        }

        private bool HasLongitudinalStrength()
        {
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            return workspaceService.CurrentWorkspace != null &&
                   workspaceService.CurrentWorkspace.Children.OfType<Longitudinals>().Any();
        }

        /// <summary>
        /// Holds the window from InitialiseDialog until ShowModal and GetSelectedCurve use it; a
        /// later InitialiseDialog replaces it.
        /// </summary>
        private HullGirderLoadSelectorWindow _hullGirderLoadsDialogFromLoads;

        /// <summary>
        /// Uses a separate view model and commands so the dialog does not disturb the plugin's own
        /// selection. The ship comes from the controller only when it is an ICsisShipHolder; its
        /// data set's moment and shear force tables fill a new Curves, which is then selected.
        /// Always returns true.
        /// </summary>
        public bool InitialiseDialog(object editCompartmentController, ShipDataDS.CMomentAndShearForceCurves originalCurve, string lcName, CSRCurveBendingOrShear bendingOrShear, CSRCurveStillwaterOrWave stillwaterOrWave, CSRCurveCondition condition, List<CSRCurveHogOrSag> curveHogOrSag)
        {

            CurveViewModel wvm = new CurveViewModel();
            var ship = (editCompartmentController as ICsisShipHolder)?.Ship;


            Curves curves = new Curves();
            new MomentAndShearForceLoader().LoadFromCMomentAndShearForceValuesTable(curves, ship.ShipData.DataSet);

            LongitudinalStrengthCommands tmpCommands = new LongitudinalStrengthCommands(wvm);
            tmpCommands.SetShip_SpecialInstance(ship);

            wvm.SelectionChanged(new SelectionChanged() { Selected = curves });

            HullGirderLoadSelectorWindow hullGirderLoadWindow = new HullGirderLoadSelectorWindow
            {
                CurveViewModel = wvm,
                LongitudinalCommands = tmpCommands,
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStyle = System.Windows.WindowStyle.ToolWindow,
                Width = 1200,
                Height = 600
            };
            // Passes the load case name and curve filters straight to the window.
            hullGirderLoadWindow.InitialiseDialog(originalCurve, lcName, bendingOrShear, stillwaterOrWave, condition, curveHogOrSag);

            _hullGirderLoadsDialogFromLoads = hullGirderLoadWindow;
            return true;
        }

        /// <summary>
        /// Returns null without showing anything if no dialog was initialised or the view model has
        /// no data set. When the user confirms and the dialog's data set differs from the current
        /// ship data set and holds changes, both curve tables there are cleared, refilled by merge,
        /// and the current Curves are rebuilt from them.
        /// </summary>
        public bool? ShowModal()
        {
            bool? dialogResult = null;
            try
            {
                if (_hullGirderLoadsDialogFromLoads != null)
                {
                    ShipDataDS updates = _hullGirderLoadsDialogFromLoads.CurveViewModel.CurrentShipDataSet();
                    if (updates == null)
                        return dialogResult;

                    // Accepting changes before showing means HasChanges afterwards reflects only
                    // edits made in the dialog.
                    updates.AcceptChanges();
                    dialogResult = _hullGirderLoadsDialogFromLoads.ShowDialog();

                    if (dialogResult ?? false)
                    {

                        ShipData.Plugin.Model.ShipData current = ShipData.Plugin.Model.ShipData.CurrentInstance();

                        ShipDataDS currentDs = current?.CsisShipData.DataSet;

                        if (updates?.HasChanges() == true && currentDs != updates)
                        {
                            bool curveValueChanged = updates.CMomentAndShearForceCurvesTable.GetChanges() !=
                                                     null;
                            bool curveChanged = updates.CCurveValuesTable.GetChanges() != null;

                            if (curveValueChanged || curveChanged)
                            {
                                // The clear, merge and reload steps run between BeginInit and
                                // EndInit on the current data set.
                                currentDs.BeginInit();

                                currentDs.CCurveValuesTable.Clear();
                                currentDs.CMomentAndShearForceCurvesTable.Clear();

                                currentDs.CMomentAndShearForceCurvesTable.Merge(
                                    updates.CMomentAndShearForceCurvesTable);
                                currentDs.CCurveValuesTable.Merge(updates.CCurveValuesTable);

                                // The in-memory curve list is emptied before LoadData so curves
                                // are not listed twice.
                                current.Curves.Curve.Clear();
                                new MomentAndShearForceLoader().LoadData(current.Curves,
                                    currentDs);

                                currentDs.EndInit();

                            }

                        }
                    }
                }
            }
            catch (Exception excep)
            {
                // Errors are logged and not rethrown; the method still resets the ship and returns
                // the result reached so far.
                LogService.Error(excep, true, false);
            }

            // Runs after every call, including early failures inside the try.
            _longitudinalCommands.ResetShip();
            return dialogResult;
        }

        public ShipDataDS.CMomentAndShearForceCurves GetSelectedCurve()
        {
            // Returns null when InitialiseDialog has never run.
            return _hullGirderLoadsDialogFromLoads?.GetSelectedCurve();
        }
    }
}
