/*
 * Keeps a working set of tagged graphics models and splits their owning composite models into a
 * shown set and a hidden set. A view can isolate, add to, remove from or invert a selection, and
 * later restore everything. Selected domain objects are matched to stored entries by tag, then
 * mapped up the model tree to their nearest CompositeModel owner, whose visibility is switched
 * with its children. IsVisibleModelActive records whether anything is hidden, while the face
 * methods toggle single children of shown owners without moving owners between sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    using Model = OBBEBEX.One.Graphics.Model;

    public class WorkingSet : IWorkingSet
    {
        /// <summary>
        /// True when the hidden set is non-empty after most operations. The face methods set it to
        /// true directly, even if nothing ends up hidden.
        /// </summary>
        public bool IsVisibleModelActive { get; private set; }
        /// <summary>
        /// Keyed by Model only, because WorkingSetModel equality and hash use just Model. A second
        /// entry for the same model keeps the first entry and its owner.
        /// </summary>
        private HashSet<WorkingSetModel> workingSetModels;
        /// <summary>
        /// Owners treated as shown. The operations below move owners between this set and
        /// visibleModelInactive.
        /// </summary>
        private HashSet<CompositeModel> visibleModelActive;
        /// <summary>
        /// Owners treated as hidden. Its Count sets IsVisibleModelActive after most operations.
        /// </summary>
        private HashSet<CompositeModel> visibleModelInactive;

        public WorkingSet()
        {
            IsVisibleModelActive = false;
            workingSetModels = new HashSet<WorkingSetModel>();
            visibleModelActive = new HashSet<CompositeModel>();
            visibleModelInactive = new HashSet<CompositeModel>();
        }

        /// <summary>
        /// Finds the working set models matching the passed objects and returns the distinct
        /// composite models owning them.
        /// </summary>
        /// <param name="objects">
        /// Objects concerned with some level of resolution (not models themselves unless very simple).
        /// <para>
        /// Objects may include what are called panels or plates and surface concepts.
        /// </para></param>
        private IList<CompositeModel> GetSelectedParents(IList<object> objects)
        {
            var selectedTaggableObjects = objects.OfType<IGraphicModelTrackable>();
            var selectedSurfaceConcepts = objects.OfType<SurfaceConceptBase>();
            var selectedSurfaces = objects.OfType<Surface>();
            var graphicTags = objects.OfType<GraphicTag>();
            var selectedNodes = objects.OfType<UVNode>();
            var selectedCompartments = objects.OfType<Compartment>();
            var selectedFaces = objects.OfType<MeshGeometryModel>();
            var selectedPointConcepts = objects.OfType<PointConcept>();
            var selectedCurveConcepts = objects.OfType<CurveConcept>();
            var selectedPanels = objects.OfType<IPanel>();

            // An entry matches when its model's Tag is one of a trackable's graphic tags, or
            // equals a selected surface concept, surface, compartment, point or curve concept. It
            // also matches when its Tag matches a GraphicTag through the helper, is a node's
            // ParentPanel3D, or is a GraphicTag whose Parent is a selected panel. Faces match by
            // the model itself.
            var selectedModels = workingSetModels.Where(m =>
                selectedTaggableObjects.Any(x => x.TagForGraphicModel?.Any(xx => xx == m.Model.Tag) == true)
                || selectedSurfaceConcepts.Any(y => y == m.Model.Tag)
                || selectedSurfaces.Any(y => y == m.Model.Tag)
                || graphicTags.Any(y => GraphicsModelHelpers.IsGraphicTagMatching(y, m.Model.Tag))
                || selectedNodes.Any(y => y.ParentPanel3D == m.Model.Tag)
                || selectedFaces.Any(y => y == m.Model)
                || selectedCompartments.Any(c => c == m.Model.Tag)
                || selectedPointConcepts.Any(a => a == m.Model.Tag)
                || selectedCurveConcepts.Any(a => a == m.Model.Tag)
                || selectedPanels.Any(a => m.Model.Tag is GraphicTag x && a == x.Parent)
                ).ToList();

            var parentModels = new List<CompositeModel>();
            // Owners are recomputed by walking up from each model rather than read from the stored
            // Owner. Null owners are skipped, and Contains keeps one entry per owner.
            foreach (var parent in selectedModels.ConvertAll(FindWorkingSetOwner))
            {
                if (parent != null
                    && !parentModels.Contains(parent))
                {
                    parentModels.Add(parent);
                }
            }

            return parentModels;
        }

        public void ShowSelectionOnly(IList<object> objects)
        {
            var selectedModels = GetSelectedParents(objects);
            // When nothing matches, visibility is left untouched instead of everything being
            // hidden.
            if (selectedModels == null || !(selectedModels.Count > 0))
            {
                return;
            }

            // ShowAll first returns hidden owners to the shown set. Example: shown {A,B,C} with
            // selection {B} ends as shown {B}, hidden {A,C}, and the flag true. Selected owners
            // absent from both sets are not added.
            ShowAll();
            visibleModelInactive.UnionWith(visibleModelActive.Except(selectedModels));
            visibleModelActive.IntersectWith(selectedModels);
            foreach (var item in visibleModelInactive)
            {
                item.SetVisibilityIncludingChildren(false);
            }
            IsVisibleModelActive = visibleModelInactive.Count > 0;
        }

        public void AddSelectionToVisibleModel(IList<object> objects)
        {
            var selectedModels = GetSelectedParents(objects);

            // Selected owners are shown and added to the shown set even if they were never
            // tracked, which can grow it.
            foreach (var item in selectedModels)
            {
                item.SetVisibilityIncludingChildren(true);
            }

            visibleModelActive.UnionWith(selectedModels);
            visibleModelInactive.ExceptWith(selectedModels);
            IsVisibleModelActive = visibleModelInactive.Count > 0;
        }

        public void RemoveSelectionFromVisibleModel(IList<object> objects)
        {
            var selectedModels = GetSelectedParents(objects);

            // Mirrors AddSelectionToVisibleModel: selected owners are hidden and added to the
            // hidden set, including ones that were never tracked.
            foreach (var item in selectedModels)
            {
                item.SetVisibilityIncludingChildren(false);
            }

            visibleModelInactive.UnionWith(selectedModels);
            visibleModelActive.ExceptWith(selectedModels);
            IsVisibleModelActive = visibleModelInactive.Count > 0;
        }

        public void ShowAll()
        {
            // Shown owners are re-shown only when the flag says something is hidden. Either way,
            // hidden owners are made visible and merged into the shown set.
            if (IsVisibleModelActive)
            {
                foreach (var item in visibleModelActive)
                {
                    item.SetVisibilityIncludingChildren(true);
                }
            }
            foreach (var item in visibleModelInactive)
            {
                item.SetVisibilityIncludingChildren(true);
            }
            visibleModelActive.UnionWith(visibleModelInactive);
            visibleModelInactive.Clear();
            IsVisibleModelActive = false;
        }

        /// <summary>
        /// Swaps roles: shown owners are hidden, hidden owners are shown, and the set references
        /// are exchanged. Example: shown {A,B}, hidden {C} becomes shown {C}, hidden {A,B}, and the
        /// flag true.
        /// </summary>
        public void ShowComplement()
        {
            foreach (var item in visibleModelActive)
            {
                item.SetVisibilityIncludingChildren(false);
            }
            foreach (var item in visibleModelInactive)
            {
                item.SetVisibilityIncludingChildren(true);
            }
            var oldInactive = visibleModelInactive;
            visibleModelInactive = visibleModelActive;
            visibleModelActive = oldInactive;
            IsVisibleModelActive = visibleModelInactive.Count > 0;
        }

        /// <summary>
        /// The owner is added to the chosen set even when the model was already stored, since
        /// HashSet.Add keeps the existing entry.
        /// </summary>
        public void AddToWorkingSet(WorkingSetModel model, bool active)
        {
            workingSetModels.Add(model);
            if (active)
            {
                visibleModelActive.Add(model.Owner);
            }
            else
            {
                visibleModelInactive.Add(model.Owner);
            }
        }

        public bool WorkingSetContains(Model model)
        {
            // The lookup works with a null owner because WorkingSetModel equality compares only
            // Model.
            return workingSetModels.Contains(new WorkingSetModel(model, null));
        }

        public void RemoveDetachedObjectsFromWorkingSet()
        {
            // An entry is detached when its tag has no graphic model left. That covers a trackable
            // with a null or empty tag list, a provider without GraphicModel, a surface concept
            // without a graphic model or excluded from graphics, and a curve concept with no
            // graphics tag.
            bool IsDetachedModel(WorkingSetModel wsm)
            {
                var result = false;

                if (wsm.Tag is IGraphicModelTrackable trackableConcept)
                {
                    // Setting result here skips the provider check below, so a trackable is judged
                    // only by its tag list.
                    result = true;
                    if (trackableConcept.TagForGraphicModel == null || 
                        !trackableConcept.TagForGraphicModel.Any())
                    {
                        return true;
                    }
                }

                if (wsm.Tag is IGraphicModelProvider provider &&
                    !result &&
                    provider.GraphicModel == null)
                {
                    return true;
                }

                if (wsm.Tag is ISurfaceConcept surfaceConcept)
                {
                    if (surfaceConcept.GraphicModel == null || !surfaceConcept.IncludeInGraphics)
                    {
                        return true;
                    }
                }

                if (wsm.Tag is ICurveConcept curveConcept && curveConcept.TagForGraphicsModel == null)
                {
                    return true;
                }

                return false;
            }

            var workingSetModelsWherePredicate = workingSetModels.Where(IsDetachedModel);
            // The lazy query is turned into an array before any set changes. Without this,
            // ExceptWith on workingSetModels would enumerate a Where over that same set while
            // modifying it.
            var workingSetModelsWherePredicateArray = workingSetModelsWherePredicate as WorkingSetModel[] ?? workingSetModelsWherePredicate.ToArray();

            foreach (var m in workingSetModelsWherePredicateArray)
            {
                // Owners of detached entries are hidden through IsVisible directly before they
                // leave both visibility sets.
                if (m.Owner.IsVisible)
                {
                    m.Owner.IsVisible = false;
                }
            }
            var modelToRemove = workingSetModelsWherePredicateArray.Select(m => m.Owner);
            var modelToRemoveArray = modelToRemove as CompositeModel[] ?? modelToRemove.ToArray();
            visibleModelInactive.ExceptWith(modelToRemoveArray);
            visibleModelActive.ExceptWith(modelToRemoveArray);
            workingSetModels.ExceptWith(workingSetModelsWherePredicateArray);
        }

        public void RemoveFromWorkingSet(IEnumerable<Model> models)
        {
            foreach (var item in models)
            {
                RemoveFromWorkingSet(item);
            }
        }

        /// <summary>
        /// Returns true only when an owner left a visibility set. A composite that is not itself an
        /// owner is searched through its children recursively, so every nested owner is removed. An
        /// owner composite also drops the entries it owns.
        /// </summary>
        public bool RemoveFromWorkingSet(Model model)
        {
            var removed = false;
            if (model is CompositeModel cm)
            {
                removed |= visibleModelActive.Remove(cm);
                removed |= visibleModelInactive.Remove(cm);
                workingSetModels.RemoveWhere(m => m.Owner == cm);
                if (!removed)
                {
                    foreach (var child in cm.Children)
                    {
                        removed |= RemoveFromWorkingSet(child);
                    }
                }
            }
            else
            {
                // For a plain model the owner is found by walking up the tree. An untagged model
                // gives a null owner, so only entries for this exact model are dropped.
                var owner = FindWorkingSetOwner(model)?.Owner;
                removed |= visibleModelActive.Remove(owner);
                removed |= visibleModelInactive.Remove(owner);
                workingSetModels.RemoveWhere(m => m.Model == model);
            }

            return removed;
        }

        public static bool IsWorkingSetObject(Model m)
        {
            // Any non-null Tag counts, whatever its type.
            if (m.Tag != null)
            {
                return true;
            }
            return false;
        }

        private static CompositeModel FindWorkingSetOwner(WorkingSetModel model)
        {
            return FindWorkingSetOwner(model.Model)?.Owner;
        }

        public static WorkingSetModel FindWorkingSetOwner(Model m)
        {
            if (IsWorkingSetObject(m))
            {
                // The walk starts at m itself, so a tagged CompositeModel is its own owner.
                // Otherwise the nearest composite ancestor is used, and null is returned when
                // there is none.
                for (var i = m; i != null; i = i.Parent)
                {
                    if (i is CompositeModel cm)
                    {
                        return new WorkingSetModel(m, cm);
                    }
                }
            }
            return null;
        }

        //Only faces
        public void ShowFaceSelectionOnly(List<object> selectedObjects)
        {
            // After restoring all owners, only direct children of shown owners are toggled:
            // selected Model objects become visible and the rest are hidden. Because the owner
            // sets stay as they are, the flag is set by hand.
            ShowAll();
            IsVisibleModelActive = true;
            SetSelectionAndComplementVisibility(selectedObjects, false);
        }

        public void ShowFaceComplement(List<object> selectedObjects)
        {
            IsVisibleModelActive = true;

            // The faces visible now, under both sets, are passed with visibility true, which
            // inverts faces under shown owners. Example: an owner with F1 visible and F2 hidden
            // ends with F1 hidden and F2 visible.
            SetSelectionAndComplementVisibility(FindVisibleFaces(), true);
        }

        private IEnumerable<object> FindVisibleFaces()
        {
            var visibleFaces = new List<object>();

            visibleFaces.AddRange(GetVisibleList(visibleModelActive));
            visibleFaces.AddRange(GetVisibleList(visibleModelInactive));

            return visibleFaces;
        }

        private static IEnumerable<object> GetVisibleList(IEnumerable<CompositeModel> modelSet)
        {
            // Only direct children are examined, not deeper descendants.
            return modelSet.SelectMany(x => x.Children).Where(x => x.IsVisible);
        }

        private void SetSelectionAndComplementVisibility(IEnumerable<object> selectedObjects, bool visibility)
        {
            var visibleFaces = selectedObjects.OfType<Model>().ToArray();

            // Only children of shown owners change. A child in the selection gets the opposite of
            // visibility, and every other child gets visibility itself.
            foreach (var child in visibleModelActive.SelectMany(x => x.Children))
            {
                if (visibleFaces.Any(x => x == child))
                {
                    child.IsVisible = !visibility;
                }
                else
                {
                    child.IsVisible = visibility;
                }
            }
        }

        internal IEnumerable<Compartment> GetHiddenCompartments()
        {
            // Hidden owners that are GrCompartment are mapped back to their compartment, and other
            // hidden owners are ignored.
            return visibleModelInactive.OfType<GrCompartment>().Select(g => g._compartment);
        }

        public IWorkingSet Clone()
        {
            var result = new WorkingSet();
            result.Copy(this);
            return result;
        }

        public void Copy(IWorkingSet workingSet)
        {
            // Copying from any other IWorkingSet implementation leaves this instance unchanged.
            if (workingSet is not WorkingSet casted)
                return;

            IsVisibleModelActive = casted.IsVisibleModelActive;
            // The new sets make membership independent of the source, but the model and owner
            // objects themselves are shared.
            workingSetModels = new HashSet<WorkingSetModel>(casted.workingSetModels);
            visibleModelActive = new HashSet<CompositeModel>(casted.visibleModelActive);
            visibleModelInactive = new HashSet<CompositeModel>(casted.visibleModelInactive);
        }

        public void Clear()
        {
            // Visibility is restored before the sets are emptied, because afterwards nothing would
            // know which owners to show again.
            if (IsVisibleModelActive)
            {
                ShowAll();
            }
            IsVisibleModelActive = false;
            workingSetModels.Clear();
            visibleModelActive.Clear();
            visibleModelInactive.Clear();             
        }

        public void UpdateModelVisibility(bool updateActive)
        {
            // Reapplies the stored split and does nothing when nothing is hidden. updateActive
            // decides whether shown owners are re-shown, while hidden owners are always hidden
            // again.
            if (!IsVisibleModelActive)
            {
                return;
            }

            if (updateActive)
            {
                foreach (var item in visibleModelActive)
                {
                    item.SetVisibilityIncludingChildren(true);
                }
            }

            foreach (var item in visibleModelInactive)
            {
                item.SetVisibilityIncludingChildren(false);
            }
        }
    }
}
