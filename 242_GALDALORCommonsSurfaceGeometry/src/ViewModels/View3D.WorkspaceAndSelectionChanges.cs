/*
 * Keeps the 3D view's graphics, view cases and selection in step with the workspace, reacting to
 * workspace open/new/modified/close messages, category switches, analysis and import completion,
 * and selection messages. Selection travels both ways: SelectionChanged maps workspace objects to
 * graphic models through the tags found by walking up each model's parent chain, while
 * HandleSelectedModelsCollectionChanged turns clicked models back into tags and publishes a
 * SelectionChanged with itself as Sender. The handlers share the fields currentItem,
 * currentModelView, currentCategory, updateAll and localSelectionContext. Most handlers catch
 * exceptions and only write them to the console, so a failure midway leaves the later steps
 * undone.
 */
#region

using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Desktop.C3DC;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Hull;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Point = System.Windows.Point;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

#endregion

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    using Model = OBBEBEX.One.Graphics.Model;

    public partial class View3D : Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        /// <summary>
        ///     Called when user changes the gui element displaying workspace.
        /// </summary>
        /// <param name="workspaceChanged">
        ///     The message contains the reference to the workspace and the change action of it, the item
        ///     that is changed, and the change info if any.
        /// </param>
        public void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // An exception anywhere below is only written to the console, so the redraw and the
            // other later steps are skipped without the caller knowing.
            try
            {
                // Close and Clear tear down the graphics and the data-flow references and return
                // at once; none of the open/modify handling below runs for them.
                if (workspaceChanged.Action == WorkspaceChangeAction.Close ||
                    workspaceChanged.Action == WorkspaceChangeAction.Clear)
                {
                    //
                    // these events are raised on shutdown or new /close projects. 
                    // we should delete the graphics we create in this event separately from workspace.
                    // when new project creation is finished, a new register etc will be done in the create workspace section.
                    //
                    DestroyGraphics();
                    DataFlowEntry?.ClearReferences();
                    return;
                }

                // Open and New register with the data-flow service only while DataFlowEntry is
                // null, then clear the model view settings, the local cache and the view cases so
                // the shared block below can fill them again.
                if (workspaceChanged.Action == WorkspaceChangeAction.Open ||
                    workspaceChanged.Action == WorkspaceChangeAction.New)
                {
                    if (DataFlowEntry == null)
                        DataFlowService.Service.Register("Geometry", "GeometryView3D", this);

                    ClearModelViewSettings();
                    ResetLocalWorkspaceCache();
                    ResetViewCases(false);
                }

                // Open, New and Modified share this block, and for Open and New it runs after the
                // reset above; any other action does nothing.
                if (workspaceChanged.Action == WorkspaceChangeAction.Open ||
                    workspaceChanged.Action == WorkspaceChangeAction.New ||
                    workspaceChanged.Action == WorkspaceChangeAction.Modified)
                {
                    //
                    // fit the graphics into the screen correctly regardless workspace modified or opened or created 
                    //
                    var workspace = workspaceChanged.Workspace as PluginWorkspace;

                    // A workspace that is not a PluginWorkspace stops processing before
                    // DisplayContext is assigned or a redraw is raised.
                    if (workspace == null)
                    {
                        // workspace is not a plugin workspace.
                        return;
                    }

                    // A null or empty file name keeps the previous WorkspaceName.
                    if (!string.IsNullOrEmpty(workspace.FileName))
                        WorkspaceName = workspace.FileName;

                    // This return comes after WorkspaceName is updated but before the modified
                    // handling, the DisplayContext assignment and the redraw.
                    if (workspaceChanged.ItemChanged == EnumWorkspaceChangedItem.SurfaceConceptModel)
                    {
                        // on this update all detached objects have already been removed
                        return;
                    }

                    // A modification prunes the working set, adjusts settings and resets the local
                    // selection, then picks a refresh path by the kind of the current item.
                    if (workspaceChanged.Action == WorkspaceChangeAction.Modified)
                    {
                        workingSet.RemoveDetachedObjectsFromWorkingSet();
                        ModifySettingsOnWorkspaceModified();
                        localSelectionContext.Reset();

                        // Geometry parts, and items whose facade is an IModel3DFacade, take the
                        // full update path.
                        if (currentItem is GeometryPartConceptModel || currentItem?.ModelFacade is IModel3DFacade)
                        {
                            //
                            // Full update 
                            //
                            var modelImportCompleted = false;

                            // Only a CreateShip change counts as a completed import; it rebuilds
                            // all graphics with RefreshGraphicsWorker instead of the incremental
                            // UpdateModels.
                            if (workspaceChanged.ChangeInfo == ChangeIncidents.CreateShip)
                            {
                                modelImportCompleted = true;

                                // Default model view settings are applied only when the entire
                                // model changed and the current item is the workspace's 3D model.
                                if (workspaceChanged.ItemChanged == EnumWorkspaceChangedItem.EntireModel &&
                                    currentItem == Workspace.Current3DModel)
                                {
                                    SetDefaultsModelView();
                                }
                            }

                            if (modelImportCompleted)
                                RefreshGraphicsWorker();
                            else
                            {
                                // updateAll is set just before UpdateModels and is true only when
                                // the changed item is the sea surface.
                                updateAll = (workspaceChanged.ItemChanged == EnumWorkspaceChangedItem.SeaSurface);
                                UpdateModels(false, false);
                            }

                            // The camera is refitted after ship creation or after girders are
                            // generated, and not on other modifications.
                            if (modelImportCompleted ||
                                workspaceChanged.ChangeInfo == ChangeIncidents.GirdersGenerated)
                            {
                                RaiseFitCameraRequest();
                            }
                        }
                        else if (IsFiniteElementCategory(currentItem?.Category))
                        {
                            // Items in a finite element category have their graphics rebuilt in
                            // full.
                            RefreshGraphicsWorker();
                        }
                        else
                        {
                            // Any other item only has its view cases rebuilt and refreshed.
                            ResetViewCases(false);
                            UpdateViewCases();
                        }
                    }

                    // DisplayContext is assigned for all three actions, and the steps below read
                    // it.
                    DisplayContext = workspace.DisplayContext;

                    // On Open or New the selected view case is kept if its category matches
                    // currentCategory; for example, a "Geometry" case with currentCategory
                    // "Scantlings" is replaced by the Scantlings default.
                    if (workspaceChanged.Action != WorkspaceChangeAction.Modified)
                    {
                        if (DisplayContext.SelectedViewCase == null ||
                            !DisplayContext.SelectedViewCase.CategoryEquals(currentCategory))
                        {
                            DisplayContext.SetDefaultViewCase(currentCategory);

                            UpdateViewCases();
                        }
                    }
                    else
                    {
                        // On Modified, visibility and colour coding are reapplied to Root instead
                        // of choosing a view case.
                        ForceUpdateVisibilityAndReApplyColorCoding(Root);
                    }

                    RaiseRedrawRequest(false);

                    // After a discard, a current item that is no longer in the workspace is
                    // dropped, so the next SelectionChanged sees no previous item and goes through
                    // OnCategoryChanged.
                    if (workspaceChanged.ChangeInfo == ChangeIncidents.Discarded)
                    {
                        if (!Workspace.Items.Contains(currentItem))
                        {
                            currentItem = null;
                            currentModelView = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " workspace changed view3d error");
            }
        }

        /// <summary>
        ///     Sets the default view case for the given category.
        /// </summary>
        /// <param name="categoryName"></param>
        private void OnCategoryChanged(string categoryName)
        {
            try
            {
                // Without a current workspace, nothing changes, not even currentCategory.
                if (workspaceService.CurrentWorkspace == null)
                    return;

                // currentCategory is stored and updateAll cleared before the PluginWorkspace
                // check, so both change even when the cast fails.
                currentCategory = categoryName;
                updateAll = false;
                var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
                updateAll = false;

                if (workspace == null)
                    return;

                // The mode comes from the selected view case and falls back to Default when no
                // listed view case has that mode; for example, a Scantlings-mode selection with no
                // Scantlings-mode case in the list takes the Default branch.
                PanelViewModeEnum mode = ViewCaseHelper.GetPanelMode(workspace.DisplayContext.SelectedViewCase);
                if (workspace.DisplayContext.ViewCases.Any(v => ViewCaseHelper.GetPanelMode(v) == mode) == false)
                    mode = PanelViewModeEnum.Default;

                // In the Scantlings, Geometry and FiniteElementMesh branches, the matching default
                // view case is set and the view cases refreshed only when the selected case is
                // missing or belongs to another category. A mode that matches none of the four
                // branches leaves the view case unchanged.
                if (mode == PanelViewModeEnum.Scantlings)
                {
                    if (workspace.DisplayContext.SelectedViewCase == null || workspace.DisplayContext.SelectedViewCase.Category != "Scantlings")
                    {
                        workspace.DisplayContext.SetDefaultViewCase("Scantlings");
                        UpdateViewCases();
                    }
                }
                else if (mode == PanelViewModeEnum.Geometry)
                {
                    if (workspace.DisplayContext.SelectedViewCase == null || workspace.DisplayContext.SelectedViewCase.Category != "Geometry")
                    {
                        workspace.DisplayContext.SetDefaultViewCase("Geometry");
                        UpdateViewCases();
                    }
                }
                else if (mode == PanelViewModeEnum.FiniteElementMesh)
                {
                    if (workspace.DisplayContext.SelectedViewCase == null || 
                        workspace.DisplayContext.SelectedViewCase.Category != "FiniteElements")
                    {
                        workspace.DisplayContext.SetDefaultViewCase("FiniteElements");
                        UpdateViewCases();
                    }
                }
                else if (mode == PanelViewModeEnum.Default)
                {
                    // When no view cases exist, they are rebuilt and the default is the case for
                    // categoryName, else the first case's category, else "Geometry". When view
                    // cases already exist, "Geometry" is always chosen.
                    if (workspace.DisplayContext.ViewCases == null || workspace.DisplayContext.ViewCases.Count == 0)
                    {
                        ResetViewCases(false);

                        if (workspace.DisplayContext.ViewCases != null && workspace.DisplayContext.ViewCases.Any(a => (a.Category == categoryName)))
                        {
                            workspace.DisplayContext.SetDefaultViewCase(categoryName);
                        }
                        else
                        {
                            // The lifted comparison is false when ViewCases is null, so a null
                            // list falls through to "Geometry".
                            if (workspace.DisplayContext.ViewCases?.Count > 0)
                                workspace.DisplayContext.SetDefaultViewCase(workspace.DisplayContext.ViewCases.FirstOrDefault()?.Category);
                            else
                                workspace.DisplayContext.SetDefaultViewCase("Geometry");
                        }
                    }
                    else
                    {
                        workspace.DisplayContext.SetDefaultViewCase("Geometry");

                    }
                    UpdateViewCases();
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("View3D category changed error. " + e.Message);
            }
        }

        /// <summary>
        /// Updates scantlings colorcoding eg on LLRP after analysis
        /// </summary>
        /// <param name="resultsChanged"></param>
        public void CalculationResultsChanged(CalculationResultsChanged resultsChanged)
        {
            try
            {
                // Only the view cases are refreshed; the graphics are not rebuilt.
                if (workspaceService.CurrentWorkspace == null) return;
                UpdateViewCases();
            }
            catch (Exception e)
            {
                Console.WriteLine("View3D category changed error. " + e.Message);
            }
        }
        /// <summary>
        /// On or off colorcoded resutls of GCS web analysis.
        /// </summary>
        public void CrossSectionAnalysisCompleted(CrossSectionAnalysisCompleted analyzesCompleted)
        {
            UpdatesAfterAnalysisCompleted();
        }

        /// <summary>
        /// On or off colorcoded resutls of TRV bulkhead analysis.
        /// </summary>
        public void TrvBulkheadAnalysisCompleted(TrvBulkheadAnalysisCompleted analyzesCompleted)
        {
            UpdatesAfterAnalysisCompleted();
        }

        /// <summary>
        /// On or off colored results of import.
        /// </summary>
        public void ImportResultsCompleted(ImportModelCompleted importCompleted)
        {
            // The import diagnostics view case is the default choice. For a geometry part, it is
            // replaced by the part's DefaultMode, or by Geometry when no mode is obtained, unless
            // its first diagnostics entry has warnings or errors. Parts of other types always keep
            // the diagnostics view case.
            var viewCaseName = ViewCaseHelper.GetViewCaseDisplayName(PanelViewModeEnum.ImportDiagnostics);
            if (importCompleted.Part is GeometryPartConceptModel part)
            {
                var importDiagnostics = part.ImportDiagnosticsList?.FirstOrDefault();
                if ((importDiagnostics == null) || (importDiagnostics.ImportDiagnosticsResult == null)
                    || !importDiagnostics.ImportDiagnosticsResult.HasAnyWarningsOrErrors())    //result colorcoding only when there are errors/warnings
                    viewCaseName = ViewCaseHelper.GetViewCaseDisplayName((part as IWorkspaceItem)?.DefaultMode ?? PanelViewModeEnum.Geometry);
            }
            UpdatesAfterImportCompleted(viewCaseName);
        }

        private void UpdatesAfterAnalysisCompleted()
        {
            try
            {
                // Does nothing when result colour coding is not available.
                if (IsResultColorcodingNotAvailable) return;
                // Settings for the Results mode are stored before the graphics are refreshed.
                StoreViewCaseDependentSettings(PanelViewModeEnum.Results, null);
                RefreshGraphics();

                // When the refresh leaves Root null, the current item's facade is given the
                // display context's view cases directly.
                if (Root is null)
                    GetModel3DFacade(workspaceService.CurrentWorkspace.CurrentItem)?.AddViewCases(Workspace.DisplayContext.ViewCases);

                SelectedViewCaseDisplayName = ViewCaseHelper.GetViewCaseDisplayName(PanelViewModeEnum.Results);
                }
            catch (Exception e)
            {
                Console.WriteLine("View3D category changed error. " + e.Message);
            }
        }

        private void UpdatesAfterImportCompleted(string viewCaseName)
        {
            try
            {
                // Runs only for the workspace's 3D model or an item in the Geometry category. It
                // repeats the pruning, settings and local-selection steps of a workspace
                // modification before storing the import-diagnostics settings and refreshing.
                if (workspaceService.CurrentWorkspace == null ||
                    workspaceService.CurrentWorkspace.CurrentItem == workspaceService.CurrentWorkspace.Current3DModel ||
                    workspaceService.CurrentWorkspace.CurrentItem.Category == "Geometry")
                {
                    workingSet.RemoveDetachedObjectsFromWorkingSet();
                    ModifySettingsOnWorkspaceModified();
                    localSelectionContext.Reset();
                    StoreViewCaseDependentSettings(PanelViewModeEnum.ImportDiagnostics, null);
                    RefreshGraphics();
                    SelectedViewCaseDisplayName = viewCaseName;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("View3D category changed error. " + e.Message);
            }
        }

        /// <summary>
        /// Walks up the parent chain and returns the nearest IGraphicTag, skipping closer tags of
        /// other types; returns null for a null model or when no ancestor has one.
        /// </summary>
        private static IGraphicTag GetIGraphicTag(Model m)
        {
            var m2 = m;
            while (m2 != null)
            {
                if (m2.Tag is IGraphicTag tag)
                    return tag;
                m2 = m2.Parent;
            }
            return null;
        }

        /// <summary>
        /// Returns the nearest non-null tag of any type up the parent chain, or null.
        /// </summary>
        private static object GetTag(Model m)
        {
            var m2 = m;
            while (m2 != null)
            {
                if (m2.Tag != null)
                    return m2.Tag;
                m2 = m2.Parent;
            }
            return null;
        }

        /// <summary>
        /// Yields the Parent of the nearest graphic tag, which is the concept that owns it, or
        /// null.
        /// </summary>
        private IGraphicModelProvider GetConceptTag(Model m)
        {
            return GetIGraphicTag(m)?.Parent;
        }

        /// <summary>
        /// Falls back to the nearest tag of any type when there is no graphic tag or the tag has no
        /// Parent.
        /// </summary>
        private object GetConceptTagOrAnyTag(Model m)
        {
            return GetConceptTag(m) ?? GetTag(m);
        }

        /// <summary>
        /// Like GetConceptTagOrAnyTag but returns the graphic tag itself rather than its owning
        /// concept.
        /// </summary>
        private object GetGraphicTagOrAnyTag(Model m)
        {
            return GetIGraphicTag(m) ?? GetTag(m);
        }

        /// <summary>
        /// Yields the root first, even when it is null, then walks depth-first with an explicit
        /// stack. Because the stack pops the last child first, a root with children A and B yields
        /// root, B, B's subtree, then A.
        /// </summary>
        private static IEnumerable<Model> GetModels(CompositeModel model)
        {
            yield return model;
            if (model == null)
                yield break;
            
            var stack = new Stack<Model>(model.Children);
            while (stack.Count > 0)
            {
                var child = stack.Pop();
                yield return child;
                if (child is CompositeModel composite)
                {
                    foreach (var m in composite.Children)
                        stack.Push(m);
                }
            }
        }

        /// <summary>
        /// The type test also filters out the null that GetModels yields for a null root.
        /// </summary>
        public static IEnumerable<Model> GetMeshModels(CompositeModel model)
        {
            return GetModels(model).Where(a => a is MeshGeometryModel);
        }



        /// <summary>
        ///     Converts workspace items (Hull, Panel, Stiffener, CrossSection etc.) to corresponding 3D model. 
        /// </summary>
        public IModel3DFacade GetModel3DFacade(IWorkspaceItem item)
        {
            // Returns the item itself when it implements IModel3DFacade, else its ModelFacade cast
            // to that interface, else null.
            return item is null ? null : item as IModel3DFacade ?? item.ModelFacade as IModel3DFacade;
        }

        /// <summary>
        /// Called when any model is selected in AO or 3D View
        /// Evaluates based on the current and changed model, whether the categories, view cases are to be changed
        /// For the changed model, based on the current category, the respective 3D models are loaded and mapped.
        /// </summary>
        /// <param name="message">
        ///     Message received from the Aggregating service, it contains the changed item, sender of the
        ///     event etc
        /// </param>

        private void SelectionChanged(SelectionChanged message)
        {
            // Exits early without a workspace, while compartment regeneration suppresses UI
            // updates, or for messages from a sender whose type name is "FEMDataProvider".
            if (Workspace == null) return;
            if (GALDALOR.Commons.Plugin.Messages.CompartmentsRegenerated.SuppressUIUpdates) return;
            if (message.Sender is not null && message.Sender.GetType().Name == "FEMDataProvider") return;
            
            // Cross-section parts are deserialized on demand, and the message is ignored until
            // their model is loaded.
            if (message.Item is ICrossSectionPart csp)
            {
                csp.CallOnDeserializedIfNotDone();
                if (csp.EnumCacheState != EnumCacheState.ModelLoaded) return;
            }

            // Selecting a calculation part in Scantlings only re-highlights the selection and
            // skips model and view-case updates.
            if ((message.Item is ICrossSectionCalculationPart) && (pluginService.CurrentCategory.Category == "Scantlings"))
            {
                SetSelectedObjects();
                return;
            }

            // A using on a null resource is legal, so without an Extension the body runs without a
            // defer scope.
            using (Extension?.BeginDeferScope())
            {
                try
                {
                    // View models are switched only when the selection crosses between finite
                    // element and other categories; the argument tells which side the new item is
                    // on.
                    if ((!IsFiniteElementCategory(currentItem?.Category) && IsFiniteElementCategory(message.Item?.Category)) || 
                        (IsFiniteElementCategory(currentItem?.Category) && !IsFiniteElementCategory(message.Item?.Category)))
                    {
                        SwitchViewModels(IsFiniteElementCategory(message.Item?.Category));
                    }

                    var oldCurrentItem = currentItem;
                    var oldCurrentModelView = currentModelView;

                    // currentItem changes only when the new item is neither the current item nor
                    // one of its sub-items, so selecting a child keeps its parent as currentItem.
                    if (!message.Item.IsEqualToOrSubItemOf(currentItem))
                        currentItem = message.Item;

                    currentModelView = GetModelView(message.Item);

                    // store settings of the current item before changing any item (crosssection settings or hull settings etc.)
                    StoreAndRestoreSettings(oldCurrentItem, message.Item, oldCurrentModelView, currentModelView);

                    // An empty workspace selection clears the highlight and redraws, though
                    // currentItem and the settings have already been swapped above.
                    if (Workspace.SelectionContext.SelectedObjects == null || Workspace.SelectionContext.SelectedObjects.Count == 0)
                    {
                        ClearSelection();
                        RaiseRedrawRequest();
                        return;
                    }

                    // A null sender returns after the item and settings updates but before any
                    // highlighting or view-case work.
                    if (message.Sender == null)
                    {
                        // This last SelectionChanged will be executed because some items inside of workspace (ie panels) get activated with the same clone 
                        // as the commonized. It is needed because otherwise the last selected item in the tree will be highlighted.
                        return;
                    }

                    // When active change comes from outside of View3D we need to display 3D model for the object
                    if (message.Sender != this)
                    {
                        // An outside selection updates the models only in these categories and the
                        // finite element categories.
                        if (pluginService.CurrentCategory.Category != "CrossSections" &&
                            pluginService.CurrentCategory.Category != "Scantlings" &&
                            pluginService.CurrentCategory.Category != "Geometry" &&
                            pluginService.CurrentCategory.Category != "DrawingCheck" &&
                            pluginService.CurrentCategory.Category != "TransverseBulkheads" &&
                            !IsFiniteElementCategory(pluginService.CurrentCategory.Category))
                        {
                            return;
                        }

                        // A category change, or no previous item, re-selects the view case and
                        // then calls UpdateModels(true, false). A different item or model view
                        // within the same category calls UpdateModels(true, true) instead.
                        if (oldCurrentItem == null || currentCategory != pluginService.CurrentCategory.Category)
                        {
                            OnCategoryChanged(pluginService.CurrentCategory.Category);
                            UpdateModels(true, false);
                        }
                        else if (!message.Item.IsEqualToOrSubItemOf(oldCurrentItem) || oldCurrentModelView != currentModelView)
                        {
                            UpdateModels(true, true);
                        }

                        // The local selection is cleared because the selection came from outside
                        // the 3D view.
                        CleanupLocalSelectionContext();
                    }

                    // The menu is hidden for items whose file name starts with "Drawing" or whose
                    // category is DrawingCheck; the comparison with true keeps it visible for a
                    // null file name.
                    IsMenuVisible = message.Item?.FileName?.StartsWith("Drawing") != true && message.Item?.Category != "DrawingCheck";
                    UpdateDrawingsDictionary();
                    SetSelectedObjects();
                    // The model view is recomputed after the models have been updated.
                    currentModelView = GetModelView(message.Item);

                    // View cases are rebuilt and their settings reapplied only when the item or
                    // model view changed; this also runs for selections made in the 3D view
                    // itself.
                    if (!message.Item.IsEqualToOrSubItemOf(oldCurrentItem) || oldCurrentModelView != currentModelView)
                    {
                        ResetViewCases(false);
                        UpdateViewCases();
                        RestoreAndApplyViewCaseSettings(currentModelView, null, _selectedViewCase);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        ///     Sets the graphic models corresponding to workspace objects which is selected in workspace explorer. If an AO item is
        ///     selected it also selects every 3D model which belongs to the corresponding Part.
        /// </summary>
        private void SetSelectedObjects()
        {
            // Runs on the dispatcher, and Root is read when the delegate executes there, not when
            // it is queued.
            dispatcherService.Invoke(() => SetSelectedObjectsInDispatcher(Root));
        }

        private void SetSelectedObjectsInDispatcher(CompositeModel root)
        {
            
            // verify that changed items found in the current graphic models
            var selectedModels = GraphicsModelHelpers.GetGraphicModels(Workspace.SelectionContext.SelectedObjects, GetModels(root));
            // The old selection is cleared first so that models no longer in the workspace
            // selection drop out; the combined-surface highlight is reapplied after the new
            // selection.
            ClearSelection();
            SelectionManager.Select(selectedModels);
            HighlightCombinedSurface();
            RaiseRedrawRequest();
        }

        private void ClearSelection()
        {
            // changed is captured before clearing, so colour coding is reapplied only if something
            // was selected or highlighted.
            bool changed = SelectionManager.GetSelectedModels().Any() || _highlightedPrimitivesOfCombinedSurface.Any();
            SelectionManager.ClearSelection();
            RestoreHighlightCombinedSurface();

            if (changed)
            {
                ReApplyColorCoding(DisplayContext.SelectedViewCase, true);
            }
        }

        private void CleanupLocalSelectionContext()
        {
            localSelectionContext.SelectedObjects.Clear();
        }

        private void DrawingCheckResultChanged(DrawingCheckResultChanged message)
        {
            try
            {
                // Reacts only when the result belongs to the current item, and redraws through the
                // dispatcher; errors go to LogService rather than the console.
                if (currentItem == message.Item)
                {
                    UpdateModels(true, false);
                    dispatcherService.Invoke(() => { RaiseRedrawRequest(); });
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// Selects the graphics model which correspond to the workspace item for transferring it to OBBEBEX.One.Graphics layer, which then select it in the view.
        /// </summary>
        public Model GetGraphicsModel(Model model)
        {
            // In face mode the clicked model is returned unchanged. Otherwise every model under
            // Root that carries the same tag is found, and the clicked model is kept if it is
            // visible and among them, else the first visible one is used, else the clicked model.
            // For example, clicking a hidden model of a panel that also has a visible model
            // resolves to the visible one.
            if (!IsFaceModeActive)
            {
                var tagOnSelectedModel = GetConceptTagOrAnyTag(model);

                if (tagOnSelectedModel != null)
                {
                    var sameGraphicModels = GraphicsModelHelpers.GetGraphicModels(new List<object>() { tagOnSelectedModel }, GetModels(Root));

                    if (sameGraphicModels != null && sameGraphicModels.Length > 0)
                    {
                        if (model.IsVisible && sameGraphicModels.Contains(model))
                            return model;
                        else
                        {
                            var visibleGraphicsModel = sameGraphicModels.FirstOrDefault(a => a.IsVisible);

                            if (visibleGraphicsModel != null)
                                return visibleGraphicsModel;
                        }
                    }
                }
            }

            return model;
        }

        public bool IsSelected(Model model)
        {
            // Tests the resolved model, so a hidden twin counts as selected when its visible
            // counterpart is.
            return SelectionManager.IsSelected(GetGraphicsModel(model));
        }
        
        /// <summary>
        /// Called when user clicks on a 3D item in the UI - i.e. 3D render. And then AO gets updated to the corresponding 3D model
        /// </summary>
        public void HandleSelectedModelsCollectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored without a workspace or in the finite element view.
            if (workspaceService.CurrentWorkspace == null)
                return;

            if (IsFiniteElementView)
                return;

            // Hovering stays suspended and _handlingSelection stays set until the end of the
            // method.
            SuspendHovering(true);

            _handlingSelection = true;

            // With the selection context enabled, localSelectionContext accumulates across clicks:
            // deselected tags are removed and selected ones added, and the workspace selection is
            // rebuilt from it.
            if (selectionContextEnabled)
            {
                Workspace.SelectionContext.SelectedObjects.Clear();
                localSelectionContext.RemoveSelectedObjectsNotAttachedToWorkspace();

                // When both lists are present and empty, as for a click on empty space, the local
                // selection is cleared.
                if (e.Deselected != null && e.Deselected.Count() == 0 && e.Selected != null && e.Selected.Count() == 0)
                {
                    localSelectionContext.Clear();
                }

                if (e.Deselected != null && e.Deselected.Count() != 0)
                {
                    foreach (var m in e.Deselected)
                    {
                        var tagOnSelectedModel = HandleSelectedModelsCollectionChangedGetTag(m);
                        if (tagOnSelectedModel != null)
                            localSelectionContext.SelectedObjects.Remove(tagOnSelectedModel);
                    }
                }

                if (e.Selected != null && e.Selected.Count() != 0)
                {
                    foreach (var m in e.Selected)
                    {
                        var param = HandleSelectedModelsCollectionChangedGetTag(m);
                        if (param != null)
                            localSelectionContext.AddSelected(param);
                    }
                }

                if (localSelectionContext.SelectedObjects != null && localSelectionContext.SelectedObjects.Count > 0)
                {
                    // All local objects are copied into the workspace selection and the last one
                    // is also passed to AddSelected; for example, with local A and B,
                    // SelectedObjects holds A and B and AddSelected receives B.
                    Workspace.SelectionContext.SelectedObjects.AddRange(localSelectionContext.SelectedObjects);
                    Workspace.SelectionContext.AddSelected(localSelectionContext.SelectedObjects.Last());
                }

                // If any selection is available in workspace the SelectionChanged event will be triggered due to changes in SelectedObjects ICollection,
                // otherwise we have to execute SelectedChanged event manually with whatever Current3DModel available.
                if (Workspace.SelectionContext.SelectedObjects.Any())
                {
                    // Sender is this, so the SelectionChanged handler skips the model reload it
                    // does for outside selections.
                    eventAggregator.Publish(new SelectionChanged()
                    {
                        Sender = this,
                        Selected = Workspace.SelectionContext.SelectedObjects,
                        Item = Workspace.CurrentItem
                    });
                }
                else if (Workspace.CurrentItem is ICrossSectionPart)
                {
                    // With nothing selected, a cross-section part that is the current item becomes
                    // the selection itself.
                    Workspace.SelectionContext.SelectedObjects.Add(Workspace.CurrentItem);

                    eventAggregator.Publish(new SelectionChanged
                    {
                        Sender = this,
                        Selected = Workspace.CurrentItem,
                        Item = Workspace.CurrentItem
                    });
                }
                else
                {
                    // Otherwise the message carries only the current item and no selection.
                    eventAggregator.Publish(new SelectionChanged()
                    {
                        Sender = this,
                        Item = Workspace.CurrentItem
                    });
                }
            }
            else
            {
                // Without the selection context, deselections are ignored, duplicate tags are
                // dropped, the workspace selection is left untouched, and nothing is published
                // when no tag is found.
                var tagsOnSelectedModels = new List<object>();

                if (e.Selected != null && e.Selected.Count() != 0)
                {
                    foreach (var m in e.Selected)
                    {
                        var param = HandleSelectedModelsCollectionChangedGetTag(m);
                        if (param != null && !tagsOnSelectedModels.Contains(param))
                            tagsOnSelectedModels.Add(param);
                    }
                }
                
                if (tagsOnSelectedModels.Any())
                {
                    eventAggregator.Publish(new SelectionChanged()
                    {
                        Sender = this,
                        Selected = tagsOnSelectedModels,
                        Item = Workspace.CurrentItem
                    });
                }
            }
            SuspendHovering(false);

            _handlingSelection = false;
        }

        public Model GetAdditionalPickableModel(Model m, bool additionalPickableObjectsEnabled)
        {
            // With additional pickable objects enabled, line models are returned as they are.
            if (additionalPickableObjectsEnabled)
            {
                if (m is LineModel lm)
                    return lm;
            }
            
            // Face modes pick the exact model; otherwise picking is redirected to a visible model
            // with the same tag.
            if (IsFaceModeActive || FaceOfPanelPickingEnabled)
                return m;

            return GetGraphicsModel(m);
        }

        /// <summary>
        /// Tries, in order, the model if it is a primitive with additional pickable models, then
        /// its parent primitive, then the model as a plain primitive; otherwise returns null.
        /// </summary>
        public static Primitive3D GetPrimitive3DForAdditionalPickableModel(Model model)
        {
            //We should usually get Primitive3D directly.
            //EG - ClickOnGraphics for NotchSideOnBracket is handled by ClickOnGraphics method of ViewModelNotch
            if (model is Primitive3D primitive && primitive.HasAdditionalPickableModels)
                return primitive;

            //EG - ClickOnGraphics for Stiffener and FrameTable is handled by ClickOnGraphics method of ViewModelFrameTableStiffener
            //If additional pickable models (for eg, LineViewModel of stiffener / framestiffener, or, NotchSideOnFace / NotchFootOnFace of framestiffeners)
            //feel that parent stiffener / framestiffener, usually indicates the FeatureViewModel and calls its ClickOnGraphics method
            if (model.Parent is Primitive3D parent)
                return parent;

            // Reached only for primitives without additional pickable models whose parent is not a
            // primitive.
            if (model is Primitive3D child)
                return child;

            return null;
        }

        private object HandleSelectedModelsCollectionChangedGetTag(Model m)
        {
            // Tag resolution follows a fixed priority: additional pickable objects, then
            // face-of-panel picking, then face mode, then the default concept tag.
            if (AdditionalPickableObjectsEnabled)
            {
                var reference = GetPrimitive3DForAdditionalPickableModel(GetAdditionalPickableModel(m, AdditionalPickableObjectsEnabled));
                // For a line model whose primitive has additional pickable models, the primitive
                // itself becomes the selected object.
                if ((m is LineModel) && reference.HasAdditionalPickableModels)
                    return reference;

                return GetConceptTagOrAnyTag(m);
            }

            if (FaceOfPanelPickingEnabled)
            {
                // Face-of-panel picking returns the graphic tag itself rather than its owning
                // concept.
                return GetGraphicTagOrAnyTag(m);
            }

            if (IsFaceModeActive)
            {
                // In face mode a curve, or a model under a curve, maps to the curve's concept; any
                // other model is selected as itself.
                if (m.Parent is GCurve curveModel)
                    return GetConceptTagOrAnyTag(curveModel);

                if (m is GCurve gCurve)
                    return GetConceptTagOrAnyTag(gCurve);

                return m;
            }

            return GetConceptTagOrAnyTag(m);
        }
    }
}
