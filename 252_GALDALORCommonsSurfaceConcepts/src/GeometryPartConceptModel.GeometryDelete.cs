/*
 * Deletes geometry from a geometry part (single and combined panels, surfaces, NURBS patches,
 * points and curves) and refreshes the part after nodes are created, moved or deleted. The public
 * Delete(sender, item) sorts the item into typed overloads and tries them in a fixed order; each
 * overload returns false for null or empty input. Most overloads ask the user to confirm, run
 * inside an undo scope and complete that scope only when at least one element was deleted.
 * OnDeleted then selects the part, raises a geometry change and publishes a model-changed message.
 * The node handlers rebuild geometry for the affected panels and then call virtual type-specific
 * hooks that subclasses can override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.SurfaceConcepts;

public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept, IDeletable
{
    #region Methods related Geometry Delete

    /// <summary>
    /// Deletes one panel without asking the user or checking CanDeletePanel; the
    /// Delete(GeneralPanel3DBase) overload does those steps before calling this.
    /// </summary>
    public void DeleteGeneralPanel(GeneralPanel3DBase panel)
    {
        // The undo scope records a script command built from the method's "Delete" script name
        // with the arguments (panel, false, true), so the step can be replayed as a script.
        using var undoTransaction = BeginGeometryUndoScope(GeometryScriptCommandsBase.GetScriptCommand(GetMethodScriptName("Delete"), null, new object[] { panel, false, true }), "Delete surface");
        // Reads GeneralPanels[0], so the panel must hold at least one GeneralPanel or this line
        // throws; the null-conditional skips the pre-delete step when no deleter is created.
        CreateGeneralPanelDeleter(panel, panel.GeneralPanels[0].UVSegments.ToList())?.BeforeDeletingGeneralPanel();
        panel.ManageNodeReferencesBeforeDeleting();

        var helper = new DeleteGeometryConceptHelper(part: this, conceptToDelete: panel);
        // This is computed before DeleteConcepts runs, so it reflects whether the panel was a
        // top-level surface before deletion; a panel that is not one is treated as a sub panel of
        // a combined panel.
        var deleteSurface = !Surfaces.Contains(panel);

        helper.DeleteConcepts();
        if (deleteSurface)
        {
            // Stops at the first combined panel whose DeleteSubPanel reports success, so at most
            // one combined panel gives up the sub panel.
            foreach (var combinedPanel in CombinedPanels)
            {
                if (combinedPanel.DeleteSubPanel(panel))
                {
                    break;
                }
            }
        }

        // Complete is the last step, so an exception in any earlier step leaves the scope disposed
        // without being completed.
        undoTransaction.Complete();
    }

    /// <summary>
    /// Should be executed when model invocation for points and curves is finished.
    /// Used when invocation is kept within the same model. If curves are splitted or
    /// model is saved or export to Marine is performed, this must be executed upon finishing.
    /// </summary>
    public void OnDeleted(List<object> deletedObjects = null)
    {
        // Selection and the geometry change below happen on every call; the services resolved here
        // only decide whether the model-changed message is published.
        var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        var workspace = ServiceContainer.Current.Resolve<Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
        SetObjectAsSelected(this);
        OnGeometryChanged();
        if (eventAggregator != null && workspace != null)
        {
            // Only cross-section parts pass the deleted objects on with the message; other parts
            // publish a plain full-model change.
            if (this is ICrossSectionPart)
            {
                PluginWorkspace.PublishModelChangedMessage(this, ModelChangeMode.All, null, deletedObjects);
            }
            else
            {
                PluginWorkspace.PublishModelChangedMessage(this, ModelChangeMode.All);
            }
        }
    }

    /// <summary>
    /// Update geometry in dependent concepts
    /// </summary>
    public void OnNodesCreatedOrMovedOrDeleted(IList<UVNode> nodes, HashSet<SurfaceConceptBase> changedPanels)
    {
        // An empty node list returns early, so no rebuild and no geometry change event take place.
        if (nodes == null || !nodes.Any())
        {
            return;
        }
        // Joins the panels that own the nodes with the panels the caller reports as changed; the
        // HashSet removes duplicates. Example: nodes on A, A and B plus changedPanels {B, C} give
        // {A, B, C}.
        var affectedNodeParents = GetUniquePanelsFromNodes(nodes);
        if (changedPanels?.Count > 0)
        {
            foreach (var panel in changedPanels)
            {
                affectedNodeParents.Add(panel);
            }
        }

        // Geometry is rebuilt before the type-specific hook runs, so overrides see the updated
        // panel geometry.
        this.BuildAllGeometry(affectedNodeParents.ToList(), GeometryAsyncService.Service, null);

        OnNodesCreatedOrMovedOrDeletedTypeSpecific(nodes, affectedNodeParents);

        // The change event is raised only when at least one panel was affected, for example not
        // when every node has no parent panel and changedPanels is empty.
        if (affectedNodeParents.Count > 0)
        {
            OnGeometryChanged();
        }
    }

    public void OnNodesDeleted(DeletedNodes nodes, bool updateDependenciesImmediately = true, bool updateSnapReferences = true)
    {
        if (nodes == null || !nodes.Any())
        {
            return;
        }
        // For each surface object panel, every deleted node that sat at a start or end of a panel
        // is checked; the panel is told about the node's former surface only when the recorded
        // affected panels of that node include this panel.
        if (updateSnapReferences)
        {
            foreach (SurfaceObjectConcept panel in nodes.AffectedPanels.OfType<SurfaceObjectConcept>())
            {
                foreach (var node in nodes.Where(n => n.WasAtStartOrEndOfPanel))
                {
                    if (nodes.AffectedPanelsForEachNode.TryGetValue(node.Node, out var panels) && panels.Contains(panel))
                    {
                        panel.OnDeletingReferencedGeometryConcept(node.PreviousParent.NodeSurface, null, true, out _, out _);
                    }
                }
            }
        }

        // When false, the rebuild and the type-specific hook are skipped here and are left to the
        // caller, but the geometry change event below is still raised for affected panels.
        if (updateDependenciesImmediately)
        {
            this.BuildAllGeometry(nodes.AffectedPanels?.ToList(), GeometryAsyncService.Service, null);

            OnNodesDeletedTypeSpecific(nodes);
        }
        if (nodes.AffectedPanels?.Count > 0)
        {
            OnGeometryChanged();
        }
    }

    /// <summary>
    /// Update type specific geometry in dependent concepts after nodes are deleted
    /// </summary>
    protected virtual void OnNodesDeletedTypeSpecific(DeletedNodes nodes)
    {
    }

    /// <summary>
    /// Update type specific geometry in dependent concepts after nodes are modified (e.g moved);
    /// </summary>
    protected virtual void OnNodesCreatedOrMovedOrDeletedTypeSpecific(IList<UVNode> nodes, HashSet<SurfaceConceptBase> changedPanels)
    {
    }

    /// <summary>
    /// Get unique Panel3Ds that contain the nodes in its UVSegments
    /// </summary>
    protected HashSet<SurfaceConceptBase> GetUniquePanelsFromNodes(IEnumerable<UVNode> nodes)
    {
        var panels = new HashSet<SurfaceConceptBase>();
        foreach (var parent in nodes.Select(n => n.ParentPanel3D))
        {
            // Nodes without a parent panel are skipped, so the set can be smaller than the node
            // count or empty.
            if (parent is not null)
            {
                panels.Add(parent);
            }
        }
        return panels;
    }

    public void OnNodeCreatedOrMoved(UVNode node, HashSet<SurfaceConceptBase> changedPanels)
    {
        // Wraps the single node in a one-element collection and passes it to the shared handler.
        OnNodesCreatedOrMovedOrDeleted([node], changedPanels);
    }

    public void SetObjectAsSelected(Concept concept)
    {
        // Selection only applies when the part is a workspace item; the workspace is found among
        // the part's ancestors, and nothing happens if there is none.
        if (this is not IWorkspaceItem)
        {
            return;
        }
        var workspace = this.GetAncestor<PluginWorkspace>();
        if (workspace is not null)
        {
            // The part becomes the workspace's current item first, and then the given concept is
            // selected within it.
            workspace.CurrentItem = this as IWorkspaceItem;
            workspace.SelectionContext.SetSelected(concept);
        }
    }

    /// <summary>
    /// Reports whether Delete can take the item; it checks types only and does not check whether
    /// deletion would succeed.
    /// </summary>
    public virtual bool CanDelete(object sender, object item)
    {
        if (item is MultiGeneralPanel3D ||
            item is GeometryPartConceptModel ||
            item is GeneralPanel ||
            item is IGeometryConcept ||
            item is IEnumerable<IGeometryConcept>)
        {
            return true;
        }

        // A List<object> qualifies when all its elements are GeneralPanel or all are
        // IGeometryConcept; an empty list passes the first test, because All is true for no
        // elements.
        if (item is List<object> list)
        {
            if (list.All(i => i is GeneralPanel))
            {
                return true;
            }

            if (list.All(i => i is IGeometryConcept))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false only when asked to delete the part itself; every other item returns true, even
    /// when nothing was deleted or the user declined.
    /// </summary>
    public virtual bool Delete(object sender, object item)
    {
        if (item == this)
        {
            return false;
        }
        var generalPanel3DBase = item as GeneralPanel3DBase;
        var multiGeneralPanel3D = item as MultiGeneralPanel3D;
        var gp = item as GeneralPanel;
        // Stays null for a GeneralPanel3DBase, so such a panel is handled by the panel overload
        // and not offered to the surface overload.
        var surfaceConceptBase = generalPanel3DBase is null ? item as SurfaceConceptBase : null;
        var generalPanelList = CastToListOf<GeneralPanel>(item);
        var generalPanel3DList = CastToListOf<GeneralPanel3DBase>(item);
        List<SurfaceConceptBase> surfaceConceptBaseList = null;
        // The surface list is built only when no GeneralPanel3DBase elements were found, so a list
        // of panels goes to the panel-list overload alone.
        if (generalPanel3DList is null || generalPanel3DList.Count == 0)
        {
            surfaceConceptBaseList = CastToListOf<SurfaceConceptBase>(item);
        }

        // The || chain stops at the first overload that returns true, so later overloads are not
        // tried; an overload given null or an empty list returns false and passes control to the
        // next one.
        if (Delete(generalPanel3DBase) ||
            Delete(multiGeneralPanel3D) ||
            Delete(gp) ||
            Delete(surfaceConceptBase) ||
            Delete(generalPanelList) ||
            Delete(generalPanel3DList) ||
            Delete(surfaceConceptBaseList) ||
            Delete(item as IGeometryConcept) ||
            Delete(CastToListOf<IGeometryConcept>(item)))
        {
            // The surface, point/curve and NURBS overloads also call OnDeleted themselves, so in
            // those cases it runs again here.
            OnDeleted();
        }
        return true;
    }

    public void Delete<T>(IEnumerable<T> concepts) where T : Concept
    {
        if (concepts is null)
        {
            return;
        }
        // The sequence is materialized once, so the count check and both deletion steps use the
        // same elements.
        var conceptList = concepts.ToList();
        if (conceptList.Count <= 0)
        {
            return;
        }
        // Geometry is deleted first and the type-specific hook runs afterwards with the same list.
        DeleteGeometry(conceptList);
        DeleteConceptsTypeSpecific(conceptList);
    }

    protected virtual void DeleteConceptsTypeSpecific<T>(List<T> conceptList) where T : Concept
    {
    }

    private void DeleteGeometry<T>(List<T> conceptList) where T : Concept
    {
        if (conceptList is null)
        {
            return;
        }
        if (conceptList.Count <= 0)
        {
            return;
        }
        // Only the elements that implement IGeometryConcept are passed on; other concepts in the
        // list are left to the type-specific hook.
        Delete(conceptList.OfType<IGeometryConcept>(), true, true);
    }

    /// <summary>
    /// Cast throws on the first element that is not a T, and Any reads only that element, so this
    /// is true only for a non-empty IList whose first element is a T.
    /// </summary>
    protected static bool CanBeCastToListOf<T>(object obj)
    {
        return obj is IList list && list.Cast<T>().Any();
    }

    /// <summary>
    /// Returns null for anything that is not an IList; otherwise it keeps only the elements of type
    /// T, which drops other types and nulls and may leave an empty list.
    /// </summary>
    protected static List<T> CastToListOf<T>(object obj)
    {
        return obj is not IList list ? null : list.OfType<T>().ToList();
    }

    protected bool Delete(List<GeneralPanel> gpList)
    {
        if (gpList is null || !gpList.Any())
        {
            return false;
        }
        // One undo scope covers the whole list, so all the panels that were deleted undo together.
        using var undoTransaction = BeginGeometryUndoScope();
        var unsuccessful = true;
        foreach (var panel in gpList)
        {
            if (Delete(panel))
            {
                unsuccessful = false;
            }
        }
        // The scope is completed only if at least one panel was deleted. Example: of three panels,
        // one deleted and two refused still completes.
        if (unsuccessful)
            return false;

        undoTransaction.Complete();
        return true;
    }

    protected bool Delete(List<SurfaceConceptBase> surfaceList, bool showMessageBox = true)
    {
        if (surfaceList is null || surfaceList.Count <= 0)
        {
            return false;
        }
        // The prompt uses the singular or plural wording and adds a warning when other geometry
        // references the surfaces; when showMessageBox is false, the prompt is skipped and the
        // deletion proceeds.
        var result = !showMessageBox
                     || (V20MessageBox.Show(
                         (surfaceList.Count == 1 ? "Delete selected surface?" : "Delete selected surfaces?")
                         + "\r\n\r\n" + GetWarningTextWhenDeleting(new DeleteGeometryConceptHelper(part: this, conceptsToDelete: surfaceList)
                         .GetAffectedSurfaces()),
                         "Delete", V20MessageBoxButton.YesNo,
                         V20MessageBoxImage.Question) == V20MessageBoxResult.Yes);
        if (result)
        {
            // OnDeleted runs only when the delegated deletion succeeds.
            if (!Delete(surfaceList, true, true))
                return false;
            OnDeleted();
            return true;
        }
        return false;
    }

    /// <summary>
    /// When deleting sub surfaces splits a combined surface, each remaining connected cluster
    /// becomes a new scantlings panel, created with handleCombinedSurfaces set to false.
    /// </summary>
    public void HandleCombinedSurfacesWhenDeletingSubs(List<SurfaceConceptBase> surfacesToDelete)
    {
        if (IsDeletingCausingDiscontinuousCombinedSurface(surfacesToDelete, out var newContinuousClusters))
        {
            newContinuousClusters.ForEach(cluster =>
                CreateScantlingsPanelCommand.CreateScantlingsPanelFromSurfaces(cluster, handleCombinedSurfaces: false));
        }
    }

    private bool IsDeletingCausingDiscontinuousCombinedSurface(List<SurfaceConceptBase> surfacesToDelete, out List<List<SurfaceConceptBase>> newContinuousClusters)
    {
        // Maps each combined surface to the sub surfaces being deleted from it; a surface with
        // several combined targets is listed under each one. Example: S1 and S2 both in C give C:
        // [S1, S2].
        var combinedSubsDict = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
        foreach (var surface in surfacesToDelete)
        {
            var combinedTargets = surface.GetCombinedTargets();
            if (combinedTargets != null)
            {
                foreach (var combinedSurface in combinedTargets)
                {
                    if (combinedSubsDict.TryGetValue(combinedSurface, out var deletingSubs))
                    {
                        deletingSubs.Add(surface);
                    }
                    else
                    {
                        combinedSubsDict.Add(combinedSurface, new List<SurfaceConceptBase> { surface });
                    }
                }
            }
        }

        newContinuousClusters = new List<List<SurfaceConceptBase>>();
        foreach (var combinedSurface in combinedSubsDict)
        {
            // Only keys that really resolve to a combine definition are checked, and that
            // definition decides whether removing the listed subs breaks continuity and which
            // clusters remain.
            if (combinedSurface.Key.IsCombined(out CombineSurfacesSurfaceDefinition combinedSurfaceDefinition) &&
                combinedSurfaceDefinition.IsDeletingCausingDiscontinuity(combinedSurface.Value, out var newSubClusters))
            {
                newContinuousClusters.AddRange(newSubClusters);
            }
        }

        // True when any combined surface produced at least one new cluster.
        return newContinuousClusters.Count > 0;
    }

    public bool Delete(SurfaceNurbsConcept concept, List<NurbsPatchConcept> surfacePatchList, bool showMessageBox = true)
    {
        if (surfacePatchList is null || surfacePatchList.Count <= 0)
        {
            return false;
        }

        var result = !showMessageBox
                     || V20MessageBox.Show(
                         surfacePatchList.Count == 1 ? "Delete selected surface patch?" : "Delete selected surface patches?",
                         "Delete", V20MessageBoxButton.YesNo,
                         V20MessageBoxImage.Question) == V20MessageBoxResult.Yes;
        if (result)
        {
            // Uses the plain undo scope, not the geometry undo scope used by the other overloads.
            using (var undoTransaction = BeginUndoScope())
            {
                var unsuccessful = true;
                foreach (var patch in surfacePatchList)
                {
                    if (patch is not null)
                    {
                        unsuccessful = false;
                    }

                    // DeleteGeometryConcept is called for every entry, null ones included; the
                    // scope is completed only if at least one entry was non-null.
                    DeleteGeometryConcept(concept, patch);
                }

                if (unsuccessful)
                    return false;

                undoTransaction.Complete();
                // The NURBS surface is rebuilt after the undo scope is completed, once per call
                // rather than once per patch.
                concept.BuildGeometry(GeometryAsyncService.Service, null);
            }
            OnDeleted();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The prompt is asked once for the whole list, and each panel is then deleted without a prompt
    /// of its own; isUnMirroring is passed on to each panel deletion.
    /// </summary>
    protected bool Delete(List<GeneralPanel3DBase> gp3List, bool showMessageBox = true, bool isUnMirroring = false)
    {
        if (gp3List is null || gp3List.Count <= 0)
        {
            return false;
        }

        if (!showMessageBox || V20MessageBox.Show("Delete selected panels",
            "Delete", V20MessageBoxButton.YesNo,
            V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
        {
            using var undoTransaction = BeginGeometryUndoScope();
            var unsuccessful = true;
            foreach (var panel in gp3List)
            {
                // The result is true if at least one panel was deleted, and only then is the undo
                // scope completed.
                if (Delete(panel, false, isUnMirroring))
                {
                    unsuccessful = false;
                }
            }

            if (unsuccessful)
                return false;

            undoTransaction.Complete();
            return true;
        }
        return false;
    }

    protected bool Delete(IGeometryConcept geometryConcept)
    {
        if (geometryConcept is null)
        {
            return false;
        }
        return Delete(new List<IGeometryConcept> { geometryConcept });
    }

    /// <summary>
    /// Always asks the user, with no way to skip the prompt.
    /// </summary>
    private bool Delete(IReadOnlyCollection<IGeometryConcept> concepts)
    {
        if (concepts == null || concepts.Count <= 0)
        {
            return false;
        }

        // Only points and curves are deleted; other geometry concepts are ignored, and if none
        // remain this returns false without asking.
        var deletableList = concepts.Where(c => c is PointConcept or CurveConcept).ToList();
        if (deletableList.Count <= 0)
        {
            return false;
        }

        var message = (deletableList.Count == 1 ? "Delete selected object?" : "Delete selected objects?")
                      + "\r\n\r\n" + GetWarningTextWhenDeleting(new DeleteGeometryConceptHelper(part: this, conceptsToDelete: deletableList).GetAffectedSurfaces());

        if (V20MessageBox.Show(message, "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
        {
            using (var undoTransaction = BeginGeometryUndoScope())
            {
                var unsuccessful = true;
                foreach (var concept in deletableList)
                {
                    if (concept is not null)
                    {
                        unsuccessful = false;
                    }
                    DeleteGeometryConcept(concept);
                }
                if (unsuccessful)
                    return false;

                undoTransaction.Complete();
            }
            OnDeleted();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the point/curve overload, this one does not call OnDeleted; on success the caller
    /// must do that.
    /// </summary>
    protected bool Delete(List<CurveConcept> curvesToDelete)
    {
        if (curvesToDelete is null || curvesToDelete.Count <= 0)
        {
            return false;
        }

        var message = (curvesToDelete.Count == 1 ? "Delete selected curve?" : "Delete selected curves?")
                      + "\r\n\r\n" + GetWarningTextWhenDeleting(new DeleteGeometryConceptHelper(part: this, conceptsToDelete: curvesToDelete)
                        .GetAffectedSurfaces());

        if (V20MessageBox.Show(message, "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) ==
            V20MessageBoxResult.Yes)
        {
            using var undoTransaction = BeginGeometryUndoScope();
            var unsuccessful = true;
            foreach (var concept in curvesToDelete)
            {
                if (concept is not null)
                {
                    unsuccessful = false;
                }
                DeleteGeometryConcept(concept);
            }

            if (unsuccessful)
                return false;

            undoTransaction.Complete();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns an empty string when nothing is affected, which leaves only the question in the
    /// prompt; the list must not be null.
    /// </summary>
    private static string GetWarningTextWhenDeleting(List<SurfaceConceptBase> affectedSurfaces)
    {
        if (affectedSurfaces.Count <= 0)
            return "";
        return affectedSurfaces.Count == 1
        ? "Warning: The selected surface is referenced by other geometry. \r\nThe dependent geometry will be adjusted so that their shape is kept without referencing the deleted surfaces."
        : "Warning: The selected surfaces are referenced by other geometry. \r\nThe dependent geometry will be adjusted so that their shape is kept without referencing the deleted surfaces.";
    }

    protected bool Delete(SurfaceConceptBase surface, bool showMessageBox = true)
    {
        if (surface is null)
        {
            return false;
        }
        return Delete(new List<SurfaceConceptBase> { surface }, showMessageBox);
    }

    /// <summary>
    /// Decides whether sub panels of a combined panel may be deleted one by one, or the whole
    /// combined panel must be deleted.
    /// </summary>
    private static bool CanDeleteSubPanelsOnCombinedPanel(MultiGeneralPanel3D combinedPanel, bool isUnMirroring)
    {
        if (combinedPanel is null)
        {
            return false;
        }

        // Outside unmirroring, the combined panel's own flag decides.
        if (!isUnMirroring)
        {
            return combinedPanel.CanDeleteSubPanelsOrSegments;
        }

        //We are unmirroring, we can only delete mirrored (dto) panel3d/panel3dtc. The original panel cannot be deleted as it will break the surface

        var mirroredPanelCount = combinedPanel.Panels.OfType<IGeneralPanel3DTransformed>().Count();
        // When unmirroring, only a mix of original and transformed panels allows sub panels to be
        // deleted. Example: 4 panels with 2 transformed gives true; 0 or 4 transformed gives
        // false.
        if (mirroredPanelCount == 0 || mirroredPanelCount == combinedPanel.Panels.Count)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks whether it is possible to delete the selected panel and asks user do it or not. If 'GeneralPanel3D' is part of
    /// 'MultiGeneralPanel3D' whose sub panels cannot be deleted, the whole 'MultiGeneralPanel3D' is deleted instead.
    /// 'CanDeletePanel' method determines which panels are deletable.
    /// </summary>
    protected bool Delete(GeneralPanel3DBase panel, bool showMessageBox = true, bool isUnMirroring = false)
    {
        if (panel is null)
        {
            return false;
        }
        // The nearest combined-panel ancestor decides whether the panel is deleted alone or
        // together with its whole combined panel.
        var combinedPanel = panel.GetAncestor<MultiGeneralPanel3D>();
        if (combinedPanel != null && !CanDeleteSubPanelsOnCombinedPanel(combinedPanel, isUnMirroring))
        {
            if (!showMessageBox || V20MessageBox.Show(
                    $"Delete panel {combinedPanel.Name}?",
                    "Delete", V20MessageBoxButton.YesNo,
                     V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
            {

                // The CanDeletePanel check is run on the selected panel, not on the combined
                // panel, and is skipped while unmirroring.
                if (!isUnMirroring && !CanDeletePanel(panel, out var errorMessage))
                {
                    //Show error message if we are not un-mirroring and we were not able to delete all its limits
                    //or subpanels for example when they are being used by a plate or connection 
                    V20MessageBox.Show(errorMessage, "Delete", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
                    return false;
                }

                // The whole combined panel is deleted, not only the selected panel.
                DeleteMultiGeneralPanel(combinedPanel);
                return true;
            }
            return false;
        }

        // This branch is taken for a panel with no combined ancestor, or one whose combined panel
        // allows sub panels to be deleted.
        if (!showMessageBox || V20MessageBox.Show(
                $"Delete panel {panel.Name}?",
                "Delete", V20MessageBoxButton.YesNo,
                V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
        {
            if (!isUnMirroring && !CanDeletePanel(panel, out var errorMessage))
            {
                //Show error message if we are not un-mirroring and we were not able to delete all its limits 
                //or subpanels for example when they are being used by a plate or connection 
                V20MessageBox.Show(errorMessage, "Delete", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
                return false;
            }

            DeleteGeneralPanel(panel);
            return true;
        }
        return false;
    }

    protected bool Delete(MultiGeneralPanel3D panel, bool showMessageBox = true)
    {
        if (panel is null)
        {
            return false;
        }
        if (!showMessageBox || V20MessageBox.Show(
                $"Delete panel {panel.Name}?",
                "Delete", V20MessageBoxButton.YesNo,
                V20MessageBoxImage.Question) == V20MessageBoxResult.Yes)
        {
            // The CanDeletePanel check always runs here, because this overload has no unmirroring
            // option.
            if (!CanDeletePanel(panel, out var errorMessage))
            {
                V20MessageBox.Show(errorMessage, "Delete", V20MessageBoxButton.OK, V20MessageBoxImage.Error);
                return false;
            }

            DeleteMultiGeneralPanel(panel);
            return true;
        }
        return false;
    }

    #endregion
}
