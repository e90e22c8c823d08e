using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers;

/// <summary>
/// Collects everything a deletion touches in the constructor, before any change, then deletes and
/// rebuilds in DeleteConcepts. Create one per delete operation, because the sets keep state from
/// earlier runs.
/// </summary>
public class DeleteGeometryConceptHelper
{
    private readonly GeometryPartConceptModel _part;

    /// <summary>
    /// These will be deleted, plus all their targets except points and curves (that can be deleted or updated while handling the deleting source)
    /// </summary>
    private readonly List<IGeometryConcept> _initialConceptsToDelete;

    /// <summary>
    /// The list that contains the final list of concepts to be deleted
    /// </summary>
    private readonly HashSet<IGeometryConcept> _conceptsAboutToBeDeleted;

    /// <summary>
    /// This list of surfaces will be rebuilt after all update/deletion of targets is done
    /// </summary>
    private readonly HashSet<SurfaceConceptBase> _surfacesToRebuild;

    /// <summary>
    /// All surfaces referenced by any of the concepts to be deleted.
    /// </summary>
    private readonly HashSet<SurfaceConceptBase> _surfacesAffected;

    /// <summary>
    /// Information if any of the affected surfaces are combined. Deleting one of their sources is not enough to get them deleted and we
    /// need to keep that information in mind
    /// </summary>
    private readonly Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>> _combinedSurfaces;

    public DeleteGeometryConceptHelper(GeometryPartConceptModel part, IGeometryConcept conceptToDelete) : this(part, new List<IGeometryConcept> { conceptToDelete })
    {
    }

    public DeleteGeometryConceptHelper(GeometryPartConceptModel part,
        IEnumerable<IGeometryConcept> conceptsToDelete)
    {
        _part = part;
        _initialConceptsToDelete = new List<IGeometryConcept>(conceptsToDelete);
        _conceptsAboutToBeDeleted = new HashSet<IGeometryConcept>();
        _surfacesAffected = new HashSet<SurfaceConceptBase>();
        _combinedSurfaces = new Dictionary<SurfaceConceptBase, List<SurfaceConceptBase>>();
        _surfacesToRebuild = new HashSet<SurfaceConceptBase>();
        var checkedOwners = new HashSet<IGeometryConcept>();
        // For each owner-limited surface, also treats the surfaces built on its owner as affected,
        // but only if every user of that owner is itself in the delete list.
        foreach (var conceptToDelete in _initialConceptsToDelete)
        {
            _surfacesAffected.UnionWith(GetAllSurfaceTargets(conceptToDelete));
            if (conceptToDelete is not SurfaceObjectConcept { Definition: OwnerLimitsSurfaceObjectDefinition def })
            {
                continue;
            }

            // Owners already checked are skipped, so two deleted surfaces sharing one owner run
            // the usage scan only once.
            if (!def.Owner.HasValue || checkedOwners.Contains(def.Owner.Value))
            {
                continue;
            }

            bool ownerIsUsedOnlyByConceptsToDelete = true;
            foreach (var otherUsage in def.Owner.Value.UsedAsOwnerBy)
            {
                bool usageConceptIsBeingDeleted = false;
                foreach (var otherUsageConceptToDelete in _initialConceptsToDelete)
                {
                    // Usages are matched by definition reference, because UsedAsOwnerBy holds
                    // definitions, not the surfaces that own them.
                    if (otherUsageConceptToDelete is SurfaceObjectConcept { Definition: OwnerLimitsSurfaceObjectDefinition otherDef } &&
                        ReferenceEquals(otherDef, otherUsage))
                    {
                        usageConceptIsBeingDeleted = true;
                        break;
                    }
                }

                if (!usageConceptIsBeingDeleted)
                {
                    ownerIsUsedOnlyByConceptsToDelete = false;
                    break;
                }
            }

            if (ownerIsUsedOnlyByConceptsToDelete)
            {
                checkedOwners.Add(def.Owner.Value);
                var surfacesToDeleteWithOwner = GetAllSurfaceTargets(def.Owner.Value)
                    .Where(target => !_initialConceptsToDelete.Contains(target));
                _surfacesAffected.UnionWith(surfacesToDeleteWithOwner);
            }
        }

        // Combined lists are captured now, while the model is still whole. Once sources start
        // being removed, IsCombined may no longer report the original members.
        foreach (var affectedSurface in _surfacesAffected)
        {
            if (affectedSurface.IsCombined(out List<SurfaceConceptBase> combinedList) && !_combinedSurfaces.ContainsKey(affectedSurface))
            {
                _combinedSurfaces.Add(affectedSurface, combinedList);
            }
        }
    }

    /// <summary>
    /// The list of surfaces with all sources deleted, but with the rest of the model still as is.
    /// This is useful in order to recalculate things like orthogonality, modifications etc on the rest of the model.
    /// </summary>
    public List<SurfaceConceptBase> GetAffectedSurfaces()
    {
        // Only surface objects are returned. Other SurfaceConceptBase kinds in the affected set
        // are left out.
        return _surfacesAffected.Where(s => s is SurfaceObjectConcept).ToList();
    }

    /// <summary>
    /// The list of curves, surfaces and points deleted, including the ones that were 
    /// not explicitly deleted by the user, but were involved in the deletion and got target removed.
    /// </summary>
    private List<IGeometryConcept> GetAllDeletedConcepts()
    {
        return _conceptsAboutToBeDeleted.ToList();
    }

    /// <summary>
    /// Deletes the concepts and keeps the shape of the surfaces built on them; their sources stay.
    /// </summary>
    public void DeleteConcepts() => DeleteConcepts(false, true);

    public void DeleteConcepts(bool deleteSourcesIfPossible, bool keepShapeOnTargets)
    {
        // Data flow stays suspended while the model is half edited. Rebuilding and relation
        // updates run inside the scope, before it ends.
        using (new SuspendDataFlowServiceScope(true, false))
        {
            // Reversing the dependency order makes dependents go before the things they depend on,
            // so a source is not removed while a target being handled still reads it.
            var sorted = _initialConceptsToDelete.ToListSortedByDependency();
            sorted.Reverse();
            foreach (var conceptToDelete in sorted)
            {
                DeleteConceptsAndDependencies(conceptToDelete, deleteSourcesIfPossible, keepShapeOnTargets);
            }

            // Only targets that were updated and kept are rebuilt. Ones deleted later are dropped
            // from the set first.
            _surfacesToRebuild.RemoveWhere(s => _conceptsAboutToBeDeleted.Contains(s));
            GeometryPartConceptModel.BuildAllGeometry(null, null, _surfacesToRebuild,
                GeometryAsyncService.Service, null);
            
            // Panel relations are updated in parallel, one surface per task. This assumes
            // UpdateRelations on different surfaces does not share mutable state.
            Parallel.ForEach(_surfacesToRebuild, surf =>
            {
                surf.ScantlingsPanel?.UpdateRelations(false);
            });

            var allDeletedConcepts = GetAllDeletedConcepts();
            _part?.OnGeometryDeleted(allDeletedConcepts.OfType<SurfaceConceptBase>());
        }
    }

    private void DeleteConceptsAndDependencies(IGeometryConcept surfaceToDelete, bool deleteSourcesIfPossible, bool keepShapeOnTargetsIfPossible)
    {
        // Add returns false for a repeat, which guards the mutual recursion through sources,
        // targets and girders from cycles and double deletion.
        if (!_conceptsAboutToBeDeleted.Add(surfaceToDelete))
        {
            // concept is already added, no need to do any more work on it
            return;
        }

        if (deleteSourcesIfPossible)
        {
            DeleteSources(surfaceToDelete, keepShapeOnTargetsIfPossible);
        }

        DeleteConnectedGirders(surfaceToDelete);

        UpdateOrDeleteTargets(surfaceToDelete, deleteSourcesIfPossible, keepShapeOnTargetsIfPossible);

        // The ancestor is read before DeleteConcept, because removing the concept from the part
        // may detach it so the lookup no longer finds the part.
        GeometryPartConceptModel tempGeometryPartConceptModel = surfaceToDelete.GetAncestor<GeometryPartConceptModel>();

        DeleteConcept(surfaceToDelete);

        // Runs after the removal, so GetSurfaces no longer counts this surface. The wizard
        // settings are dropped only when no surface uses them any more.
        DeleteWizardPropertiesIfPossible(tempGeometryPartConceptModel, surfaceToDelete);
    }

    private void DeleteConnectedGirders(IGeometryConcept objectToDelete)
    {
        if (objectToDelete is not SurfaceConceptBase surface)
        {
            return;
        }

        var girders = SurfaceConceptHelper.GetConnectedGirders(surface);
        foreach (var girader in girders)
        {
            // Girders are always deleted together with their sources and keep their shape on
            // targets, whatever flags the caller passed.
            DeleteConceptsAndDependencies(girader, true, true);
        }
    }

    private static void DeleteWizardPropertiesIfPossible(GeometryPartConceptModel part, IGeometryConcept objectToDelete)
    {
        if (part is null || objectToDelete is not SurfaceConceptBase surface)
        {
            return;
        }

        if (!surface.WizardProperties.HasValue)
        {
            return;
        }

        SurfaceWizardProperties surfaceWizardProp = surface.WizardProperties.Value;

        IEnumerable<SurfaceConceptBase> surfaces = surfaceWizardProp.GetSurfaces();

        if (surfaces.Any())
        {
            return;
        }

        part.SurfaceWizardProperties.Remove(surfaceWizardProp);
    }

    /// <summary>
    /// Be careful using recursion for this one. The surface being deleted may belong to a size control
    /// that still has other surfaces. In that case the whole size control should not be deleted. In
    /// recursion mode when this surface will be reached the size control may have been deleted an may result in an error.
    /// </summary>
    /// <param name="keepShapeOnTargetsIfPossible">
    /// When true, sub surfaces are kept free standing if surfaces inside combined surface are deleted.</param>
    private void DeleteSources(IGeometryConcept conceptToDelete, bool keepShapeOnTargetsIfPossible)
    {
        var tempSources = conceptToDelete.GetSources();
        foreach (var obj in tempSources)
        {
            // The type test sits inside the loop, so for points and curves every source is skipped
            // and nothing is done.
            if (conceptToDelete is not SurfaceConceptBase s)
            {
                continue;
            }

            if (obj is SurfaceConceptBase sourceSurf)
            {
                // A source of a combined surface is deleted only when no other combined surface
                // uses it. Example: a panel shared by two combined surfaces survives.
                if (s.IsCombined() && SurfaceIsTheOnlyCombinedTarget(sourceSurf, s))
                {
                    DeleteConceptsAndDependencies(sourceSurf, true, keepShapeOnTargetsIfPossible);
                    continue;
                }

                if (s is SurfaceObjectConcept surfObj)
                {
                    // An owner goes with its owner-limited surface only if nothing else uses it as
                    // owner, or this definition is its single user.
                    if (surfObj.Definition is OwnerLimitsSurfaceObjectDefinition def && def.Owner.Value == sourceSurf)
                    {
                        List<IRelationalObject> ownedBy = sourceSurf.UsedAsOwnerBy.ToList();
                        if (ownedBy.Count == 0 || (ownedBy.Count == 1 && ownedBy[0] == def))
                        {
                            // The owner is marked before recursing, so later target handling skips
                            // it. Its targets are updated but never deleted recursively, because
                            // deleteSources is false.
                            _conceptsAboutToBeDeleted.Add(sourceSurf);
                            DeleteSources(sourceSurf, keepShapeOnTargetsIfPossible);
                            UpdateOrDeleteTargets(sourceSurf, false, keepShapeOnTargetsIfPossible);
                            DeleteConcept(sourceSurf);
                        }
                    }
                }
            }
            else
            {
                if (obj is CurveConcept curve)
                {
                    // A source curve is removed only if no target that is still alive other than
                    // this concept refers to it.
                    if (GeometryObjectIsTheOnlyTargetOrNoTargetsAtAll(curve, conceptToDelete))
                    {
                        _conceptsAboutToBeDeleted.Add(curve);
                        DeleteConcept(curve);
                        continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Update and delete the targets 
    /// - when deleting one child (source before deleted), so that the target model is still correctly
    ///   defined after deletion of the child.
    /// - And when one targetet child is to be deleted (then all other parents will be updated). 
    /// </summary>
    private void UpdateOrDeleteTargets(IGeometryConcept conceptUpdatedOrToBeDeleted, bool deleteSourcesIfPossible, bool keepShapeOnTargetsIfPossible)
    {
        var targets = conceptUpdatedOrToBeDeleted.GetGeometryConceptTargets();
        foreach (var geometryObject in targets)
        {
            // Targets already being deleted are skipped, so they are not updated or deleted twice.
            if (_conceptsAboutToBeDeleted.Contains(geometryObject))
                continue;

            bool deleteTarget = false;
            bool updateTargetConcept = false;
            // Special handling applies when the deleted source belongs to a combined group that is
            // only partly deleted. The target is told about each deleted member instead of the
            // source itself.
            if (geometryObject is SurfaceConceptBase surfaceToUpdateOrDelete &&
                conceptUpdatedOrToBeDeleted is SurfaceConceptBase updatedSourceSurface &&
                _combinedSurfaces.TryGetValue(updatedSourceSurface, out var combinedSurfaces) &&
                !combinedSurfaces.All(s => _conceptsAboutToBeDeleted.Contains(s)))
            {
                foreach (var deleteInCombined in combinedSurfaces.Where(s => _conceptsAboutToBeDeleted.Contains(s)))
                {
                    var combinedSourceSurfaceList = new List<SurfaceConceptBase> { updatedSourceSurface };
                    surfaceToUpdateOrDelete.OnDeletingReferencedSurface(deleteInCombined, combinedSourceSurfaceList,
                        keepShapeOnTargetsIfPossible, out var deleteCurrentConceptLocal,
                        out var updateCurrentConceptLocal);

                    // The flags are OR-ed across members, so one member asking for delete or
                    // update is enough.
                    if (deleteCurrentConceptLocal)
                    {
                        deleteTarget = true;
                    }

                    if (updateCurrentConceptLocal)
                    {
                        updateTargetConcept = true;
                    }
                }
            }
            else
            {
                geometryObject.OnDeletingReferencedGeometryConcept(conceptUpdatedOrToBeDeleted, null, keepShapeOnTargetsIfPossible, out deleteTarget, out updateTargetConcept);
            }

            if (deleteTarget)
            {
                DeleteConceptsAndDependencies(geometryObject, deleteSourcesIfPossible, keepShapeOnTargetsIfPossible);
            }
            else
            {
                if (updateTargetConcept)
                {
                    // An updated target passes the change on to its own targets, so updates spread
                    // through the dependency chain.
                    UpdateOrDeleteTargets(geometryObject, deleteSourcesIfPossible, keepShapeOnTargetsIfPossible);
                }
            }

            if (geometryObject is SurfaceConceptBase updatedTargetSurface && !deleteTarget && updateTargetConcept)
            {
                _surfacesToRebuild.Add(updatedTargetSurface);
            }
        }
    }

    /// <summary>
    /// Gets all targets (not all source, only targets) recursively starting from the source object given as input.
    /// </summary>
    private static List<SurfaceConceptBase> GetAllSurfaceTargets(IGeometryConcept source)
    {
        // This is a breadth-first walk. The start surfaces are put in the visited set right away,
        // and items already visited are never queued again, so cycles end.
        var queue = new Queue<SurfaceConceptBase>(source.GetSurfaceTargets());
        var returnList = new HashSet<SurfaceConceptBase>(queue);

        while (queue.Count > 0)
        {
            var q = queue.Dequeue();

            returnList.Add(q);

            foreach (var item in q.GetSurfaceTargets())
            {
                if (returnList.Contains(item)) continue;

                queue.Enqueue(item);
            }
        }

        return returnList.ToList();
    }

    private void DeleteConcept(IGeometryConcept child)
    {
        switch (child)
        {
            case PointConcept point:
                _part?.Points.Remove(point);
                break;
            case CurveConcept curve:
                _part?.Curves.Remove(curve);
                break;
            case SurfaceConceptBase surface:
                _part?.Surfaces.Remove(surface);
                break;
        }
    }

    /// <summary>
    /// Targets already marked for deletion do not count as referrers.
    /// </summary>
    private bool GeometryObjectIsTheOnlyTargetOrNoTargetsAtAll(IGeometryConcept geometryObject, IGeometryConcept target)
    {
        var referrers = geometryObject.GetGeometryConceptTargets().Where(t => !_conceptsAboutToBeDeleted.Contains(t)).ToList();

        return referrers.Count == 0 || (referrers.Count == 1 && referrers[0] == target);
    }

    private static bool SurfaceIsTheOnlyCombinedTarget(IGeometryConcept geometryObject, SurfaceConceptBase combinedSurfaceTarget)
    {
        // This is true when no combined target exists at all, because All over an empty sequence
        // returns true.
        var referrers = geometryObject.GetSurfaceTargets().Where(t => t.IsCombined());
        return referrers.All(t => ReferenceEquals(t, combinedSurfaceTarget));
    }
}
