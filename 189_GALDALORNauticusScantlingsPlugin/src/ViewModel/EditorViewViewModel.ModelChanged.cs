/*
 * Reacts to workspace and cross-section change messages by deciding how much of the 2D drawing to
 * clear, rebuild or update in place, and maps a selected geometry item to the panel that
 * scantlings work on. WorkspaceChanged and CrossSectionChanged filter the actions, then either
 * call Clear2D/Draw2D directly or go through ModelChanged, which chooses between a full redraw,
 * Update2D and TryUpdate2D based on the current view case and whether scantlings projections are
 * set. Projections come from the geometry and scantling draw helpers after both are given the
 * current Workspace, and they refresh the intersection view model's dictionary. The
 * _currentWorkspaceItem field decides which branch runs, and the helpers' ForceRedraw flags are
 * set just before a draw and cleared right after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using DynamicGeometry;
using IWorkspaceItem = GALDALOR.Commons.Plugin.Interfaces.IWorkspaceItem;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

public partial class EditorViewViewModel : Observable, IDataFlowTarget, IDataFlowObject,
    IViewCaseProvider, IProjection2DProvider
{
    /// <summary>
    /// Only the first item of an enumerable selection, or the single selected object, is tested; a
    /// UVSegment, GeneralPanel or SurfaceConceptBase is replaced by its Panel, and otherwise the
    /// original selection (list or object) is returned unchanged. For example, [UVSegment,
    /// Stiffener] becomes just the segment's panel.
    /// </summary>
    private object? UpdateSelectionForScantlingsMode(object? selected)
    {
        object? firstItemForScantlingsTest = null;
        if (selected is System.Collections.IEnumerable objectSelectionList)
        {
            var enumerator = objectSelectionList.GetEnumerator();
            enumerator.Reset();
            if (enumerator.MoveNext())
            {
                // A failure while reading Current is logged and leaves the test item null, so the
                // selection passes through unchanged.
                try
                {
                    object? currentItem = enumerator.Current;
                    // A null first element is treated like an empty selection: no mapping happens.
                    if (currentItem is not null)
                    {
                        firstItemForScantlingsTest = currentItem;
                    }
                }
                catch (Exception ex)
                {
                    LogService.Error(@"Error in ", System.Reflection.MethodBase.GetCurrentMethod(), ex, false, true);
                }
            }
        }
        else
        {
            firstItemForScantlingsTest = selected; //only one object is currently selected.
        }

        if (firstItemForScantlingsTest is UVSegment uvSegment)
        {
            if (TryGetCorrespondingPanel(uvSegment, out Panel? panel))
            {
                selected = panel;
            }
        }
        else if (firstItemForScantlingsTest is GeneralPanel gp)
        {
            if (TryGetCorrespondingPanel(gp, out Panel? panel))
            {
                selected = panel;
            }
        }
        else if (firstItemForScantlingsTest is SurfaceConceptBase concept)
        {
            SurfaceConceptBase? combinedSurface;
            // When the concept feeds a combined surface, the first combined target is used,
            // because the scantlings panel lives on the combined surface and not on its part.
            var surfaceForScantlings = SurfaceHasCombinedTarget(concept, out combinedSurface)
                ? combinedSurface!
                : concept;
            // if top concept or concept part of combined then get corresponding pannel on combined. if corresponing pannel on combined does not exist we have failed
            Panel? panel = surfaceForScantlings.GetScantlingsPanel();
            // When no panel is found, the concept or the original list stays selected.
            if (panel is not null)
            {
                selected = panel; //set selected as parent panel instead of top
            }
        }

        return selected;
    }

    /// <summary>
    /// A null surface gives false with combinedSurface null; otherwise only the first of
    /// GetCombinedTargets is taken.
    /// </summary>
    private static bool SurfaceHasCombinedTarget(
        SurfaceConceptBase? surface,
        out SurfaceConceptBase? combinedSurface)
    {
        combinedSurface = surface?.GetCombinedTargets().FirstOrDefault();
        return combinedSurface is not null;
    }
    /// <summary>
    /// Forwards the node's ParentPanel to the overload that does the ancestor and surface search; a
    /// null node ends up returning false.
    /// </summary>
    private bool TryGetCorrespondingPanel(UVNode? node, out Panel? panel)
    {
        return TryGetCorrespondingPanel(node?.ParentPanel, out panel);
    }
    /// <summary>
    /// Same forwarding as the node overload, starting from the segment's ParentPanel.
    /// </summary>
    private bool TryGetCorrespondingPanel(UVSegment? segment, out Panel? panel)
    {
        return TryGetCorrespondingPanel(segment?.ParentPanel, out panel);
    }
    /// <summary>
    /// Tries a Panel ancestor first. If there is none, the node surface's Surface is compared with
    /// == against the RefSurfaces of each candidate panel from FindPanels, and the first match
    /// wins. A null gp or a missing NodeSurface returns false.
    /// </summary>
    private bool TryGetCorrespondingPanel(GeneralPanel? gp, out Panel? panel)
    {
        var parentPanel = gp?.GetAncestor<Panel>();
        if (parentPanel is not null)
        {
            panel = parentPanel;
            return true;
        }
        var surface = gp?.NodeSurface;
        if (surface is not null)
        {
            // The null checks above guarantee that gp and NodeSurface are non-null here, which the
            // ! operators rely on.
            foreach (var p in FindPanels(gp!.NodeSurface!.ParentPart))
            {
                foreach (RefSurface refSurface in p.RefSurfaces)
                {
                    if (refSurface.Surface == surface.Surface)
                    {
                        panel = p;
                        return true;
                    }
                }
            }
        }
        panel = null;
        return false;
    }
    /// <summary>
    /// The parent is used only for its type. A cross-section part supplies its own panels; any
    /// other part makes the search cover the panels of every StructuralPart in the workspace.
    /// </summary>
    private IEnumerable<Panel> FindPanels(GeometryPartConceptModel parent)
    {
        if (parent is CrossSectionPart csp)
        {
            return csp.GetPanels();
        }
        // Workspace is assumed to be set here.
        var sps = Workspace!.GetDescendants<StructuralPart>();
        List<Panel> panels = [];

        foreach (var sp in sps)
        {
            panels.AddRange(sp.GetPanels());
        }

        return panels;
    }
    private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
    {
        if (Workspace == null)
        {
            return;
        }

        // Opening or closing a workspace tears down all drawing state, the current item and the
        // data-flow references, so nothing from the previous workspace survives.
        if (workspaceChanged.Action == WorkspaceChangeAction.Close || workspaceChanged.Action == WorkspaceChangeAction.Open)
        {
            DrawingHost.Clear();
            _drawingManager.Close();
            _currentWorkspaceItem = null;
            Clear2D();
            DataFlowEntry?.ClearReferences();
            DataFlowEntry?.ClearTargetReferences();
            return;
        }
        // Current-item changes and activation need no redraw here.
        if (workspaceChanged.Action == WorkspaceChangeAction.CurrentItemChanged)
        {
            return;
        }
        if (workspaceChanged.Action == WorkspaceChangeAction.Activated)
        {
            return;
        }

        // Raised for every action that is not filtered out above, including the Modified/Workspace
        // case that returns next.
        RaisePropertyChanged(nameof(ShowIntersectionControl));

        if (workspaceChanged.Action == WorkspaceChangeAction.Modified &&
            workspaceChanged.ItemChanged == EnumWorkspaceChangedItem.Workspace)
        {
            // Returns after the property notification so that saving the filter context does not
            // trigger a redraw.
            return; //filterContext, fired when updating to save context.
        }

        if (workspaceChanged.Action == WorkspaceChangeAction.Add ||
            workspaceChanged.Action == WorkspaceChangeAction.ItemInserted)
        {
            // Registration happens only while no data-flow entry exists, so repeated adds do not
            // register twice.
            if (DataFlowEntry == null)
            {
                DataFlowService.Service.Register(@"Geometry", @"GeometryView2D", this);
            }

            _scantlingDraw2DHelper.ResetSc();
            _geometryDraw2DHelper.Reset();
            SelectAndViewViewModel.UpdateWorkspace(Workspace);
            SelectAndViewViewModel.Load(false);
            LayersDisplayHelper2D.ResetSelectionsInSettings(Workspace);
            // After an add, a structural part being edited switches the scantlings selection to
            // the last StructuralPart in the workspace; this relies on the cast to
            // StructuralPartModel.
            if (_currentWorkspaceItem is StructuralPart)
            {
                var last = Workspace.Items.OfType<StructuralPart>().LastOrDefault();
                _scantlingDraw2DHelper.SetSelection(Workspace, last! as StructuralPartModel);
            }
        }
        else if (workspaceChanged.Action == WorkspaceChangeAction.Modified)
        {
            // A unit change clears the drawing and still continues into ModelChanged; the
            // structural-input changes listed next clear, redraw without resetting the view, and
            // stop.
            if (workspaceChanged.ChangeInfo == ChangeIncidents.Unit)
            {
                Clear2D();
            }
            else if (workspaceChanged.ChangeInfo == ChangeIncidents.Part || 
                     workspaceChanged.ChangeInfo == ChangeIncidents.AreaClass ||
                     workspaceChanged.ChangeInfo == ChangeIncidents.Range || 
                     workspaceChanged.ChangeInfo == ChangeIncidents.LowerHullGirder)
            {
                Clear2D();
                Draw2D(false);
                return;
            }
        }

        // Only non-Modified actions, such as Add or ItemInserted, reset the view; a Unit
        // modification reaches ModelChanged(false, ...).
        bool shouldResetView = workspaceChanged.Action != WorkspaceChangeAction.Modified;

        ModelChanged(shouldResetView, workspaceChanged.ItemsAdded?.ToList(), workspaceChanged.ItemsRemoved?.ToList());
    }

    private void CrossSectionChanged(CrossSectionChanged csChanged)
    {
        // BeforeMove is ignored; the matching Moved message does the work.
        if (csChanged.Action == CrossSectionChangeAction.BeforeMove)
        {
            return;
        }

        if (csChanged.Action == CrossSectionChangeAction.Delete ||
            csChanged.Action == CrossSectionChangeAction.Create)
        {
            // For these modes, the part's structure timestamp is set to now when it is a
            // StructuralPartModel.
            if (csChanged.Mode == CrossSectionChangeMode.Calculate ||
                csChanged.Mode == CrossSectionChangeMode.CrossSectionPartChild)
            {
                if (csChanged.CrossSectionPart is StructuralPartModel calculationPart)
                {
                    calculationPart.LastModifiedStructure = DateTime.Now;
                }
            }

            // Create makes the new part the current item before the result status is checked.
            // Delete checks the status first, then refreshes through ModelChanged without
            // resetting the view.
            if (csChanged.Action == CrossSectionChangeAction.Create)
            {
                ModelChanged_CrossSectionMoved((csChanged.CrossSectionPart as CrossSectionPart)!);
                CalculationRibbonViewModel.CheckResultStatus(); // Cross-section has changed, set calc step to uncalculated.
                return;
            }

            CalculationRibbonViewModel.CheckResultStatus(); // Cross-section has changed, set calc step to uncalculated.
            ModelChanged(false, csChanged.ItemsAdded?.ToList(), csChanged.ItemsRemoved?.ToList());
            return;
        }
        // A move resets the view, because the drawing now shows a different section.
        if (csChanged.Action == CrossSectionChangeAction.Moved)
        {
            ModelChanged(true, csChanged.ItemsAdded?.ToList(), csChanged.ItemsRemoved?.ToList());
            return;
        }
        // Forces both helpers to redraw for this one Draw2D call, then restores the flags so later
        // draws are not affected.
        if (csChanged.Action == CrossSectionChangeAction.Demand)
        {
            _geometryDraw2DHelper.ForceRedraw = true;
            _scantlingDraw2DHelper.ForceRedraw = true;
            Draw2D(false);
            _geometryDraw2DHelper.ForceRedraw = false;
            _scantlingDraw2DHelper.ForceRedraw = false;
            return;
        }
        // Only the scantlings helper is forced here, so the geometry layer is left to its normal
        // checks.
        if (csChanged.Action == CrossSectionChangeAction.Updated)
        {
            if (csChanged.CrossSectionPart is StructuralPartModel structuralPartModel)
            {
                structuralPartModel.LastModifiedStructure = DateTime.Now;
                CalculationRibbonViewModel.CheckResultStatus(); // Cross-section has changed, set calc step to uncalculated.
            }

            _scantlingDraw2DHelper.ForceRedraw = true;
            Draw2D(false);
            _scantlingDraw2DHelper.ForceRedraw = false;
            return;

        }
    }

    /// <summary>
    /// Settings are stored while _currentWorkspaceItem still refers to the outgoing item, so they
    /// are saved under that item and view case before the switch.
    /// </summary>
    private void ModelChanged_CrossSectionMoved(CrossSectionPart newPart)
    {
        _drawingManager.StoreSettings(_currentWorkspaceItem, CurrentViewCase);

        _currentWorkspaceItem = newPart;

        Draw2D(false);
        // The view case follows the new part's DefaultMode after it has been drawn.
        SetNewViewCase(newPart.DefaultMode);
    }

    /// <summary>
    /// Works through several cases in turn and returns at the first that applies: the workspace has
    /// lost all parts of the current kind, a calculation part actually changed, the scantlings
    /// helper demands a redraw, and then the view-case-specific update. Only the last case reaches
    /// UpdateValidationGraphics.
    /// </summary>
    private void ModelChanged(bool shouldResetView, List<object>? itemsAdded, List<object>? itemsRemoved)
    {
        // The current item is a structural part, but none remain in the workspace, so the
        // scantlings helper is reset and everything is redrawn.
        if (_currentWorkspaceItem is StructuralPart &&
            Workspace.Items.OfType<StructuralPart>().FirstOrDefault() == null)
        {
            _scantlingDraw2DHelper.ResetSc();
            Draw2D(shouldResetView);
            return;
        }

        if (_currentWorkspaceItem is CrossSectionCalculationPart currentCsCp)
        {
            // isUpdated reports whether Update changed the part; if nothing changed, the code
            // falls through to the general path below.
            currentCsCp.Update(out var isUpdated);
            if (isUpdated)
            {
                _scantlingDraw2DHelper.ForceRedraw = true;
                // try/finally makes sure ForceRedraw is cleared even if reselection or drawing
                // throws.
                try
                {
                    _scantlingDraw2DHelper.SetSelection(_currentWorkspaceItem, false);
                    _geometryDraw2DHelper.SetSelection(_currentWorkspaceItem);
                    Draw2D(false);
                }
                finally
                {
                    _scantlingDraw2DHelper.ForceRedraw = false;
                }

                return;
            }
        }
        else if ((_currentWorkspaceItem is CrossSectionPart
                 && Workspace.Items.OfType<CrossSectionPart>().FirstOrDefault() == null))
        {
            _geometryDraw2DHelper.Reset();
            Draw2D(false);
            return;
        }

        SetScantlingsHelperSelectionWhenModelChanged();

        // A redraw demanded by the scantlings helper resets both helpers and redraws with a view
        // reset.
        if (_scantlingDraw2DHelper.ShouldRedraw())
        {
            _geometryDraw2DHelper.Reset();
            _scantlingDraw2DHelper.ResetSc();
            Draw2D(true);
            return;
        }
        if (CurrentViewCase == PanelViewModeEnum.Scantlings
             || CurrentViewCase == PanelViewModeEnum.XZView)
        {
            _scantlingDraw2DHelper.SetWorkspace(Workspace);
            // When both lists are given, only the added items are inspected. Parent panels of
            // stiffeners, plate strakes, plates (through their group) and cutouts are collected
            // into a set, which removes duplicates.
            if ((itemsAdded != null || itemsRemoved != null) //Check  if changed structures affect pannels in the view
            )
            {
                List<Stiffener> allStiffeners = ((itemsAdded != null ? itemsAdded : itemsRemoved)!
                    .OfType<Stiffener>().ToList());
                List<PlateStrake> allPlateStrakes = ((itemsAdded != null ? itemsAdded : itemsRemoved)!
                    .OfType<PlateStrake>().ToList());
                List<Plate> allPlates = ((itemsAdded != null ? itemsAdded : itemsRemoved)!
                    .OfType<Plate>().ToList());
                List<CutOut> allCutouts = ((itemsAdded != null ? itemsAdded : itemsRemoved)!
                    .OfType<CutOut>().ToList());
                HashSet<Panel> parentPanels = [];
                if (allStiffeners.Any())
                {
                    parentPanels.UnionWith((from c in allStiffeners select c.Panel)!);
                }

                if (allPlateStrakes.Any())
                {
                    parentPanels.UnionWith((from c in allPlateStrakes
                                           select c.ParentPanel)!);
                }

                if (allPlates.Any())
                {
                    parentPanels.UnionWith((from c in allPlates
                                           select c.ParentGroup!.ParentPanel)!);
                }

                if (allCutouts.Any())
                {
                    parentPanels.UnionWith((from c in allCutouts
                                           select c.Parent)!);
                }

                // Exactly one distinct panel moves the selection to it: three stiffeners added to
                // one panel select that panel, while stiffeners on two panels leave the selection
                // as it was.
                if (parentPanels.Count == 1) 
                {
                    _scantlingDraw2DHelper.SetSelection(parentPanels.First(), false);
                }
            }

            // Without scantlings projections there is nothing to update in place, so a full draw
            // is needed.
            if (!_drawingManager.AreScantlingsProjectionsSet())
            {
                Draw2D(shouldResetView);
            }
            else
            {
                // if any stiffener or plate is added or removed, which will affect angles. or if
                // family has changed.
                if ((itemsAdded != null || itemsRemoved != null))
                {
                    CrossSectionPart? csp = _currentWorkspaceItem as CrossSectionPart;
                    // A normal cross-section is updated incrementally from the changed items; any
                    // other item tries TryUpdate2D and falls back to a full Draw2D when that
                    // returns false.
                    if (csp != null && csp.IsNormalCrossSection)
                    {

                        Update2D(itemsAdded, itemsRemoved, _geometryDraw2DHelper.CurrentGeometryPart);
                    }
                    else if (!TryUpdate2D())
                    {
                        Draw2D(shouldResetView);
                    }
                }
                else if (!TryUpdate2D())
                {
                    Draw2D(shouldResetView);
                }
                
            }

            _drawingManager.UpdateVisibility(Workspace.FilterContext, _geometryDraw2DHelper.CurrentSelectedGeometryObject);
        }
        else
        {
            // In other view cases, the drawn projections are chosen in order: the single current
            // projection when found, then any projections selected in the intersection view model,
            // then all scantlings projections.
            PrepareProjections(out var geomProjections, out var scantlingsProjections);

            IntersectionViewModel.UpdateDictionary(geomProjections, scantlingsProjections);

            var projection = GetCurrentProjection(out var found);
            if (found) //Scantlings: Only one projections selected from a dropdownbox.
            {
                _drawingManager.UpdateSelectedProjections(new List<Projection2D> { projection! });
            }
            else
            {
                GetProjectionsFromIntersectionViewModel(out _, out var selectedProjections);
                if (selectedProjections is { Count: > 0 })
                {
                    _drawingManager.UpdateSelectedProjections(selectedProjections);
                }
                else if (scantlingsProjections != null)
                {
                    _drawingManager.UpdateSelectedProjections(scantlingsProjections.Select(s => s.Projection as Projection2D).ToList());
                }
            }

            _geometryDraw2DHelper.SetSelection(Workspace!.SelectionContext.Selected);

            // Because of short-circuiting, TryUpdate2D is skipped when no scantlings projections
            // are set, and a full draw happens instead.
            if (shouldResetView)
            {
                Draw2D(true);
            }
            else if (!_drawingManager.AreScantlingsProjectionsSet() || !TryUpdate2D())
            {
                Draw2D(false);
            }

            _drawingManager.UpdateVisibility(Workspace!.FilterContext, _geometryDraw2DHelper.CurrentSelectedGeometryObject);
        }

        // Reached only when none of the early returns above was taken.
        _drawingManager.UpdateValidationGraphics();
    }

    private void SetScantlingsHelperSelectionWhenModelChanged()
    {
        // Uses the CurrentWorkspaceItem property and acts only on cross-section parts; other items
        // keep their scantlings selection.
        if (CurrentWorkspaceItem is CrossSectionPart csp)
        {
            _scantlingDraw2DHelper.VerifySelection(csp);
        }
    }

    /// <summary>
    /// When neither helper produces projections, the structural object is cleared and the
    /// dictionary is left untouched. Otherwise the dictionary is rebuilt with bitmaps and, for an
    /// IModel3DFacade item, the active layers of its current model view.
    /// </summary>
    private void PrepareProjectionsAndSetIntersectionViewModelDictionary(bool resetView)
    {
        PrepareProjections(out var geomProjections, out var scantlingsProjections);

        if (geomProjections == null && scantlingsProjections == null)
        {
            IntersectionViewModel.StructuralObject = null;
            return;
        }

        IntersectionViewModel.StructuralObject = _scantlingDraw2DHelper.CurrentStructuralObject;
        IModel3DFacade? modelFacade = _currentWorkspaceItem as IModel3DFacade;
        IntersectionViewModel.SetDictionary(
            scantlingsProjections, geomProjections, resetView, CreateBitmaps(Workspace),
            modelFacade?.ViewContext?.GetCurrentModelView().ActiveLayers);
    }

    /// <summary>
    /// A lighter variant that updates the existing dictionary in place instead of rebuilding it,
    /// and hands the scantlings projections back to the caller.
    /// </summary>
    private void PrepareProjectionsAndUpdateIntersectionViewModelDictionary(
        out List<IScantlingsProjection>? scantlingsProjections)
    {
        PrepareProjections(out var geomProjections, out scantlingsProjections);

        IntersectionViewModel.UpdateDictionary(geomProjections, scantlingsProjections);
    }

    private void PrepareProjectionsAndUpdateIntersectionViewModelDictionary()
    {
        PrepareProjectionsAndUpdateIntersectionViewModelDictionary(out var _);
    }

    private void PrepareProjections(
        out List<GeometryConceptIntersection2D>? geomProjections,
        out List<IScantlingsProjection>? scantlingsProjections)
    {
        // The workspace must reach the intersection view model and both helpers before either
        // prepares projections, because preparation reads from it.
        IntersectionViewModel.Workspace = Workspace;
        _geometryDraw2DHelper.SetWorkspace(Workspace!);
        _scantlingDraw2DHelper.SetWorkspace(Workspace!);
        geomProjections = _geometryDraw2DHelper.PrepareProjections();
        scantlingsProjections = _scantlingDraw2DHelper.PrepareProjections();

        // Only the geometry projections' data-flow items are passed to AddReference; scantlings
        // projections add none.
        if (geomProjections != null)
        {
            foreach (var dataFlowSource in geomProjections.SelectMany(proj => proj.GetDataFlowItems()))
            {
                AddReference(dataFlowSource);
            }
        }
    }

    /// <summary>
    /// Refreshes the projections and dictionary, then asks the drawing manager to update in place
    /// for the current geometry part and the panels in view; false tells the caller to fall back to
    /// a full Draw2D.
    /// </summary>
    private bool TryUpdate2D()
    {
        PrepareProjectionsAndUpdateIntersectionViewModelDictionary();

        return _drawingManager.UpdateDrawing(
            _geometryDraw2DHelper.CurrentGeometryPart,
            _scantlingDraw2DHelper.CurrentPanelsInView);
    }
}
