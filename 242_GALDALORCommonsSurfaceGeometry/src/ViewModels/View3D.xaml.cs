/*
 * Keeps a 3D scene in step with the workspace. Root is a composite graphics model that holds one
 * graphic per workspace item, and the same view model also tracks cutting planes, display
 * preferences, data-flow pushes, delete commands and face-mode selection. Most scene work is
 * handed to dispatcherService. UpdateModelsCore decides which items belong in Root, then builds,
 * updates, re-attaches or removes each item's graphic. RefreshGraphics first destroys every item's
 * graphic and drops Root, so the next UpdateModelsCore builds the whole scene again. The
 * isUpdating flag is set by UpdateModelsCore and UpdateCuttingPlanesCore, and PerformAction waits
 * for it to clear before it queues pushed primitives for generation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Timers;
using ActiproSoftware.Windows.Controls.Docking;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using Thread = System.Threading.Thread;

using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.C3DC;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using ActiproSoftware.Windows.Controls.Ribbon;
using GALDALOR.Nauticus.Hull.CsisModel;
using Plane = OBBEBEX.One.Geometry.Plane;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using SelectionChangedEventArgs = OBBEBEX.One.Graphics.SelectionChangedEventArgs;
using MeshGeometryModel = OBBEBEX.One.Graphics.MeshGeometryModel;
using CompositeModel = OBBEBEX.One.Graphics.CompositeModel;
using IGraphicsFactory = OBBEBEX.One.Graphics.IGraphicsFactory;
using Point = OBBEBEX.One.Geometry.Point;
using Color = OBBEBEX.One.Graphics.Color;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    using GraphicsModel = OBBEBEX.One.Graphics.Model;

    public partial class View3D : Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        /// <summary>
        /// Replaces the local selection with only the newly selected models and mirrors that set
        /// into SelectionManager, all inside one dispatcher call followed by a redraw.
        /// </summary>
        private void HandleSelectedModelsCollectionChangedForFaceMode(object sender, SelectionChangedEventArgs e)
        {
            dispatcherService.Invoke((Action)(() =>
            {
                // Clearing first means the local context holds just this event's selection rather
                // than adding to earlier ones.
                CleanupLocalSelectionContext();

                localSelectionContext.SelectedObjects.AddRange(e.Selected);
                // SelectionManager is cleared before Select so that it ends up holding exactly
                // e.Selected and nothing left over from before.
                SelectionManager.ClearSelection();
                SelectionManager.Select(e.Selected);
                RaiseRedrawRequest();
            }));
        }

        /// <summary>
        /// With refitCamera false, _refreshingGraphics is true while the worker runs, and that
        /// blocks the camera fit at the end of UpdateModelsCore. Passing true lets a rebuilt item
        /// with no stored camera trigger a fit.
        /// </summary>
        public void RefreshGraphics(bool refitCamera = false )
        {
            // Workaround, due to the clash between this method and the cutplane view feature
            // when adding a new plane.
            _refreshingGraphics = !refitCamera;

            dispatcherService.Invoke(RefreshGraphicsWorker);

            // The flag is cleared once Invoke returns, so it only affects the UpdateModelsCore run
            // made by this refresh.
            _refreshingGraphics = false;
        }

        /// <summary>
        /// Tells every item's facade to destroy its graphic model, then drops Root so that
        /// UpdateModelsCore creates a fresh composite with both the visibility and the compartment
        /// update forced on.
        /// </summary>
        private void RefreshGraphicsWorker()
        {
            if (Workspace?.Items != null)
            {
                foreach (var item in Workspace.Items)
                {
                    GetModel3DFacade(item)?.DestroyGraphicModel();
                }
            }

            // ResetRoot does nothing when Root is already null; either way Root is null before
            // UpdateModelsCore runs, so the new-root path is taken.
            ResetRoot();

            UpdateModelsCore(true, true);
        }

        /// <summary>
        /// The single forceVisibilitiesUpdate argument drives both forceVisibilityUpdate and
        /// updateCompartments in UpdateModelsCore. When it is set, the color coding is reset for
        /// the selected view case before the dispatcher call is made.
        /// </summary>
        public void UpdateModels(bool forceVisibilitiesUpdate = false, bool forceDestroyGraphics = false)
        {
            if (forceVisibilitiesUpdate)
            {
                ResetColorCoding(DisplayContext.SelectedViewCase);
            }

            dispatcherService.Invoke((Action)(() => UpdateModelsCore(forceVisibilitiesUpdate,
                forceVisibilitiesUpdate, forceDestroyGraphics)));
        }

        private void UpdateCuttingPlanes()
        {
            dispatcherService.Invoke(UpdateCuttingPlanesCore);
        }

        /// <summary>
        /// Decides whether an item gets a graphic in Root, checking in this order. In a
        /// finite-element view, only frame tables and finite-element-category items qualify;
        /// otherwise finite-element items are excluded. Items outside the current category that are
        /// neither frame tables nor "Geometry" are excluded. Frame tables and the current item are
        /// always included. Any other item is excluded when the category has an individual graphics
        /// root. Example: currentCategory "DrawingCheck", no individual root, and a "Geometry" item
        /// that is not a GeometryPartConcept gives true.
        /// </summary>
        private bool IncludeIn3DGraphics(bool hasIndividualGraphicsRoot, IWorkspaceItem item)
        {
            if (IsFiniteElementView)
            {
                return item is IFrameTable || IsFiniteElementCategory(item.Category);
            }

            if (IsFiniteElementCategory(item.Category))
            {
                return false;
            }

            if (item.Category != currentCategory && !(item is IFrameTable) && item.Category != "Geometry")
            {
                return false;
            }

            if (item is IFrameTable || item == Workspace.CurrentItem)
            {
                return true;
            }

            if (hasIndividualGraphicsRoot && item != Workspace.CurrentItem)
            {
                return false;
            }

            if (!hasIndividualGraphicsRoot && item != Workspace.CurrentItem)
            {
                if (item.Category == currentCategory)
                {
                    return true;
                }

                if (item.Category == "Geometry" && currentCategory == "DrawingCheck" && !(item is GeometryPartConcept))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Sets isUpdating so that PerformAction waits until the plane update is done. The early
        /// return for a missing workspace still passes through finally, which clears the flag.
        /// </summary>
        private void UpdateCuttingPlanesCore()
        {
            
            isUpdating = true;
            try
            {
                if (Workspace == null)
                {
                    return;
                }

                var lastPlane =
                    cuttingPlanesService.GetCuttingPlanes().ToList();
                // Clipping counts as enabled only when the service is enabled and it returned at
                // least one plane; an empty list leaves CutPlanes disabled but still assigned.
                CutPlanes.IsEnabled = cuttingPlanesService.IsEnabled && lastPlane.Any();
                CutPlanes.Planes = lastPlane;


                RaisePropertyChanged("CutPlanes");
                RaiseRedrawRequest();
            }
            catch (Exception e)
            {
                // Any failure is written to the console and swallowed, so callers such as
                // HandleCuttingPlaneRequest never see it.
                Console.WriteLine(e.Message + "Clipping Plane Update error");
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Does nothing when there is no Root. Otherwise it clears model view settings, the working
        /// set, the local selection and the view cases before setting Root to null and notifying
        /// bindings.
        /// </summary>
        private void ResetRoot()
        {
            if (Root == null)
            {
                return;
            }

            ClearModelViewSettings();
            ResetLocalWorkspaceCache();
            ResetViewCases();
            Root = null;
            RaisePropertyChanged("Root");
        }

        private void ResetLocalWorkspaceCache()
        {
            // Clears the working set, the local selection and _oldViewCase together, so none of
            // them refer to graphics from an earlier Root.
            workingSet.Clear();
            localSelectionContext.Reset();
            _oldViewCase = null;
        }

        /// <summary>
        /// UnRegisterPrimitives must run while Root is still set, because it walks Root.Children;
        /// ResetRoot comes last. When Root exists, ResetRoot repeats the model-view and cache
        /// clearing.
        /// </summary>
        private void DestroyGraphics()
        {
            ClearModelViewSettings();
            ResetLocalWorkspaceCache();
            UnRegisterPrimitives(true);
            ResetRoot();
        }

        /// <summary>
        /// Removes the model from the scene and from the working set together so that the two stay
        /// consistent; Root must be non-null.
        /// </summary>
        private void RemoveFromRoot(GraphicsModel model)
        {
            Root.Remove(model);
            workingSet.RemoveFromWorkingSet(model);
        }

        /// <summary>
        /// Walks Root's direct children. In a finite-element view, any child tagged with a
        /// workspace item is queued for removal and its facade's graphic is destroyed. For every
        /// other child, force unregisters it from data flow but leaves it in Root. Without force,
        /// only children whose Tag matches no item's facade are unregistered and removed.
        /// </summary>
        private void UnRegisterPrimitives(bool force = false)
        {
            var children = Root?.Children;
            // Removals are collected and applied after the loop, because removing from Root while
            // enumerating its children would change the collection being iterated.
            var modelsToRemove = new List<GraphicsModel>();
            if (children != null)
            {
                foreach (var graphicsModel in children)
                {
                    if (graphicsModel.Tag is IWorkspaceItem workspaceItem && IsFiniteElementView)
                    {
                        modelsToRemove.Add(graphicsModel);
                        GetModel3DFacade(workspaceItem)?.DestroyGraphicModel();
                    }
                    else if (force || Workspace.Items.All(model => GetModel3DFacade(model) != graphicsModel.Tag))
                    {
                        GeometryHelper.UnRegisterPrimitivesFromDataFlow(graphicsModel);
                        if (!force)
                        {
                            modelsToRemove.Add(graphicsModel);
                        }
                    }
                }
            }

            if (modelsToRemove.Any())
            {
                modelsToRemove.ForEach(RemoveFromRoot);
            }
        }

        /// <summary>
        /// Sets isUpdating for the whole run. It stops early when there is no workspace, when a
        /// UIElement view has not been measured, or when there is no current category. It then
        /// creates Root if needed and reconciles each item's graphic, followed by view cases,
        /// drawings and the camera. The finally block always clears the flag and publishes the
        /// change, with addedRoot false on an early return.
        /// </summary>
        private void UpdateModelsCore(bool forceVisibilityUpdate = false, bool updateCompartments = false, bool forceDestroyGraphics = false)
        {
            isUpdating = true;
            var addedRoot = false;
            try
            {
                // Only a view that is a UIElement with an invalid measure blocks the update; a
                // view of any other type passes this check.
                if (Workspace == null || VisualizationView is UIElement element && !element.IsMeasureValid)
                {
                    return;
                }

                if (pluginService.CurrentCategory == null)
                {
                    return;
                }

                var factory = GetFactory();
                var isCameraFitted = false;
                var hasIndividualGraphicsRoot = pluginService.CurrentCategory.IndividualGraphicsRoot;
                // When the help context is exactly "8", the category's individual-root setting is
                // overridden to false. This lets IncludeIn3DGraphics admit non-current items of
                // the current category.
                if (Workspace.SelectionContext.CurrentHelpContext == "8")
                {
                    hasIndividualGraphicsRoot = false;
                }

                var hasModelAdded = false;

                // Set later only when a "Drawings" graphic exists; it makes the drawings
                // dictionary get refreshed after the item loop.
                var forceUnRegisterPrimitives = false;
                // Pruning is skipped while a selection is being handled. With
                // forceDestroyGraphics, every child is unregistered and the whole Root is
                // discarded, so the block below builds a new one.
                if (!_handlingSelection && Root != null)
                {
                    UnRegisterPrimitives(forceDestroyGraphics);
                    if (forceDestroyGraphics)
                    {
                        Root = null;
                    }
                }


                // A new Root is built only after the cache is cleared and the view cases are
                // rebuilt without results. From then on, addedRoot makes every included item's
                // graphic get attached.
                if (Root == null)
                {
                    addedRoot = true;
                    ResetLocalWorkspaceCache();

                    ResetViewCases(true);
                    UpdateViewCases();

                    Root = new CompositeModel(factory);
                    RaisePropertyChanged("Root");
                }

                foreach (var item in Workspace.Items)
                {
                    var model3D = GetModel3DFacade(item);
                    if (model3D == null)
                    {
                        continue;
                    }

                    // An excluded item's graphic is taken out of Root, and finite-element items
                    // also have it destroyed. The one exception is the "Drawings" item when the
                    // help context is "5", which carries on as if included.
                    if (!IncludeIn3DGraphics(hasIndividualGraphicsRoot, item))
                    {
                        if (Workspace.SelectionContext.CurrentHelpContext != "5" || item.Name != "Drawings")
                        {
                            Root?.Remove(model3D.GraphicModel);
                            if (!IsFiniteElementCategory(item.Category))
                            {
                                continue;
                            }

                            model3D.DestroyGraphicModel();

                            continue;
                        }
                    }

                    // _currentDrawingsModel is set again further down in this same pass if the
                    // "Drawings" item still has a graphic.
                    if (item.Name == "Drawings" && _currentDrawingsModel != null)
                    {
                        // Necessary to avoid exception in rendering the model with DynamicDomainBuffer (concurrent events in different threads)
                        Root?.Remove(_currentDrawingsModel);
                        _currentDrawingsModel = null;
                    }
                    // Graphics are touched when the item has none yet, is the current item, is a
                    // frame table, or updateAll is set; other items keep their existing graphic.
                    if (ShouldRegenerateOrUpdateGraphics(model3D, item))
                    {
                        var model = model3D as GeometryPartConceptModel;
                        // This path updates an existing GeometryPartConceptModel graphic in place
                        // instead of rebuilding it. With updateCompartments, only the compartment
                        // graphics are refreshed; otherwise Update3DGraphics runs for the selected
                        // view case, and a non-empty result counts as an added model.
                        if (model3D.GraphicModel != null && model != null && !forceDestroyGraphics)
                        {
                            if (updateCompartments)
                            {

                                if (model.GetCompartmentGraphics(model3D.GraphicModel as GGeometryPart, factory, Workspace.DisplayContext.ViewCases))
                                {
                                    hasModelAdded = true;
                                }
                            }
                            else if (model.Update3DGraphics(this, factory, Workspace.DisplayContext.ViewCases, Workspace.DisplayContext.SelectedViewCase.Index).Count > 0)
                            {
                                hasModelAdded = true;
                            }

                            // An updated graphic that is missing from Root is attached again,
                            // except while a selection is being handled.
                            if (!_handlingSelection && Root != null && !Root.Contains(model3D.GraphicModel))
                            {
                                Root.Add(model3D.GraphicModel);
                            }
                        }
                        else if (item.Name != "Drawings" || model3D.GraphicModel == null || forceDestroyGraphics || (item.Name == "Drawings" && Workspace.SelectionContext.CurrentHelpContext.StartsWith("8")))
                        {
                            // The old graphic is detached from Root and from data flow before a
                            // new one is built, so the scene never holds two graphics for one
                            // item.
                            if (model3D.GraphicModel != null)
                            {
                                Root?.Remove(model3D.GraphicModel);
                                GeometryHelper.UnRegisterPrimitivesFromDataFlow(model3D.GraphicModel);
                            }
                            else
                            {
                                // Possibility of multiple graphics being added to root due to fast clicking of action buttons
                                var graphicsModel = Root?.Children.FirstOrDefault(a => a.Tag == model3D);
                                if (graphicsModel != null)
                                {
                                    Root?.Remove(graphicsModel);
                                    GeometryHelper.UnRegisterPrimitivesFromDataFlow(graphicsModel);
                                }
                            }

                            // Tagging the new graphic with its facade is what UnRegisterPrimitives
                            // and the duplicate lookup above use to match a child in Root to its
                            // item.
                            var newModel = model3D.Get3DGraphics(this, factory, Workspace.DisplayContext.ViewCases);
                            if (newModel != null)
                            {
                                newModel.Tag = model3D;
                                Root?.Add(newModel);
                                // "FrameTable" and "Drawings" graphics do not count as added
                                // models, so on their own they do not trigger the view-case
                                // graphics update.
                                hasModelAdded |= item.Name != "FrameTable" && item.Name != "Drawings";
                                if (updateCompartments)
                                {
                                    // model is null for facades that are not
                                    // GeometryPartConceptModel, so the compartment step is skipped
                                    // for them.
                                    model?.GetCompartmentGraphics(model3D.GraphicModel as GGeometryPart, factory, Workspace.DisplayContext.ViewCases);
                                }

                                if (IsFiniteElementCategory(item.Category))
                                {
                                    // Only finite-element items record their model view as
                                    // currentModelView.
                                    currentModelView = GetModelView(item);
                                }
                            }
                        }

                        // Any rebuilt item other than a frame table or "Drawings" asks for a
                        // camera fit when it has no current model view or that view has no stored
                        // camera.
                        if (!(item is IFrameTable) && item.Name != "Drawings")
                        {
                            var modelView = model3D.ViewContext?.GetCurrentModelView();
                            if (modelView == null || !modelView.CameraHasBeenStored)
                            {
                                isCameraFitted = true;
                            }
                        }
                    }
                    else if (!_handlingSelection)
                    {
                        if (addedRoot)
                        {
                            // A new Root starts empty, so each included graphic that was not
                            // rebuilt is added without a Contains check.
                            Root.Add(model3D.GraphicModel);
                        }
                        else if (!hasIndividualGraphicsRoot || currentCategory == "DrawingCheck")
                        {
                            if (!Root.Contains(model3D.GraphicModel))
                            {
                                Root.Add(model3D.GraphicModel);
                                hasModelAdded = true;
                            }
                        }
                    }

                    // The "Drawings" graphic is remembered, kept in Root, and marked for the
                    // drawings dictionary refresh after the loop.
                    if (item.Name == "Drawings" && model3D.GraphicModel != null)
                    {
                        _currentDrawingsModel = model3D.GraphicModel;
                        forceUnRegisterPrimitives = true;

                        if (Root != null && !Root.Contains(model3D.GraphicModel))
                        {
                            Root.Add(model3D.GraphicModel);
                        }
                    }
                }

                var mustPostProcess = false;
                // && binds tighter than ||, so forceVisibilityUpdate counts only when
                // DisplayContext is non-null. Example: forceVisibilityUpdate true, DisplayContext
                // null and nothing added means the view-case update is skipped.
                if (addedRoot || hasModelAdded || forceVisibilityUpdate && DisplayContext != null)
                {
                    UpdateViewCaseGraphics(Root, addedRoot || forceVisibilityUpdate);
                    mustPostProcess = true;
                }

                // PostProcessUpdateInDispatcher is called here only when the view-case graphics
                // were not updated above.
                if (!mustPostProcess)
                {
                    PostProcessUpdateInDispatcher(Root);
                }

                // A help context starting with "8", or the "DrawingCheck" category, makes all
                // drawings visible. Otherwise the drawings dictionary is refreshed only if a
                // "Drawings" graphic was seen or all drawings are already visible.
                if ((Workspace?.SelectionContext?.CurrentHelpContext != null && Workspace.SelectionContext.CurrentHelpContext.StartsWith("8")) || currentCategory == "DrawingCheck")
                {
                    SetAllDrawingsVisible(true);
                }
                else if (forceUnRegisterPrimitives || _allDrawingsVisible)
                {
                    UpdateDrawingsDictionary(true);
                }

                // The camera is fitted only when a rebuilt item needed it and RefreshGraphics did
                // not suppress it; the model view is stored right after the fit.
                if (!_refreshingGraphics && isCameraFitted)
                {
                    RaiseFitCameraRequest();
                    StoreCurrentModelView();
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, and finally still clears isUpdating and
                // publishes the change.
                Log.Error("CreateModel error", e);
                throw;
            }
            finally
            {
                isUpdating = false;
                PublishModelsChanged(addedRoot);
            }
        }

        private IGraphicsFactory GetFactory()
        {
            return graphicsFactory;
        }

        /// <summary>
        /// Returns true when the item has no graphic yet, is the current item, is a frame table, or
        /// updateAll is set.
        /// </summary>
        private bool ShouldRegenerateOrUpdateGraphics(IModel3DFacade model3D, IWorkspaceItem item)
        {
            return model3D.GraphicModel == null || item == Workspace.CurrentItem || updateAll || item is IFrameTable;
        }

        /// <summary>
        /// Clears the view cases and lets only the current item's facade add its own. With no
        /// current item, or no facade for it, the list stays empty. withoutResults is passed on to
        /// the per-view-case settings reset.
        /// </summary>
        private void ResetViewCases(bool withoutResults = false)
        {
            Workspace.DisplayContext.ViewCases.Clear();
            var item = Workspace.CurrentItem;
            GetModel3DFacade(item)?.AddViewCases(Workspace.DisplayContext.ViewCases);
            _oldViewCase = null;

            ResetSpecificSettingsForAllViewCases(withoutResults);
        }

        /// <summary>
        /// Starts a timer that raises OnTimedEvent every 5000 ms. A System.Timers.Timer with no
        /// synchronizing object raises Elapsed on a thread-pool thread.
        /// </summary>
        private void LabelTimer()
        {
            var aTimer = new System.Timers.Timer();

            aTimer.Elapsed += OnTimedEvent;
            aTimer.Interval = 5000; // in miliseconds
            aTimer.Enabled = true;
        }

        /// <summary>
        /// Updates the label that displays the current date and time
        /// </summary>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            // The date part is formatted with the current culture, while the time part uses the
            // invariant culture.
            WorkspaceDate = DateTime.Now.ToString("MMM dd, yyyy") + " - " +
                            DateTime.Now.ToString("HH:mm tt", DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Runs on the dispatcher for one batch built by PerformAction. Each primitive is generated
        /// for all view cases and given the selected view case's visibility, so it matches the
        /// other items. The batch is then emptied and removed from the pending list under that
        /// list's own lock.
        /// </summary>
        private void GeneratePrimitives(List<Primitive3D> targetGraphicsPrimitives)
        {
            try
            {
                lock (targetGraphicsPrimitives)
                {
                    foreach (var primitive in targetGraphicsPrimitives)
                    {
                        primitive.Generate(Workspace.DisplayContext.ViewCases);

                        // "Selected", so that the visibility will not be default (and the visibility of new item will turn as other items in 3D view tab)
                        if (DisplayContext.SelectedViewCase != null)
                        {
                            SetModelVisibility(DisplayContext.SelectedViewCase.Index, null, primitive, true);
                        }
                    }
                    targetGraphicsPrimitives.Clear();
                }

                lock (_listTargetGraphicsPrimitives)
                {
                    _listTargetGraphicsPrimitives.Remove(targetGraphicsPrimitives);
                }

                // Visibility is forced and post-processing runs on Root once per batch, not once
                // per primitive.
                ForceUpdateVisibility(Root);
                PostProcessUpdateInDispatcher(Root);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a failing batch does not propagate out of
                // the dispatcher call.
                Console.WriteLine(e.Message);
                Log.Error(e);
            }
        }

        #region IDataFlowTarget Members

        /// <summary>
        /// When DataFlowEntry is null, AddReference does nothing.
        /// </summary>
        public IDataFlowEntry DataFlowEntry { get; set;  }

        public void AddReference(IDataFlowSource source)
        {
            DataFlowEntry?.AddReference(source);
        }

        /// <summary>
        /// Polls every 10 ms until no model or cutting-plane update is running, then collects this
        /// push into a batch and hands it to the dispatcher. Sources that are not Primitive3D are
        /// ignored.
        /// </summary>
        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            while (isUpdating)
            {
                Thread.Sleep(10);
            }

            // Example: sources [primitive A, a non-primitive, primitive B] give a batch of two
            // primitives.
            var targetGraphicsPrimitives = new List<Primitive3D>();
            lock (_listTargetGraphicsPrimitives)
            {
                foreach (var source in sourceArray)
                {
                    if (source is Primitive3D primitive)
                    {
                        targetGraphicsPrimitives.Add(primitive);

                        // If the primitive (contained in CompositeModel) is already registered in buffer manager, unregister it to avoid memory issues
                        foreach (var model in primitive.Children)
                        {
                            GeometryHelper.UnRegisterPrimitivesFromDataFlow(model);
                            workingSet.RemoveFromWorkingSet(model);
                        }
                    }
                }

                // The batch is recorded in the pending list under the same lock that
                // GeneratePrimitives takes when it removes it.
                _listTargetGraphicsPrimitives.Add(targetGraphicsPrimitives);
            }


            dispatcherService.Invoke((Action)(() => { GeneratePrimitives(targetGraphicsPrimitives); }));

        }

        /// <summary>
        /// Method must exist in order to handle detachment of data flow.
        /// This will be reached when Data flow push() method is called 
        /// and one of the SurfaceGeometry objects is null.
        /// </summary>
        /// <param name="sourceArray"></param>
        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
            
        }

        #endregion

        /// <summary>
        /// Ignores the message content and runs the plane update directly, not through the
        /// dispatcher the way UpdateCuttingPlanes does.
        /// </summary>
        private void HandleCuttingPlaneRequest(CuttingPlanesUpdatedMessage msg)
        {
            UpdateCuttingPlanesCore();
        }

        /// <summary>
        /// Each preference defaults to false. A gradient publishes a top and a bottom color,
        /// otherwise only the top color is published.
        /// </summary>
        private void HandlePreferencesChanged(PreferencesChangedMessage msg)
        {
            var showMeshLines = preferencesService.Get("ShowGraphicsMeshLines", false);
            var gradientBackground = preferencesService.Get("GradientBackground", false);
            DisplayOptions.ShowOwnerSurfaces = preferencesService.Get("ShowOwnerSurfaces", false);
            DisplayOptions.GradientBackground = gradientBackground;
            eventAggregator.Publish<ViewBackgroundColorChanged>(gradientBackground ? new ViewBackgroundColorChanged(DisplayOptionsWpfExtension.ViewerTopMediaColor, DisplayOptionsWpfExtension.ViewerBottomMediaColor) : new ViewBackgroundColorChanged(DisplayOptionsWpfExtension.ViewerTopMediaColor));
            DisplayOptions.ShowGraphicsMeshLines = showMeshLines;
            UpdateColorCodeSettings();

            // The color coding is captured before RefreshGraphics rebuilds the scene, so it can be
            // applied again afterwards, in non-finite-element views only.
            var coloredHullData = DisplayContext != null ? GetColorCoding(DisplayContext.SelectedViewCase) : null;
            RefreshGraphics();
            if (!IsFiniteElementView)
            {
                RestoreViewSpecificSettings(ViewSpecificSettings);
                if (coloredHullData != null)
                {
                    OnColorPlotDataChanged(coloredHullData);
                }
            }
        }

        public void RaiseRedrawRequest(bool forceRedraw = false)
        {
            // Does nothing when no handler is subscribed; forceRedraw is passed through to
            // handlers.
            RequestRedraw?.Invoke(this, new RequestRedrawEventArgs(forceRedraw));
        }

        /// <summary>
        /// Fits the graphics to the viewport.
        /// </summary>
        private void RaiseFitCameraRequest()
        {
            RequestFitCamera?.Invoke(this, EventArgs.Empty);
        }

        #region Properties

        public bool GradientBackground
        {
            get => gradientBackground;
            set
            {
                gradientBackground = value;
                RaisePropertyChanged(nameof(GradientBackground));
            }
        }

        public Color BackgroundColorTop
        {
            get => backgroundColorTop;
            set
            {
                backgroundColorTop = value;
                RaisePropertyChanged(nameof(BackgroundColorTop));
            }
        }

        public Color BackgroundColorBottom
        {
            get => backgroundColorBottom;
            set
            {
                backgroundColorBottom = value;
                RaisePropertyChanged(nameof(BackgroundColorBottom));
            }
        }

        /// <summary>
        /// Unlike the other setters here, this one skips the notification when the value has not
        /// changed.
        /// </summary>
        public bool IsMenuVisible
        {
            get => _isMenuVisible;
            set
            {
                if (_isMenuVisible == value)
                {
                    return;
                }

                _isMenuVisible = value;
                RaisePropertyChanged(nameof(IsMenuVisible));
            }
        }


        #endregion Properties

        #region Commands

        /// <summary>
        /// The first selected item of a recognised kind decides CanExecute. That is a concept with
        /// a deletable ancestor, a compartment with CsisMapping &gt;= 0, or a mesh tagged with a
        /// SurfaceTag. Concepts without a deletable ancestor are skipped. Example: [concept without
        /// deletable ancestor, compartment with CsisMapping 2] is decided by the compartment.
        /// </summary>
        public void CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Workspace?.SelectionContext?.SelectedObjects == null)
            {
                e.CanExecute = false;
                e.Handled = true;
                return;
            }

            foreach (var item in Workspace.SelectionContext.SelectedObjects)
            {
                if (item is GALDALOR.Commons.Plugin.Service.Model.Concept conceptModel)
                {
                    var del = conceptModel.GetAncestors().FirstOrDefault(a => a is IDeletable) as IDeletable;
                    if (del == null)
                    {
                        continue;
                    }

                    e.CanExecute = del.CanDelete(sender, Workspace.SelectionContext.SelectedObjects);
                    e.Handled = true;
                    return;
                }

                // Any item that is not a Compartment gives null, and null >= 0 is false, so the
                // check fails.
                if ((item as Compartment)?.CsisMapping >= 0)
                {
                    e.CanExecute = GlobalCommands.DeleteCompartments.CanExecute(item as Compartment, VisualizationView as IInputElement);
                    e.Handled = true;
                    return;
                }

                if (item is MeshGeometryModel mediaModel && mediaModel.Tag is SurfaceTag st)
                {
                    // Only a surface whose owner geometry is a trimmed patch can be deleted.
                    e.CanExecute = st.Owner.Geometry is SurfaceTrimmedPatch;
                    e.Handled = true;
                    return;
                }
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Acts on the first matching selected item. A concept's deletable ancestor deletes the
        /// whole selection, and a compartment goes to the global delete command. A trimmed patch
        /// makes every selected patch of the same surface be deleted in one call.
        /// </summary>
        public void Delete(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var item in Workspace.SelectionContext.SelectedObjects)
            {
                if (item is GALDALOR.Commons.Plugin.Service.Model.Concept conceptModel)
                {
                    var del = conceptModel.GetAncestors().FirstOrDefault(a => a is IDeletable) as IDeletable;
                    if (del == null)
                    {
                        continue;
                    }

                    e.Handled = del.Delete(sender, Workspace.SelectionContext.SelectedObjects);
                    Workspace.SelectionContext.Reset();
                    localSelectionContext.Reset();
                    break;
                }

                if (item is Compartment compartment)
                {
                    GlobalCommands.DeleteCompartments.Execute(compartment, VisualizationView as IInputElement);
                    break;
                }

                if ((item as MeshGeometryModel)?.Tag != null)
                {
                    var st = (item as MeshGeometryModel).Tag as SurfaceTag;
                    var surfaceBase = st?.Owner.Geometry as SurfaceTrimmedPatch;
                    var surface = st?.Parent as SurfaceNurbsConcept;

                    if (surfaceBase != null)
                    {
                        var patches = new List<NurbsPatchConcept>();
                        // Every selected mesh is matched against the first item's surface.
                        // Example: three selected meshes, two of them on that surface's patches,
                        // give two patches.
                        foreach (var selected in Workspace.SelectionContext.SelectedObjects)
                        {
                            var tagOfModel = (selected as MeshGeometryModel)?.Tag as SurfaceTag;
                            var nurbsPatch = tagOfModel?.Owner.Geometry as SurfaceTrimmedPatch;
                            var patch = surface?.Patches?.ToList()?.Find(p => 
                                p.GeometryPatches.Contains(nurbsPatch));
                            if (patch != null)
                            {
                                patches.Add(patch);
                            }
                        }

                        if (patches.Count > 0)
                        {
                            surface?.ParentPart.Delete(surface, patches);
                            // Both the workspace selection and the local selection are reset so
                            // that neither keeps deleted objects.
                            Workspace.SelectionContext.Reset();
                            localSelectionContext.Reset();
                            break;
                        }
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Walks Root breadth-first, so Root must be set. allObjects receives every descendant,
        /// composites included, while leafObjects receives only the non-composites; Root itself is
        /// in neither list.
        /// </summary>
        private void GetObjectsIn3DView(out List<object> allObjects, out List<object> leafObjects)
        {
            leafObjects = new List<object>();
            allObjects = new List<object>();
            // Loops recursively on the 3D elements
            var queue = new Queue<CompositeModel>();
            queue.Enqueue(Root);
            while (queue.Any())
            {
                var parent = queue.Dequeue();

                if (parent.Children != null)
                {
                    foreach (var c in parent.Children)
                    {
                        if (c is CompositeModel composite)
                        {
                            queue.Enqueue(composite);
                        }
                        else
                        {
                            leafObjects.Add(c);
                        }

                        allObjects.Add(c);
                    }
                }
            }
        }

        #endregion Commands
    }
}
