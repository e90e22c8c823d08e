/*
 * Opens, closes and drives the floating dock dialogs for adding detailed cut-outs, longitudinal,
 * transverse, main-frame and general-path stiffeners, and for copying scantlings, and turns each
 * dialog's input into model changes. Each command toggles or sets an Is...DialogOpen property. Its
 * setter does work only on a real change: on opening it closes other dock dialogs, prepares the
 * dialog's view model, shows the view under a title constant and switches the 2D drawing into the
 * matching mode; on closing it closes that same title and cleans up. Creation runs through helper
 * or command classes, reports errors by message box, console or log, and publishes model-change
 * messages. Defaults stored by StiffenerSetAsDefaultCommand are applied once, when a stiffener
 * dialog opens, and then cleared.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using OBBEBEX.One.Geometry;
using DynamicGeometry;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Obrezo.Scantlings.Plugin.Views;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Constants = GALDALOR.Commons.Plugin.Service.Model.Constants;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Nauticus.Hull.CommonModels;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
using Vector = System.Windows.Vector;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class Commands : ViewModelBase
    {
        /// <summary>
        /// Builds a cut-out from the template on the panel through CreateCutOutHelper. An error
        /// result is shown to the user. A success publishes a structure change for the panel's
        /// structural part, so listeners of that message can refresh.
        /// </summary>
        public void NewDetailedCutOut(Panel panel, OpeningTemplate template, OpeningReferencePointTypes referenceType,
                                      LengthParameter referenceU, LengthParameter referenceV, LengthParameter offsetU,
                                      LengthParameter offsetV, double rotation)
        {
            MouseCursor.SetBusyState();
            var result = CreateCutOutHelper.CreateGeneralTemplate(panel, template, referenceType, referenceU, referenceV,
                                                                  offsetU, offsetV, rotation);
            // The flag is cleared before the result is checked, so it ends up false whether
            // creation failed or succeeded.
            panel.ShouldCreateConnections3DGraphics = false;
            if (result.Status == ResultStatus.Error)
            {
                MessageBox.Show(result.Message);
            }
            else
            {
                PluginWorkspace.PublishModelChangedMessage(panel.StructuralPart, ModelChangeMode.Structure, null, null);
            }

        }

        /// <summary>
        /// Unlike the longitudinal and transverse stiffener commands, this one also needs a defined
        /// 2D projection, because the dialog it opens switches the 2D drawing into cut-out mode.
        /// </summary>
        private bool CanNewDetailedCutOutPart()
        {
            return this.CanRunAnyCommand<StructuralPartModel>() && Is2DProjectionDefined();
        }

        /// <summary>
        /// Toggling means the same command closes the dialog when it is already open.
        /// </summary>
        private void NewDetailedCutOutPart()
        {
            IsNewDetailedCutOutDialogOpen = !IsNewDetailedCutOutDialogOpen;
        }

        /// <summary>
        /// The setter acts only when the value changes. The backing field takes the return value of
        /// ShowFloating, so if the dock service does not show the view, the property stays false,
        /// and that is the value the change notification reports.
        /// </summary>
        public bool IsNewDetailedCutOutDialogOpen
        {
            get { return _isNewDetailedCutOutDialogOpen; }
            set
            {
                if (value != _isNewDetailedCutOutDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        var newUserControl = new AddDetailedCutOutView { DataContext = ScantlingsViewModel };
                        // The shared dlg_Unloaded handler is attached to every dialog view that
                        // this class opens.
                        newUserControl.Unloaded += dlg_Unloaded;
                        _isNewDetailedCutOutDialogOpen = _dockDialogService.ShowFloating(newUserControl,
                                                                                         DIALOG_TITLE_NEW_DETAILED_CUTOUT,
                                                                                         false);
                        SetAddDetailedCutOutIn2D();
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_DETAILED_CUTOUT);
                        _isNewDetailedCutOutDialogOpen = false;
                        // CleanUp runs only when a cut-out behaviour has been set on the view
                        // model, which happens once the 2D cut-out mode has been entered.
                        if (AddDetailedCutOut.CutOutBehaviour != null)
                        {
                            AddDetailedCutOut.CleanUp();
                        }
                    }

                    RaisePropertyChanged(nameof(IsNewDetailedCutOutDialogOpen));
                }
            }
        }
        private bool CanNewLongStiffenerPart()
        {
            // Only the common command check applies here; no 2D projection is needed because a 3D
            // variant of the dialog exists.
            return this.CanRunAnyCommand<StructuralPartModel>();
        }

        private void NewLongStiffenerPart()
        {
            IsNewLongStiffenersDialogOpen = !IsNewLongStiffenersDialogOpen;
        }

        /// <summary>
        /// True only when the workspace's current item is the 3D model itself. A missing workspace
        /// or current item gives false, which selects the 2D dialog.
        /// </summary>
        private static bool IsGlobalModel
        {
            get
            {
                var workspace = PluginWorkspace.CurrentInstance();
                return workspace?.CurrentItem != null && workspace.CurrentItem == workspace.Current3DModel;
            }
        }

        /// <summary>
        /// Decides only the dialog title. A cross-section part flagged as general uses the generic
        /// stiffener title; any other item uses the longitudinal title.
        /// </summary>
        private static bool IsGeneralCrossSection
        {
            get
            {
                var workspace = PluginWorkspace.CurrentInstance();
                var cs = workspace?.CurrentItem as ICrossSectionPart;
                return cs != null && cs.IsGeneralCrossSection;
            }
        }

        /// <summary>
        /// The 3D or 2D dialog is chosen from IsGlobalModel at the moment of opening. Closing
        /// evaluates IsGlobalModel and IsGeneralCrossSection again to choose which view model to
        /// unload and which title to close. The two choices match as long as the workspace's
        /// current item has not changed in between.
        /// </summary>
        public bool IsNewLongStiffenersDialogOpen
        {
            get { return _isNewLongStiffenersDialogOpen; }
            set
            {
                if (value != _isNewLongStiffenersDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();

                        // Clear runs before the defaults are applied.
                        // SetDefaultsFrom_SetAsDefaultCommand also writes the transverse view
                        // model's web orientation and material, and clearing afterwards would wipe
                        // out those values.
                        AddTrvStiffeners.Clear();
                        SetDefaultsFrom_SetAsDefaultCommand();
                        var global = IsGlobalModel;
                        if (global)
                        {
                            // Only the 3D dialog allows picking a panel; the 2D branch does not
                            // enable this.
                            AddStiffeners.SetPanelViewModel.EnableCanSetPanel();
                            var newUserControl =
                                new AddLongStiffenersView(ScantlingsViewModel);
                            newUserControl.Unloaded += dlg_Unloaded;
                            _isNewLongStiffenersDialogOpen = _dockDialogService.ShowFloating(newUserControl,
                                                                        DIALOG_TITLE_NEW_STIFFENERS, false);
                            // OnLoaded is called after the view has been shown, and OnUnloaded is
                            // called before the title is closed.
                            AddStiffeners.OnLoaded();
                        }
                        else
                        {
                            var newUserControl = new AddLongStiffenersView2D(ScantlingsViewModel);
                            newUserControl.Unloaded += dlg_Unloaded;
                            var title = IsGeneralCrossSection ? DIALOG_TITLE_NEW_STIFFENERS : DIALOG_TITLE_NEW_LONG_STIFFENERS;
                            _isNewLongStiffenersDialogOpen = _dockDialogService.ShowFloating(newUserControl, title, false);
                            AddStiffeners2D.OnLoaded();
                        }
                    }
                    else
                    {
                        bool global = IsGlobalModel;
                        if (global)
                        {
                            AddStiffeners.OnUnloaded();
                            _dockDialogService.Close(DIALOG_TITLE_NEW_STIFFENERS);
                        }
                        else
                        {
                            var title = IsGeneralCrossSection ? DIALOG_TITLE_NEW_STIFFENERS : DIALOG_TITLE_NEW_LONG_STIFFENERS;
                            AddStiffeners2D.OnUnloaded();
                            _dockDialogService.Close(title);
                        }

                        _isNewLongStiffenersDialogOpen = false;
                    }

                    RaisePropertyChanged(nameof(IsNewLongStiffenersDialogOpen));
                }
            }
        }

        /// <summary>
        /// Copies the profile, panel side, flange orientation, web orientation and material stored
        /// by StiffenerSetAsDefaultCommand into the 3D, 2D, transverse and profile-orientation view
        /// models, then clears the stored defaults. The next dialog to open therefore sees them
        /// only once. With no default profile, the method returns at once: none of the other
        /// defaults are applied and nothing is cleared.
        /// </summary>
        private void SetDefaultsFrom_SetAsDefaultCommand()
        {
            if (string.IsNullOrWhiteSpace(StiffenerSetAsDefaultCommand.DefaultProfile))
                return;

            // Each target is assigned only when its value differs from the default.
            if (AddStiffeners.SelectedProfile != StiffenerSetAsDefaultCommand.DefaultProfile)
                AddStiffeners.SelectedProfile = StiffenerSetAsDefaultCommand.DefaultProfile;
            if (AddStiffeners2D.SelectedProfile != StiffenerSetAsDefaultCommand.DefaultProfile)
                AddStiffeners2D.SelectedProfile = StiffenerSetAsDefaultCommand.DefaultProfile;

            if (StiffenerSetAsDefaultCommand.DefaultPanelSide.HasValue)
            {
                // The side is mapped to a sign: BackSide gives -1 and any other side gives 1. In
                // the same way BackSide sets inside to true and outside to false, and it sets the
                // transverse web orientation to 0. That is the encoding NewTrvStiffener decodes
                // back into a side.
                ProfileOrientationViewModel.SideOfPanel = StiffenerSetAsDefaultCommand.DefaultPanelSide.Value ==
                                                          PanelSides.BackSide
                                                              ? -1
                                                              : 1;
                AddStiffeners.PanelSidesInside = StiffenerSetAsDefaultCommand.DefaultPanelSide.Value ==
                                                 PanelSides.BackSide;
                AddStiffeners.PanelSidesOutside =
                    StiffenerSetAsDefaultCommand.DefaultPanelSide.Value ==
                        PanelSides.FrontSide;
                AddTrvStiffeners.WebOrientation = (StiffenerSetAsDefaultCommand.DefaultPanelSide.Value == PanelSides.BackSide ? 0 : 1);
            }

            if (StiffenerSetAsDefaultCommand.DefaultFlangeOrientation.HasValue)
            {
                // Flange direction is expressed relative to SideOfPanel: Left gives the opposite
                // sign. Example: a BackSide default sets SideOfPanel to -1, so a Left flange gives
                // FlangeDirection 1 and a Right flange gives -1. Without a default side, the
                // SideOfPanel already held is used.
                ProfileOrientationViewModel.FlangeDirection =
                    StiffenerSetAsDefaultCommand.DefaultFlangeOrientation.Value == FlangeOrientations.Left
                        ? -ProfileOrientationViewModel.SideOfPanel
                        : ProfileOrientationViewModel.SideOfPanel;
                AddStiffeners.FlangeOrientationsLeft =
                    StiffenerSetAsDefaultCommand.DefaultFlangeOrientation.Value ==
                        FlangeOrientations.Left;
                AddStiffeners.FlangeOrientationsRight =
                    StiffenerSetAsDefaultCommand.DefaultFlangeOrientation.Value ==
                        FlangeOrientations.Right;
            }

            // Normal, vertical and horizontal also set the matching flag on the
            // profile-orientation view model. The HL and VL variants set only the 3D view model.
            // Any other value changes nothing, and the 2D view model's web orientation is never
            // touched here.
            if (StiffenerSetAsDefaultCommand.DefaultWebOrientation.HasValue)
                switch (StiffenerSetAsDefaultCommand.DefaultWebOrientation.Value)
                {
                    case WebOrientations.Normal:
                        ProfileOrientationViewModel.OrientationNormal = true;
                        AddStiffeners.WebOrientations = WebOrientations.Normal;
                        break;
                    case WebOrientations.Vertical:
                        ProfileOrientationViewModel.OrientationVertical = true;
                        AddStiffeners.WebOrientations = WebOrientations.Vertical;
                        break;
                    case WebOrientations.Horizontal:
                        ProfileOrientationViewModel.OrientationHorizontal = true;
                        AddStiffeners.WebOrientations = WebOrientations.Horizontal;
                        break;
                    case WebOrientations.HLStraight:
                    case WebOrientations.HLInverted:
                    case WebOrientations.HLCanted:
                    case WebOrientations.VLCanted:
                        AddStiffeners.WebOrientations = StiffenerSetAsDefaultCommand.DefaultWebOrientation.Value;
                        break;
                }

            if (StiffenerSetAsDefaultCommand.DefaultMaterialId.HasValue)
            {
                // the value might be -1 but the number does not get updated, so we should not update it
                if (AddTrvStiffeners.Material >= 0)
                {
                    if (AddTrvStiffeners.Material != StiffenerSetAsDefaultCommand.DefaultMaterialId.Value)
                        AddTrvStiffeners.Material = StiffenerSetAsDefaultCommand.DefaultMaterialId.Value;
                }
                if (AddStiffeners.Material >= 0)
                {
                    if (AddStiffeners.Material != StiffenerSetAsDefaultCommand.DefaultMaterialId.Value)
                        AddStiffeners.Material = StiffenerSetAsDefaultCommand.DefaultMaterialId.Value;
                }

                if (AddStiffeners2D.Material >= 0)
                {
                    if (AddStiffeners2D.Material != StiffenerSetAsDefaultCommand.DefaultMaterialId.Value)
                        AddStiffeners2D.Material = StiffenerSetAsDefaultCommand.DefaultMaterialId.Value;
                }
            }

            // Runs only when the early return was not taken. Once it has run, a later dialog
            // opening finds no profile and skips every default.
            StiffenerSetAsDefaultCommand.ClearDefaults();
        }

        private bool CanNewTrvStiffenerPart()
        {
            return this.CanRunAnyCommand<StructuralPartModel>();
        }

        private void NewTrvStiffenerPart()
        {
            IsNewTrvStiffenersDialogOpen = !IsNewTrvStiffenersDialogOpen;
        }

        /// <summary>
        /// CanNewTrvStiffener also requires the transverse dialog's input to validate, so that
        /// creation command stays disabled while the input is invalid.
        /// </summary>
        private bool CanNewStiffener()
        {
            return this.CanRunAnyCommand<StructuralPartModel>();
        }

        private bool CanNewTrvStiffener()
        {
            return this.CanRunAnyCommand<StructuralPartModel>() && AddTrvStiffeners.Validate();
        }

        /// <summary>
        /// The objects selected in the workspace become the references of the new stiffeners: the stiffeners of the 2D
        /// dialog are placed on the selected UV segments.
        /// </summary>
        public void SetSelectedObjectsToStiffenerReferences()
        {
            // Takes only the UV segments out of the selection. A missing selection context, or one
            // without segments, leaves the 2D dialog's segments as they were.
            var segments = GALDALOR.Commons.Plugin.Service.Helpers.SelectionHelper.GetObjectsOfTypeInSelection<GALDALOR.Commons.SurfaceConcepts.UVSegment>(Workspace?.SelectionContext?.SelectedObjects);
            if (segments != null && segments.Count > 0)
                AddStiffeners2D.SelectedUVSegments = segments;
        }

        /// <summary>
        /// Adds the transverse stiffener (a main frame in the main frame dialog) picked in the dialog: from its first to
        /// its second point on its panel, with the dialog's purpose, side, material and ice data, repeated at its spacing.
        /// </summary>
        public void NewTrvStiffener()
        {
            // Validation is repeated here, even though CanNewTrvStiffener checks it, so direct
            // callers such as NewMainFrame also return without doing anything when the panel is
            // missing or the input is invalid.
            Panel panel = AddTrvStiffeners.Panel;
            if (panel == null || !AddTrvStiffeners.Validate())
                return;
            try
            {
                // Creation and message publishing happen inside a SuspendDataFlowServiceScope,
                // which is disposed when the block exits, including when an exception is thrown.
                using (new SuspendDataFlowServiceScope(true, false))
                {
                    var stiffener = new Stiffener
                    {
                        Type = StiffenerType.Transverse,
                        Purpose = AddTrvStiffeners.Purpose,
                        MaterialId = AddTrvStiffeners.Material,
                        BucklingStiffenerValue = AddTrvStiffeners.BucklingStiffener,
                        IceFrameValue = AddTrvStiffeners.IceFrame,
                        BoundaryCondition = AddTrvStiffeners.IceBoundaryCondition,
                        IsMainFrameStiffener = AddTrvStiffeners.Mode == ViewModelMode.MainFrame
                    };
                    // The dialog encodes the side as 0 for inside and 1 for outside.
                    stiffener.PanelSide.Value = AddTrvStiffeners.WebOrientation == 0 ? PanelSides.BackSide : PanelSides.FrontSide;
                    // The dialog's length parameters become plain coordinates in meters. A point
                    // entered as X 1500 mm becomes 1.5.
                    var points = new[] { AddTrvStiffeners.Point1, AddTrvStiffeners.Point2 }
                        .Select(p => new Point3D(p.X.ValueInMeter, p.Y.ValueInMeter, p.Z.ValueInMeter)).ToList();
                    var results = CreateStiffenerHelper.AddStiffener(panel, stiffener, points, 1, true, false);
                    // Only results with status Completed count as created stiffeners. Failed
                    // results are still passed on to the console printout.
                    var created = results.Where(r => r.Status == ResultStatus.Completed).Select(r => r.ObjectCreated).OfType<Stiffener>().ToList();
                    // The dialog's spacing expression is set only on the first created stiffener.
                    // When nothing was created, the call is skipped.
                    created.FirstOrDefault()?.SetTransverseSpacing(AddTrvStiffeners.Spacing.Expression);
                    PrintResultsToConsole(results);
                    // The cross-section change message is published only when at least one
                    // stiffener was created. Its part is the panel's structural part cast to
                    // CrossSectionPart, which is null for any other part type.
                    if (created.Count > 0)
                        ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                            CrossSectionChangeMode.Structure, panel.StructuralPart as CrossSectionPart, created));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and logged, and are not rethrown to the
                // command that called the method.
                Console.WriteLine(ex.Message);
                Log.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>The main frame dialog shares the transverse stiffener dialog's input (in its main frame mode).</summary>
        private void NewMainFrame()
        {
            NewTrvStiffener();
        }

        /// <summary>
        /// Prefers the selected panel's cross-section part, then the workspace's current item. Each
        /// is returned only when its standard spacing is positive. Example: a selected panel whose
        /// part has spacing 0 falls through to the current item.
        /// </summary>
        private CrossSectionPart GetCrossSectionPart()
        {
            var csPart = _selectedPanel?.StructuralPart as CrossSectionPart;
            if (csPart != null && csPart.StandardSpacing.ValueInMeter > 0)
                return csPart;

            csPart = Workspace.CurrentItem as CrossSectionPart;
            if (csPart != null && csPart.StandardSpacing.ValueInMeter > 0)
                return csPart;

            return null;
        }

        /// <summary>
        /// The order of preference is: the non-empty last spacing, then the selected transverse
        /// stiffener's spacing when it is valid, then the cross-section part's standard spacing,
        /// then the fixed expression "800 mm".
        /// </summary>
        private string GetStandardSpacing(string lastSpacing)
        {
            if (lastSpacing != "")
                return lastSpacing;

            if (_selectedStiffener != null
                && _selectedStiffener.Type == StiffenerType.Transverse
                && _selectedStiffener.TransverseSpacingIsValid())
                return _selectedStiffener.GetTransverseSpacing().Expression;

            var csPart = GetCrossSectionPart();
            if (csPart != null && (csPart.StandardSpacing.ValueInMeter > 0))
                return csPart.StandardSpacing.Expression;

            return "800 mm";
        }

        /// <summary>
        /// Spacing is in meters and anything below 0.05 is rejected. The count is
        /// round(min(standard span, XEnd - XStart) / spacing) - 1. Example: a span of 10 m over a
        /// 30 m extent at 0.4 m gives round(25) - 1 = 24. Because 24 is above 20 and 0.4 is below a
        /// standard spacing of 0.8, the user is asked. Answering Yes stores 24, so the same count
        /// is not asked again; answering No returns false. A part that is not a CrossSectionPart
        /// passes whenever the spacing is at least 0.05.
        /// </summary>
        public static bool ValidateSpacing(double spacing, ICrossSectionPart csPart, ref int lastAcceptedNoOfStiffeners)
        {
            if (spacing < 0.05)
                return false;

            var part = csPart as CrossSectionPart;
            if (part != null)
            {
                int nrOfStiffeners = (int) System.Math.Round(System.Math.Min(part.StandardSpan.ValueInMeter,
                                                               part.XEnd.ValueInMeter - part.XStart.ValueInMeter)/
                                                      spacing) - 1;
                if (nrOfStiffeners > 20 &&
                    (lastAcceptedNoOfStiffeners != nrOfStiffeners))
                {
                    // Spacing at or above the part's standard spacing, with a 0.0001 tolerance,
                    // needs no confirmation, unless the standard spacing is itself below 0.05.
                    if ((spacing < part.StandardSpacing.ValueInMeter - 0.0001) ||
                        (part.StandardSpacing.ValueInMeter < 0.05))
                    {
                        if (MessageBox.Show("You are creating " + nrOfStiffeners + " transverse stiffeners. Continue?",
                                            "Transverse Stiffeners",
                                            MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                            return false;
                        lastAcceptedNoOfStiffeners = nrOfStiffeners;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Opening resets the transverse view model into transverse mode. It then works out the
        /// starting spacing and applies the defaults, in that order:
        /// SetDefaultsFrom_SetAsDefaultCommand does not touch the spacing, but it does write web
        /// orientation and material after Clear.
        /// </summary>
        public bool IsNewTrvStiffenersDialogOpen
        {
            get { return _isNewTrvStiffenersDialogOpen; }
            set
            {
                if (value != _isNewTrvStiffenersDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();

                        AddTrvStiffeners.Clear();
                        AddTrvStiffeners.Mode = ViewModelMode.TrvStiffener;
                        // LastSpacing is kept while the dialog targets the same cross-section
                        // part. When the part changes it is reset to empty, which makes
                        // GetStandardSpacing fall back to the stiffener's spacing, the part's
                        // spacing or the default.
                        if (!ReferenceEquals(AddTrvStiffeners.CsPart, GetCrossSectionPart()))
                        {
                            AddTrvStiffeners.CsPart = GetCrossSectionPart();
                            AddTrvStiffeners.LastSpacing = "";
                        }

                        AddTrvStiffeners.Spacing.Expression = GetStandardSpacing(AddTrvStiffeners.LastSpacing);

                        SetDefaultsFrom_SetAsDefaultCommand();

                        var newUserControl = new AddTrvStiffenersView {DataContext = ScantlingsViewModel};
                        newUserControl.Unloaded += dlg_Unloaded;
                        _isNewTrvStiffenersDialogOpen = _dockDialogService.ShowFloating(newUserControl,
                                                                                        DIALOG_TITLE_NEW_TRV_STIFFENERS, false);
                        // The 2D drawing is switched into add-stiffener mode after the view has
                        // been shown.
                        SetAddStiffenerModeIn2D();
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_TRV_STIFFENERS);
                        _isNewTrvStiffenersDialogOpen = false;
                    }

                    RaisePropertyChanged(nameof(IsNewTrvStiffenersDialogOpen));
                }
            }
        }

        private bool CanNewGeneralPathStiffenerPart()
        {
            // Like the cut-out command, this one needs a defined 2D projection, because the dialog
            // is initialised from the current projection.
            return this.CanRunAnyCommand<StructuralPartModel>() && Is2DProjectionDefined();
        }

        private void NewGeneralPathStiffenerPart()
        {
            // This command sets the property rather than toggling it, so invoking it while the
            // dialog is open changes nothing.
            IsNewGeneralStiffenersDialogOpen = true;
        }

        /// <summary>
        /// Mirrors the requested open state of the general-path dialog. It is set before the dialog
        /// is actually opened or closed, and it is static, so code outside this instance can read
        /// it.
        /// </summary>
        public static bool AvoidUpdateSelectionDuringAddNode { get; internal set; }

        /// <summary>
        /// Opening initialises the path view model with the current projection and the material
        /// list without the define-from-zones option, then puts the drawing into stiffener add
        /// mode. Closing calls Cleanup. Unlike NewTrvStiffener, any exception here is logged as a
        /// warning and then rethrown.
        /// </summary>
        public bool IsNewGeneralStiffenersDialogOpen
        {
            get { return _isNewGeneralStiffenersDialogOpen; }
            set
            {
                try
                {

                    if (value == _isNewGeneralStiffenersDialogOpen) return;
                    AvoidUpdateSelectionDuringAddNode = value;
                    if (value)
                    {
                        CloseAllDockDialogs();
                        bool ignore;
                        AddGeneralPathStiffeners.Initialize(DrawingViewModel.GetCurrentProjection(out ignore), MaterialListWithoutDefineFromZonesOption);
                        var newUserControl = new AddGeneralPathStiffenerView {DataContext = ScantlingsViewModel};
                        newUserControl.Unloaded += dlg_Unloaded;
                        _isNewGeneralStiffenersDialogOpen = _dockDialogService.ShowFloating(newUserControl,
                                                                                            DIALOG_TITLE_NEW_GENERAL_PATH_STIFFENERS,
                                                                                            false);
                        DrawingViewModel.EnableAddMode<Stiffener>(this);
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_GENERAL_PATH_STIFFENERS);
                        _isNewGeneralStiffenersDialogOpen = false;
                        AddGeneralPathStiffeners.Cleanup();
                    }

                    RaisePropertyChanged(nameof(IsNewGeneralStiffenersDialogOpen));
                    RaisePropertyChanged(nameof(IsNewGeneralStiffenersDialogOpen));
                }
                catch (Exception e)
                {
                    GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory,
                        $"Cannot add stiffener", e, true);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs CompleteGeneralPathStiffener before InitializeStiffenerConcept replaces CurrentPath
        /// with a new path over the projected panels. It then switches the view to the structure
        /// model, selects the path's panel and announces add-node mode with the path's maximum node
        /// count. The out path is null when the view model is missing or when any step throws.
        /// </summary>
        public void StartDefiningNewGeneralStiffenerPath(out GeneralUVPath path)
        {
            if (AddGeneralPathStiffeners == null)
            {
                path = null;
                return;
            }
            try
            {
                AddGeneralPathStiffeners.CompleteGeneralPathStiffener();

                using (new SuspendDataFlowServiceScope(false, false))
                {
                    AddGeneralPathStiffeners.InitializeStiffenerConcept(DrawingViewModel.GetProjectedPanels());
                    path = AddGeneralPathStiffeners.CurrentPath;
                    DrawingViewModel.SetNewViewCase(PanelViewModeEnum.StructureModel);
                    Workspace.PublishSelectionChanged(path.GeneralPanel, this);
                    eventAggregator.Publish(new GALDALOR.Commons.Plugin.Messages.AddNodeModeChanged()
                    {
                        Mode = GALDALOR.Commons.Plugin.Messages.AddNodeMode.Enabled,
                        Type = GALDALOR.Commons.Plugin.Messages.AddNodeType.GeneralPath,
                        MaxNumberOfNodes = AddGeneralPathStiffeners.MaxPointsInPath,
                    });
                    // The node creator is taken only when the drawing's current behaviour is a
                    // UvNodeCreator. Any other behaviour, or a missing link in the chain, stores
                    // null.
                    AddGeneralPathStiffeners.UvNodeCreator =
                        DrawingViewModel?.DrawingHost?.DrawingControl?.Drawing?.Behavior
                        as UvNodeCreator;
                }
            }
            catch (Exception e)
            {
                path = null;
                GALDALOR.Commons.Plugin.Service.LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e, true, true);
            }
        }

        /// <summary>
        /// Enables copying only when the selection consists entirely of plate seams or entirely of
        /// stiffeners.
        /// </summary>
        private bool IsSeamOrStiffenerSelected()
        {
            return IsSeamSelected() || IsStiffenerSelected();
        }

        /// <summary>
        /// True only when every selected object is a PlateSeam and each one has a panel. Example:
        /// two seams and one stiffener give 2 found against 3 selected, so the result is false. An
        /// empty selection also gives false.
        /// </summary>
        private static bool IsSeamSelected()
        {
            var selectedObjects = Workspace?.SelectionContext?.SelectedObjects.Where(c => c is PlateSeam).Cast<PlateSeam>()
                .ToList();
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                var foundCount = selectedObjects.Count();
                if (foundCount == Workspace?.SelectionContext?.SelectedObjects.Count)
                {
                    if (selectedObjects.All(c => c.Panel != null))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same rule as IsSeamSelected, but to stiffeners.
        /// </summary>
        private static bool IsStiffenerSelected()
        {
            var selectedObjects = Workspace?.SelectionContext?.SelectedObjects.Where(c => c is Stiffener).Cast<Stiffener>()
                .ToList();
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                var foundCount = selectedObjects.Count();
                if (foundCount == Workspace?.SelectionContext?.SelectedObjects.Count)
                {
                    if (selectedObjects.All(c => c.Panel != null))
                        return true;
                }
            }
            return false;
        }

        private void StartCopyScantlings()
        {
            IsCopyScantlingsDialogOpen = true;
        }

        private bool CanStartCopyScantlings()
        {
            return IsSeamOrStiffenerSelected();
        }

        /// <summary>
        /// The setter is private, so the dialog opens only through StartCopyScantlings. Closing
        /// performs the copy only when _startCopyScantlings is set, and resets that flag
        /// afterwards. Closing without the flag just closes the dialog.
        /// </summary>
        public bool IsCopyScantlingsDialogOpen
        {
            get { return _isCopyScantlingsDialogOpen; }
            private set
            {
                if (value == _isCopyScantlingsDialogOpen) return;
                if (value)
                {
                    CloseAllDockDialogs();
                    bool ignore;
                    var projection = DrawingViewModel.GetCurrentProjection(out ignore);
                    CopyTrvStiffenerViewModel.Initialize(projection);

                    var newUserControl = new CopyStiffenerView {DataContext = ScantlingsViewModel};
                    newUserControl.Unloaded += dlg_Unloaded;
                    // This dialog is shown with a fixed size of 285 by 205.
                    _isCopyScantlingsDialogOpen =
                        _dockDialogService.ShowFloating(newUserControl, DIALOG_TITLE_COPY_SCANTLINGS,
                                                        new Size(285, 205), false);
                    SetCopyScantlingsModeIn2D();
                }
                else
                {
                    _dockDialogService.Close(DIALOG_TITLE_COPY_SCANTLINGS);
                    _isCopyScantlingsDialogOpen = false;

                    if (_startCopyScantlings)
                    {
                        CopyScantlings(CopyTrvStiffenerViewModel);
                        _startCopyScantlings = false;
                    }
                }

                RaisePropertyChanged(nameof(IsCopyScantlingsDialogOpen));
            }
        }

        /// <summary>
        /// The behaviour is handed to the view model only when add mode returns a
        /// CopyTrvStiffenerBehavior. Otherwise the view model keeps its previous behaviour.
        /// </summary>
        private void SetCopyScantlingsModeIn2D()
        {
            var behavior = DrawingViewModel.EnableAddMode<Stiffener>(this) as CopyTrvStiffenerBehavior;
            if (behavior != null)
            {
                CopyTrvStiffenerViewModel.CopyTrvStiffenersBehavior = behavior;
            }
        }

        /// <summary>
        /// Packs the copy-or-translate choice, the number of copies and the Y/Z offsets in meters
        /// into a UV translation. Example: deltaY 0.8 and deltaZ 0 give the vector (0.8, 0). Any
        /// error is shown and stops the method before warnings are checked.
        /// </summary>
        public static void CopyScantlings(CopyTrvStiffenerViewModel copyTrvStiffenerViewModel)
        {
            var scantlings = copyTrvStiffenerViewModel.ScantlingsObjectList;
            var deltaYInMeter = copyTrvStiffenerViewModel.GetDeltaYInMeter();
            var deltaZInMeter = copyTrvStiffenerViewModel.GetDeltaZInMeter();
            MouseCursor.SetBusyState();

            var input = new CopyTranslateUVInput
            {
                Copy = copyTrvStiffenerViewModel.CopyTranslate,
                NumberOfCopies = copyTrvStiffenerViewModel.Copies,
                TranslationVector = new Vector2D(deltaYInMeter, deltaZInMeter)
            };

            var copyResult = StructuralModelCommands.CopyTranslate(scantlings, input);
            if (copyResult.IsAnyError(out string errorMessage))
            {
                System.Windows.MessageBox.Show(errorMessage, "Copy/translate error", MessageBoxButton.OK, MessageBoxImage.Error);
                return; 
            }

            // The warning check receives the copy flag, so the same result can produce different
            // warnings depending on whether objects were copied or translated.
            if (copyResult.IsAnyWarning(input.Copy, out string message))
            {
                System.Windows.MessageBox.Show(message, "Copy/translate warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void StartEditNodeCoordinates()
        {
            IsEditNodeCoordinatesDialogOpen = true;
        }

        /// <summary>
        /// This command is always enabled, whatever the selection.
        /// </summary>
        private bool CanStartEditNodeCoordinates()
        {
            return true;
        }
    }
}
