/*
 * Handles cross-section commands that create top wing tanks, side stringers, corrugated and plane
 * bulkheads, and decks. Two patterns appear. Modal dialogs block in ShowDialog, and on OK a static
 * command class builds the geometry. Floating dock dialogs are opened and closed through bool
 * properties, and the dialog later calls back an Add method with its entries. After a successful
 * build the part's OnGeometryChanged runs and then a CrossSectionChanged message is published.
 * Exceptions are logged as modelling warnings and swallowed, and the corrugated-bulkhead view
 * models are shared fields whose values carry over between uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Application = System.Windows.Application;
using Vector3D = System.Windows.Media.Media3D.Vector3D;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    public partial class CrossSectionCommands : Observable
    {
        #region Top wing tank
        /// <summary>
        /// Reads every tank parameter from the shared _createTopWingTankVm, builds the tank, and
        /// publishes both a geometry change and a selection of the new tank.
        /// </summary>
        internal void AddTopWingTank()
        {
            try
            {
                // The using block ends the suspension on every exit, including the early return
                // below and thrown exceptions.
                using (new SuspendDataFlowServiceScope())
                {
                    // The dialog is closed before anything else, so it stays closed even when no
                    // part is found or the command throws.
                    IsCreateTopWingTankOpen = false;

                    MouseCursor.SetBusyState();

                    var crossSectionPart = GetCrossSectionPart();
                    if (crossSectionPart == null) return;

                    GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateTopWingTankCommand.CreateTopWingTank(crossSectionPart,
                        _createTopWingTankVm.PanelName,
                        _createTopWingTankVm.IsSquare,
                        _createTopWingTankVm.DistToCentreLine,
                        _createTopWingTankVm.HeightVerticalPart,
                        _createTopWingTankVm.HeightAboveBaseLine,
                        _createTopWingTankVm.BreadthTankBottom,
                        true);

                    // The part is notified of its new geometry first, and only then are other
                    // listeners told through the event aggregator.
                    crossSectionPart.OnGeometryChanged();

                    eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create, CrossSectionChangeMode.Geometry, crossSectionPart));
                    // The newly built TopWingTank becomes the selection, with the cross-section
                    // part given as the owning workspace item.
                    eventAggregator.Publish(new SelectionChanged { Item = (IWorkspaceItem)crossSectionPart, Selected = crossSectionPart.TopWingTank, Sender = this });
                }
            }
            catch (Exception e)
            {
                // Failures reach the user only as a logged warning; the caller gets no result to
                // check.
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }
        #endregion Top wing tank

        #region Side stringers
        /// <summary>
        /// The setter acts only when the value changes. Opening closes the other dock dialogs,
        /// builds a fresh view model so earlier entries do not carry over, and stores whether the
        /// service actually showed the dialog. Closing removes the dialog by its title.
        /// </summary>
        public bool IsCreateSideStringersOpen
        {
            get { return _isCreateSideStringersOpen; }
            set
            {
                // Setting the current value again does nothing, so a false from the Unloaded
                // handler after the field is already false has no effect.
                if (value != _isCreateSideStringersOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();

                        _stringersViewModel = new CreateStringersViewModel();

                        var dlg = new CreateStringerGirderDlg(this) { DataContext = _stringersViewModel };
                        // Resets the flag when the dialog leaves the visual tree by any route, so
                        // the next open is not blocked by a stale true.
                        dlg.Unloaded += DlgStringer_Unloaded;

                        // If ShowFloating reports failure the flag stays false and a later open
                        // will try again.
                        _isCreateSideStringersOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_NEW_STRINGERS);
                        // The coordinate picker is set up only after the dialog has been handed to
                        // the dock service.
                        dlg.EnableCoordinatePicker(GridPickerMode.EnabledYZ);
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_STRINGERS);
                        _isCreateSideStringersOpen = false;
                    }

                }
            }
        }

        private void DlgStringer_Unloaded(object sender, RoutedEventArgs e)
        {
            IsCreateSideStringersOpen = false;
        }
        /// <summary>
        /// Only opens the dialog. Stringers are built later when the dialog calls AddSideStringers
        /// with its entries.
        /// </summary>
        public void CreateSideStringers()
        {
            IsCreateSideStringersOpen = true;
        }

        /// <summary>
        /// Called with the dialog's entries. The part is notified and the change published only
        /// when the command reports success, but the dialog is closed either way.
        /// </summary>
        public void AddSideStringers(ObservableCollection<StringerEntry> planeList)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var crossSectionPart = GetCrossSectionPart();
                    // Returning here skips the close below, so the dialog stays open when no part
                    // exists.
                    if (crossSectionPart == null) return;

                    MouseCursor.SetBusyState();

                    // ToList hands the command a separate list, so later edits to the observable
                    // collection do not reach it.
                    if (GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateSideStringersCommand.Create(crossSectionPart, planeList.ToList()))
                    {
                        crossSectionPart.OnGeometryChanged();
                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                            CrossSectionChangeMode.Geometry, crossSectionPart));
                    }
                    IsCreateSideStringersOpen = false;
                }
            }
            catch (Exception e)
            {
                // An exception skips the close above, leaving the dialog open with its entries
                // intact.
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }

        public void CancelSideStringers()
        {
            IsCreateSideStringersOpen = false;
        }

        public bool CanCreateSideStringers()
        {
            // Stringers need both the outer shell bottom/side and the inner side to be defined on
            // the part.
            return CanCreate(csPart => csPart.IsOuterShellBottomSideDefined() && (csPart.IsInnerSideDefined()));
        }
        #endregion

        #region Longitudinal bulkheads
        /// <summary>
        /// Create corrugated longitudinal bulkhead
        /// </summary>
        public void CreateHorizontallyCorrugatedLongitudinalBulkhead()
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var crossSectionPart = GetCrossSectionPart();
                    if (crossSectionPart == null) return;

                    // Without a workspace or a ShipData child the command ends silently with
                    // nothing shown.
                    var shipData = Workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (shipData == null) return;

                    var vm = _createHorizontallyCorrugatedBulkheadVm;
                    // Only IsGalreTo sets the rules flag here, unlike the vertically corrugated
                    // case, which also accepts IsObbeBexOffshore.
                    vm.IsOBBEBEXRules = shipData.ApplicableRules.IsGalreTo;
                    // The shared view model may still be marked for editing from an earlier edit.
                    vm.IsNewBulkhead = true;

                    var dlg = new CreateHorizontallyCorrugatedLongitudinalBulkheadDlg();
                    dlg.DataContext = vm;
                    // Owning the modal dialog by the main window keeps it tied to that window
                    // while it blocks.
                    dlg.Owner = Application.Current.MainWindow;

                    // Runs after the view model is bound but before ShowDialog, because ShowDialog
                    // blocks until the user closes the dialog.
                    vm.UpdateIntersectionPanels(crossSectionPart);

                    // ShowDialog returns a nullable bool, and a null result is treated like
                    // Cancel.
                    if (dlg.ShowDialog().GetValueOrDefault())
                    {
                        MouseCursor.SetBusyState();

                        // The command takes every value from the view model, including the values
                        // left over from earlier uses.
                        GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateHorizontallyCorrugatedLongitudinalBulkheadCommand.Create(crossSectionPart, vm);

                        crossSectionPart.OnGeometryChanged();

                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                            CrossSectionChangeMode.Geometry, crossSectionPart));
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }
        /// <summary>
        /// Edit corrugated longitudinal bulkhead. Same as Create command - without creating new panels.
        /// </summary>
        public bool EditHorizontallyCorrugatedLongitudinalBulkhead(ref LengthParameter yPos, ref LengthParameter span, ref LengthParameter firstLength,
            ref LengthParameter firstHeight, ref bool firstInclinedPartGoesLeft,
            ref Reference<SurfaceConceptBase> panelBottom,
            ref Reference<SurfaceConceptBase> panelTop,
            ref ObservableCollection<HorizontalCorrugationParameters> corrosionList
            )
        {
            try
            {
                // Unlike the create path, this edit runs without a SuspendDataFlowServiceScope.
                var crossSectionPart = GetCrossSectionPart();
                if (crossSectionPart == null) return false;

                var shipData = Workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                if (shipData == null) return false;

                var vm = _createHorizontallyCorrugatedBulkheadVm;
                vm.IsOBBEBEXRules = shipData.ApplicableRules.IsGalreTo;

                // Seeds the shared view model with the caller's values. The left and right flags
                // are set as complements, so exactly one of them starts true.
                vm.DistFromCentreLine = yPos;
                vm.Span = span;
                vm.FirstLength = firstLength;
                vm.FirstProjectedHeight = firstHeight;
                vm.FirstInclinedPartGoesLeft = firstInclinedPartGoesLeft;
                vm.FirstInclinedPartGoesRight = !firstInclinedPartGoesLeft;

                // The caller's collection instance itself is assigned, so changes made in the
                // dialog appear directly in the caller's collection.
                vm.Corrugations = corrosionList;

                vm.IsNewBulkhead = false;

                var dlg = new CreateHorizontallyCorrugatedLongitudinalBulkheadDlg();
                dlg.DataContext = vm;
                dlg.Owner = Application.Current.MainWindow;

                vm.UpdateIntersectionPanels(crossSectionPart);

                // No command runs on OK. Only the geometry notification and the message follow.
                var res = dlg.ShowDialog();
                if (res.GetValueOrDefault())
                {
                    MouseCursor.SetBusyState();

                    crossSectionPart.OnGeometryChanged();

                    // Of the ref arguments, only this one is assigned back; the others keep the
                    // references they came in with.
                    firstInclinedPartGoesLeft = vm.FirstInclinedPartGoesLeft;

                    eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                        CrossSectionChangeMode.Geometry, crossSectionPart));
                    return true;
                }
                // Cancel returns false with no notification or message.
                return false;
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
                return false;
            }
        }
        #endregion Longitudinal bulkheads
        #region CreationOfVerticallyCorrugatedBulkheadCommandPattern
        /// <summary>
        /// Resets part of the shared view model before each show: ship, rules flag, moment-factor
        /// visibility, boundary condition, and the three override inputs. The rest keeps its
        /// previous values.
        /// </summary>
        public void CreateVerticallyCorrugatedBulkheads()
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var crossSectionPart = GetCrossSectionPart();
                    if (crossSectionPart == null) return;

                    var shipData = Workspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (shipData == null) return;

                    _createVerticallyCorrugatedBulkheadVm.Ship = Ship;
                    // GalreTo or ObbeBexOffshore rules enable the rules flag, and that same flag
                    // controls whether moment factors are shown.
                    _createVerticallyCorrugatedBulkheadVm.IsOBBEBEXRules = shipData.ApplicableRules.IsGalreTo ||
                        shipData.ApplicableRules.IsObbeBexOffshore;
                    _createVerticallyCorrugatedBulkheadVm.ShowMomentFactors =
                      _createVerticallyCorrugatedBulkheadVm.IsOBBEBEXRules;
                    _createVerticallyCorrugatedBulkheadVm.BoundaryCondition = "D";
                    // Clearing the overrides makes the rule values apply unless the user types new
                    // ones; see the ?? fallbacks below.
                    _createVerticallyCorrugatedBulkheadVm.Input_fbdg1 = null;
                    _createVerticallyCorrugatedBulkheadVm.Input_fbdg2 = null;
                    _createVerticallyCorrugatedBulkheadVm.Input_fbdg3 = null;
                    var dlg = new CreateVerticallyCorrugatedBulkheadDlg(
                        _createVerticallyCorrugatedBulkheadVm);
                    dlg.Owner = Application.Current.MainWindow;
                    _createVerticallyCorrugatedBulkheadVm.UpdateIntersectionPanels(crossSectionPart);

                    if (dlg.ShowDialog().GetValueOrDefault())
                    {
                        MouseCursor.SetBusyState();
                        // Forces the upper stool's right height to equal its left height, and this
                        // overwrites the value in the shared view model too.
                        _createVerticallyCorrugatedBulkheadVm.UpperStoolInput.HeightRight.Value = _createVerticallyCorrugatedBulkheadVm.UpperStoolInput.HeightLeft.Value;
                        if (!_createVerticallyCorrugatedBulkheadVm.HasLowerStool)
                        {
                            // Zeroing all four lower stool sizes keeps values left from an earlier
                            // use of the shared view model from reaching the command when no lower
                            // stool is wanted.
                            _createVerticallyCorrugatedBulkheadVm.LowerStoolInput.HeightLeft.ValueInMillimeter = 0;
                            _createVerticallyCorrugatedBulkheadVm.LowerStoolInput.HeightRight.ValueInMillimeter = 0;
                            _createVerticallyCorrugatedBulkheadVm.LowerStoolInput.WidthLeft.ValueInMillimeter = 0;
                            _createVerticallyCorrugatedBulkheadVm.LowerStoolInput.WidthRight.ValueInMillimeter = 0;
                        }

                        // Same zeroing for the upper stool. The copy at the start of this block
                        // has already run, so both heights end at zero.
                        if (!_createVerticallyCorrugatedBulkheadVm.HasUpperStool)
                        {
                            _createVerticallyCorrugatedBulkheadVm.UpperStoolInput.HeightLeft.ValueInMillimeter = 0;
                            _createVerticallyCorrugatedBulkheadVm.UpperStoolInput.HeightRight.ValueInMillimeter = 0;
                            _createVerticallyCorrugatedBulkheadVm.UpperStoolInput.WidthLeft.ValueInMillimeter = 0;
                            _createVerticallyCorrugatedBulkheadVm.UpperStoolInput.WidthRight.ValueInMillimeter = 0;
                        }

                        // Under other rule sets all three stay 0. Under GalreTo or
                        // ObbeBexOffshore, an Input_fbdg1 of null with Rule_fbdg1 of 1.2 gives
                        // fbdg1 = 1.2, while an entered 0.9 gives 0.9.
                        double fbdg1 = 0;
                        double fbdg2 = 0;
                        double fbdg3 = 0;
                        if (shipData.ApplicableRules.IsGalreTo ||
                            shipData.ApplicableRules.IsObbeBexOffshore)
                        {
                            fbdg1 = _createVerticallyCorrugatedBulkheadVm.Input_fbdg1 ??
                                _createVerticallyCorrugatedBulkheadVm.Rule_fbdg1;
                            fbdg2 = _createVerticallyCorrugatedBulkheadVm.Input_fbdg2 ??
                                _createVerticallyCorrugatedBulkheadVm.Rule_fbdg2;
                            fbdg3 = _createVerticallyCorrugatedBulkheadVm.Input_fbdg3 ??
                               _createVerticallyCorrugatedBulkheadVm.Rule_fbdg3;
                        }

                        // The as casts pass null when no intersect panel is chosen or its
                        // SnapObject is not a SurfaceConceptBase.
                        CreateVerticallyCorrugatedLongitudinalBulkheadCommand.CreateVerticallyCorrugatedLongitudinalBulkhead(crossSectionPart,
                            _createVerticallyCorrugatedBulkheadVm.PanelName,
                            _createVerticallyCorrugatedBulkheadVm.DistFromCentreLine,
                            _createVerticallyCorrugatedBulkheadVm.VerticalCorrugationInput,
                            _createVerticallyCorrugatedBulkheadVm.UpperStoolInput,
                            _createVerticallyCorrugatedBulkheadVm.LowerStoolInput,
                            fbdg1,
                            fbdg2,
                            fbdg3,
                            _createVerticallyCorrugatedBulkheadVm.CheckIsInCompression,
                            _createVerticallyCorrugatedBulkheadVm.BoundaryCondition,
                            _createVerticallyCorrugatedBulkheadVm.IntersectPanelBottom?.SnapObject as SurfaceConceptBase,
                            _createVerticallyCorrugatedBulkheadVm.IntersectPanelTop?.SnapObject as SurfaceConceptBase,
                            -1000d,
                            1000d);

                        crossSectionPart.OnGeometryChanged();

                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                            CrossSectionChangeMode.Geometry, crossSectionPart));
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }
        #endregion CreationOfVerticallyCorrugatedBulkheadCommandPattern
        #region Transverse Bulkheads
        /// <summary>
        /// The dialog is shown before the part is looked up, so with no part the user's OK is
        /// discarded silently. The shared view model is not reset between uses.
        /// </summary>
        public void CreateVerticallyCorrugatedTransverseBulkheads()
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                
                    var dlg = new CreateVerticallyCorrugatedTransversalBulkheadDlg(
                        _createVerticallyCorrugatedTransversalBulkheadVm);
                    dlg.Owner = Application.Current.MainWindow;

                    if (dlg.ShowDialog().GetValueOrDefault())
                    {
                        var crossSectionPart = GetCrossSectionPart();
                        if (crossSectionPart == null) return;

                        // Note the crossing: topSpec takes LowerStoolInput and lowSpec takes
                        // UpperStoolInput.
                        var xPos = _createVerticallyCorrugatedTransversalBulkheadVm.XPositionSelected;
                        var parameters = _createVerticallyCorrugatedTransversalBulkheadVm.VerticalCorrugationInput;
                        var topSpec = _createVerticallyCorrugatedTransversalBulkheadVm.LowerStoolInput;
                        var lowSpec = _createVerticallyCorrugatedTransversalBulkheadVm.UpperStoolInput;
                        // Sets the right height of lowSpec, which is the view model's
                        // UpperStoolInput, to its left height before the command runs.
                        lowSpec.HeightRight.Value = lowSpec.HeightLeft.Value;
                        CreateVerticallyCorrugatedTransverseBulkheadCommand.CreateVerticallyCorrugatedTransverseBulkhead(
                            crossSectionPart, xPos, parameters, lowSpec, topSpec);
                        crossSectionPart.OnGeometryChanged();
                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                            CrossSectionChangeMode.Geometry, crossSectionPart));
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }

        public bool CanCreateVerticallyCorrugatedTransverseBulkheads()
        {
            // Requires the outer shell and the inner bottom to be defined.
            return CanCreate(csPart => csPart.IsOuterShellDefined() && csPart.IsInnerBottomDefined());
        }

        /// <summary>
        /// Builds a fresh view model for each use, so no planes carry over between uses. The busy
        /// cursor is set before the modal dialog is shown.
        /// </summary>
        public void CreatePlaneTransverseBulkheads()
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var dlg = new CreateTransverseBulkheadDlg();

                    var crossSectionPart = GetCrossSectionPart();
                    if (crossSectionPart == null) return;

                    MouseCursor.SetBusyState();

                    var vm = new CreateTransverseBulkheadViewModel(EnumIntersectPlane.YZ, "Plane Trans. Bulkheads");
                    dlg.Owner = Application.Current.MainWindow;
                    dlg.DataContext = vm;

                    if (dlg.ShowDialog().GetValueOrDefault())
                    {
                        // The && short-circuits, so with zero planes in the list the command is
                        // never called and nothing is published.
                        if (vm.PlaneList.Count > 0 &&
                            CreatePlaneTransversalBulkheads.Create(crossSectionPart, vm.PlaneList.ToList()))
                        {
                            crossSectionPart.OnGeometryChanged();
                            eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                                CrossSectionChangeMode.Geometry, crossSectionPart));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }

        public bool CanCreatePlaneTransverseBulkheads()
        {
            // Only the outer shell has to be defined.
            return CanCreate(csPart => csPart.IsOuterShellDefined());
        }
        #endregion Transverse Bulkheads

        #region Main deck
        /// <summary>
        /// Follows the same open/close pattern as IsCreateSideStringersOpen, but with a decks view
        /// model on the XY plane and a coordinate picker limited to Y and Z.
        /// </summary>
        public bool IsCreateDecksOpen
        {
            get { return _isCreateDecksOpen; }
            set
            {
                if (value != _isCreateDecksOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        _decksViewModel = new CreateDecksViewModel(EnumIntersectPlane.XY, "Decks");

                        var dlg = new CreatePlaneGeometryDlg(this) { DataContext = _decksViewModel };
                        dlg.Unloaded += DlgDeck_Unloaded;

                        _isCreateDecksOpen = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_NEW_DECKS);
                        dlg.EnableCoordinatePicker(GridPickerMode.EnabledYZ);
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_DECKS);
                        _isCreateDecksOpen = false;
                    }
                }
            }
        }

        private void DlgDeck_Unloaded(object sender, RoutedEventArgs e)
        {
            IsCreateDecksOpen = false;
        }

        /// <summary>
        /// Only opens the dialog. Decks are built when the dialog calls AddDecks.
        /// </summary>
        public void CreateDecks()
        {
            IsCreateDecksOpen = true;
        }

        /// <summary>
        /// Unlike AddSideStringers, this sets no busy cursor. As there, the dialog closes whether
        /// or not the command succeeds, but stays open on the early return or an exception.
        /// </summary>
        public void AddDecks(ObservableCollection<DeckEntry> planeList)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    var crossSectionPart = GetCrossSectionPart();
                    if (crossSectionPart == null) return;

                    // ToList hands the command a separate copy of the dialog's entries.
                    if (GALDALOR.Nauticus.CrossSection.Plugin.Commands.CreateDecksCommand.Create(crossSectionPart, planeList.ToList()))
                    {
                        crossSectionPart.OnGeometryChanged();
                        eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Create,
                            CrossSectionChangeMode.Geometry, crossSectionPart));
                    }
                    IsCreateDecksOpen = false;
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }

        public bool CanCreateDecks()
        {
            // Decks only need the side to be defined.
            return CanCreate(csPart => csPart.IsSideDefined());
        }
        #endregion Main deck
        #region Longitudinal Bulkheads

        /// <summary>
        /// Follows the same open/close pattern as the other dock dialogs, with the view model on
        /// the XZ plane and the coordinate picker disabled.
        /// </summary>
        public bool IsCreatePlaneLongitudinalBulkheadsOpen
        {
            get { return _isCreatePlaneLongitudinalBulkheads; }
            set
            {
                if (value != _isCreatePlaneLongitudinalBulkheads)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        _planeLongitudinalBulkheadsViewModel = new CreateLongitudinalPlaneBulkheadsViewModel(EnumIntersectPlane.XZ,
                            "PlaneLongitudinalBulkheads");

                        var dlg = new CreatePlaneGeometryDlg(this) { DataContext = _planeLongitudinalBulkheadsViewModel };
                        dlg.Unloaded += DlgLongBhd_Unloaded;

                        // The flag records whether ShowFloating succeeded, so a failed show leaves
                        // the dialog counted as closed.
                        _isCreatePlaneLongitudinalBulkheads = _dockDialogService.ShowFloating(dlg, DIALOG_TITLE_NEW_LONG_BHD);
                        dlg.EnableCoordinatePicker(GridPickerMode.Disabled);
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_LONG_BHD);
                        _isCreatePlaneLongitudinalBulkheads = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the flag when the dialog unloads, so the next open creates a new dialog.
        /// </summary>
        private void DlgLongBhd_Unloaded(object sender, RoutedEventArgs e)
        {
            IsCreatePlaneLongitudinalBulkheadsOpen = false;
        }
        #endregion Longitudinal Bulkheads
    }
}
