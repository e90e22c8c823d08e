using System;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using CreatePlaneLongBulkheadsCommand = GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreatePlaneLongBulkheads;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.CrossSection.Plugin;

//The cross section commands.
public partial class CrossSectionCommands : GALDALOR.Commons.Plugin.Model.Observable {
    #region InnerBottom
    //Gets or sets whether the inner bottom ui is open (bound to the "InnerBottomRibbonButton.IsChecked" property).
    public bool IsCreateInnerBottomOpen {
        get { return _isCreateInnerBottomOpen; }
        set {
            if (value != _isCreateInnerBottomOpen) {
                if (value) {
                    // Only one creation dialog is open at a time; opening this one first closes
                    // any other docked dialog, whose Unloaded handler then clears its own flag.
                    CloseAllDockDialogs();
                    CreateInnerBottomDlg dlg =
                        new CreateInnerBottomDlg(_createInnerBottomVm, this);
                    // Unloaded sets the property back to false when the dialog is closed some
                    // other way; the inequality check then turns the second call from the Close
                    // branch into a no-op, so closing does not recurse.
                    dlg.Unloaded += DlgInnerBottom_Unloaded;
                    // The flag takes the result of ShowFloating, so if the dialog fails to show
                    // the property stays false and a later set to true tries again.
                    _isCreateInnerBottomOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_INNER_BOTTOM, false);
                    dlg.EnableCoordinatePicker(
                        GridPickerMode.YCoordinate,
                        ObjectPickerMode.Disabled);
                } else {
                    // Close triggers Unloaded, which sets this property to false again; the flag
                    // is only cleared after Close returns, so the re-entrant call still sees true
                    // and calls Close a second time before the outer call finishes.
                    _dockDialogService.Close(DIALOG_TITLE_INNER_BOTTOM);
                    _isCreateInnerBottomOpen = false;
                }
            }
        }
    }
    //Handles the dialog unloaded event.
    private void DlgInnerBottom_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
        IsCreateInnerBottomOpen = false;
    }

    //Create a new inner bottom.
    public void CreateInnerBottom() {
        IsCreateInnerBottomOpen = true;
    }

    //Cancel creating a new inner bottom.
    public void CancelInnerBottom() {
        IsCreateInnerBottomOpen = false;
    }

    //Returns whether it is possible to create an inner bottom in the current ship part.
    public bool CanCreateInnerBottom() {
        // An inner bottom needs an existing outer shell bottom side and is allowed only once per
        // part.
        return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined() && !csPart.IsInnerBottomDefined());
    }

    //Creates a new inner bottom based on the existing ship part.
    public void AddInnerBottom() {
        try {
            using (new SuspendDataFlowServiceScope(false)) {
                // The dialog is closed before the geometry is built, so the values are read from
                // the view model, which outlives the dialog.
                IsCreateInnerBottomOpen = false;
                MouseCursor.SetBusyState();
                //Get the selected ship part
                var csPart = GetCrossSectionPart();
                // With no selected cross section part nothing is created, and the dialog stays
                // closed.
                if (csPart is null) return;

                var id = _createInnerBottomVm.PanelName;

                // A false result from the command means nothing was built, so the change
                // notifications are skipped.
                if (!GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateDecksCommand.CreateInnerBottom(csPart,
                    new ViewModels.DeckEntry() {
                        Axis = GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Horizontal,
                        ID = id,
                        PositionStartParameter = _createInnerBottomVm.HeightCentreline,
                        PositionEndParameter = _createInnerBottomVm.HeightCentreline,
                        FunctionType = GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.InnerBottomCurvedPlateFunction
                    }
                )) { return; }

                //Update the dependencies
                csPart.OnGeometryChanged();
                // Geometry is rebuilt on the part before the event is published, so subscribers
                // see the updated state.
                eventAggregator.Publish(new CrossSectionChanged(
                    CrossSectionChangeAction.Changed,
                    CrossSectionChangeMode.Geometry,
                    csPart));
            }
        } catch (Exception exc) {
            // Any failure while building is logged as a warning and not rethrown, so the UI stays
            // usable.
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }

    //Gets or sets whether the inner bottom hopper ui is open (bound to the "InnerBottomRibbonButton.IsChecked" property).
    public bool IsCreateInnerBottomHopperOpen {
        get { return _isCreateInnerBottomHopperOpen; }
        set {
            if (value != _isCreateInnerBottomHopperOpen) {
                if (value) {
                    CloseAllDockDialogs();
                    var dlg = new CreateInnerBottomHopperDlg(_createInnerBottomHopperVm, this);
                    dlg.Unloaded += DlgInnerBottomHopper_Unloaded;
                    _isCreateInnerBottomHopperOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_INNER_BOTTOM_HOPPER, false);
                    //Enable the picker
                    dlg.EnableCoordinatePicker(
                        GridPickerMode.XCoordinate_YCoordinate_ZCoordinate,
                        ObjectPickerMode.Disabled);                        
                } else {
                    _dockDialogService.Close(DIALOG_TITLE_INNER_BOTTOM_HOPPER);
                    _isCreateInnerBottomHopperOpen = false;
                }
            }
        }
    }

    //Handles the dialog unloaded event.
    private void DlgInnerBottomHopper_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
        IsCreateInnerBottomHopperOpen = false;
    }

    //Creates a new inner bottom hopper with sloping bottom plate.
    public void CreateInnerBottomHopper() {
        IsCreateInnerBottomHopperOpen = true;
    }

    //Returns whether it is possible to create an inner bottom in the current ship part.
    public bool CanCreateInnerBottomHopper() {
        // A hopper is refused once an inner skin exists on the part.
        return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined() && !csPart.IsInnerSkinDefined());
    }

    //Cancels creating a new inner bottom hopper.
    internal void CancelInnerBottomHopper() {
        IsCreateInnerBottomHopperOpen = false;
    }

    //Creates a new inner bottom hopper based on the existing ship part.
    internal void AddInnerBottomHopper() {
        try {
            using (new SuspendDataFlowServiceScope(false)) {
                IsCreateInnerBottomHopperOpen = false;
                MouseCursor.SetBusyState();

                //Get the selected ship part
                var csPart = GetCrossSectionPart();
                if (csPart is null) return;

                //Create the inner bottom hopper                
                string panelName = _createInnerBottomHopperVm.PanelName;
                // Unlike the inner bottom, this call returns no success flag, so the notifications
                // are always sent after it returns.
                GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateInnerBottomSideCommand.CreateInnerBottomHopper(csPart, panelName, 
                    _createInnerBottomHopperVm.HeightCentreline,
                    _createInnerBottomHopperVm.YKnuckle1,
                    _createInnerBottomHopperVm.ZKnuckle1,
                    _createInnerBottomHopperVm.ZKnuckle2, 
                    true);
                
                //Update the dependencies
                csPart.OnGeometryChanged();
                eventAggregator.Publish(new CrossSectionChanged(
                    CrossSectionChangeAction.Changed,
                    CrossSectionChangeMode.Geometry,
                    csPart));
                // Selects the new hopper so the UI focuses on it after creation.
                eventAggregator.Publish(new SelectionChanged {
                    Item = csPart,
                    Selected = csPart.InnerBottomHopper,
                    Sender = this
                });
            }
        } catch (Exception exc) {
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }
    #endregion

    #region InnerBottomSide
    //Gets or sets whether the inner bottom side ui is open (bound to the "InnerBottomRibbonButton.IsChecked" property).
    public bool IsCreateInnerBottomSideOpen {
        get { return _isCreateInnerBottomSideOpen; }
        set {
            if (value != _isCreateInnerBottomSideOpen) {
                if (value) {
                    CloseAllDockDialogs();
                    CreateInnerBottomSideDlg dlg = new CreateInnerBottomSideDlg(_createInnerBottomSideVm, this);
                    dlg.Unloaded += DlgInnerBottomSide_Unloaded;
                    _isCreateInnerBottomSideOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_INNER_BOTTOM_SIDE, false);
                    //Enable the picker
                    dlg.EnableCoordinatePicker(
                        GridPickerMode.XCoordinate_YCoordinate_ZCoordinate,
                        ObjectPickerMode.Disabled);                        
                } else {
                    _dockDialogService.Close(DIALOG_TITLE_INNER_BOTTOM_SIDE);
                    _isCreateInnerBottomSideOpen = false;
                }
            }
        }
    }

    //Handles the dialog unloaded event.
    private void DlgInnerBottomSide_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
        IsCreateInnerBottomSideOpen = false;
    }

    //Create a new inner bottom side.
    public void CreateInnerBottomSide() {
        IsCreateInnerBottomSideOpen = true;
    }

    //Returns whether it is possible to create an inner bottom in the current ship part.
    public bool CanCreateInnerBottomSide() {
        // Needs the full outer shell, not only the bottom side, and no inner skin yet.
        return CanCreate(csPart => csPart.IsOuterShellDefined() && !csPart.IsInnerSkinDefined());
    }

    //Creates a new inner bottom side based on the existing ship part.
    internal void AddInnerBottomSide() {
        try {
            using (new SuspendDataFlowServiceScope(false)) {
                IsCreateInnerBottomSideOpen = false;

                MouseCursor.SetBusyState();
                    
                //Get the selected ship part
                var csPart = GetCrossSectionPart();
                if (csPart is null) return;
                
                //Create the inner bottom side
                string panelName = _createInnerBottomSideVm.PanelName;
                GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateInnerBottomSideCommand.CreateInnerBottomSide(csPart, panelName,
                    _createInnerBottomSideVm.HeightCentreline,
                    _createInnerBottomSideVm.YKnuckle1,
                    _createInnerBottomSideVm.ZKnuckle1,
                    _createInnerBottomSideVm.YKnuckle2,
                    _createInnerBottomSideVm.ZKnuckle2,
                    true);
                
                //Update the dependencies
                csPart.OnGeometryChanged();
                eventAggregator.Publish(new CrossSectionChanged(
                    CrossSectionChangeAction.Changed,
                    CrossSectionChangeMode.Geometry,
                    csPart));
                // Selects the newly created inner bottom side.
                eventAggregator.Publish(new SelectionChanged {
                    Item = csPart,
                    Selected = csPart.InnerBottomSide,
                    Sender = this
                });
            }
        } catch (Exception exc) {
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }

    //Cancels creating a new inner bottom side.
    internal void CancelInnerBottomSide() {
        IsCreateInnerBottomSideOpen = false;
    }
    #endregion
    
    #region Inner Side
    //Create a plane.
    public void CreateInnerSide() {
        IsCreateInnerSideOpen = true;
    }

    //Returns whether it is possible to create a plane in the current ship part.
    public bool CanCreateInnerSide()
    {
        // An inner side needs an outer shell bottom side and a deck-like panel, and is refused if
        // an inner side, inner hopper or top wing is already defined.
        return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined() && csPart.IsDeckLikePanelDefined() && !csPart.IsInnerSideDefined() && !csPart.IsInnerHopperDefined() && !csPart.IsTopWingDefined());
    }
    
    //Gets or sets whether the create plane ui is open (bound to the "PlaneRibbonButton.IsChecked" property).
    public bool IsCreateInnerSideOpen {
        get { return _isCreateInnerSideOpen; }
        set {
            if (value != _isCreateInnerSideOpen) {
                if (value) {
                    CloseAllDockDialogs();
                    CreateInnerSideDlg dlg = new CreateInnerSideDlg(_createInnerSideVm, this);
                    dlg.Unloaded += DlgInnerSide_Unloaded;
                    _isCreateInnerSideOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_INNER_SIDE, false);
                    dlg.EnableCoordinatePicker(
                        GridPickerMode.XCoordinate,
                        ObjectPickerMode.Disabled);                        
                } else {
                    _dockDialogService.Close(DIALOG_TITLE_INNER_SIDE);
                    _isCreateInnerSideOpen = false;
                }
            }
        }
    }

    //Handles the dialog unloaded event.
    private void DlgInnerSide_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
        IsCreateInnerSideOpen = false;
    }

    //Creates a new inner side based on the existing ship part.
    internal void AddInnerSide() {
        try {
            using (new SuspendDataFlowServiceScope(false)) {
                IsCreateInnerSideOpen = false;
                MouseCursor.SetBusyState();
                //Get the selected ship part
                var csPart = GetCrossSectionPart();
                if (csPart is null) return;

                //Create a new longitudinal plane girder
                var longitudinalPlaneBulkheadEntry = new LongitudinalPlaneBulkheadEntry {
                    Axis = GALDALOR.Commons.SurfaceGeometry.EnumIntersectPlane.Longitudinal,
                    ID = _createInnerSideVm.PanelName,
                    PositionStartParameter = _createInnerSideVm.YPosition,
                    PositionEndParameter = _createInnerSideVm.YPosition,
                    FunctionType = GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.InnerSideCurvedPlateFunction
                };

                // The inner side is a longitudinal plane at a fixed Y: start and end parameters
                // are both the Y position.
                if (!CreatePlaneLongBulkheadsCommand.CreateInnerSide(csPart, longitudinalPlaneBulkheadEntry)) { return; }
                
                //Update the dependencies
                csPart.OnGeometryChanged();
                eventAggregator.Publish(new CrossSectionChanged(
                    CrossSectionChangeAction.Changed,
                    CrossSectionChangeMode.Geometry,
                    csPart));
            }
        } catch (Exception exc) {
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }

    //Cancels creating a new plane.
    internal void CancelInnerSide() {
        IsCreateInnerSideOpen = false;
    }
    #endregion

    #region Inner bottom girders

    //Gets whether the inner bottom girder ui is open (bound to the "DoubleBottomRibbonButton.IsChecked" property).
    public bool IsCreateDoubleBottomGirdersOpen
    {
        get { return _isCreateDoubleBottomGirdersOpen; }
        set
        {
            if (value != _isCreateDoubleBottomGirdersOpen)
            {
                if (value)
                {
                    //Show the dialog
                    CloseAllDockDialogs();
                    
                    //Create the view model
                    _girdersViewModel = new CreateGirdersViewModel();
                    
                    //Create the content
                    var dlg = new CreateStringerGirderDlg(this)
                    {
                        DataContext = _girdersViewModel
                    };
                    dlg.Unloaded += DlgGirder_Unloaded;
                    
                    //Show the dialog
                    _isCreateDoubleBottomGirdersOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_NEW_GIRDERS, false);
                    dlg.EnableCoordinatePicker(
                        GridPickerMode.XCoordinate,
                        ObjectPickerMode.Disabled);                        
                }
                else
                {
                    _dockDialogService.Close(DIALOG_TITLE_NEW_GIRDERS);
                    _isCreateDoubleBottomGirdersOpen = false;
                }
            }
        }
    }

    //Handles the dialog unloaded event.
    private void DlgGirder_Unloaded(object sender, System.Windows.RoutedEventArgs e)
    {
        IsCreateDoubleBottomGirdersOpen = false;
    }

    //Create a new inner bottom stringer girder.
    public void CreateDoubleBottomGirders()
    {
        IsCreateDoubleBottomGirdersOpen = true;
    }

    //Cancel creating a new inner bottom stringer girder.
    public void CancelDoubleBottomGirders()
    {
        IsCreateDoubleBottomGirdersOpen = false;
    }

    //Create inner bottom stringer girders.
    public void AddDoubleBottomGirders(ObservableCollection<GirderEntry> planeList)
    {
        try
        {   using (new SuspendDataFlowServiceScope(false)) {
                // Unlike the other add methods, the dialog stays open if no part is selected, and
                // is closed only after the command runs.
                var csPart = GetCrossSectionPart();
                if (csPart is null) return;
                MouseCursor.SetBusyState();
                // The list is copied, so the command works on a snapshot independent of later
                // changes to the bound collection.
                if (CreateDoubleBottomGirdersCommand.Create(csPart, planeList.ToList()))
                {
                    csPart.OnGeometryChanged();
                    eventAggregator.Publish(new CrossSectionChanged(
                        CrossSectionChangeAction.Changed,
                        CrossSectionChangeMode.Geometry,
                        csPart));
                }
                IsCreateDoubleBottomGirdersOpen = false;
            }
        }
        catch (Exception exc)
        {
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }

    //Returns whether it is possible to create Inner bottom stringers in the current ship part.
    public bool CanCreateDoubleBottomGirders()
    {
        //An inner bottom must be defined
        return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined() && csPart.IsInnerBottomDefined());
    }
    #endregion

    #region Custom stringers
    //Returns whether it is possible to create a custom stringer in the currently selected panel
    public static bool CanCreateGirderStringer() {
        return CanCreate(
            csPart => csPart.IsOuterShellBottomSideDefined());
    }

    //Create a custom stringer.
    private void CreateGirderStringer() {
        _girderClickViewModel = new CreateGirderClickViewModel();
        _girderClickViewModel.EnablePointPicker();
    }
    //Create a custom stringer.
    public static void CreateGirderStringer(
        string yPos, string zPos, GALDALOR.Commons.SurfaceGeometry.EnumCoordinate coord,
        GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase panel, GALDALOR.Commons.SurfaceConcepts.UVSegment segment) {
        try {
            using (new SuspendDataFlowServiceScope(false)) {
                //Get the selected ship part
                if (Workspace.CurrentItem is not CrossSectionPart csPart) return;

                //Create the web and face flange girder
                CreateGirderStringerDlg dlg = new CreateGirderStringerDlg {
                    Owner = System.Windows.Application.Current.MainWindow
                };
                dlg.Owner = System.Windows.Application.Current.MainWindow;
                // ShowDialog returns a nullable bool; only an explicit OK (true) creates the
                // stringer.
                if (dlg.ShowDialog() == true) {
                    MouseCursor.SetBusyState();
                    // Dimensions are saved before the command reads them from the view model.
                    dlg.ViewModel.SaveDimensions(dlg.ViewModel.TypeL);
                    GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateGirderStringerCommand.CreateGirderStringer(csPart, dlg.Name,
                        panel, segment,
                        coord, yPos, zPos,
                        dlg.ViewModel.WebHeight.Expression, dlg.ViewModel.FlangeBreadth.Expression, dlg.ViewModel.WebThickness.Expression, dlg.ViewModel.FlangeThickness.Expression,
                        !dlg.ViewModel.TypeL, dlg.ViewModel.WebOrientations, dlg.ViewModel.FlangeOrientations, dlg.ViewModel.PanelSides, dlg.ViewModel.SelectedMaterial?.mId ?? 1);
                    csPart.OnGeometryChanged();
                    // Publishing is skipped if no aggregator is registered.
                    var evAg = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
                    evAg?.Publish(new CrossSectionChanged(
                        CrossSectionChangeAction.Changed,
                        CrossSectionChangeMode.Geometry,
                        csPart));
                    evAg?.Publish(new SelectionChanged { Item = csPart });
                }
            }
        } catch (Exception exc) {
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }

    #endregion

    #region OuterShell
    //Create a new outer shell.
    public void CreateOuterShell() {
        try {
            using (new SuspendDataFlowServiceScope(false)) {
                CreateOuterShellDlg dlg = new CreateOuterShellDlg(_createOuterShellVm) {
                    Owner = System.Windows.Application.Current.MainWindow
                };
                // A modal dialog is used here, so creation runs only after the user confirms.
                if (dlg.ShowDialog() == true) {
                    MouseCursor.SetBusyState();

                    //Get the selected ship part
                    var csPart = GetCrossSectionPart();
                    if (csPart is null) return;
                    
                    string panelName = _createOuterShellVm.PanelName;
                    
                    // The strength deck panel is always created with the fixed name "Strength
                    // Deck" together with the outer shell.
                    GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateOuterShellCommand.CreateOuterShell(csPart, panelName, "Strength Deck",
                        _createOuterShellVm.BilgeRadius,
                        _createOuterShellVm.DeckCamber,
                        _createOuterShellVm.DeckCamberKnuckle,
                        _createOuterShellVm.DeckCornerRadius,
                        _createOuterShellVm.RiseOfFloor,
                        _createOuterShellVm.RiseOfFloorKnuckle,
                        _createOuterShellVm.DeckOverstand, true);
                    
                    //Update the dependencies
                    csPart.OnGeometryChanged();
                    // This is the only path that publishes Created rather than Changed, since it
                    // builds the part's base geometry.
                    eventAggregator.Publish(new CrossSectionChanged(
                        CrossSectionChangeAction.Create,
                        CrossSectionChangeMode.Geometry,
                        csPart));
                }
            }
        } catch (Exception exc) {
            // Failures here are logged as errors with the method name, not as modelling warnings.
            System.Console.WriteLine(exc.Message);
            GALDALOR.Commons.Plugin.Service.LogService.ErrorFormat(
                    "Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), exc);
        }
    }

    //Returns whether it is possible to create an outer shell  in the current ship part.
    public bool CanCreateOuterShell()
    {
        // The outer shell can only be created while neither the bottom side nor the deck part
        // exists.
        return CanCreate(csPart => !csPart.IsOuterShellBottomSideDefined() && !csPart.IsOuterShellDeckDefined());
    }
    
    //Creates a new outer shell  based on the existing ship part.
    public void CreateOuterShellDeck()
    {
        try
        {   using (new SuspendDataFlowServiceScope(false)) {
                CreateOuterShellTopDeckDlg dlg = new CreateOuterShellTopDeckDlg(_createStrengthDeckVm) {
                    Owner = System.Windows.Application.Current.MainWindow
                };
                if (dlg.ShowDialog() == true) {
                    MouseCursor.SetBusyState();
                    var csPart = GetCrossSectionPart();
                    if (csPart is null) return;
                    string panelName = _createStrengthDeckVm.PanelName;                
                    GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateOuterShellCommand.CreateStrengthDeck(csPart, panelName,
                        _createStrengthDeckVm.DeckCamber,
                        _createStrengthDeckVm.DeckCamberKnuckle,
                        _createStrengthDeckVm.Split);
                    csPart.OnGeometryChanged();
                    eventAggregator.Publish(new CrossSectionChanged(
                        CrossSectionChangeAction.Changed,
                        CrossSectionChangeMode.Geometry,
                        csPart));
                }
            }
        }
        catch (Exception exc)
        {
            GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, exc.Message, exc);
        }
    }
    
    //Returns whether it is possible to create an outer deck in the current ship part.
    public bool CanCreateOuterShellDeck()
    {
        //Outer shell deck must be missing, decks must be defined - starting from lower deck
        return CanCreate(csPart => !csPart.IsOuterShellDeckDefined() && csPart.IsSideDefined());
    }

    //Gets or sets whether the top wing ui is open (bound to the "TopWingRibbonButton.IsChecked" property).
    public bool IsCreateTopWingTankOpen {
        get { return _isCreateTopWingTankOpen; }
        set {
            if (value != _isCreateTopWingTankOpen) {
                if (value) {
                    CloseAllDockDialogs();
                    CreateTopWingTankDlg dlg = new CreateTopWingTankDlg(_createTopWingTankVm, this);
                    dlg.Unloaded += DlgTopWingTank_Unloaded;
                    _isCreateTopWingTankOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_TOP_WING_TANK,
                        false);
                    //Enable the picker
                    dlg.EnableCoordinatePicker(
                        GridPickerMode.YCoordinate,
                        ObjectPickerMode.Disabled);
                } else {
                    _dockDialogService.Close(DIALOG_TITLE_TOP_WING_TANK);
                    _isCreateTopWingTankOpen = false;
                }
            }
        }
    }

    //Handles the dialog unloaded event.
    private void DlgTopWingTank_Unloaded(object sender, System.Windows.RoutedEventArgs e) {
        IsCreateTopWingTankOpen = false;
    }

    //Create a new top wing tank in the current ship part.
    public void CreateTopWingTank() {
        IsCreateTopWingTankOpen = true;
    }

    //Returns whether it is possible to create a top wing tank in the current ship part.
    public bool CanCreateTopWingTank() {
        // A top wing tank needs the outer shell and no existing tank; if an inner side exists, an
        // inner hopper must also exist.
        return CanCreate(csPart => csPart.IsOuterShellDefined() && csPart.TopWingTank == null
                                   && (!csPart.IsInnerSideDefined() || csPart.IsInnerHopperDefined()));
    }

    //Cancels creating a new top wing tank.
    internal void CancelTopWingTank() {
        IsCreateTopWingTankOpen = false;
    }
    #endregion
}
