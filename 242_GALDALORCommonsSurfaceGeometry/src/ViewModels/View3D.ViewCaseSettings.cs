using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    using Model = OBBEBEX.One.Graphics.Model;

    public partial class View3D : Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static void AddPoint(CompositeModel model, IGraphicsFactory factory, Point3D point, Color color, bool? isSelectable = null)
        {
            var pointModel = GPoint.CreatePointModel(point, factory, color, 4.0, null, string.Empty);
            if (isSelectable.HasValue)
            {
                pointModel.IsSelectable = isSelectable.Value;
            }

            model.Add(pointModel);

            var frameNoLabelText = Primitive3D.GetFrameNoLabeltext(point.X);
            var labelTextModel = GPoint.CreateLabelTextModel(factory, pointModel, GPoint.GetPoint3DLabeltext(point, frameNoLabelText));
            model.Add(labelTextModel);
        }

        public bool AdditionalPickableObjectsEnabled { get; private set; }

        /// <summary>
        /// Picking may turn hover mode on just for its own duration. _temporaryHoveringEnabled
        /// records this, so that disabling turns hovering off only when picking turned it on. While
        /// picking is active, the user cannot toggle hovering and the selection context is off.
        /// </summary>
        public void EnableCoordinatePicker(bool enable, MouseHoverTooltipTextModes tooltipTextMode)
        {
            if (enable)
            {
                if (!_isMouseHoveringEnabled)
                {
                    ToggleHoveringMode();
                    _temporaryHoveringEnabled = true;
                }

                _toggleHoveringEnabled = false;
                AdditionalPickableObjectsEnabled = true;
                _mouseHoverHandler.TooltipTextMode = tooltipTextMode;
                selectionContextEnabled = false;
            }
            else
            {
                if (_temporaryHoveringEnabled)
                {
                    ToggleHoveringMode();
                    _temporaryHoveringEnabled = false;
                }

                _toggleHoveringEnabled = true;
                AdditionalPickableObjectsEnabled = false;
                _mouseHoverHandler.TooltipTextMode = MouseHoverTooltipTextModes.Default;
                selectionContextEnabled = true;
            }
        }

        public bool AddPlatesModePickingEnabled { get; set; }

        public bool FaceOfPanelPickingEnabled { get; set; }

        /// <summary>
        /// This follows the same temporary-hover rule as EnableCoordinatePicker. Enabling also
        /// switches to the "Scantlings" view case, and the settings of the current case are stored
        /// first.
        /// </summary>
        public void EnableFaceOrPanelPicking(bool enable)
        {
            if (enable)
            {
                if (!_isMouseHoveringEnabled)
                {
                    ToggleHoveringMode();
                    _temporaryHoveringEnabled = true;
                }

                _toggleHoveringEnabled = false;
                FaceOfPanelPickingEnabled = true;
                AddPlatesModePickingEnabled = true;
                selectionContextEnabled = false;
                SetSelectedViewCaseByName("Scantlings", storeAndRestoreSettings: true);
            }
            else
            {
                if (_temporaryHoveringEnabled)
                {
                    ToggleHoveringMode();
                    _temporaryHoveringEnabled = false;
                }

                _toggleHoveringEnabled = true;
                FaceOfPanelPickingEnabled = false;
                AddPlatesModePickingEnabled = false;
                selectionContextEnabled = true;
            }
        }

        public Camera Camera
        {
            get { return VisualizationView.Camera; }
        }

        public CutPlanes CutPlanes
        {
            get { return _cutPlanes; }
            set
            {
                _cutPlanes = value;
                RaisePropertyChanged("CutPlanes");
            }
        }

        private IViewCase _selectedViewCase
        {
            get { return DisplayContext?.SelectedViewCase; }
        }

        public string SelectedViewCaseDisplayName
        {
            get 
            {
                if (_selectedViewCase != null)
                {
                    return _selectedViewCase.DisplayName;
                }
                return string.Empty;
            }

            set
            {
                SetSelectedViewCaseByName(value);
            }
        }

        private void SetSelectedViewCaseByName(string displayName, bool storeAndRestoreSettings = true)
        {
            // Selecting the view case that is already selected does nothing, so no settings are
            // stored or restored and no redraw is requested.
            if (_selectedViewCase != null && _selectedViewCase.DisplayName == displayName)
            {
                return;
            }

            if (DisplayContext == null || displayName == null)
            {
                return;
            }

            IViewCase oldViewCase = _selectedViewCase;
            DisplayContext.SetSelectedViewCase(displayName);
            RaisePropertyChanged("SelectedViewCaseDisplayName");

            // The face selection mode follows the new view case's name, and an empty name is used
            // when no view case could be selected.
            UpdateFaceSelectionModeStatus(DisplayContext.SelectedViewCase != null ? DisplayContext.SelectedViewCase.Name : string.Empty);

            // Store settings
            if (storeAndRestoreSettings)
            {
                // Settings of the old view case have to be stored before the graphics are updated
                // below. Otherwise the filter and working set already reflect the new view case.
                StoreViewCaseSettings(currentModelView, oldViewCase, _selectedViewCase);
            }

            // Axis System can vary by ViewCase
            UpdateViewCaseGraphics(Root, true);

            // Restore settings
            if (storeAndRestoreSettings)
            {
                // Restoring happens only after the graphics are rebuilt for the new view case, so
                // the restored filter and visibility apply to the new geometry.
                RestoreViewCaseSettings(currentModelView, oldViewCase, _selectedViewCase);
            }

            RaiseRedrawRequest();
        }

        public IViewSettings ViewSpecificSettings { get; set; }

        /// <summary>
        /// Saves the leaving item's camera, cut planes, per-view-case colour coding, selected view
        /// case and filters into its model view, then restores the same state from the next model
        /// view. Saving has to come first, because restoring overwrites the shared Camera,
        /// CutPlanes and filter context.
        /// </summary>
        private void StoreAndRestoreSettings(IWorkspaceItem previousItem, IWorkspaceItem nextItem, ModelView previousModelView, ModelView nextModelView)
        {
            //Store settings on current 3d item and model view
            if (GetModel3DFacade(previousItem)?.GraphicModel != null && previousModelView != null)
            {
                previousModelView.StoreCamera(Camera);
                previousModelView.StoreCutPlanes(CutPlanes);
                StoreSettingsForAllViewCases(previousModelView);
                previousModelView.SelectedViewCase = _selectedViewCase;
                previousModelView.StoreSettingsForSelectedViewCase3d(GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(_selectedViewCase), Workspace.FilterContext3D.Entries, workingSet, ViewSpecificSettings);
            }

            // Restore settings from next Model view
            var model3DFacade = GetModel3DFacade(nextItem);
            // Nothing is restored when both items share one model view. That keeps the live state
            // from being replaced by the copy that was just stored.
            if (model3DFacade != null && nextModelView != null && previousModelView != nextModelView)
            {
                nextModelView.RestoreCamera(Camera);
                nextModelView.RestoreCutPlanes(CutPlanes);
                // RestoreCutPlanes only updates the local CutPlanes object, so the cutting planes
                // service has to be told about the restored planes separately.
                cuttingPlanesService.SetCuttingPlanes(CutPlanes.Planes);

                // The view case list is rebuilt from the next item's facade, since each item can
                // offer different view cases. Selecting by display name below depends on this list
                // being refilled first.
                Workspace.DisplayContext.ViewCases.Clear();
                model3DFacade.AddViewCases(Workspace.DisplayContext.ViewCases);

                if (nextModelView.SelectedViewCase != null)
                {
                    DisplayContext.SetSelectedViewCase(nextModelView.SelectedViewCase.DisplayName);
                    RaisePropertyChanged("SelectedViewCaseDisplayName");

                    var panelMode = GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(nextModelView.SelectedViewCase);

                    nextModelView.RestoreSettingsForSelectedViewCase3d(panelMode, out var filterValid, out var filterEntries,out var visibilityValid, workingSet, ViewSpecificSettings);

                    // Without restoring settings from next model view, the filter settings are updated automatically depending on the current workspace item
                    // i. e. the filter settings shall not be changed when navigating between G or L model.
                    if (filterValid && filterEntries != null && filterEntries.Count > 0)
                    {
                        Workspace.FilterContext3D.Entries = filterEntries;
                    }
                }
                else
                {
                    // With no stored view case, the filter and view case come from the item's
                    // default mode. Passing false means no settings are stored or restored for
                    // this default selection.
                    Workspace.UpdateFilterContext3D(nextItem.DefaultMode, Workspace?.CurrentItem is ITransverseBulkheadPart);

                    SetSelectedViewCaseByName(ViewCaseHelper.GetViewCaseDisplayName(nextItem.DefaultMode), false);
                    RaisePropertyChanged("SelectedViewCaseDisplayName");
                }

                // If the next model view has no stored per-view-case colour coding, the in-memory
                // copy is dropped so that colour coding from the previous view is not reused.
                if (nextModelView.SettingsForAllViewCases3d == null)
                {
                    SettingsForAllViewCases = null;
                }
            }
            else if (model3DFacade != null && nextModelView == null)
            {
                // This happens when the view is opened initially only
                SetSelectedViewCaseByName(ViewCaseHelper.GetViewCaseDisplayName(nextItem.DefaultMode), false);
                RaisePropertyChanged("SelectedViewCaseDisplayName");
            }
        }

        /// <summary>
        /// Fills in only the parts of the current model view that have not been stored yet.
        /// Existing stored values are never overwritten here.
        /// </summary>
        private void StoreCurrentModelView()
        {
            var modelView = currentModelView;
            if (modelView != null)
            {
                if (!modelView.CameraHasBeenStored)
                {
                    modelView.StoreCamera(Camera);
                }

                if (!modelView.CutPlanesHaveBeenStored)
                {
                    modelView.StoreCutPlanes(CutPlanes);
                }

                if (modelView.SelectedViewCase == null)
                {
                    modelView.SelectedViewCase = _selectedViewCase;
                }

                if (!modelView.SettingsForSelectedViewCaseAreStored3d(GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(_selectedViewCase)))
                {
                    modelView.StoreSettingsForSelectedViewCase3d(GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(_selectedViewCase), Workspace.FilterContext3D.Entries, workingSet, ViewSpecificSettings);
                }
            }
        }

        /// <summary>
        /// Per-view-case colour coding has to be restored before the view case settings, because
        /// ReApplyColorCoding reads the list that RestoreSettingsForAllViewCases rebuilds.
        /// </summary>
        private void RestoreAndApplyViewCaseSettings(ModelView nextModelView, IViewCase currentViewCase, IViewCase nextViewCase)
        {
            RestoreSettingsForAllViewCases(nextModelView);
            RestoreViewCaseSettings(nextModelView, currentViewCase, nextViewCase);
            ReApplyColorCoding(nextViewCase, true);
        }

        private void StoreViewCaseSettings(ModelView modelView, IViewCase currentViewCase, IViewCase nextViewCase)
        {
            // No settings are stored when there is no previous view case, when the view case is
            // unchanged, or when there is no model view.
            if (currentViewCase == null || currentViewCase == nextViewCase || modelView == null)
            {
                return;
            }

            var panelMode = GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(currentViewCase);
            modelView.StoreSettingsForSelectedViewCase3d(panelMode, Workspace.FilterContext3D.Entries, workingSet, ViewSpecificSettings);
        }

        private void RestoreViewCaseSettings(ModelView nextModelView, IViewCase currentViewCase, IViewCase nextViewCase)
        {
            if (nextViewCase == null)
            {
                return;
            }

            // If both the model view and the view case are unchanged, there is nothing to restore.
            if (currentModelView == nextModelView && currentViewCase == nextViewCase)
            {
                return;
            }

            if (nextModelView != null)
            {
                var panelMode = GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(nextViewCase);

                nextModelView.RestoreSettingsForSelectedViewCase3d(panelMode, out var filterValid, out var filterEntries, out var visibilityValid, workingSet, ViewSpecificSettings);

                // The restored filter is applied only when it differs from the current one. This
                // avoids publishing a view case change and recomputing visibility for nothing.
                bool sameFilter = (filterEntries != null) && (Workspace.FilterContext3D.Entries != null) &&
                                  filterEntries.Count == Workspace.FilterContext3D.Entries.Count &&
                                  filterEntries.SequenceEqual(Workspace.FilterContext3D.Entries);

                // A non-empty valid filter takes priority, and setting it publishes the view case
                // change. Otherwise only the working set visibility is refreshed, when that
                // visibility is valid.
                if (filterValid && filterEntries != null && filterEntries.Count > 0 && !sameFilter)
                {
                    Workspace.FilterContext3D.Entries = filterEntries;
                    eventAggregator.Publish(new ViewCaseChanged3D(nextViewCase, true));
                }
                else if (visibilityValid && !sameFilter)
                {
                    workingSet.UpdateModelVisibility(true);
                }

                RestoreViewSpecificSettings(ViewSpecificSettings);
            }
        }

        /// <summary>
        /// Stored by list position, which is cast back to PanelViewModeEnum. This relies on the
        /// enum values running 0..N-1 in the same order as CreateSettingsForAllViewCases builds the
        /// list.
        /// </summary>
        private void StoreSettingsForAllViewCases(ModelView modelView)
        {
            if (modelView == null)
            {
                return;
            }

            CreateSettingsForAllViewCases();

            for (var idx = 0; idx < SettingsForAllViewCases.Count; idx++)
            {
                modelView.StoreSettingsForViewCase3d((PanelViewModeEnum)idx, SettingsForAllViewCases[idx].AppliedColorCoding);
            }
        }

        /// <summary>
        /// Always discards the in-memory colour coding first. If the model view holds nothing, the
        /// list stays null and GetColorCoding returns null for every case.
        /// </summary>
        private void RestoreSettingsForAllViewCases(ModelView modelView)
        {
            SettingsForAllViewCases = null;

            if (modelView?.SettingsForAllViewCases3d == null)
            {
                return;
            }

            IColorPlotDataChanged appliedColorCoding = null;
            foreach (var val in Enum.GetValues(typeof(PanelViewModeEnum)))
            {
                modelView.RestoreSettingsForViewCase3d((PanelViewModeEnum)val, out appliedColorCoding);
                if (appliedColorCoding != null)
                {
                    StoreViewCaseDependentSettings((PanelViewModeEnum)val, appliedColorCoding);
                }
            }
        }

        /// <summary>
        /// Resets the current model view to the item's default view case and default cutting
        /// planes, and stores the reset planes so they are used on later switches.
        /// </summary>
        private void SetDefaultsModelView()
        {
            var modelView = currentModelView;
            if (modelView != null)
            {
                // Restore view case that is defined by current item
                SetSelectedViewCaseByName(ViewCaseHelper.GetViewCaseDisplayName(currentItem.DefaultMode), false);
                modelView.SelectedViewCase = _selectedViewCase;

                // Restore default cutting planes
                cuttingPlanesService.Reset();
                UpdateCuttingPlanesCore();
                modelView.StoreCutPlanes(CutPlanes);
            }
        }

        private void ClearModelViewSettings()
        {
            if (currentModelView != null)
            {
                currentModelView.ClearSettings3d();
            }
        }

        private void ModifySettingsOnWorkspaceModified()
        {
            if (currentModelView == null)
            {
                return;
            }

            var panelMode = GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(_selectedViewCase);

            // Only the Scantlings panel mode gets its settings adjusted when the workspace is
            // modified.
            if (panelMode != PanelViewModeEnum.Scantlings)
            {
                return;
            }

            currentModelView.ModifySettingsOnWorkspaceModified(panelMode);
        }

        private List<View3DSettingsForViewCase> SettingsForAllViewCases { get; set; }

        /// <summary>
        /// Creates one entry per PanelViewModeEnum value, indexed by the enum's integer value.
        /// Later calls keep the existing list.
        /// </summary>
        private void CreateSettingsForAllViewCases()
        {
            if (SettingsForAllViewCases == null)
            {
                SettingsForAllViewCases = new List<View3DSettingsForViewCase>();
                foreach (var val in Enum.GetValues(typeof(PanelViewModeEnum)))
                {
                    SettingsForAllViewCases.Add(new View3DSettingsForViewCase());
                }
            }
        }

        private void StoreViewCaseDependentSettings(PanelViewModeEnum panelViewMode, IColorPlotDataChanged colorPlotDataChanged)
        {
            CreateSettingsForAllViewCases();
            SettingsForAllViewCases[(int)panelViewMode].AppliedColorCoding = colorPlotDataChanged;
        }

        private IColorPlotDataChanged GetColorCoding(IViewCase viewCase)
        {
            if (SettingsForAllViewCases == null)
            {
                return null;
            }

            var idx = (int)GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(viewCase);
            // A panel mode outside the list is treated as having no colour coding, rather than
            // throwing.
            if (SettingsForAllViewCases.Count <= idx)
            {
                return null;
            }
            return SettingsForAllViewCases[idx].AppliedColorCoding;
        }

        private void ResetSpecificSettingsForViewCase(IViewCase viewCase)
        {
            if (viewCase == null || SettingsForAllViewCases == null)
            {
                return;
            }

            StoreViewCaseDependentSettings(GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(viewCase), null);
        }

        /// <summary>
        /// Results colour coding is always kept. Other entries are cleared only when withoutResults
        /// is true, so false clears nothing.
        /// </summary>
        private void ResetSpecificSettingsForAllViewCases(bool withoutResults)
        {
            if (SettingsForAllViewCases == null)
            {
                return;
            }

            // We do not reset color coding for result view
            for (var idx = 0; idx < SettingsForAllViewCases.Count; idx++)
            {
                if (withoutResults && idx != (int)PanelViewModeEnum.Results)
                {
                    SettingsForAllViewCases[idx].AppliedColorCoding = null;
                }
            }
        }

        public bool IsFaceModeActive
        {
            get { return Workspace.SelectionContext.IsFaceSelectionModeActivated; }
            set { Workspace.SelectionContext.IsFaceSelectionModeActivated = value; }
        }

        public bool IsCombinedSurfaceModeActive { get; set; }

        private ModelView GetModelView(IWorkspaceItem item)
        {
            return GetModel3DFacade(item)?.ViewContext?.GetCurrentModelView();
        }

        /// <summary>
        /// Returns null when the model is not a primitive with view case values, so the caller
        /// keeps the inherited value. It returns false when the primitive is hidden, including an
        /// index past its array, and true when it is shown. The out value is set only when the
        /// index is in range.
        /// </summary>
        private bool? SetPrimitiveVisibility(Primitive3D primitive, int viewCaseIndex, bool force, out ViewCaseValue viewCaseValue)
        {
            viewCaseValue = null;

            if (primitive?.ViewCaseValues == null)
            {
                return null;
            }

            if (viewCaseIndex >= primitive.ViewCaseValues.Length)
            {
                primitive.SetVisibility(false);
                return false;
            }

            viewCaseValue = primitive.ViewCaseValues[viewCaseIndex];

            if (!viewCaseValue.Visible)
            {
                // A hidden primitive is re-hidden only when force is set, or when it is still
                // visible. This avoids redundant visibility changes.
                if (force || primitive.IsVisible)
                {
                    primitive.SetVisibility(false);
                }

                return false;
            }

            if (!primitive.IsVisible)
            {
                primitive.IsVisible = true;
            }

            if (viewCaseValue.LabelVisible)
            {
                primitive.UpdateLabels(viewCaseIndex);
            }

            return true;
        }

        private void SetMeshGeometryModelVisibility(
          MeshGeometryModel geometryModel,
          Primitive3D parent,
          int viewCaseIndex,
          ViewCaseValue viewCaseValue,
          bool force)
        {
            if (geometryModel == null || viewCaseValue == null || (parent == null))
            {
                return;
            }

            Material material = null;
            Material backMaterial = null;

            if (viewCaseValue.Visible)
            {
                if (parent.RegenOnViewcaseChanged)
                {
                    material = parent.GetResultMaterial(viewCaseIndex);
                    backMaterial = parent.GetResultBackMaterial(viewCaseIndex);
                }
                else
                {
                    material = viewCaseValue.Material;
                    backMaterial = viewCaseValue.BackMaterial;
                }
            }

            // With no front or back material, for example when the result material is missing, the
            // mesh is hidden instead of being drawn without a material.
            if (material == null && backMaterial == null)
            {
                if (geometryModel.IsVisible)
                {
                    geometryModel.IsVisible = false;
                }
            }
            else
            {
                SetVisibilityAndAddToWorkingSet(geometryModel, true, force);

                geometryModel.BackMaterial = backMaterial;
                geometryModel.Material = material;
            }
        }

        private void SetVisibilityAndAddToWorkingSet(Model model, bool visibility, bool force)
        {
            if (!visibility)
            {
                if (model.IsVisible)
                {
                    model.IsVisible = false;
                }

                return;
            }

            if (!model.IsVisible)
            {
                if (model is Primitive3D primitive3D)
                {
                    primitive3D.SetVisibility(true);
                }
                else
                {
                    model.IsVisible = true;
                }
            }

            // The working set tracks the composite that owns the concept tag. The child model is
            // used only when no such parent is found.
            var parent = GetConceptTag(model)?.GraphicModel as CompositeModel;
            var targetModel = parent != null ? parent : model;

            // Without force, a model already in the working set is not added again.
            if (!force && workingSet.WorkingSetContains(targetModel))
            {
                return;
            }

            var workingSetOwner = WorkingSet.FindWorkingSetOwner(targetModel);
            if (workingSetOwner != null)
            {
                workingSet.AddToWorkingSet(workingSetOwner, true);
            }
        }

        private void SetModelVisibility(int viewCaseIndex, ViewCaseValue viewCaseValue, Model model, bool force)
        {
            var primitive = model as Primitive3D;

            var isTargetVisible = SetPrimitiveVisibility(primitive, viewCaseIndex, force, out var targetValue);

            // A hidden primitive's subtree is skipped entirely. Non-primitives (null) pass the
            // parent's value on to their children.
            if (isTargetVisible is false)
            {// We do not need to adjust the child models
                return;
            }

            if (isTargetVisible is true)
            {
                viewCaseValue = targetValue;
            }

            if (model is CompositeModel compositeModel)
            {
                foreach (var child in compositeModel.Children)
                {
                    // Per-child adjustments are made only directly under a primitive that was just
                    // shown. Deeper children get the value through recursion.
                    if (isTargetVisible is true && viewCaseValue != null && primitive != null)
                    {
                        if (viewCaseValue.Visible && primitive.RegenOnViewcaseChanged)
                        {
                            SetVisibilityAndAddToWorkingSet(child, primitive.IsResultVisible(child), force);
                        }

                        if (child is MeshGeometryModel meshGeometryModel)
                        {
                            SetMeshGeometryModelVisibility(meshGeometryModel, primitive, viewCaseIndex, viewCaseValue, force);
                        }

                        if (child is PointModel pointModel)
                        {
                            SetVisibilityAndAddToWorkingSet(pointModel, viewCaseValue.Visible, force);
                        }

                        if (child is LineModel lineModel)
                        {
                            SetVisibilityAndAddToWorkingSet(lineModel, viewCaseValue.Visible, force);

                            if (primitive.RegenOnViewcaseChanged)
                            {
                                primitive.AssignStyleLineModel(lineModel, primitive.GetResultLineColor(viewCaseIndex), 0.0, false);
                            }
                            else
                            {
                                primitive.AssignLineColorTypeSpecific(lineModel, viewCaseValue.LineColor);
                            }
                        }

                        if (child is ITextModel textModel)
                        {
                            if (!viewCaseValue.LabelVisible ||
                                (viewCaseValue.Visible && primitive.RegenOnViewcaseChanged &&
                                 !primitive.IsResultVisible(child)))
                            {
                                textModel.IsVisible = false;
                            }
                        }
                    }

                    SetModelVisibility(viewCaseIndex, viewCaseValue, child, force);
                }
            }

            // Overlay visibility, such as boundaries, coordinates, normals, loose edges and names,
            // is reapplied after the children because child visibility was reset above.
            if (isTargetVisible is true && primitive!=null)
            {
                primitive.UpdateBoundaryCurveVisibility(_areBoundariesVisible);
                primitive.UpdateCoordinatesVisibility(_areCoordinatesVisible, _selectedViewCase?.Name);
                primitive.UpdateNormalVectorVisibility(_areNormalVectorsVisible, _selectedViewCase?.Name);
                primitive.UpdateLooseEdgeVisibility(_areLooseEdgesVisible);
                primitive.UpdateObjectNameVisibility(_areObjectNamesVisible, _selectedViewCase?.Name);
            }
        }

        private void SwitchViewCase(IViewCase viewCase, Model model, bool force)
        {
            // A forced switch clears the local workspace cache first, so that visibility is
            // recomputed from scratch.
            if (force)
            {
                ResetLocalWorkspaceCache();
            }

            SetModelVisibility(viewCase.Index, null, model, force);
        }

        private void PublishViewcaseChanged(IViewCase viewCase)
        {
            if (viewCase == null)
            {
                return;
            }

            // A view case change is published only once per change of view case, and repeated
            // calls with the same case are ignored.
            if (_oldViewCase == viewCase)
            {
                return;
            }


            eventAggregator.Publish(new ViewCaseChanged3D(viewCase, false));


            _oldViewCase = viewCase;
        }

        public void ShowSelectionOnly()
        {
            workingSet.ShowSelectionOnly(Workspace.SelectionContext.SelectedObjects);
            PostProcessUpdate(_selectedViewCase);
            RaiseRedrawRequest();
        }

        public void ShowAll()
        {
            workingSet.ShowAll();
            ForceUpdateVisibilityAndReApplyColorCoding(Root);
            RaiseRedrawRequest();
        }

        public void ShowComplement()
        {
            workingSet.ShowComplement();
            ForceUpdateVisibilityAndReApplyColorCoding(Root);
            RaiseRedrawRequest();
        }

        public void AddSelectionToVisibleModel()
        {
            workingSet.AddSelectionToVisibleModel(Workspace.SelectionContext.SelectedObjects);
            PostProcessUpdate(_selectedViewCase);
            RaiseRedrawRequest();
        }

        public void RemoveSelectionFromVisibleModel()
        {
            workingSet.RemoveSelectionFromVisibleModel(Workspace.SelectionContext.SelectedObjects);
            PostProcessUpdate(_selectedViewCase);
            RaiseRedrawRequest();
        }

        #region highlight legend

        private static bool _canHighlightLegend = false;
        public static string NoResultsText = "No results";

        #endregion highlight legend

        #region colorCodeCommand

        private static Color normalColor = Color.FromArgb(0x40, 0xFF, 0x00, 0x00);
        private static Color errorColor = Color.FromArgb(0x7C, 0x00, 0x00, 0x00);
        private static Color magentaColor = Color.FromArgb(0x7C, 0xFF, 0x00, 0xFF);
        private static Color pointColor = Color.FromArgb(0x40, 0x0A, 0x0A, 0xFA);
        private static Color selectedPointColor = Color.FromArgb(0x7C, 0xFF, 0xFF, 0x00);

        private partial class ColorCodeCommand3d
        {
            private readonly GALDALOR.Nauticus.Commons.PresentationCore.Utils.VerificationColorCase _selectedCase;
            private readonly View3D _view;

            public ColorCodeCommand3d(View3D view, GALDALOR.Nauticus.Commons.PresentationCore.Utils.VerificationColorCase selectedCase)
            {
                _view = view;
                _selectedCase = selectedCase;
            }

            public DelegateCommand Command()
            {
                // The command is created lazily once and then reused. Executing it passes the
                // colour plot data to the view's colour coding.
                return _delegateCommand ??= new DelegateCommand(() => _view.OnColorPlotDataChanged(GetColorPlotData()), IsEnabled);
            }

            public string DisplayTitle => _selectedCase.GetDisplayTitle();

            public bool IsVisible(IViewCase selectedViewCase)
            {
                PanelViewModeEnum panelMode = GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases.ViewCaseHelper.GetPanelMode(selectedViewCase);
                // The CheckModel panel mode counts as Global for visibility unless the view case
                // is named "Scantlings".
                if (panelMode == PanelViewModeEnum.CheckModel && selectedViewCase.Name != "Scantlings")
                {
                    panelMode = PanelViewModeEnum.Global;
                }
                return _selectedCase.IsVisible(panelMode, IsHSLC(), IsCsrh(), _view.Workspace.CurrentItem?.Category == "TransverseBulkheads", _view.Workspace.CurrentItemIsGlobalModel(), _view.Workspace.CurrentItemIsGlobalModel(), _view.Workspace.CurrentItemIsCrossSectionCalculation(out var crossSectionPart) && crossSectionPart.UseGen2ConnectionsOnLongitudinalStiffeners, true);
            }

            public bool IsEnabled()
            {
                return _selectedCase.IsEnabled();
            }

            public DelegateCommand _delegateCommand;
        }

        #endregion colorCodeCommand
    }
}
