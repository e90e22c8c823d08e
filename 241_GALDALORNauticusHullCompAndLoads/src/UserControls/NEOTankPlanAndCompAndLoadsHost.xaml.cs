/*
 * Hosts a WinForms compartments-and-loads editor (SetArrangementTab) inside a WPF control and ties
 * it to a cross-section model that the view model builds. On Loaded it builds the model and a
 * controller, picks the current cross-section extent from the workspace selection, and takes a
 * snapshot of the loads DataSet, fatigue design life and fraction of time at sea. It then sets
 * read-only state from the multi-user and shared-data settings. When the control is hidden, it
 * either applies the grid edits or restores that snapshot if Canceled is set, and then refreshes
 * the compartment mappings. Apply commits the edits, moves the snapshot forward and regenerates
 * hull girder load curves when trading changed; Unloaded unsubscribes and disposes the hosted
 * tool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.ShipRules.GALRETO;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;

namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.UserControls
{
    public partial class NEOTankPlanAndCompAndLoadsHost : System.Windows.Controls.UserControl, IUserControl
    {
        /// <summary>
        /// Used only to build the cross-section component each time the editor is (re)loaded.
        /// </summary>
        private readonly NEOTankPlanAndCompAndLoadsViewModel _viewModel = new NEOTankPlanAndCompAndLoadsViewModel();

        /// <summary>
        /// Null until LoadTankPlanCompAndLoadsCtrl succeeds and null again after Unloaded disposes
        /// it, so callers check it or use ?. before use.
        /// </summary>
        private SetArrangementTab _compLoadsTool;
        /// <summary>
        /// Null when the view model could not build a model; Loaded treats that as a cancel.
        /// </summary>
        private CrossSectionComponent _csc;
        /// <summary>
        /// Snapshot restored when the control is hidden with Canceled set; it is retaken on load
        /// and after every successful Apply, so cancelling reverts only to the last Apply.
        /// </summary>
        private System.Data.DataSet _originalCompAndLoadsDataSet;
        /// <summary>
        /// Each cached double has a separate flag because a double cannot hold a DataSet null; the
        /// flag decides whether the restore calls the Set...Null method or assigns the value.
        /// </summary>
        private bool _originalFatigueDesignLifeDBNull;
        private double _originalFatigueDesignLife;
        private bool _originalFractionTimeAtSeaDBNull;
        private double _originalFractionTimeAtSea;
        /// <summary>
        /// Trading value at load or at the last Apply; a difference from GetTrading triggers
        /// regeneration of the hull girder load curves.
        /// </summary>
        private TradingEnum _originalTrading;
        /// <summary>
        /// Banner created lazily on the first shared-data load and reused afterwards.
        /// </summary>
        private UnlockSharedDataControl _checkoutUI;
        /// <summary>
        /// A default token has a null MessageType, and that null is the marker for "not subscribed"
        /// in Loaded and Unloaded.
        /// </summary>
        SubscriptionToken _multiUserMessageToken;

        object IUserControl.Tag => base.Tag;

        public NEOTankPlanAndCompAndLoadsHost()
        {
            InitializeComponent();
            // Defaults to false, so hiding the control applies edits unless something sets
            // Canceled.
            Canceled = false;
        }

        public bool Canceled { get; set; }

        /// <summary>
        /// Builds the editor, then decides whether it is editable: always read-only under
        /// multi-user, editable only when checked out for shared ship data, and otherwise editable.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadTankPlanCompAndLoadsCtrl();
            // No model means nothing to edit; Canceled stops the hide handler from applying, and
            // the window is closed only when it is the dialog whose type name matches.
            if (_csc == null)
            {
                Canceled = true;
                var win = Window.GetWindow(this);
                if (win != null && win.GetType().Name == "CompAndLoadsDialog")
                    win.Close();
                return;
            }

            // Reset to the enum default so that a null trading column compares equal to
            // GetTrading, which also returns the default for null.
            _originalTrading = 0;
            if (!_csc.Ship.ShipData.CVesselShipDataAttr.IsmTradingNull())
                _originalTrading = GetTrading();

            // In multi-user mode the tool starts read-only; the LockingLocal message handled in
            // MultiUserMessage is what makes it editable.
            if (PluginStorageService.IsMultiUserEnabled)
            {
                _compLoadsTool.SetReadOnly(true);
                return;
            }
            var compAndLoads = CompAndLoads.CurrentInstance();
            var workspace = PluginWorkspace.CurrentInstance();
            if (workspace.UseSharedShipDataAndLibraries)
            {
                // Editable only if the current user holds the checkout of the
                // compartments-and-loads storage.
                var readonlyPart = !workspace.IsCheckedOutToCurrentUser(compAndLoads);
                _compLoadsTool.SetReadOnly(readonlyPart);
                // Subscribe once; a repeated Loaded finds a non-null MessageType and does not add
                // a second handler.
                if (_multiUserMessageToken.MessageType == null)
                {
                    var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                    _multiUserMessageToken = eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
                }
                if (_checkoutUI == null)
                    _checkoutUI = new UnlockSharedDataControl
                    {
                        InfoText =
                            "Compartment and loads are shared with other users and currently not editable. To modify please unlock shared files."
                    };
                // Reassigned on every load so the banner always points at the current storage
                // instance.
                _checkoutUI.DependingStorage = compAndLoads;
                if (readonlyPart)
                {
                    //Insert _checkoutUI at the top of tab panel
                    if (!topPanel.Children.Contains(_checkoutUI))
                        topPanel.Children.Insert(0, _checkoutUI);
                }
                else
                {
                    //Remove _checkoutUI at the top of tab panel
                    if (topPanel.Children.Contains(_checkoutUI))
                        topPanel.Children.Remove(_checkoutUI);
                }
            }
            else
            {
                // The banner may never have been created; Contains with a null element returns
                // false, so nothing is removed.
                if (topPanel.Children.Contains(_checkoutUI))
                    topPanel.Children.Remove(_checkoutUI);
                _compLoadsTool.SetReadOnly(false);
            }



        }

        /// <summary>
        /// Releases the subscription, warns about outdated offshore loads, then leaves and disposes
        /// the hosted tool; exceptions from leaving are shown in a message box rather than
        /// propagated.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_multiUserMessageToken.MessageType != null)
            {
                ServiceContainer.Current.Resolve<IEventAggregator>()?.Unsubscribe(_multiUserMessageToken);
                _multiUserMessageToken = default(SubscriptionToken);
            }
            try
            {
                // Any failure of the offshore check is swallowed so the tool can still be torn
                // down.
                if (_csc?.Ship.ShipData.IsOBBEBEX_Offshore() == true)
                {
                    CheckOldOffshoreLoads(_csc.Ship);
                }
            }
            catch
            {
                // ignored
            }

            try
            {
                if (_compLoadsTool != null)
                {
                    if (_csc != null)
                    {
                        // Detach before the tool is dropped so the component no longer writes to
                        // the workspace message list.
                        _csc.Errors.ListChanged -= Errors_ListChanged;
                    }
                    _compLoadsTool.AfterLeave();

                    // Edits that changed trading without a later Apply still get their load curves
                    // regenerated here.
                    if (_originalTrading != GetTrading())
                        UpdateHullGirderLoadCurves();

                    // Dispose the WinForms child first, then clear both references; the next
                    // Loaded creates a fresh tool.
                    winFormHost.Child.Dispose();
                    _compLoadsTool = null;
                    winFormHost.Child = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Leave Compartments and Loads");
            }
        }

        /// <summary>
        /// Builds the model, configures an EditCompartmentController from the workspace selection
        /// and services, snapshots the editable values, then hosts and enters the tool; if the
        /// model cannot be built, _csc is set to null and nothing else happens.
        /// </summary>
        private void LoadTankPlanCompAndLoadsCtrl()
        {
            var csc = _viewModel.BuildNEOCompModel();
            _csc = csc;
            if (csc != null)
            {
                _csc.Errors.ListChanged += Errors_ListChanged;
                var ship = csc.Ship;

                //Init CtrlCompartment 
                EditCompartmentController ctrl = new EditCompartmentController();
                ctrl.CrossSectionComponent = csc;
                ctrl.SelectedShip = ship;
                // The component is already supplied above, so the controller is told not to load
                // its own.
                ctrl.SkipLoadCSComponent = true;

                var service = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
                if (service != null)
                {
                    ctrl.IsSymmetricGeometryParts = service.IsSymmetricGeometryParts();
                    ctrl.IsSymmetricCompartments = service.IsSymmetricCompartments();
                }

                // The hull girder load selector is the component of the first type in the
                // "LongitudinalStrength" category; it stays null if the service is not a
                // PluginService or the category is missing.
                var category = (ServiceContainer.Current.Resolve<IPluginService>() as PluginService)?.Categories.FirstOrDefault(c => c.Category == "LongitudinalStrength");
                ctrl.HullGirderLoadsDialogue = category?.ComponentTypes.FirstOrDefault()?.Component as IHullGirderLoadSelector;

                var curPluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                // Prefers the selected compartment and falls back to the last unselected one.
                var curCompartment = (curPluginWorkspace?.SelectionContext?.Selected as Compartment) ?? (curPluginWorkspace?.SelectionContext?.UnSelected as Compartment);
                CCompartment csisCompartment = curCompartment?.CsisReference as CCompartment;
                var selectedPart = curPluginWorkspace?.SelectionContext?.Selected as GeometryPartConceptModel;
                if (selectedPart == null)
                    selectedPart = curPluginWorkspace?.SelectionContext?.UnSelected as GeometryPartConceptModel ?? curPluginWorkspace?.CurrentItem as GeometryPartConceptModel;
                var curCrossSectionExtent = selectedPart as GeometryPartConceptModel;
                if (curCrossSectionExtent != null)
                {
                    GeometryPart geoPart = curCrossSectionExtent.GetCompartmentGeometryPart();
                    var name = (curCrossSectionExtent as ICrossSectionPart)?.BrowserNode?.Name ?? curCrossSectionExtent.Name;
                    // The loop does not stop at a match, so when several extents match by ScriptId
                    // or by name, the last one becomes current.
                    foreach (var crossSectionExtent in _csc.CrossSectionExtents)
                    {
                        if ((geoPart != null && crossSectionExtent.ScriptId == geoPart.Name) || crossSectionExtent.Name == name)
                            _csc.Commands.CurrentCrossSectionExtent = crossSectionExtent;
                    }
                }

                // Remembered so it can be restored after EnterTool and AfterEnter, which may
                // change the current extent.
                var orgCrossSectionExtent = _csc.Commands.CurrentCrossSectionExtent;

                // Deleted or detached rows are skipped so the controller is never pointed at a row
                // that no longer exists.
                if (csisCompartment != null && csisCompartment.RowState != System.Data.DataRowState.Deleted && csisCompartment.RowState != System.Data.DataRowState.Detached)
                {
                    ctrl.SelectedCompartmentId = csisCompartment.CCompartment_Id.ToString();
                }

                // With no match from the selection, the first extent is used; with no extents at
                // all, it stays null.
                if (_csc.Commands.CurrentCrossSectionExtent == null && _csc.CrossSectionExtents.Count > 0)
                    _csc.Commands.CurrentCrossSectionExtent = _csc.CrossSectionExtents[0];

                //Save original dataset
                _originalCompAndLoadsDataSet = ship.CompAndLoads.DataSet.Copy();

                // The same null-aware capture is repeated in Apply; the two must stay in step with
                // the restore in the hide handler.
                if (!ship.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull())
                {
                    _originalFatigueDesignLife = ship.ShipData.CVesselShipDataAttr.mFatDesignlife;
                    _originalFatigueDesignLifeDBNull = false;
                }
                else
                {
                    _originalFatigueDesignLifeDBNull = true;
                }

                if (!ship.ShipData.CVesselShipDataAttr.IsmFractionTimeAtSeaNull())
                {
                    _originalFractionTimeAtSea = ship.ShipData.CVesselShipDataAttr.mFractionTimeAtSea;
                    _originalFractionTimeAtSeaDBNull = false;
                }
                else
                {
                    _originalFractionTimeAtSeaDBNull = true;
                }

                _compLoadsTool = new SetArrangementTab();
                // The tool is hosted before entering; Enabled is reset because a previous
                // BeforeEnter failure could have disabled an earlier instance.
                winFormHost.Child = _compLoadsTool;
                _compLoadsTool.Enabled = true;

                //Start
                if (!ctrl.BeforeEnter())
                {
                    // If BeforeEnter fails, no controller is attached, so Apply later finds no
                    // EditCompartmentController and does nothing.
                    _compLoadsTool.Enabled = false;
                }
                else
                {
                    // Every CtrlToolBase in the tool's control tree must share this controller
                    // before EnterTool runs.
                    SetControllerOnTools(_compLoadsTool, ctrl);

                    // this is used when the Compartments and Loads is used from the Compartment and Loads editor
                    _compLoadsTool.UsedFromCompAndLoadsEditor = true;

                    //Enter
                    _compLoadsTool.EnterTool();
                    ctrl.AfterEnter();

                    // Put back the extent chosen from the selection if entering the tool replaced
                    // it.
                    if (orgCrossSectionExtent != null)
                    {
                        if (_csc.Commands.CurrentCrossSectionExtent != orgCrossSectionExtent)
                        {
                            _csc.Commands.CurrentCrossSectionExtent = orgCrossSectionExtent;
                        }
                    }

                    // Grid selections are forwarded to the workspace through
                    // Ctrl_CsisCompSelected.
                    ctrl.CsisCompSelected += Ctrl_CsisCompSelected;
                }

                if (ship.ShipData.IsOBBEBEX_Offshore())
                {
                    CheckOldOffshoreLoads(ship);
                }
            }
        }

        /// <summary>
        /// Clears the "Outdated loads" category and then adds at most one warning, which is raised
        /// by the first load condition that has a master OID and mType 31; the early return
        /// prevents duplicate warnings.
        /// </summary>
        private static void CheckOldOffshoreLoads(CsisShip ship)
        {
            if (ship.ShipData.IsOBBEBEX_Offshore())
            {
                LogService.ClearMessageCategory("Outdated loads");

                foreach (var item in ship.CompAndLoads.DataSet.CLoadConditionTable.Select())
                {
                    var loadCase = (CLoadCondition)item;
                    if (!loadCase.IsmMasterC_OIDNull() && !loadCase.IsmTypeNull() && loadCase.mType == 31)
                    {
                        LogService.WarningMessage("Outdated loads", "This workspace is from an older version where transit loads and survival loads were combined.\nIt is highly recommended to:\n 1. Delete existing transit loads and create new separate transit and survival loads.\n 2. Enter 'Hull girder loads' and press Reset curve data.");
                        return;
                    }
                }
            }
        }
        
        /// <summary>
        /// Mirrors a grid selection into the workspace, but only while the tool is visible and the
        /// workspace is in compartment-selection context. Ids are parsed as integers and matched to
        /// CsisMapping in the current geometry part; for example, CompIds {"5","5","x"} gives at
        /// most one compartment, since "x" fails to parse and the repeated 5 is filtered.
        /// </summary>
        private void Ctrl_CsisCompSelected(object sender, CompartmentSelectedEventArgs e)
        {
            if (_compLoadsTool.Visible)
            {
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

                var curPluginWorkspace =
                    ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

                var geoPart = ((curPluginWorkspace?.CurrentItem as GeometryPartConceptModel)?.GetCompartmentGeometryPart());
                if (geoPart != null)
                {
                    if (curPluginWorkspace?.SelectionContext.CurrentHelpContext == SelectionContext.COMPARTMENT_SELECTION)
                    {
                        List<object> selectedsLst = new List<object>();
                        foreach (string id in e.CompIds)
                        {
                            int csisCompId;
                            if (int.TryParse(id, out csisCompId))
                            {
                                var comp = geoPart?.Compartments.FirstOrDefault(p => p.CsisMapping == csisCompId);
                                if (comp != null && !selectedsLst.Contains(comp))
                                {
                                    selectedsLst.Add(comp);
                                }
                            }
                        }

                        // The selection is replaced even when no ids matched, which clears the
                        // workspace selection.
                        curPluginWorkspace.SelectionContext.SelectedObjects = selectedsLst;
                        eventAggregator.Publish(new SelectionChanged { Sender = this, Item = curPluginWorkspace.CurrentItem, Selected = (List<object>)curPluginWorkspace.SelectionContext.SelectedObjects });
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole message category on every change instead of patching it, so the
        /// workspace list always equals _csc.Errors; nothing is posted when the current workspace
        /// is not a PluginWorkspace.
        /// </summary>
        private void Errors_ListChanged(object sender, ListChangedEventArgs e)
        {
            const string msgCategory = "Compartments and Loads";
            var messages = _csc.Errors.ToList();
            var workspace =
                ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace != null)
            {
                workspace.ClearMessageCategory(msgCategory);
                foreach (var message in messages)
                {
                    workspace.AddMessage(message.Type, msgCategory, message.Text, null, message.Description);
                }
                workspace.NotifyMessageListChanged();
            }
        }

        /// <summary>
        /// Depth-first walk of the WinForms control tree that gives every CtrlToolBase the same
        /// controller.
        /// </summary>
        private void SetControllerOnTools(System.Windows.Forms.Control control, IController ctrl)
        {
            if (control is CtrlToolBase)
            {
                (control as CtrlToolBase).Controller = ctrl;
            }
            foreach (System.Windows.Forms.Control childControl in control.Controls)
            {
                SetControllerOnTools(childControl, ctrl);
            }
        }

        internal void MultiUserMessage(MultiUserMessage message)
        {
            // Ignores messages whose item group does not include the compartments-and-loads
            // storage.
            if (message.ItemGroup.Any(item => item is CompAndLoads))
                switch (message.Action)
                {
                    // The local lock grants edit rights, so the banner goes and the tool becomes
                    // editable.
                    case EnumMultiUserAction.LockingLocal:
                        if (topPanel.Children.Contains(_checkoutUI))
                            topPanel.Children.Remove(_checkoutUI);
                        _compLoadsTool?.SetReadOnly(false);
                        break;
                    // Unlocking makes the tool read-only again; the banner is not re-added here.
                    case EnumMultiUserAction.UnlockingLocal:
                        _compLoadsTool?.SetReadOnly(true);
                        break;
                    // Rebuilds the editor from refreshed data, then sets read-only state from the
                    // current checkout status.
                    case EnumMultiUserAction.Refreshing:
                        LoadTankPlanCompAndLoadsCtrl();
                        var isCheckedOutToUs = PluginWorkspace.CurrentInstance().IsCheckedOutToCurrentUser(CompAndLoads.CurrentInstance());
                        _compLoadsTool?.SetReadOnly(!isCheckedOutToUs);
                        break;
                    case EnumMultiUserAction.DeletingLocal:
                        // Before the shared data is saved, the grid edits are committed into the ship
                        // data. When the tool is read-only, Apply does nothing.
                        Apply();
                        break;
                }
        }

        /// <summary>
        /// Leaving the editor is tied to visibility: on hide it applies or reverts, then refreshes
        /// compartment mappings. Changes before the first Loaded are ignored.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsLoaded)
                return;

            try
            {
                if (!(bool)e.NewValue && _compLoadsTool != null)
                {
                    var ctrl = _compLoadsTool.Controller as EditCompartmentController;
                    // Set before Apply so the tool knows it is being left while the grids are
                    // committed.
                    _compLoadsTool.IsLeaving = true;

                    //Leave
                    if (!Canceled)
                    {
                        Apply();
                    }
                    // A separate check rather than else: a revert happens only when Canceled is
                    // set, and in that case Apply was skipped.
                    if (Canceled)
                    {
                        //Get changes from dataset after current operation
                        if (ctrl != null)
                        {
                            // The snapshot is merged into the existing DataSet object instead of
                            // replacing it, so everything holding that DataSet sees the restored
                            // rows; BeginInit and EndInit bracket the bulk change.
                            ctrl.Ship.CompAndLoads.DataSet.BeginInit();
                            ctrl.Ship.CompAndLoads.DataSet.Clear();
                            ctrl.Ship.CompAndLoads.DataSet.Merge(_originalCompAndLoadsDataSet);
                            ctrl.Ship.CompAndLoads.DataSet.EndInit();

                            if (_originalFatigueDesignLifeDBNull)
                            {
                                ctrl.Ship.ShipData.CVesselShipDataAttr.SetmFatDesignlifeNull();
                            }
                            else
                            {
                                ctrl.Ship.ShipData.CVesselShipDataAttr.mFatDesignlife = _originalFatigueDesignLife;
                            }

                            if (_originalFractionTimeAtSeaDBNull)
                            {
                                ctrl.Ship.ShipData.CVesselShipDataAttr.SetmFractionTimeAtSeaNull();
                            }
                            else
                            {
                                ctrl.Ship.ShipData.CVesselShipDataAttr.mFractionTimeAtSea = _originalFractionTimeAtSea;
                            }
                        }
                    }

                    // Runs after both apply and revert so workspace compartments match the ship
                    // data; only compartments whose mapping passes CSISCompartmentMappingOk are
                    // updated.
                    if (ctrl != null)
                    {
                        var curPluginWorkspace =
                            ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                        if (curPluginWorkspace != null)
                        {
                            // ToList takes a copy of the children before the mapping updates run.
                            foreach (var geoPartcormodel in curPluginWorkspace.Children.OfType<GeometryPartConceptModel>().ToList())
                            {
                                var geoPart = geoPartcormodel.GetCompartmentGeometryPart();
                                if (geoPart != null)
                                    foreach (var comp in geoPart.Compartments)
                                    {
                                        if (comp.CSISCompartmentMappingOk(ctrl.Ship))
                                            comp.UpdateJoinedCSISCompartmentMapping(ctrl.Ship);
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Leave Compartments and Loads");
            }
        }

        /// <summary>
        /// Does nothing when no controller is attached or the tool is read-only. Otherwise it moves
        /// grid edits into the ship data, moves the cancel snapshot forward and publishes
        /// CompartmentChanged.
        /// </summary>
        public void Apply()
        {
            var ctrl = (_compLoadsTool?.Controller as EditCompartmentController);

            if (ctrl != null && !_compLoadsTool.IsReadOnly)
            {
                // Grid contents are committed before anything reads the DataSet below.
                _compLoadsTool.UpdateShipDsFromGrids();

                if (ctrl.IsSymmetricModel)
                {
                    // Symmetric models need mirrored compartment names recomputed from the updated
                    // data.
                    CompartmentsDSF.UpdateMirroredCompartmentNames(ctrl.Ship.CompAndLoads.DataSet);
                }

                _originalCompAndLoadsDataSet = ctrl.Ship.CompAndLoads.DataSet.Copy();

                if (!ctrl.Ship.ShipData.CVesselShipDataAttr.IsmFatDesignlifeNull())
                {
                    _originalFatigueDesignLife = ctrl.Ship.ShipData.CVesselShipDataAttr.mFatDesignlife;
                    _originalFatigueDesignLifeDBNull = false;
                }
                else
                {
                    _originalFatigueDesignLifeDBNull = true;
                }

                if (!ctrl.Ship.ShipData.CVesselShipDataAttr.IsmFractionTimeAtSeaNull())
                {
                    _originalFractionTimeAtSea = ctrl.Ship.ShipData.CVesselShipDataAttr.mFractionTimeAtSea;
                    _originalFractionTimeAtSeaDBNull = false;
                }
                else
                {
                    _originalFractionTimeAtSeaDBNull = true;
                }

                // Regenerate the curves only when trading differs from the baseline, then move the
                // baseline so Unloaded does not regenerate them again.
                if (_originalTrading != GetTrading())
                {
                    //Update hull girder load curves
                    UpdateHullGirderLoadCurves();
                    _originalTrading = GetTrading();
                }
                ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new CompartmentChanged
                {
                    Sender = this,
                    Selected = null
                });
            }
        }

        /// <summary>
        /// Returns the enum default when there is no model or the trading column is null, matching
        /// the reset value used in Loaded.
        /// </summary>
        TradingEnum GetTrading()
        {
            var res = default(TradingEnum);
            if (_csc != null && !_csc.Ship.ShipData.CVesselShipDataAttr.IsmTradingNull())
                res = (TradingEnum)_csc.Ship.ShipData.CVesselShipDataAttr.mTrading;
            return res;
        }

        /// <summary>
        /// Requires _csc to be set; callers only reach it after a model was built.
        /// </summary>
        public void UpdateHullGirderLoadCurves()
        {
            GALRETOCommands_HullGirderLoads cmd = new GALRETOCommands_HullGirderLoads(_csc.Ship);
            cmd.InitializeMomentAndShearForceCurves(true);
        }
    }
}
