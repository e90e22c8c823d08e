/*
 * Opens and closes the floating dock dialogs for editing node coordinates, splitting or trimming
 * stiffeners, adding main frames, picking a background colour, splitting at Y, X, Z or a curve
 * distance, moving end nodes and aligning nodes. It also switches the 2D drawing into add modes
 * and routes 2D clicks to whichever add dialog is open. Each dialog is a bool property. Its setter
 * opens the dialog: it closes other dock dialogs, prepares a view model, builds the view with that
 * DataContext, hooks Unloaded and stores the result of ShowFloating. Or it closes the dialog by
 * title and, for some dialogs, applies the pending operation when _startSplitAtResult or
 * _startMoveEndNodesResult is set. The split and align dialogs share _splitAtLocation, so each one
 * reopens where the last one was closed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

using OBBEBEX.One.Graphics;

using GALDALOR.Obrezo.HullGeometry.Figures;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.HullGeometry.UI;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;

using GrFigure = DynamicGeometry.IFigure;

using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class Commands : ViewModelBase
    {
        public bool IsEditNodeCoordinatesDialogOpen
        {
            // Returns the backing field, which holds the outcome of ShowFloating rather than the
            // last value requested.
            get => _isEditNodeCoordinatesDialogOpen;
            set
            {
                // Setting the current value again returns early, so the dialog is not rebuilt and
                // no change notification is raised.
                if (value == _isEditNodeCoordinatesDialogOpen) return;
                if (value)
                {
                    // Other dock dialogs are closed before this one is prepared, so only one
                    // docked tool dialog is active at a time.
                    CloseAllDockDialogs();
                    // The view model is loaded with the node picked by the edit command before the
                    // view binds to it, so the first render shows that node's coordinates.
                    EditNodeCoordinatesViewModel.Initialize(EditNodeCoordiantesCommand.SelectedNode);

                    var dlg = new EditNodeCoordinatesView
                    {
                        DataContext = EditNodeCoordinatesViewModel
                    };
                    // The shared dlg_Unloaded handler is attached so the view's Unloaded event
                    // reaches this class.
                    dlg.Unloaded += dlg_Unloaded;

                    // Show new dialog.
                    _isEditNodeCoordinatesDialogOpen = _dockDialogService.ShowFloating(
                        dlg,
                        DIALOG_TITLE_EDIT_NODE_COORDINATES,
                        new Size(215.0, 170.0), false, false);
                }
                else
                {
                    // Close dialog.
                    _dockDialogService.Close(DIALOG_TITLE_EDIT_NODE_COORDINATES);
                    // The flag is cleared right after Close, whatever the service did, so the
                    // property reads closed at once.
                    _isEditNodeCoordinatesDialogOpen = false;
                }
                // Raised on both open and close, even when ShowFloating returned false, so
                // bindings re-read the real state.
                RaisePropertyChanged("IsEditNodeCoordinatesDialogOpen");
            }
        }

        #region Split/Trim stiffeners

        private void StartSplitOrTrimScantlings()
        {
            // Setting the property to true runs the whole opening sequence in its setter.
            IsSplitOrTrimScantlingsDialogOpen = true;
        }

        private bool CanStartSplitOrTrimScantlings()
        {
            // The command is disabled while the dialog is already open and when no stiffener is
            // selected.
            return !IsSplitOrTrimScantlingsDialogOpen && IsStiffenerSelected();
        }

        public bool IsSplitOrTrimScantlingsDialogOpen
        {
            // True only while the split or trim dialog is reported as shown by the dock service.
            get => _isSplitOrTrimScantlingsDialogOpen;
            set
            {
                if (value == _isSplitOrTrimScantlingsDialogOpen) return;
                if (value)
                {
                    CloseAllDockDialogs();
                    var dlg = new SplitOrTrimStiffenersView
                    {
                        DataContext = SplitOrTrimStiffenersViewModel
                    };
                    // The Unloaded hook lets the shared handler react when the view leaves the
                    // visual tree.
                    dlg.Unloaded += dlg_Unloaded;
                    // Show new dialog.
                    _isSplitOrTrimScantlingsDialogOpen = _dockDialogService.ShowFloating(
                        dlg,
                        DIALOG_TITLE_SPLITORTRIM_SCANTLINGS, false, false);
                   
                    // OnLoaded runs after ShowFloating, whatever it returned, and pairs with the
                    // OnUnloaded call made on close.
                    SplitOrTrimStiffenersViewModel.OnLoaded();
                }
                else
                {
                    // Close dialog.
                    _dockDialogService.Close(DIALOG_TITLE_SPLITORTRIM_SCANTLINGS);
                    // OnUnloaded runs after the dialog is closed, undoing what OnLoaded set up.
                    SplitOrTrimStiffenersViewModel.OnUnloaded();
                    _isSplitOrTrimScantlingsDialogOpen = false;
                }
                RaisePropertyChanged("IsSplitOrTrimScantlingsDialogOpen");
            }
        }

        #endregion

        #region Add TransverseStiffeners

        /// <summary>
        /// Enables add transverse stiffeners mode.
        /// </summary>
        public void SetAddStiffenerModeIn2D()
        {
            // EnableAddMode returns the 2D behaviour it installed. Only a transverse stiffener
            // behaviour is handed to AddTrvStiffeners; any other result leaves the existing
            // connection as it was.
            var result = DrawingViewModel.EnableAddMode<Stiffener>(this);
            if (result is AddTrvStiffenerBehavior trvBehavior)
            {
                AddTrvStiffeners.TrvStiffenersGraphicConnection = trvBehavior;
            }
        }
        /// <summary>
        /// Enables add polygonal transverse cut-out mode.
        /// </summary>
        public void SetAddDetailedCutOutIn2D()
        {
            // Only an AddDetailedCutOutBehavior is passed to AddDetailedCutOut; any other result
            // is ignored.
            var result = DrawingViewModel.EnableAddMode<CutOut>(this);
            if (result is AddDetailedCutOutBehavior cutOutBehavior)
            {
                AddDetailedCutOut.SetCutOutBehaviour(cutOutBehavior);
            }
        }
        /// <summary>
        /// Enables edit add polygonal transverse plate mode.
        /// </summary>
        public void SetAddPlateModeIn2D()
        {
            // The returned behaviour is discarded because plate strakes need no link back to a
            // view model.
            _ = DrawingViewModel.EnableAddMode<PlateStrake>(this);
        }

        private void SetAddGeneralPlateModeIn2D()
        {
            // Same as SetAddPlateModeIn2D but for general plates; the behaviour is not kept.
            _ = DrawingViewModel.EnableAddMode<GeneralPlate>(this);
        }

        /// <summary>
        /// Only publishes the mode change. Unlike ResetAddMode it neither closes dialogs nor
        /// touches AvoidUpdateSelectionDuringAddNode.
        /// </summary>
        public void ResetAddModeIn2D()
        {
            // Publishing AddNodeMode.Off tells subscribers, such as the 2D drawing, to leave add
            // mode.
            eventAggregator.Publish(new AddNodeModeChanged { Mode = AddNodeMode.Off });
        }

        /// <summary>
        /// Reset add node mode.
        /// </summary>
        public void ResetAddMode()
        {
            // The fields are read directly, so no setter runs. If any listed add dialog is open,
            // every dock dialog stays open. The main-frame, split-at, move-end-nodes and align
            // dialogs are not in this list.
            if (!_isNewPlateDialogOpen && !_isNewPlateSeamDialogOpen && !_isNewLongStiffenersDialogOpen &&
                !_isNewCutOutDialogOpen && !_isSplitOrTrimScantlingsDialogOpen && !_isNewTrvPlateDialogOpen)
            {
                CloseAllDockDialogs();
            }
            // Cleared in every case, so selection updates resume even when dialogs stay open.
            AvoidUpdateSelectionDuringAddNode = false;
        }

        public void UpdateClick(Panel panel, ClickData data, string x, string u, string v)
        {
            // The long-stiffener dialog takes priority. If none of the checked dialogs is open,
            // the click is ignored.
            if (IsNewLongStiffenersDialogOpen)
            {
                NewStiffenerByClick2D(panel, data, u, v);
            }
            else if (IsNewPlateDialogOpen || IsNewTrvPlateDialogOpen)
            {
                // Both the plate and the transverse plate dialog route clicks to the plate strake
                // builder.
                NewPlateStrakeByClick(panel, data, u, v);
            }
        }

        public void UpdateClick(ClickData data)
        {
            // This overload has no panel and serves general plates; it acts only while a plate
            // dialog is open.
            if (IsNewPlateDialogOpen || IsNewTrvPlateDialogOpen)
            {
                NewGeneralPlateByClick(data);
            }
        }

        /// <summary>
        /// Update node position.
        /// </summary>
        /// <param name="panel">Selected panel.</param>
        /// <param name="stiffener">Stiffener.</param>
        /// <param name="node">2D node.</param>
        /// <param name="x">String X value.</param>
        /// <param name="u">String U value.</param>
        /// <param name="v">String V value.</param>
        /// <returns>Input state.</returns>
        public InputState UpdateTrvStiffenerClick(GrFigure panel, GrStiffener2D stiffener, GrUVNode node, string x, string u, string v)
        {
            // The transverse stiffener view model decides the input state; this method only
            // forwards the picked panel, stiffener, node and text values.
            return AddTrvStiffeners.SetSelection(panel, stiffener, node, x, u, v);
        }

        #endregion

        #region MainFrame parts

        /// <summary>
        /// Determine if it's OK to process new MainFrame parts command.
        /// </summary>
        /// <returns>True if OK.</returns>
        private bool CanNewMainFramePart()
        {
            // Enabled under the same general rule used for other structural part commands.
            return CanRunAnyCommand<StructuralPartModel>();
        }

        /// <summary>
        /// Process new MainFrame parts command.
        /// </summary>
        private void NewMainFramePart()
        {
            // Toggles, so the same command both opens and closes the main-frame dialog.
            IsNewMainFrameDialogOpen = !IsNewMainFrameDialogOpen;
        }

        /// <summary>
        /// Opening prepares AddTrvStiffeners for main-frame input and then turns on stiffener add
        /// mode in the 2D drawing.
        /// </summary>
        public bool IsNewMainFrameDialogOpen
        {
            get => _isNewMainFrameDialogOpen;
            set
            {
                if (value != _isNewMainFrameDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        // The view model is cleared and switched to MainFrame mode before any part
                        // or spacing is set, so no earlier input carries over.
                        AddTrvStiffeners.Clear();
                        AddTrvStiffeners.Mode = ViewModelMode.MainFrame;
                        // The part is compared by reference. Only when the cross-section part has
                        // changed is it replaced and LastSpacing emptied, so a spacing remembered
                        // for another part is not reused.
                        if (!ReferenceEquals(AddTrvStiffeners.CsPart, GetCrossSectionPart()))
                        {
                            AddTrvStiffeners.CsPart = GetCrossSectionPart();
                            AddTrvStiffeners.LastSpacing = "";
                        }
                        // The spacing expression comes from GetStandardSpacing, given the
                        // remembered spacing, which is empty after a part change.
                        AddTrvStiffeners.Spacing.Expression = GetStandardSpacing(AddTrvStiffeners.LastSpacing);

                        // Show new dialog.
                        var dlg = new AddMainFrameView
                        {
                            DataContext = ScantlingsViewModel
                        };
                        dlg.Unloaded += dlg_Unloaded;
                        _isNewMainFrameDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            DIALOG_TITLE_NEW_MAINFRAME, false, false);

                        // Add mode is enabled after the dialog is shown, whatever ShowFloating
                        // returned. SetAddStiffenerModeIn2D then hands the new 2D behaviour to
                        // AddTrvStiffeners.
                        SetAddStiffenerModeIn2D();
                    }
                    else
                    {
                        // Close dialog.
                        _dockDialogService.Close(DIALOG_TITLE_NEW_MAINFRAME);
                        _isNewMainFrameDialogOpen = false;
                    }
                    RaisePropertyChanged("IsNewMainFrameDialogOpen");
                }
            }
        }
        #endregion
        private static PluginWorkspace Workspace
        {
            // The workspace is looked up afresh on each read rather than cached.
            get { return PluginWorkspace.CurrentInstance(); }
        }

        #region new colorPicker

        /// <summary>
        /// Unlike the other dialogs, this setter does not close other dock dialogs, so the colour
        /// picker can float beside them.
        /// </summary>
        public bool IsColorPickerOpen
        {
            get => _isColorPickerOpen;
            set
            {
                if (value == _isColorPickerOpen)
                    return;
                // The field is set to the requested value before the work and then overwritten by
                // the outcome of ShowFloating or by false.
                _isColorPickerOpen = value;

                if (value)
                {
                    // A new picker view is created on each opening and kept in a field, so closing
                    // can detach the handler from that same instance.
                    _backgroundColorPickerView = new BackgroundColorPicker();
                    _backgroundColorPickerView.Unloaded += ColorPicker_Unloaded;
                    // Show new dialog.
                    _isColorPickerOpen = _dockDialogService.ShowFloating(_backgroundColorPickerView,
                        ColorPickerTitle, true, false);
                }
                else
                {
                    // Close dialog.
                    _dockDialogService.Close(ColorPickerTitle);
                    _isColorPickerOpen = false;
                    // The handler is detached from the view created on opening, so a discarded
                    // view no longer updates the flag.
                    _backgroundColorPickerView.Unloaded -= ColorPicker_Unloaded;
                }
            }
        }

        private void ColorPicker_Unloaded(object sender, RoutedEventArgs e)
        {
            // When the view unloads, only the field is reset. The next toggle then sees the picker
            // as closed and opens a new one.
            _isColorPickerOpen = false;
        }
        #endregion

        private void OnBackgroundColorPickerRequested(BackgroundColorPickerRequested args)
        {
            // Each request message toggles the picker, so one message opens it and the next closes
            // it.
            IsColorPickerOpen = !IsColorPickerOpen;
        }

        #region Split at Y/X
        private void StartSplitAtY()
        {
            // Setting the property to true runs the opening sequence, which reads which split
            // command is active.
            IsSplitAtYDialogOpen = true;
        }

        private static bool CanStartSplitAtY()
        {
            // Depends only on the static IsActive flags of the two split-at-Y commands, so the
            // method can be static.
            return SplitAtYSingleSegmentCommand.IsActive || SplitPlateGroupAtYCommand.IsActive;
        }

        public bool IsSplitAtYDialogOpen
        {
            // True only while the split dialog is shown; the setter is private, so only
            // StartSplitAtY and this class change it.
            get => _isSplitAtYDialogOpen;
            private set
            {
                if (value == _isSplitAtYDialogOpen)
                    return;

                //Open or Create dialog
                if (value)
                {
                    CloseAllDockDialogs();
                    // The box stays null when neither command is active. The setter then returns
                    // without showing anything or raising a notification, although other dialogs
                    // have already been closed.
                    IBoundingBox box = null;
                    EnumCoordinate coordinate = EnumCoordinate.Y;
                    if (SplitAtYSingleSegmentCommand.IsActive)
                    {
                        // The single-segment command is checked first and wins when both are
                        // active. ValueType records which one opened the dialog, so closing
                        // applies the matching split.
                        box = SplitAtYSingleSegmentCommand.SelectedSegment.BoundingBox;
                        coordinate = SplitAtYSingleSegmentCommand.Coordinate;
                        SetValueViewModel.ValueType = SplitValueTypes.Segment;

                    }
                    else if (SplitPlateGroupAtYCommand.IsActive)
                    {
                        box = SplitPlateGroupAtYCommand.Plate.GetBoundingBox();
                        coordinate = SplitPlateGroupAtYCommand.Coordinate;
                        SetValueViewModel.ValueType = SplitValueTypes.Plate;
                    }

                    if (box == null)
                        return;
                    // The allowed range is the box's Y extent times 1000, with the Mid default
                    // option. For example, a box from Y 2.5 to 4.0 gives a range of 2500 to 4000.
                    SetValueViewModel.Initialize(
                        coordinate.ToString() + " value",
                        box.MinPoint.Y * 1000,
                        box.MaxPoint.Y * 1000,
                        EnumSetValueViewModelDefaultValues.Mid);


                    SetValueView dlg = new SetValueView();
                    dlg.DataContext = SetValueViewModel;
                    dlg.Unloaded += dlg_Unloaded;

                    // The title follows the command's coordinate, so one view serves both split at
                    // Y and split at X.
                    string title = coordinate == EnumCoordinate.Y ? DIALOG_TITLE_SPLIT_AT_Y : DIALOG_TITLE_SPLIT_AT_X;
                    // Show new dialog.
                    if (!_splitAtLocation.HasValue)
                    {
                        // With no saved location, the dialog opens at the default place. Otherwise
                        // it opens where the last split or align dialog was closed.
                        _isSplitAtYDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            title,
                            new Size(260.0, 100.0), false, false);
                    }
                    else
                    {
                        _isSplitAtYDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            title,
                            new Size(260.0, 100.0), _splitAtLocation.Value, false, false);
                    }

                    // The coordinate picker is enabled after the dialog is shown, in Y mode with
                    // the object picked first.
                    dlg.EnableCoordinatePicker(GridPickerMode.EnabledY, ObjectPickerMode.ObjectFirst);
                }
                else
                {
                    // The title to close is chosen from the workspace's current item, a general
                    // cross section meaning X, rather than from the coordinate used on opening.
                    if (Workspace.CurrentItem is CrossSectionPart csPart
                        && csPart.IsGeneralCrossSection)
                    {
                        _dockDialogService.Close(DIALOG_TITLE_SPLIT_AT_X);
                        // The location is read after Close and kept in _splitAtLocation for the
                        // next split or align dialog.
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_SPLIT_AT_X); 
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_SPLIT_AT_Y);
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_SPLIT_AT_Y);
                    }
                    _isSplitAtYDialogOpen = false;
                    // The split is applied only when _startSplitAtResult is set; otherwise closing
                    // just discards the value.
                    if (_startSplitAtResult)
                    {
                        // workaround condition to determine if the interactive behavior for mouse picking in 2d geom started from scantlings view or
                        // from spaceunits view.
                        if (SetValueViewModel.ValueType == SplitValueTypes.Segment)
                        {
                            // Segments are split at U with the entered value. The command is then
                            // deactivated so CanStartSplitAtY turns false, and the result flag is
                            // reset so a later close doesn't split again.
                            SplitAtYSingleSegmentCommand.SelectedSegment.SplitAtU(SetValueViewModel.Value);
                            SplitAtYSingleSegmentCommand.IsActive = false;
                            _startSplitAtResult = false;
                        }
                        else if (SetValueViewModel.ValueType == SplitValueTypes.Plate)
                        {
                            // For plates, the whole parent group is split through
                            // StructuralModelCommands, not just the picked plate.
                            StructuralModelCommands.SplitPlateGroupAtY(
                                SplitPlateGroupAtYCommand.Plate.ParentGroup, SetValueViewModel.Value
                            );
                            SplitPlateGroupAtYCommand.IsActive = false;
                            _startSplitAtResult = false;
                        }
                    }
                }
                // Raised after both opening and closing so bindings track the dialog.
                RaisePropertyChanged("IsSplitAtYDialogOpen");
            }
        }
        #endregion

        #region Split at Z
        private void StartSplitAtZ()
        {
            IsSplitAtZDialogOpen = true;
        }

        private static bool CanStartSplitAtZ()
        {
            // Depends only on the static IsActive flags of the two split-at-Z commands.
            return SplitAtZSingleSegmentCommand.IsActive || SplitPlateGroupAtZCommand.IsActive;
        }

        public bool IsSplitAtZDialogOpen
        {
            get => _isSplitAtZDialogOpen;
            private set
            {
                if (value == _isSplitAtZDialogOpen)
                    return;

                //Open or Create dialog
                if (value)
                {
                    CloseAllDockDialogs();
                    IBoundingBox box = null;

                    // The coordinate defaults to Z and is replaced by the active command's
                    // coordinate.
                    EnumCoordinate coordinate = EnumCoordinate.Z;
                    if (SplitAtZSingleSegmentCommand.IsActive)
                    {
                        // As in the Y case, the single-segment command takes precedence over the
                        // plate-group command.
                        box = SplitAtZSingleSegmentCommand.SelectedSegment.BoundingBox;
                        coordinate = SplitAtZSingleSegmentCommand.Coordinate;
                        SetValueViewModel.ValueType = SplitValueTypes.Segment;

                    }
                    else if (SplitPlateGroupAtZCommand.IsActive)
                    {
                        box = SplitPlateGroupAtZCommand.Plate.GetBoundingBox();
                        coordinate = SplitPlateGroupAtZCommand.Coordinate;
                        SetValueViewModel.ValueType = SplitValueTypes.Plate;
                    }

                    if (box == null)
                        return;
                    // The range is the box's Z extent times 1000; a box from Z 0.8 to 1.6 gives
                    // 800 to 1600.
                    SetValueViewModel.Initialize(
                        coordinate + @" value",
                        box.MinPoint.Z * 1000,
                        box.MaxPoint.Z * 1000,
                        EnumSetValueViewModelDefaultValues.Mid);


                    var dlg = new SetValueView();
                    dlg.DataContext = SetValueViewModel;
                    dlg.Unloaded += dlg_Unloaded;

                    // A Z coordinate gets the Z title; any other coordinate reuses the Y title.
                    string title = coordinate == EnumCoordinate.Z ? DIALOG_TITLE_SPLIT_AT_Z : DIALOG_TITLE_SPLIT_AT_Y;
                    // Show new dialog.
                    if (!_splitAtLocation.HasValue)
                    {
                        // A saved location from any earlier split or align dialog is reused when
                        // present.
                        _isSplitAtZDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            title,
                            new Size(260.0, 100.0), false, false);
                    }
                    else
                    {
                        _isSplitAtZDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            title,
                            new Size(260.0, 100.0), _splitAtLocation.Value, false, false);
                    }

                    // The picker runs in Z mode and is enabled only after the dialog has been
                    // shown.
                    dlg.EnableCoordinatePicker(GridPickerMode.EnabledZ, ObjectPickerMode.ObjectFirst);
                }
                else
                {
                    // A general cross section closes the Y-titled dialog and any other item closes
                    // the Z-titled one, matching the title used on opening.
                    if (Workspace.CurrentItem is CrossSectionPart crossSectionPart
                        && crossSectionPart.IsGeneralCrossSection)
                    {
                        _dockDialogService.Close(DIALOG_TITLE_SPLIT_AT_Y);
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_SPLIT_AT_Y);
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_SPLIT_AT_Z);
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_SPLIT_AT_Z);
                    }
                    _isSplitAtZDialogOpen = false;
                    if (_startSplitAtResult)
                    {
                        // workaround condition to determine if the interactive behavior for mouse picking in 2d geom started from scantlings view or
                        // from spaceunits view.
                        if (SetValueViewModel.ValueType == SplitValueTypes.Segment)
                        {
                            // Segments are split at V here, where the Y case splits at U.
                            SplitAtZSingleSegmentCommand.SelectedSegment.SplitAtV(SetValueViewModel.Value);
                            SplitAtZSingleSegmentCommand.IsActive = false;
                            _startSplitAtResult = false;
                        }
                        else if (SetValueViewModel.ValueType == SplitValueTypes.Plate)
                        {
                            StructuralModelCommands.SplitPlateGroupAtZ(
                                SplitPlateGroupAtZCommand.Plate.ParentGroup, SetValueViewModel.Value
                            );
                            // Deactivating the command and resetting the flag ensure the split is
                            // done once per dialog.
                            SplitPlateGroupAtZCommand.IsActive = false;
                            _startSplitAtResult = false;
                        }
                    }
                }
                RaisePropertyChanged("IsSplitAtZDialogOpen");
            }
        }
        #endregion


        #region Move End nodes
        private void StartMoveEndNodes()
        {
            // Opening prepares the view model from the current 2D projection and figures.
            IsMoveEndNodesDialogOpen = true;
        }

        private bool CanStartMoveEndNodes()
        {
            // Available whenever a seam or stiffener is selected; unlike the split dialogs it is
            // not blocked while already open.
            return IsSeamOrStiffenerSelected();
        }

        public bool IsMoveEndNodesDialogOpen
        {
            get => _isMoveEndNodesDialogOpen;
            private set
            {
                if (value == _isMoveEndNodesDialogOpen)
                    return;

                //Open or Create dialog
                if (value)
                {
                    CloseAllDockDialogs();

                    // The out value of GetCurrentProjection is not needed here and is discarded.
                    var currentProjection = DrawingViewModel.GetCurrentProjection(out bool _);
                    // Every link in the chain is null-checked, so Initialize may receive null when
                    // no drawing is loaded.
                    var model = DrawingViewModel?.DrawingHost?.DrawingControl?.Drawing?.Figures;
                    MoveEndNodesViewModel.Initialize(currentProjection, model);

                    var dlg = new MoveEndNodesView();
                    dlg.DataContext = MoveEndNodesViewModel;
                    dlg.Unloaded += dlg_Unloaded;

                    // Show new dialog.
                    _isMoveEndNodesDialogOpen = _dockDialogService.ShowFloating(
                        dlg,
                        DIALOG_TITLE_MOVE_END_NODES, false, false);
                }
                else
                {
                    // Close dialog.
                    _dockDialogService.Close(DIALOG_TITLE_MOVE_END_NODES);
                    _isMoveEndNodesDialogOpen = false;
                    // Nodes are moved only when _startMoveEndNodesResult is set; the flag is reset
                    // afterwards so a later close doesn't move them again.
                    if (_startMoveEndNodesResult)
                    {
                        // workaround condition to determine if the interactive behavior for mouse picking in 2d geom started from scantlings view or
                        // from spaceunits view.
                        if (DrawingViewModel?.DrawingHost?.DrawingControl?.Drawing?.Behavior is CustomDragger drag && MoveEndNodesCommand.ContextMenuContext == null)
                        {
                            MoveEndNodesCommand.ContextMenuContext = drag.BuildContext();
                        }
                        // The dialog title is passed along with the context, which stays null if
                        // neither a menu nor a dragger supplied one.
                        MoveEndNodesViewModel.MoveEndNodes(DIALOG_TITLE_MOVE_END_NODES, MoveEndNodesCommand.ContextMenuContext);
                        _startMoveEndNodesResult = false;
                    }
                    // The end-node colouring is cleared on every close, whether or not a move was
                    // applied.
                    MoveEndNodesViewModel.CleanMoveEndNodesColoring();
                }
                RaisePropertyChanged("IsMoveEndNodesDialogOpen");
            }

        }
        #endregion

        #region Split at CurveDistance
        private void StartSplitAtCurveDistance()
        {
            IsSplitAtCurveDistanceDialogOpen = true;
        }

        private static bool CanStartSplitAtCurveDistance()
        {
            // Depends only on the static IsActive flag of the curve-distance split command.
            return SplitPlateGroupAtCurveDistCommand.IsActive;
        }

        public bool IsSplitAtCurveDistanceDialogOpen
        {
            get => _isSplitAtCurveDistanceDialogOpen;
            private set
            {
                if (value == _isSplitAtCurveDistanceDialogOpen)
                    return;

                //Open or Create dialog
                if (value)
                {
                    CloseAllDockDialogs();

                    // The range runs from the minimum plate width to the strake's start width in
                    // millimetres, with the Mid default option.
                    SetValueViewModel.Initialize(
                        "Distance",
                        Tolerance.MinPlateWidth,
                        SplitPlateGroupAtCurveDistCommand.PlateStrake.WidthStart.ValueInMillimeter,
                        EnumSetValueViewModelDefaultValues.Mid);


                    var dlg = new SetValueView();
                    dlg.DataContext = SetValueViewModel;
                    dlg.Unloaded += dlg_Unloaded;
                    // Show new dialog.
                    if (!_splitAtLocation.HasValue)
                    {
                        _isSplitAtCurveDistanceDialogOpen = _dockDialogService.ShowFloating(
                        dlg,
                        DIALOG_TITLE_SPLIT_AT_CURVEDISTANCE,
                        new Size(260.0, 100.0), false, false);
                    }
                    else
                    {
                        _isSplitAtCurveDistanceDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            DIALOG_TITLE_SPLIT_AT_CURVEDISTANCE,
                            new Size(260.0, 100.0), _splitAtLocation.Value, false, false);
                    }

                    // The picker runs in curve-distance mode and is enabled after the dialog is
                    // shown.
                    dlg.EnableCoordinatePicker(GridPickerMode.CurveDistance, ObjectPickerMode.ObjectFirst);
                }
                else
                {
                    // Close dialog.
                    _dockDialogService.Close(DIALOG_TITLE_SPLIT_AT_CURVEDISTANCE);
                    _isSplitAtCurveDistanceDialogOpen = false;
                    // The location is read after Close and shared with the other split and align
                    // dialogs for their next opening.
                    _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_SPLIT_AT_CURVEDISTANCE);
                    // The plate group is split only when _startSplitAtResult is set; the command
                    // is then deactivated and the flag reset.
                    if (_startSplitAtResult)
                    {
                        // workaround condition to determine if the interactive behavior for mouse picking in 2d geom started from scantlings view or
                        // from spaceunits view.
                        StructuralModelCommands.SplitPlateGroupAtCurveDist(
                            SplitPlateGroupAtCurveDistCommand.PlateStrake, SetValueViewModel.Value
                        );
                        SplitPlateGroupAtCurveDistCommand.IsActive = false;
                        _startSplitAtResult = false;
                    }
                }
                RaisePropertyChanged("IsSplitAtCurveDistanceDialogOpen");
            }
        }
        #endregion

        #region AlignNodes
        private void StartAlignNodes()
        {
            IsAlignNodesDialogOpen = true;
        }

        private static bool CanStartAlignNodes()
        {
            // Always enabled, so the command can open the dialog at any time.
            return true;
        }

        public bool IsAlignNodesDialogOpen
        {
            get => _isAlignNodesDialogOpen;
            private set
            {
                if (value == _isAlignNodesDialogOpen)
                    return;

                //Open or Create dialog
                if (value)
                {
                    CloseAllDockDialogs();
                    // The value starts at the command's FirstValue, with the label "Align at".
                    AlignNodesViewModel.Initialize(NodesAlignCommandBase.FirstValue, "Align at");

                    var dlg = new SetValueView();
                    dlg.DataContext = AlignNodesViewModel;
                    dlg.Unloaded += dlg_Unloaded;

                    // The title follows the Align coordinate; anything other than X or Y uses the
                    // Z title.
                    string strTitle;
                    if(NodesAlignCommandBase.Align == EnumCoordinate.X)
                        strTitle = DIALOG_TITLE_ALIGN_NODES_X;
                    else if(NodesAlignCommandBase.Align == EnumCoordinate.Y)
                        strTitle = DIALOG_TITLE_ALIGN_NODES_Y;
                    else
                        strTitle = DIALOG_TITLE_ALIGN_NODES_Z;

                    // Unlike the split dialogs, the picker mode is set before the dialog is shown:
                    // U when AlignUV is U, otherwise V.
                    if (NodesAlignCommandBase.AlignUV == EnumUVCoordinate.U)
                        dlg.EnableCoordinatePicker(GridPickerMode.U, ObjectPickerMode.ObjectFirst);
                    else
                        dlg.EnableCoordinatePicker(GridPickerMode.V, ObjectPickerMode.ObjectFirst);

                    // Show new dialog.
                    if (!_splitAtLocation.HasValue)
                    {
                        _isAlignNodesDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            strTitle,
                            new Size(260.0, 100.0), false, false);
                    }
                    else
                    {
                        _isAlignNodesDialogOpen = _dockDialogService.ShowFloating(
                            dlg,
                            strTitle,
                            new Size(260.0, 100.0), _splitAtLocation.Value, false, false);
                    }

                }
                else
                {
                    // On close the title is derived again from the current Align value and that
                    // dialog is closed. Its location is then saved for the next split or align
                    // dialog.
                    string strTitle;
                    if (NodesAlignCommandBase.Align == EnumCoordinate.X)
                    {
                        strTitle = DIALOG_TITLE_ALIGN_NODES_X;
                        _dockDialogService.Close(DIALOG_TITLE_ALIGN_NODES_X);
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_ALIGN_NODES_X);
                    }
                    else if (NodesAlignCommandBase.Align == EnumCoordinate.Y)
                    {
                        strTitle = DIALOG_TITLE_ALIGN_NODES_Y;
                        _dockDialogService.Close(DIALOG_TITLE_ALIGN_NODES_Y);
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_ALIGN_NODES_Y);
                    }
                    else
                    {
                        strTitle = DIALOG_TITLE_ALIGN_NODES_Z;
                        _dockDialogService.Close(DIALOG_TITLE_ALIGN_NODES_Z);
                        _splitAtLocation = _dockDialogService.GetLocation(DIALOG_TITLE_ALIGN_NODES_Z);
                    }

                    _isAlignNodesDialogOpen = false;
                    // Shares _startSplitAtResult with the split dialogs; alignment is applied only
                    // when it is set, and the flag is reset afterwards.
                    if (_startSplitAtResult)
                    {
                        // The nodes are aligned using the title, the node figures, the U or V
                        // choice and the context menu context kept by NodesAlignCommandBase.
                        AlignNodesViewModel.AlignNodes(strTitle, 
                            NodesAlignCommandBase.NodeFigures,
                            NodesAlignCommandBase.AlignUV,
                            NodesAlignCommandBase.ContextMenuContext);
                        
                        _startSplitAtResult = false;
                    }
                }
                RaisePropertyChanged("IsAlignNodesDialogOpen");
            }
        }
        #endregion

    }

}
