/*
 * Reacts to selection messages for the 2D editor. It records which workspace item is current,
 * chooses a view case and either redraws, clears or rebuilds the 2D drawing. The branch depends on
 * the item's kind: structural part, cross section, geometry concept or mapped bitmap. Items that
 * are not yet loaded get a lazy load whose completion is passed to the dispatcher as ModelLoaded.
 * ModelLoaded then publishes a new SelectionChanged with this view model as sender, so the handler
 * runs again once the model exists. The shared fields _currentWorkspaceItem, _lastSelectedModel
 * and CurrentViewCase link the steps, and several steps depend on reading them before they are
 * overwritten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Properties;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using DynamicGeometry;
using GALDALOR.Obrezo.HullGeometry.Figures;
using Settings = GALDALOR.Nauticus.Scantlings.Plugin.Properties.Settings;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IViewCaseProvider, IProjection2DProvider
    {
        /// <summary>
        /// Typed delegate so ModelLoaded can be handed to the dispatcher's BeginInvoke, which takes
        /// a Delegate plus its arguments.
        /// </summary>
        public delegate void ModelLoadedDelegate(ICrossSectionPart partLoaded, ICrossSectionPart partToDelete);

        #region Event handlers

        /// <summary>
        /// Selection changed
        /// </summary>
        /// <param name="message"></param>
        public void SelectionChanged(SelectionChanged message)
        {
            // This static flag is checked before anything else, so while it is set no add-node
            // reset, settings store or lazy load happens.
            if (GALDALOR.Commons.Plugin.Messages.CompartmentsRegenerated.SuppressUIUpdates) //Suppress UI updates if compartments regenerated
                return;
            // A message without an item falls back to the workspace's current item; this runs
            // before the Workspace null check, so a null Workspace gives no fallback item here.
            var selectedWorkspaceItem = message.Item ?? Workspace?.CurrentItem;
            var cacheItem = selectedWorkspaceItem as ISupportLocalCache;

            // Selections raised by other senders switch add-node mode off, unless the sender is
            // the receiver that currently owns add mode. Selections this view model republishes
            // itself leave the mode as it is.
            if (message.Sender != this)
            {
                if (_addModeReceiver == null || _addModeReceiver != message.Sender)
                    _eventAggregator.Publish(new AddNodeModeChanged { Mode = AddNodeMode.Off });
            }
            // The add-node reset above still runs when there is no workspace or selection events
            // are disabled; only the remaining steps are skipped.
            if (Workspace == null || !_actOnSelectionChangedEvents)
                return;

            try
            {
                // Stores the drawing settings of the item that is still current, under the current
                // view case. This must happen before SetCurrentWorkspaceItem replaces
                // _currentWorkspaceItem, or the settings would be stored under the new item.
                _drawingManager.StoreSettings(_currentWorkspaceItem, CurrentViewCase);

                // The static drawing flags are shared by every figure of these types. They are set
                // true while the selected cached item is loading, unloading or not loaded, and
                // false otherwise, including for items without a local cache.
                if (cacheItem != null && (cacheItem.EnumCacheState == EnumCacheState.ModelLoading ||
                                          cacheItem.EnumCacheState == EnumCacheState.Unloading ||
                                          cacheItem.EnumCacheState == EnumCacheState.NotLoaded))
                {
                    GrUVSegmentPolyline.IsDrawingGeometryCache = true;
                    GrUVSegmentBezier.IsDrawingGeometryCache = true;
                    GrUVNode.IsDrawingGeometryCache = true;
                }
                else
                {
                    GrUVSegmentPolyline.IsDrawingGeometryCache = false;
                    GrUVSegmentBezier.IsDrawingGeometryCache = false;
                    GrUVNode.IsDrawingGeometryCache = false;
                }

                // Invalid panels are only deleted for selections coming from this view model or
                // from the project browser control.
                if ((message.Sender == this) || (message.Sender is ProjectBrowserControl))
                    _geometryDraw2DHelper?.CurrentGeometryPart?.DeleteInvalidPanels();

                SetCurrentWorkspaceItem(selectedWorkspaceItem);

                // A view case still at Default is replaced by the item's own default mode, and the
                // selection/view options are reloaded for it.
                if (CurrentViewCase == PanelViewModeEnum.Default && _currentWorkspaceItem != null)
                {
                    CurrentViewCase = _currentWorkspaceItem.DefaultMode;
                    SelectAndViewViewModel.Load(CurrentViewCase, true);
                }

                IsGeneralCrossSection = _currentWorkspaceItem is ICrossSectionPart crossSectionPart && crossSectionPart.IsGeneralCrossSection;

                // For a structural part, the 2D view is cleared when a model was shown before.
                // Otherwise the 2D path runs without a forced redraw, and it sets
                // _lastSelectedModel to null because the item is not a CrossSectionPart.
                if (_currentWorkspaceItem is StructuralPart)
                {
                    IsGlobal3DModel = true;
                    if (_lastSelectedModel != null)
                    {
                        Clear2D(true);
                    }
                    else
                    {
                        StructuralPartSelected(message, false);
                    }
                }
                else if (_currentWorkspaceItem is CrossSectionPart)
                {
                    // Cross sections are redrawn unconditionally only when the message asks for
                    // it; otherwise the helpers decide.
                    var forceRedraw = message.ForceRedraw2D;
                    StructuralPartSelected(message, forceRedraw);
                }
                else if (_currentWorkspaceItem is GeometryPartConcept)
                {
                    Clear2D(false);
                }
                else if (_currentWorkspaceItem is BitmapWorkspaceItem)
                {
                    // Only a mapped bitmap selection is drawn. Any other selection inside a bitmap
                    // item clears the 2D view.
                    if (message.Selected is MappedBitmap bitmap)
                    {
                        try
                        {
                            Clear2D(false);
                            // A new drawing is built on the existing canvas and mirrored in X when
                            // the image is mapped on the X plane.
                            var drawing = new Drawing(DrawingHost.DrawingControl.Drawing.Canvas, false)
                            {
                                CoordinateSystem =
                                {
                                    IsFlipX = bitmap.Map.Plane == ImageMappingPlane.X
                                }
                            };

                            // The vector and raster checks are independent, so an image meeting
                            // both conditions gets both figures.
                            if (bitmap.IsVectorImage() && bitmap.PDFCanvas != null) //Vector
                            {
                                var grVectorImage2D = new GrVectorImage2D(drawing, bitmap.PDFCanvas, bitmap.Map, false);
                                Actions.AddFigureAndDependencies(drawing, grVectorImage2D);
                            }

                            if (bitmap.IsBitmap()) //Bitmap
                            {
                                var grBitmap = new GrBitmap(bitmap.ImageStream, bitmap.Map)
                                {
                                    Opacity = 100.0
                                };
                                var grBitmapSelectIcon = new GrBitmapSelectIcon();
                                grBitmapSelectIcon.Dependencies.Add(grBitmap);
                                Actions.AddFigureAndDependencies(drawing, grBitmapSelectIcon);
                            }

                            // The new drawing and _lastSelectedModel are set only after both
                            // figures are built. A failure before that is logged and leaves the
                            // previous drawing in place.
                            DrawingHost.DrawingControl.Drawing = drawing;
                            _lastSelectedModel = bitmap;

                            // Set drawing host properties
                            DrawingHostSetStartupSettings();
                        }
                        catch (Exception ex)
                        {
                            LogService.Error("Fail load bitmap in 2D viewer. ", ex);
                        }
                    }
                    else
                    {
                        Clear2D(true);
                    }
                }
                else
                {
                    Clear2D(true);
                }

                // Notifies the add-tool visibility and compartment-view properties, which can
                // depend on the new item and view case.
                RaisePropertyChanged("AddNodeVisible");
                RaisePropertyChanged("AddPlateVisible");
                RaisePropertyChanged("AddStiffenerVisible");
                RaisePropertyChanged("AddGirderStringerVisible");
                RaisePropertyChanged("IsTransverseBulkheadCompartmentView");

                // The busy cursor is set after the synchronous drawing work, before the lazy load
                // below starts.
                MouseCursor.SetBusyState();

                // Start "lazy loading" process
                ModelLoadedAndDeserializedCallback modelLoadedAndDeserializedCallback = ModelLoadedCallback;
                if (cacheItem != null)
                {
                    // The state is set to ModelLoading before LoadConcept is called. A repeated
                    // selection during the load then falls through both branches instead of
                    // starting a second load.
                    if (cacheItem.EnumCacheState == EnumCacheState.NotLoaded || cacheItem.EnumCacheState == EnumCacheState.Unloading)
                    {
                        cacheItem.EnumCacheState = EnumCacheState.ModelLoading;
                        Workspace.LoadConcept(cacheItem, modelLoadedAndDeserializedCallback);
                    }
                    else if ((selectedWorkspaceItem == message.Selected) && cacheItem.EnumCacheState != EnumCacheState.ModelLoading)
                    {
                        Workspace.CheckUnloadAsync(WorkspaceSettings.Default.CountCrossSectionsLoadedInMemory, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is only written to the console, and the remaining
                // steps of the handler are skipped.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Normally stores the given item as current. When the workspace's current item is a
        /// CrossSectionCalculationPart that is also a workspace item, that calculation part becomes
        /// current instead. The view case switches to its default mode only when it differs from
        /// the current item. Other calculation objects fall back to the given item.
        /// </summary>
        private void SetCurrentWorkspaceItem(IWorkspaceItem workspaceItem)
        {
            if (PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out var crossSectionCalculation))
            {
                if (crossSectionCalculation is IWorkspaceItem workspaceItem2)
                {
                    if (crossSectionCalculation is CrossSectionCalculationPart csCalcPart)
                    {
                        if (_currentWorkspaceItem != csCalcPart)
                        {
                            CurrentViewCase = csCalcPart.DefaultMode;
                            SelectAndViewViewModel.Load(CurrentViewCase, true);
                            Workspace.UpdateFilterContextCurrentItem(CurrentViewCase);
                        }
                        _currentWorkspaceItem = workspaceItem2;
                    }
                    else
                        _currentWorkspaceItem = workspaceItem;
                }
                else
                    _currentWorkspaceItem = workspaceItem;
            }
            else
                _currentWorkspaceItem = workspaceItem;

            // Raised in every branch, because the intersection control's visibility depends on the
            // new current item.
            RaisePropertyChanged(nameof(ShowIntersectionControl));
        }

        /// <summary>
        /// Forces the Scantlings view case and shows the message's item with a full redraw. It
        /// skips the cache and lazy-load handling of SelectionChanged and sets
        /// _currentWorkspaceItem directly, so a null Item throws on the next line.
        /// </summary>
        public void ShowSelectedModelsIn2DView(SelectionChanged message)
        {
            MouseCursor.SetBusyState();
            SetNewViewCase(PanelViewModeEnum.Scantlings);
            
            _currentWorkspaceItem = message.Item;
            // Comparison is removed in place, and only when the supported modes are held in a
            // List; the item keeps this change.
            if (_currentWorkspaceItem.SupportedModes is List<PanelViewModeEnum> supportedModes)
                supportedModes.Remove(PanelViewModeEnum.Comparison);

            // All three helpers are reset so StructuralPartSelected rebuilds selection and drawing
            // from scratch.
            _geometryDraw2DHelper.Reset();
            _scantlingDraw2DHelper.ResetSc();
            _compartmentDraw2DHelper.Reset();

            StructuralPartSelected(message, true);

            SelectAndViewViewModel.RefreshComboBox(_currentWorkspaceItem);
            
            RaisePropertyChanged("AddNodeVisible");
            RaisePropertyChanged("AddPlateVisible");
            RaisePropertyChanged("AddStiffenerVisible");
            RaisePropertyChanged("AddGirderStringerVisible");
            RaisePropertyChanged("IsTransverseBulkheadCompartmentView");
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Called when a lazy load completes. BeginInvoke queues ModelLoaded on the dispatcher and
        /// returns without waiting for it to run.
        /// </summary>
        private void ModelLoadedCallback(ICrossSectionPart partLoaded, ICrossSectionPart partToDelete)
        {
            _dispatcher.BeginInvoke(new ModelLoadedDelegate(ModelLoaded), partLoaded, partToDelete);
        }

        /// <summary>
        /// Finishes a lazy load on the dispatcher thread. It clears stale log categories and, in
        /// multi-user mode, reports check-out state. It then either signals an empty selection or
        /// registers the loaded part and republishes the selection. That republished
        /// SelectionChanged reaches the handler above.
        /// </summary>
        private void ModelLoaded(ICrossSectionPart partLoaded, ICrossSectionPart partToDelete)
        {
            // Must clear messages in message category 'Rule calculations' when changing selection,
            // since pointers to ruleset may no longer be valid (and app then crashes if ne want to access them)
            LogService.ClearMessageCategory("Rule Calculations");
            // The other categories are cleared alongside the rule calculation messages on every
            // completed load.
            LogService.ClearMessageCategory("Export");
            LogService.ClearMessageCategory("Importing");
            LogService.ClearMessageCategory("OCX import");
            LogService.ClearMessageCategory("Copy/Paste");
            LogService.ClearMessageCategory("Scripting");

            #region MultiUser
            
            // If the current workspace is not a PluginWorkspace, the method returns here. No log
            // categories beyond those above are touched and no selection is republished.
            if (PluginStorageService.IsMultiUserEnabled)
            {
                var pluginWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                if (pluginWorkspace == null)
                    return;

                var selectedModels = new List<IWorkspaceItem>();
                selectedModels.Add(partLoaded as IWorkspaceItem);

                // The loaded part is reported as checked out when the workspace is checked out to
                // the current user, and as read-only otherwise.
                if (pluginWorkspace.IsCheckedOutToCurrentUser(out var ret))
                {
                    CallMultiUserChanged(new MultiUserMessage { Action = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction.Checkout, ItemGroup = selectedModels });
                    Console.WriteLine($@"{ret}");
                }
                else
                {
                    CallMultiUserChanged(new MultiUserMessage { Action = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction.CheckOutReadOnly, ItemGroup = selectedModels });
                    Console.WriteLine($@"{ret}");
                }
            }
            #endregion

            using (new InitializationScope(false))
            {
                try
                {
                    // The scantling selection is cleared before the loaded part is applied, so no
                    // selection from the previous model survives.
                    _scantlingDraw2DHelper.SetSelection(null);
                    // A null result publishes an empty selection and a workspace refresh instead
                    // of the normal notifications.
                    if (partLoaded == null)
                    {
                        _eventAggregator.Publish(new SelectionChanged { Sender = this, Item = null, Selected = null });
                        _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.RefreshWorkspace, Workspace));
                        return;
                    }
                    //--------------
                    Workspace.OnModelLoaded(partLoaded, partToDelete);

                    // The view case follows the loaded cross section's default mode; other parts
                    // get Default.
                    CurrentViewCase = partLoaded is CrossSectionPart csPart ? csPart.DefaultMode : PanelViewModeEnum.Default;

                    SelectAndViewViewModel.Load(CurrentViewCase, true);
                    Workspace.UpdateFilterContextCurrentItem(CurrentViewCase);
                    if (partLoaded is IWorkspaceItem item)
                        IWorkspaceItemParameterDependencyCheck.CheckParameterDependencies(item);

                    // Sender is this, so the re-entered SelectionChanged keeps add-node mode and
                    // runs DeleteInvalidPanels.
                    _eventAggregator.Publish(new SelectionChanged { Sender = this, Item = partLoaded as IWorkspaceItem, Selected = partLoaded });
                    
                    _eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.CallSelectionChanged, partLoaded));
                    
                }
                catch (Exception e)
                {
                    LogService.Error(e);
                }
            }
        }

        /// <summary>
        /// Shared 2D path for cross sections and structural parts. It derives geometry and
        /// scantling selections from the message, passes them to the helpers and redraws only when
        /// needed. It then syncs highlighting for the active view case. View cases other than
        /// Scantlings, Comparison, Geometry and TransverseBulkheadCompartmentMode update the
        /// helpers but draw nothing.
        /// </summary>
        private void StructuralPartSelected(SelectionChanged message, bool forceRedraw)
        {
            DrawingHost.DrawingControl.SetDrawingIfNeeded(); //sometimes the drawing may be removed by a reload
            var csPart = _currentWorkspaceItem as CrossSectionPart;
            
            IsGlobal3DModel = csPart == null; //global model
            IsGeneralCrossSection = csPart?.IsGeneralCrossSection ?? false;
            
            // Must be computed before _lastSelectedModel is overwritten below, since the
            // comparison is between the previous and the new part.
            var partTypeChanged = HasPartTypeChanged();
            var isComparison = partTypeChanged;
            
            if (csPart?.ModelState.IsOnDeserializedCalled == false)
                csPart.CallOnDeserializedIfNotDone();

            // A part-type change is passed as both the comparison flag and the reload flag.
            SelectAndViewViewModel.Load(isComparison, partTypeChanged);

            _lastSelectedModel = csPart;

            var selectedObjToUseInGeometryMode = GetSelectedObjectToUse(message);
            var selectedObjToUseInScantlingsMode = UpdateSelectionForScantlingsMode(selectedObjToUseInGeometryMode);
            // Geometry mode works on surface concepts, so a selected plate or stiffener is mapped
            // up to its panel's first surface concept.
            var selectedObjToUseInGeometryMode1 = UpdateSelectionForGeometryMode(selectedObjToUseInGeometryMode);

            _geometryDraw2DHelper.SetWorkspace(Workspace);
            _geometryDraw2DHelper.SetSelection(selectedObjToUseInGeometryMode1);
            _scantlingDraw2DHelper.SetSelection(selectedObjToUseInScantlingsMode, forceRedraw);

            if ((CurrentViewCase == PanelViewModeEnum.Scantlings) || (CurrentViewCase == PanelViewModeEnum.Comparison))
            {
                // In Scantlings and Comparison modes, a redraw happens when it is forced, when
                // either helper asks for one, or when the part type changed. The view itself is
                // only reset when the scantling helper asks or the redraw is forced.
                if (forceRedraw || _scantlingDraw2DHelper.ShouldRedraw() || _geometryDraw2DHelper.ShouldRedraw() || isComparison)
                {
                    Draw2D(_scantlingDraw2DHelper.ShouldResetView() || forceRedraw, false);
                }
                _drawingManager.DisplayNodes(DrawingHost.DrawingControl.Drawing, _geometryDraw2DHelper.CurrentSelectedGeometryObject);

                // Scantling highlighting takes precedence, and geometry highlighting is applied
                // only when the scantling helper reports no match.
                if (!_scantlingDraw2DHelper.UpdateSelection(DrawingHost.DrawingControl.Drawing))
                {
                    _geometryDraw2DHelper.UpdateSelection(DrawingHost.DrawingControl.Drawing);
                }
                UpdateBehaviorContent();
            }
            else if ((CurrentViewCase == PanelViewModeEnum.Geometry) || (CurrentViewCase == PanelViewModeEnum.TransverseBulkheadCompartmentMode))
            {
                if (forceRedraw || _geometryDraw2DHelper.ShouldRedraw() || _scantlingDraw2DHelper.ShouldRedraw())
                {
                    Draw2D(_geometryDraw2DHelper.ShouldResetView() || forceRedraw, false);
                }
                _drawingManager.DisplayNodes(DrawingHost.CurrentDrawing, _geometryDraw2DHelper.CurrentSelectedGeometryObject);

                // Geometry and compartment modes show no scantling selection, so it is cleared
                // before the geometry selection is highlighted.
                ScantlingDraw2DHelper.DeselectAll(DrawingHost.DrawingControl.Drawing);
                _geometryDraw2DHelper.UpdateSelection(DrawingHost.DrawingControl.Drawing);
            }

            // Position checks run only for fully loaded cross sections that are neither transverse
            // bulkheads nor calculation parts.
            if (csPart != null && csPart.EnumCacheState == EnumCacheState.ModelLoaded && !(csPart is ITransverseBulkheadPart) && !(csPart is ICrossSectionCalculationPart))
            {
                VerifyTrvPositions(csPart);
            }
        }

        /// <summary>
        /// A selection made only of compartments resolves to the current item; an empty sequence
        /// counts as such because All is true on empty. A calculation container resolves to its
        /// current calculation part, or to itself when it has none.
        /// </summary>
        private object GetSelectedObjectToUse(SelectionChanged message)
        {
            var selectedCompartments = message.Selected as IEnumerable<object>;

            if (selectedCompartments?.All(x => x is Compartment) == true)
                return _currentWorkspaceItem;

            if (message.Selected is ICrossSectionCalculationPartContainer container)
            {
                // Selected container (must show view for active child).
                return container.GetCurrentCalculationPart() ?? message.Selected;
            }

            return message.Selected;
        }

        /// <summary>
        /// True when switching between a transverse bulkhead and any other part (a previous model
        /// must exist), or when a calculation part is selected with no previous model. It is also
        /// true when leaving a calculation part. For example, a previous TransverseBulkheadPart
        /// followed by a plain CrossSectionPart gives true, while a first selection of a bulkhead
        /// gives false.
        /// </summary>
        private bool HasPartTypeChanged()
        {
            var csPart = _currentWorkspaceItem as CrossSectionPart;
            if ((_lastSelectedModel != null && !(csPart is ITransverseBulkheadPart) &&
                 _lastSelectedModel is ITransverseBulkheadPart) ||
                (_lastSelectedModel != null && csPart is ITransverseBulkheadPart &&
                 !(_lastSelectedModel is ITransverseBulkheadPart)) ||
                (_lastSelectedModel == null && csPart is CrossSectionCalculationPart) ||
                (_lastSelectedModel is CrossSectionCalculationPart &&
                 !(csPart is CrossSectionCalculationPart)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the part's start and end expressions with positions derived from the first
        /// GirdersAndBulkheads child at the part's X position. The second start and end are
        /// compared only when they are defined. A mismatch logs a warning under the part's name; a
        /// match clears the log category with that name. General cross sections and workspaces
        /// without that child are skipped.
        /// </summary>
        private void VerifyTrvPositions(CrossSectionPart csPart)
        {
            if (csPart.IsGeneralCrossSection)
                return;

            var gab = Workspace.Children.OfType<GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();

            if (gab == null)
                return;

            // Get potential positions related to the cross section position:
            GirdersAndBulkheads.Plugin.Model.GirderPositions.GetPositionsFromGirdersAndBulkheads(csPart.XPositionInMeter, gab.GirderPositions.Locations, out var xStart, out var xEnd, out var secondXStart, out var secondXEnd, out _, _undefinedPosition);

            // Unit characters are trimmed from the end of each expression before comparing, so the
            // comparison is on the bare value text.
            if (csPart.XStart.Expression.TrimEnd(_unitFilter) != xStart || csPart.XEnd.Expression.TrimEnd(_unitFilter) != xEnd ||
                (secondXStart != _undefinedPosition && csPart.SecondXStart.Expression.TrimEnd(_unitFilter) != secondXStart) ||
                (secondXEnd != _undefinedPosition && csPart.SecondXEnd.Expression.TrimEnd(_unitFilter) != secondXEnd))
            {
                LogService.WarningMessage(csPart.Name,
                    "Cross section extension do not match main structural arrangement. Verify positions and update from 'Edit cross section properties'.");
            }
            else
            {
                LogService.ClearMessageCategory(csPart.Name);
            }
        }

        /// <summary>
        /// Needed to recognize if behaviors are currently active, that are handling double-click for the selection.
        /// If active, do not set draw flag to force redraw.
        /// </summary>
        private void UpdateBehaviorContent()
        {
            // Each active mode must have its matching behavior on the drawing; otherwise the
            // method returns without changes. Only an active stiffener picker with a selected
            // Panel gets that panel assigned.
            if (_isAddPlate || _isAddStiffener)
            {
                if (!(DrawingHost.CurrentDrawing.Behavior is AddScantlingsItemBehavior))
                    return;
            }

            if (_isChooseNode && !(DrawingHost.CurrentDrawing.Behavior is UvNodePicker))
                return;

            if (_isChooseObject && !(DrawingHost.CurrentDrawing.Behavior is ObjectPicker))
                return;

            if (_isChooseStiffener)
            {
                if (!(DrawingHost.CurrentDrawing.Behavior is StiffenerPicker picker))
                    return;

                if (!(_scantlingDraw2DHelper.CurrentSelectedScObject is Panel panel))
                    return;

                picker.Panel = panel;
            }
        }

        #endregion

        #region ViewCase

        /// <summary>
        /// The settable view case used internally. ViewCase exposes it read-only through the
        /// provider interface.
        /// </summary>
        internal PanelViewModeEnum CurrentViewCase { get; set; }

        public PanelViewModeEnum ViewCase => CurrentViewCase;
        /// <summary>
        /// Computed on each access from the current projection; the second output is discarded.
        /// </summary>
        public Projection2D Projection2D => GetCurrentProjection(out _);

        /// <summary>
        /// No-op when the view case is unchanged. Leaving for any mode but Scantlings resets
        /// behaviors. Settings are restored before CurrentViewCase is assigned, because the restore
        /// needs the old case as well as the new one. Compartments are redrawn only on entering
        /// TransverseBulkheadCompartmentMode.
        /// </summary>
        public void SetNewViewCase(PanelViewModeEnum newViewCase)
        {
            if (newViewCase == CurrentViewCase) return;

            if (newViewCase != PanelViewModeEnum.Scantlings)
                ResetBehaviorGlobally(true);

            RestoreViewCaseSettingsAndReApplyColorCoding(newViewCase);

            CurrentViewCase = newViewCase;
            _drawingManager.UpdateVisibility(Workspace.FilterContext, _geometryDraw2DHelper.CurrentSelectedGeometryObject);

            // Node display is refreshed only for Scantlings and Geometry; other modes keep their
            // current node figures.
            if (CurrentViewCase == PanelViewModeEnum.Scantlings || CurrentViewCase == PanelViewModeEnum.Geometry)
                _drawingManager.DisplayNodes(DrawingHost.CurrentDrawing, _geometryDraw2DHelper.CurrentSelectedGeometryObject);
            
            RaisePropertyChanged("AddNodeVisible");
            RaisePropertyChanged("AddPlateVisible");
            RaisePropertyChanged("AddStiffenerVisible");
            RaisePropertyChanged("AddGirderStringerVisible");
            RaisePropertyChanged("IsTransverseBulkheadCompartmentView");
            _eventAggregator.Publish(new ViewCaseChanged2D());
            if (CurrentViewCase != PanelViewModeEnum.TransverseBulkheadCompartmentMode) return;

            _drawingManager.RemoveCompartments();
            TryToDrawCompartments();
        }

        /// <summary>
        /// Returns no value; whether the drawing manager restored stored settings decides how the
        /// selection/view options are reloaded.
        /// </summary>
        private void RestoreViewCaseSettingsAndReApplyColorCoding(PanelViewModeEnum newViewCase)
        {
            bool wasRestored = _drawingManager.RestoreViewCaseSettingsAndReApplyColorCoding(_currentWorkspaceItem, CurrentViewCase, newViewCase);
            if (wasRestored)
            {
                //When old settings are restored via event, 'first' load does not set identifier options, to not overwrite the restored ones.
                //We should update identifier option directly here, since this event notification is not triggered to correct combobox.
                SelectAndViewViewModel.Load(newViewCase, false);
            }
            else
                SelectAndViewViewModel.Load(newViewCase, true);
        }

        /// <summary>
        /// Settings settings for this control are restored (settings state will be ignored).
        /// </summary>
        /// <param name="restoredViewCase"></param>
        public void OnSettingsRestored(PanelViewModeEnum restoredViewCase)
        {
            // Sets the view case directly, bypassing SetNewViewCase, so no behavior reset,
            // visibility update or ViewCaseChanged2D event happens.
            CurrentViewCase = restoredViewCase;
            SelectAndViewViewModel.Load(restoredViewCase, false);
        }

        #endregion

        #region FillStyle

        /// <summary>
        /// Message-driven and direct entry points for the plate fill style both forward the same
        /// flag to the drawing manager.
        /// </summary>
        public void FillStyleChanged(FillStyleChanged message)
        {
            _drawingManager.UpdatePlateIsFilled(message.IsFilled);
        }

        public void UpdateFillStyle(bool isFilled)
        {
            _drawingManager.UpdatePlateIsFilled(isFilled);
        }

        public void VisibilityFilterChanged(VisibilityFilterChanged message)
        {
            // Only reacts to filters changed from the selection/view panel or the two transverse
            // stiffener commands. It clears the action manager, applies the entry and stores the
            // filter settings for the workspace's current item under the current view case.
            if (message.Sender is SelectionAndViewViewModel || message.Sender is KindOfTrvPlateStiffenerCommand || message.Sender is KindOfTrvStiffenerCommand)
            {
                _drawingManager.ClearActionManager();
                _drawingManager.UpdateVisibility(message.FilterEntry, _geometryDraw2DHelper.CurrentSelectedGeometryObject);
                DrawingManager.StoreViewCaseFilterSettings(Workspace.CurrentItem, CurrentViewCase, Workspace.FilterContext?.Entries);
            }
        }

        private void UpdateVisibility(ViewFilterContext context)
        {
            _drawingManager.UpdateVisibility(context, _geometryDraw2DHelper.CurrentSelectedGeometryObject);
        }

        /// <summary>
        /// Reduces a selection to the object geometry mode highlights. A sequence becomes its first
        /// element when that element is non-null. Plates, stiffeners, stiffener-span intersections
        /// and plate intersections map to their parent panel, and a cut-out maps to its parent.
        /// Finally a panel maps to its first surface concept, or null when it has none. Example: a
        /// Stiffener becomes its group's panel, then that panel's first surface concept.
        /// </summary>
        private static object UpdateSelectionForGeometryMode(object selected)
        {
            if (selected is IEnumerable selectedList)
            {
                IEnumerator enumerator = selectedList.GetEnumerator();
                enumerator.Reset();
                if (enumerator.MoveNext())
                {
                    if (enumerator.Current != null)
                        selected = enumerator.Current;
                }
            }

            if (selected is Plate plate)
                selected = plate.ParentGroup.ParentPanel;
            else if (selected is Stiffener stiffener)
                selected = stiffener.ParentGroup.ParentPanel;
            else if (selected is StiffenerSpanPlateIntersection stiffenerSpanPlate)
                selected = stiffenerSpanPlate.StiffenerSpan.ParentStiffener.ParentGroup.ParentPanel;
            else if (selected is CutOut cutOut)
                selected = cutOut.Parent;
            else if (selected is EppPlateIntersection eppPlateIntersection)
                selected = eppPlateIntersection.Plate.ParentGroup.ParentPanel;

            if (selected is Panel panel)
            {
                selected = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            }

            return selected;
        }

        #endregion
    }
}
