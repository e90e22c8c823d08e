/*
 * Part of the Commands view model that turns the current selection into the panel the editing
 * dialogs work on, runs the drawing-tool and plate commands, and keeps the CSIS compartment
 * dataset in step with 3D compartments. SelectionChanged resolves the selection to a panel, a
 * plate strake or a stiffener and stores them in _selectedPanel, _selectedItem and
 * _selectedStiffener. The SelectedPanel setter passes the panel on to each editing sub-view-model,
 * and NewPlate later reads _selectedItem. Drawing tools work by swapping the Behavior of
 * DrawingHost.CurrentDrawing. BehaviorChanged events from the attached drawing raise change
 * notifications for the Is*Active flags.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using log4net;
using DynamicGeometry;
using System.Windows;
using GALDALOR.Commons.PDFLibraryAll;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using OBBEBEX.Sigma.ModelCore;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Commons.GenericDataControl.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class Commands : ViewModelBase
    {
        /// <summary>
        /// Deletes the selected compartments that have a CSIS mapping, after asking the user to
        /// confirm. It then rechecks the mapping of every compartment in the workspace and
        /// publishes a CompartmentChanged message. Any exception, including a failed cast of the
        /// selection, is caught and only written to the console.
        /// </summary>
        private void DeleteCompartments()
        {
            try
            {
                // Only objects that are Compartment instances with a non-negative CsisMapping are
                // collected. A selection holding none of these deletes nothing and shows no
                // dialog.
                var compartmentsToDelete = new List<Compartment>();
                // The selection is cast directly to List<object>. If it is any other type, the
                // InvalidCastException goes to the catch below and nothing is deleted.
                foreach (var item in (List<object>) Workspace.SelectionContext.SelectedObjects)
                {
                    Compartment compartment = item as Compartment;
                    if (compartment != null && compartment.CsisMapping >= 0)
                    {
                        compartmentsToDelete.Add(compartment);
                    }
                }

                // This guard also protects the compartmentsToDelete[0] access further down, which
                // would fail on an empty list.
                if (compartmentsToDelete.Count > 0)
                {
                    if (MessageBox.Show("Do you want to delete selected compartment(s)?\n\nThis action can't be undone.", "Delete",
                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        {
                            // One CsisShip is fetched before the loop, so every deletion and the
                            // later mapping check work on the same CompAndLoads dataset.
                            CsisShip csisShip = GetCsisShip();
                            foreach (Compartment compartmentToDelete in compartmentsToDelete)
                            {

                                // The dataset row is looked up by the compartment's CsisMapping
                                // id. Compartments whose id has no row are skipped without error.
                                CCompartment cCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compartmentToDelete.CsisMapping);

                                if (cCompartment != null)
                                {
                                    // The starboard-extent check reads the compartment of this
                                    // loop iteration, so each compartment gets its own
                                    // port-only decision.
                                    if (compartmentToDelete.GeometryPart != null && !compartmentToDelete.GeometryPart.BoundingBox.HasStarboardExtent())
                                    {
                                        // 3d geometry for compartment has no extent on starboard, then we should trim csis compartment as to port side.
                                        var mirroredCsisCompartment = CompartmentsDSF.GetMirroredCSISCompartment(csisShip.CompAndLoads.DataSet, cCompartment);
                                        // A port-only compartment may have no mirrored partner in
                                        // the dataset. In that case only the compartment itself is
                                        // deleted.
                                        if (mirroredCsisCompartment != null)
                                        {
                                            CompartmentsDSF.DeleteCompartment(csisShip.CompAndLoads.DataSet, mirroredCsisCompartment);
                                        }
                                    }

                                    // The mirrored row is removed first and the looked-up row
                                    // second, so a port-only compartment removes both rows from
                                    // the dataset.
                                    CompartmentsDSF.DeleteCompartment(csisShip.CompAndLoads.DataSet, cCompartment);
                                }

                            }
                            


                            // The workspace is resolved from the service container and cast to
                            // PluginWorkspace. If that service returns no current workspace, the
                            // remap pass is skipped but the message is still published.
                            var workSpace = (PluginWorkspace)ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;

                            if (workSpace != null)
                            {
                                // ToList takes a snapshot of the child concept models, so the loop
                                // works on a fixed list.
                                foreach (var geomPartConceptModel in workSpace.Children.OfType<GeometryPartConceptModel>().ToList())
                                {
                                    {
                                        var geomPart = geomPartConceptModel.GetGeometryPart();
                                        if (geomPart != null)
                                        {
                                            {
                                                foreach (var geomPartCompartment in geomPart.Compartments)
                                                {
                                                    {
                                                        // Every compartment of every geometry part is passed
                                                        // to CSISCompartmentMappingOk after the deletions.
                                                        // The check therefore runs against the
                                                        // already-pruned dataset. Its return value is not
                                                        // used here.
                                                        geomPartCompartment.CSISCompartmentMappingOk(csisShip);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }

                            // Subscribers receive the whole list when more than one compartment
                            // was selected for deletion. For exactly one they receive the single
                            // Compartment object, so handlers must accept both shapes of Selected.
                            if (compartmentsToDelete.Count > 1)
                            {
                                eventAggregator.Publish(new CompartmentChanged() { Sender = this, Selected = compartmentsToDelete });
                            }
                            else
                            {
                                eventAggregator.Publish(new CompartmentChanged() { Sender = this, Selected = compartmentsToDelete[0]  });
                            }
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // Errors are reported only on the console. The user sees no message, and deletions
                // made before the failure stay in the dataset.
                Console.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// Pushes the current state of each 3D compartment into its CSIS compartment row. It then
        /// rebuilds the joined-compartment relations from all compartments. Exceptions are logged
        /// at debug level and stop the pass at the point of failure.
        /// </summary>
        private void UpdateCsisCompartmentsFrom3DModel()
        {
            try
            {
                CsisShip csisShip = GetCsisShip();
                // The global 3D model must be a GeometryPartConceptModel, or the cast throws. A
                // missing compartment geometry part yields null, and the method returns without
                // doing anything.
                ConcurrentCollection<Compartment> items = ((GeometryPartConceptModel)GetGlobal3DModel())?.GetCompartmentGeometryPart()?.Compartments;
                if (items == null)
                    return;

                foreach (Compartment compartment in items)
                {
                    // Compartments whose CsisReference is not a CCompartment are skipped. They do
                    // not touch lastTimeCsisCompartmentUpdate.
                    var cCompartment = compartment.CsisReference as CCompartment;
                    if (cCompartment != null)
                    {
                        // Only the first attribute row is used. A compartment with no attribute
                        // rows is treated as not being a bunker.
                        CCompAttr cCompAttr = cCompartment.GetCCompAttrRows().FirstOrDefault();
                        MCrossSection crossSectionAtSeamPos = null;
                        // A cross-section is computed only for bunker compartments. For every
                        // other type crossSectionAtSeamPos stays null when it is passed to
                        // UpdateCSISCompartmentData.
                        if (cCompAttr != null && !cCompAttr.IsmCSRCompartmentTypeNull() && cCompAttr.mCSRCompartmentType == (short) GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.Bunker)
                        {
                            // Determine if this compartment is at crossSection. So that we can apply section equal compartment.
                            double dXPos = (compartment.BoundingBox.MinPoint.X + compartment.BoundingBox.MaxPoint.X) / 2;
                            // The X position is the middle of the bounding box, multiplied by 1000
                            // before the frame lookup. For example, MinPoint.X 10.0 and MaxPoint.X
                            // 14.0 give dXPos 12.0, and the frame table is queried at 12000.
                            var sFrameNo = csisShip.FrameTable.GetFrameNoAtPos(dXPos * 1000);
                            Intersection2D crossPoint;
                            // A fresh HullModel3D is built for each bunker compartment just to
                            // query the cross-section at that longitudinal position. The
                            // intersection result in crossPoint is not used afterwards.
                            crossSectionAtSeamPos = new HullModel3D((List<string>)null).GetCrossSectionAndIntersectionAtXPosition(csisShip,
                                new LongitudinalPos(sFrameNo, dXPos * 1000),
                                out crossPoint, false);
                        }

                        // Full (not simplified) compartments whose CSIS row is not a 3D
                        // compartment have the prismatic-hold setting turned off before their data
                        // is updated.
                        if (!compartment.Simplified && !cCompartment.Is3DCompartment)
                        {
                            CompartmentsDSF.SetCSISCompartmentPrismaticHold(cCompartment, false);
                        }

                        // The data is updated first and the joined mapping second, so the joined
                        // mapping reads the values just written.
                        compartment.UpdateCSISCompartmentData(cCompartment, csisShip, crossSectionAtSeamPos);
                        compartment.UpdateJoinedCSISCompartmentMapping(csisShip);
                        // The timestamp is set once per updated compartment. It keeps its old
                        // value when no compartment had a CCompartment reference.
                        lastTimeCsisCompartmentUpdate = DateTime.Now;
                    }
                }

                // update joined csis compartments relations for left over compartments
                Compartment.UpdateJoinedCSISCompartmentDataFromChildren(csisShip, items.ToArray());
            }
            catch (Exception exp)
            {
                // Failures are logged at debug level only. Compartments updated before the
                // exception keep their new data.
                LogService.Debug(exp.ToString());
            }
        }

        #region View Models
        /// <summary>
        /// AddPlate, AddCutOut and AddDetailedCutOut are assigned from outside. The SelectedPanel
        /// setter dereferences them, so they must be set before any selection arrives.
        /// </summary>
        public StiffenerOrientationVM ProfileOrientationViewModel { get; set; }

        public PlateDataViewModel AddPlate { get; set; }
        public AddCutOutViewModel AddCutOut { get; set; }
        public AddDetailedCutOutViewModel AddDetailedCutOut { get; set; }

        /// <summary>
        /// Created on first read and registered through AddCommandsViewModel. Because the field is
        /// then non-null, registration happens only once, whichever caller reads the property
        /// first.
        /// </summary>
        public AddStiffenersViewModel AddStiffeners
        {
            get
            {
                if (_addStiffeners == null)
                {
                    _addStiffeners = new AddStiffenersViewModel(this);
                    AddCommandsViewModel(_addStiffeners);
                }

                return _addStiffeners;
            }
        }

        /// <summary>
        /// Lazily created and registered once, in the same way as AddStiffeners. SelectionChanged
        /// and the SelectedPanel setter read it, so the first selection event is enough to create
        /// it.
        /// </summary>
        public AddStiffenersViewModel2D AddStiffeners2D
        {
            get
            {
                if (_addStiffeners2D == null)
                {
                    _addStiffeners2D = new AddStiffenersViewModel2D(this);
                    AddCommandsViewModel(_addStiffeners2D);
                }

                return _addStiffeners2D;
            }
        }

        /// <summary>
        /// Lazily created and registered once. The first SelectedPanel assignment creates it.
        /// </summary>
        public AddPlateSeamViewModel AddPlateSeams
        {
            get
            {
                if (_addPlateSeams == null)
                {
                    _addPlateSeams = new AddPlateSeamViewModel(this);
                    AddCommandsViewModel(_addPlateSeams);
                }

                return _addPlateSeams;
            }
        }

        /// <summary>
        /// Lazily created and registered once. This one is not reached from the SelectedPanel
        /// setter, so it exists only after something reads the property.
        /// </summary>
        public SplitOrTrimStiffenersViewModel SplitOrTrimStiffenersViewModel
        {
            get
            {
                if (_splitOrTrimStiffenersViewModel == null)
                {
                    _splitOrTrimStiffenersViewModel = new SplitOrTrimStiffenersViewModel(this);
                    AddCommandsViewModel(_splitOrTrimStiffenersViewModel);
                }

                return _splitOrTrimStiffenersViewModel;
            }
            
            
        }

        /// <summary>
        /// Plain settable view models. Unlike the lazy ones above, they stay null until assigned
        /// from outside.
        /// </summary>
        public AddTrvStiffenersViewModel AddTrvStiffeners { get; set; }

        public AddGeneralPathStiffenerViewModel AddGeneralPathStiffeners { get; set; }

        public CopyTrvStiffenerViewModel CopyTrvStiffenerViewModel { get; set; }

        public EditNodeCoordinatesViewModel EditNodeCoordinatesViewModel { get; set; }

        public SetValueViewModel SetValueViewModel { get; set; }

        public MoveEndNodesViewModel MoveEndNodesViewModel { get; set; }

        public AlignNodesViewModel AlignNodesViewModel { get; set; }

        #endregion

        #region AddCutOut command

        public DelegateCommand CutOutCommand { get; set; }
        #endregion

        #region Undo command

        /// <summary>
        /// The get-only command properties can be assigned only in a constructor or initializer, so
        /// the bound command objects never change for the life of this instance.
        /// </summary>
        public DelegateCommand UndoCommand { get; }

        #endregion

        #region Redo command

        public DelegateCommand RedoCommand { get; }

        #endregion

        #region UI commands

        #region Select command

        public DelegateCommand SelectCommand { get; }

        #endregion

        #region Draw line command

        public DelegateCommand DrawLineCommand { get; }

        #endregion

        #region DrawPolyLine command

        public DelegateCommand DrawPolyLineCommand { get; }

        #endregion

        #region Draw Rectangle
        public DelegateCommand DrawRectangleCommand { get; }

        #endregion

        #region New Plate command

        public DelegateCommand NewPlateCommand { get; }

        #endregion

        #region New Stiffener command

        public DelegateCommand NewStiffenerCommand { get; }

        #endregion

        #region ChooseNode command

        /// <summary>
        /// Command when user wants to select a node when drawing is active
        /// </summary>
        public DelegateCommand ChooseNodeCommand { get; }

        #endregion

        #region ChooseObject command

        public DelegateCommand ChooseObjectCommand { get; }

        #endregion

        #region ChooseStiffener command

        public DelegateCommand ChooseStiffenerCommand { get; }

        #endregion

        #region TRV Stiffener command

        public DelegateCommand NewTrvStiffenerCommand { get; }

        #endregion

        #region NewMainFrame command

        public DelegateCommand NewMainFrameCommand { get; }

        #endregion

        #region ClippImageCommand command

        public DelegateCommand ClippImageCommand { get; }

        #endregion

        #region AddBackgroundImageCommand command

        public DelegateCommand AddBackgroundImageCommand { get; }

        #endregion

        #region RuleCalculator command

        public DelegateCommand StartRuleCalculatorCommand { get; }

        #endregion

        #region DesignLoadAnalysis

        public DelegateCommand Start3DBeamCommand { get; }
        #endregion

        public DelegateCommand AddGeometryResourceTo3DModelCommand { get; }

        #region Mirror tree command

        public DelegateCommand MirrorCommand { get; }

        #endregion

        #region DeleteStarborad tree command

        public DelegateCommand DeleteStarboardCommand { get; }

        #endregion

        #region New PlatePart command

        public DelegateCommand NewPlatePartCommand { get; }

        #endregion

        #region New TrvPlatePart command

        public DelegateCommand NewTrvPlatePartCommand { get; }

        #endregion

        #region New Plate seam command

        public DelegateCommand NewPlateSeamCommand { get; }

        #endregion

        #region New Plate seam part command

        public DelegateCommand NewPlateSeamPartCommand { get; }

        #endregion

        #region New CutoutPart command

        public DelegateCommand NewCutOutPartCommand { get; }

        #endregion

        #region New Detailed CutoutPart command

        public DelegateCommand NewDetailedCutOutPartCommand { get; }

        #endregion

        #region New Stiffener part command

        public DelegateCommand NewLongStiffenerPartCommand { get; }
        #endregion

        #region New TRV part command

        public DelegateCommand NewTrvStiffenerPartCommand { get; }
        #endregion

        #region New GTP command

        public DelegateCommand NewGeneralPathStiffenerCommand { get; }
        #endregion

        public DelegateCommand NewMainFramePartCommand { get; }

        #region Copy Stiffener command

        public DelegateCommand CopyStiffenerCommand { get; }
        #endregion

        #region Split at x command

        public DelegateCommand SplitAtXCommand { get; }
        #endregion

        #region Split at y command

        public DelegateCommand SplitAtYCommand { get; }
        #endregion

        #region Split at z command

        public DelegateCommand SplitAtZCommand { get; }
        #endregion

        #region Split at command

        public DelegateCommand SplitScantlingsCommand { get; }
        #endregion

        #region Move end nodes command

        public DelegateCommand MoveEndNodes { get; }
        #endregion

        #region Split at curve distance command

        public DelegateCommand SplitAtCurveDistanceCommand { get; }
        #endregion

        public DelegateCommand AlignNodesCommand { get; }

        /// <summary>
        /// These compartment and node-editing commands have public setters and can be replaced
        /// after construction.
        /// </summary>
        public DelegateCommand CreateCompartmentsCommand { get; set; }
        public DelegateCommand MapCompartmentsCommand { get; set; }
        public DelegateCommand UndoMapCompartmentsCommand { get; set; }
        public DelegateCommand EditCompartmentsCommand { get; set; }
        public DelegateCommand AutoMapCompartmentsCommand { get; set; }
        public DelegateCommand JoinCompartmentsCommand { get; set; }
        public DelegateCommand UndoJoinCompartmentsCommand { get; set; }
        public DelegateCommand DeleteCompartmentsCommand { get; set; }
        public DelegateCommand UpdateCompartmentsCommand { get; set; }

        public DelegateCommand EditNodeCoordinatesCommand { get; set; }
        #endregion

        /// <summary>
        /// Forwards the selection message to every registered view model in
        /// _selectionChangedViewModels, in list order.
        /// </summary>
        private void SelectionChangedForViewModels(SelectionChanged selMessage)
        {
            foreach (var item in _selectionChangedViewModels)
            {
                item.CommandsSelectionChanged(selMessage);
            }
        }

        /// <summary>
        /// Resolves a selection message to a panel, plus an optional plate strake or stiffener, and
        /// pushes the result to the editing view models. Plate strakes take precedence, then
        /// stiffeners, then UV segments, and a chain of ancestor and concept lookups serves as
        /// fallback. Errors are logged and the forwarding in the finally block still runs.
        /// </summary>
        private void SelectionChanged(SelectionChanged selMessage)
        {
            try
            {
                // Clearing through the SelectedPanel setter also clears the panel on every
                // sub-view-model. An early return below therefore leaves them all with no panel.
                SelectedPanel = null;
                _selectedItem = null;
                _selectedStiffener = null;
                object selected = selMessage.Selected;
                // A PanelTag in the selection replaces the whole selection with that tag's panel,
                // so every lookup below sees only that panel.
                var panelTag = SelectionHelper.GetObjectOfTypeInSelection<PanelTag>(selected);
                if (panelTag != null)
                {
                    var selectedPanel = panelTag.GetPanel();
                    selected = new List<object> {selectedPanel};
                }
                // A cross-section part ends processing here. _selectedItem becomes its first
                // structural object (null if it has none), SelectedPanel stays null, and the
                // finally block still forwards the message.
                var csPart = SelectionHelper.GetObjectOfTypeInSelection<CrossSectionPart>(selected);
                if (csPart != null)
                {
                    _selectedItem = csPart.StructuralObjects.FirstOrDefault();
                    return;
                }
                var selectedPanel2 = SelectionHelper.GetObjectOfTypeInSelection<Panel>(selected);
                var selectedPlateStrake = SelectionHelper.GetObjectOfTypeInSelection<PlateStrake>(selected);
                var selectedStiffener = SelectionHelper.GetObjectOfTypeInSelection<Stiffener>(selected);
                var selectedUVSegment = SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(selected);
                // When a GeneralPanel is selected, its own UV segments replace the selected
                // segment list.
                var selectedUVSegments = SelectionHelper.GetObjectsOfTypeInSelection<UVSegment>(selected);
                var selectedGenPanel = SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel>(selected);
                if (selectedGenPanel != null)
                {
                    selectedUVSegments = selectedGenPanel.UVSegments.ToList();
                }
                // Precedence: a selected plate strake decides the panel through its parent. A
                // stiffener is used only when no strake is selected, and the segment route only
                // when neither is.
                if (selectedPlateStrake != null)
                {
                    selectedPanel2 = selectedPlateStrake.ParentPanel;
                }
                else if (selectedStiffener != null)
                {
                    selectedPanel2 = selectedStiffener.Panel;
                    _selectedStiffener = selectedStiffener;
                }
                else
                {
                    // With no single segment, the first of the segment list is used. A
                    // GeneralPanel selection therefore yields its first UV segment.
                    if (selectedUVSegment == null && selectedUVSegments?.Count >= 1)
                    {
                        selectedUVSegment = selectedUVSegments.FirstOrDefault();
                    }
                    if (selectedUVSegment != null)
                    {
                        // The panel is taken from the segment's Panel ancestor if it has one.
                        // Otherwise it comes from the owning StructuralPartModel, mapped through
                        // the segment's 3D parent panel.
                        selectedPanel2 = selectedUVSegment?.GetAncestor<Panel>() ?? selectedUVSegment?.GetAncestor<StructuralPartModel>()?.GetScantlingsPanel(selectedUVSegment.ParentPanel3D);
                    }
                }

                // When nothing above produced a panel, the new-main-frame dialog flag is cleared
                // and the 2D stiffener segments reset. The panel is then searched for from a
                // relational object or surface concept, and the method returns if neither exists.
                if (selectedPanel2 == null)
                {
                    AddStiffeners2D.SelectedUVSegments = null;
                    IsNewMainFrameDialogOpen = false;
                    // An IRelationalObject in the selection is preferred. Otherwise the first
                    // SurfaceConceptBase is used.
                    var selObj = SelectionHelper.GetObjectOfTypeInSelection<IRelationalObject>(selected) ?? SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(selected)?.FirstOrDefault();
                    if (selObj == null)
                        return;

                    selectedPanel2 = selObj.GetAncestor<Panel>();
                    if (selectedPanel2 == null)
                    {
                        // The concept is the selected object itself or its nearest
                        // SurfaceConceptBase ancestor. Its structural part model maps it to a
                        // scantlings panel.
                        var concept = selObj as SurfaceConceptBase ?? selObj.GetAncestor<SurfaceConceptBase>();
                        var model = concept?.GetAncestor<StructuralPartModel>();
                        if (model != null)
                        {
                            selectedPanel2 = model.GetScantlingsPanel(concept);
                        }

                        if (selectedPanel2 == null)
                        {
                            // As a last resort the first combined target of the concept is tried,
                            // through that target's own structural part model.
                            var cet = concept?.GetCombinedTargets().FirstOrDefault();
                            model = cet?.GetAncestor<StructuralPartModel>();
                            if (model != null)
                            {
                                selectedPanel2 = model.GetScantlingsPanel(cet);
                            }
                        }
                    }
                }

                // Selecting a plate strake closes the docked dialogs, unless a new-plate or new
                // transverse-plate dialog is open, which stays open.
                if (selectedPlateStrake != null && !IsNewPlateDialogOpen && !IsNewTrvPlateDialogOpen)
                {
                    CloseAllDockDialogs();
                }
                SelectedPanel = selectedPanel2;

                // The segment list is assigned even when it is null, which clears any earlier
                // segments in the 2D stiffener view model.
                AddStiffeners2D.SelectedUVSegments = selectedUVSegments;
                if (selectedUVSegment != null)
                {
                    AddCutOut.SelectedSegment = selectedUVSegment;
                }
                if (panelTag != null)
                {
                    // Selecting a panel tag starts plate creation right away on the tag's owner
                    // and panel.
                    AddPlate.CreatePlate(panelTag.Owner, panelTag.GetPanel() as Panel);
                }
                // NewPlate reads _selectedItem, which is the plate strake when one is selected and
                // otherwise the resolved panel.
                _selectedItem = selectedPlateStrake != null ? selectedPlateStrake : SelectedPanel;
            }
            catch (Exception exp)
            {
                LogService.Error(exp.Message);
            }
            finally
            {
                // Runs on every path, including the early returns and caught exceptions, so
                // registered view models always see the message.
                SelectionChangedForViewModels(selMessage);
            }
        }

        /// <summary>
        /// Holds the panel that the editing dialogs act on.
        /// </summary>
        public Panel SelectedPanel
        {
            get
            {
                return _selectedPanel;
            }
            set
            {
                // Every sub-view-model receives the value even when it equals the current panel.
                // Only the PropertyChanged notification depends on a change.
                AddCutOut.Panel = value;
                AddDetailedCutOut.Panel = value;
                AddPlate.SetPanel(value);
                AddStiffeners.Panel = value;
                AddStiffeners2D.Panel = value;
                AddPlateSeams.Panel = value;
                AddGirderViewModel.Panel = value;
                // Reference equality is used, so assigning the same panel again raises no
                // PropertyChanged.
                if (!ReferenceEquals(value, _selectedPanel))
                {
                    _selectedPanel = value;
                    RaisePropertyChanged("SelectedPanel");
                }
            }
        }

        /// <summary>
        /// Swapping the host moves the attach and detach handlers from the old drawing control to
        /// the new one. A null host leaves no handlers attached.
        /// </summary>
        public DrawingHost DrawingHost
        {
            get { return _drawingHost; }
            set
            {
                if (_drawingHost != null)
                {
                    _drawingHost.DrawingControl.DrawingAttach -= DrawingControl_DrawingAttach;
                    _drawingHost.DrawingControl.DrawingDetach -= DrawingControl_DrawingDetach;
                }
                _drawingHost = value;

                if (_drawingHost != null)
                {
                    _drawingHost.DrawingControl.DrawingAttach += DrawingControl_DrawingAttach;
                    _drawingHost.DrawingControl.DrawingDetach += DrawingControl_DrawingDetach;
                }
            }
        }

        public EditorViewViewModel DrawingViewModel { get; set; }

        public ScantlingsRibbonViewModel ScantlingsViewModel { get; set; }

        /// <summary>
        /// Stops listening for behavior changes on the drawing tracked in _curDrawing.
        /// </summary>
        private void DrawingControl_DrawingDetach(Drawing obj)
        {
            if (_curDrawing != null)
                _curDrawing.BehaviorChanged -= CurrentDrawing_BehaviorChanged;
        }

        /// <summary>
        /// Moves the BehaviorChanged subscription from the previously tracked drawing to the newly
        /// attached one, so at most one drawing is listened to.
        /// </summary>
        private void DrawingControl_DrawingAttach(Drawing obj)
        {
            if (_curDrawing != null)
                _curDrawing.BehaviorChanged -= CurrentDrawing_BehaviorChanged;
            _curDrawing = obj;
            if (_curDrawing != null)
                _curDrawing.BehaviorChanged += CurrentDrawing_BehaviorChanged;
        }

        /// <summary>
        /// Re-raises the select, line and polyline active flags so toggle buttons bound to them
        /// follow the drawing's current behavior.
        /// </summary>
        private void CurrentDrawing_BehaviorChanged(Behavior obj)
        {
            RaisePropertyChanged("IsDrawPolyLineActive");
            RaisePropertyChanged("IsDrawLineActive");
            RaisePropertyChanged("IsSelectActive");
        }

        #region Actions



        #region Select

        /// <summary>
        /// The CustomDragger is created on first use and reused afterwards. CurrentDrawing must be
        /// non-null, which CanSelect checks.
        /// </summary>
        private void Select()
        {
            if (_selectBehavior == null)
                _selectBehavior = new CustomDragger(DrawingViewModel, DrawingViewModel);
            DrawingHost.CurrentDrawing.Behavior = _selectBehavior;
        }

        /// <summary>
        /// The drawing commands can run only while the host has a current drawing. The
        /// null-conditional also covers a missing host.
        /// </summary>
        private bool CanSelect()
        {
            return DrawingHost?.CurrentDrawing != null;
        }

        /// <summary>
        /// True only when the current behavior is a CustomDragger. It is false when there is no
        /// host or drawing.
        /// </summary>
        public bool IsSelectActive
        {
            get
            {
                return DrawingHost?.CurrentDrawing?.Behavior is CustomDragger;
            }
        }

        #endregion

        #region Draw line

        /// <summary>
        /// Installs the stored line behavior on the current drawing. This depends on CanDrawLine
        /// having confirmed that a drawing exists.
        /// </summary>
        private void DrawLine()
        {
            DrawingHost.CurrentDrawing.Behavior = _drawLineBehavior;
        }

        private bool CanDrawLine()
        {
            return DrawingHost?.CurrentDrawing != null;
        }

        public bool IsDrawLineActive
        {
            get
            {
                return DrawingHost?.CurrentDrawing?.Behavior is SegmentCreator;
            }
        }

        #endregion

        #region Draw poly line

        private void DrawPolyLine()
        {
            DrawingHost.CurrentDrawing.Behavior = _drawPolyLineBehavior;
        }

        private bool CanDrawPolyLine()
        {
            return DrawingHost?.CurrentDrawing != null;
        }

        /// <summary>
        /// Reports whether the current drawing's behavior is a PolylineCreator. The explicit null
        /// check makes it false when no drawing is present.
        /// </summary>
        public bool IsDrawPolyLineActive
        {
            get
            {
                return DrawingHost?.CurrentDrawing != null && DrawingHost.CurrentDrawing.Behavior is PolylineCreator;
            }
        }

        #endregion

        #region Draw rectangle

        private void DrawRectangle()
        {
            DrawingHost.CurrentDrawing.Behavior = _drawRectangleBehavior;
        }

        private bool CanDrawRectangle()
        {
            return DrawingHost?.CurrentDrawing != null;
        }

        public bool IsDrawRectangleActive
        {
            get
            {
                return DrawingHost?.CurrentDrawing != null && DrawingHost.CurrentDrawing.Behavior is RectangleCreator;
            }
        }

        #endregion

        /// <summary>
        /// Switches the 2D view to the Scantlings view mode through the global commands.
        /// </summary>
        private static void ForceSetScantlingsView()
        {
            GlobalCommands.PerformSetViewCase2D(PanelViewModeEnum.Scantlings);
        }


        #region NewPlate

        /// <summary>
        /// Adds plates using the AddPlate settings. If the selected strake is one of its parent
        /// panel's plate groups, the plates are added to that strake. Otherwise the selection is
        /// moved up to the parent panel and a new plate strake is created there.
        /// </summary>
        private void NewPlate()
        {
            var selectedPlateStrake = _selectedItem as PlateStrake;
            var selectedPanel = _selectedItem as Panel;
            // A strake that is not in its parent's PlateGroups is treated as a selection of the
            // parent panel. _selectedItem is updated too, so later calls see the panel.
            if (selectedPlateStrake != null && !selectedPlateStrake.ParentPanel.PlateGroups.Contains(selectedPlateStrake))
            {
                _selectedItem = selectedPlateStrake.ParentPanel;
                selectedPanel = selectedPlateStrake.ParentPanel;
            }
            else if (selectedPlateStrake != null)
            {
                // The material side held in AddPlate is cast to EnumMaterialSides2D. The width,
                // thickness, material and plate count are passed straight from the dialog.
                StructuralModelCommands.AddPlateCommand(selectedPlateStrake, AddPlate.AlongEnum, AddPlate.Width, AddPlate.Thickness, (EnumMaterialSides2D)AddPlate.MaterialSide, AddPlate.Material, AddPlate.NumberOfPlates);
                return;
            }
            // If _selectedItem is neither a panel nor a strake, for example a cross-section
            // structural object, nothing is added.
            if (selectedPanel != null)
            {
                StructuralModelCommands.AddPlateStrakeCommand(selectedPanel, AddPlate.AlongEnum, AddPlate.Width, AddPlate.Thickness, (EnumMaterialSides2D)AddPlate.MaterialSide, AddPlate.Material, AddPlate.NumberOfPlates);
            }

        }

        /// <summary>
        /// Both conditions must hold: commands may run on a StructuralPartModel, and the AddPlate
        /// inputs validate.
        /// </summary>
        private bool CanNewPlate()
        {
            return this.CanRunAnyCommand<StructuralPartModel>() &&
                AddPlate.Validate();
        }
        #endregion

        #region ChooseObject
        /// <summary>
        /// Enters choose mode for any IFigure, with this instance as the receiver of the chosen
        /// object.
        /// </summary>
        public void ChooseObject()
        {
            DrawingViewModel.EnableChooseMode<IFigure>(this);
        }
        private bool CanChooseObject()
        {
            return true;
        }
        #endregion

        #region ChooseNode
        /// <summary>
        /// Enters choose mode restricted to UVNode objects.
        /// </summary>
        public void ChooseNode()
        {
            DrawingViewModel.EnableChooseMode<UVNode>(this);
        }
        /// <summary>
        /// True in three cases. First: the long-stiffener dialog is open, add-node mode is off, the
        /// model is not global, and stiffeners start at a node. Second: the 2D stiffener YZ tab is
        /// selected. Third: the cut-out dialog is open and measures from a node. For example, the
        /// YZ tab alone is enough even while add-node mode is on.
        /// </summary>
        private bool CanChooseNode()
        {
            return (!InAddNodeMode && IsNewLongStiffenersDialogOpen &&
                !IsGlobalModel &&
                AddStiffeners2D.StartAtOption == StartAt.Node) ||
                    AddStiffeners2D.IsYZTabSelected ||
                    (IsNewCutOutDialogOpen &&
                AddCutOut.IsDistanceFromNode);

        }
        #endregion

        #region ChooseStiffener
        /// <summary>
        /// Enters choose mode restricted to Stiffener objects.
        /// </summary>
        public void ChooseStiffener()
        {
            DrawingViewModel.EnableChooseMode<Stiffener>(this);
        }
        /// <summary>
        /// Allowed only while add-node mode is off and the cut-out dialog is open and measuring its
        /// distance from a stiffener.
        /// </summary>
        private bool CanChooseStiffener()
        {
            return !InAddNodeMode &&
                IsNewCutOutDialogOpen &&
                AddCutOut.IsDistanceFromStiffener;
        }
        #endregion



        #endregion

    }
}
