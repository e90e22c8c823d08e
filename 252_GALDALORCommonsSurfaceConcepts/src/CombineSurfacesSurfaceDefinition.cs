/*
 * Builds one surface by combining several source surfaces, each held as a
 * SurfaceTransformedConcept entry that also carries an axis, a modification and X, Y and Z values.
 * Any change to the lazily created Surfaces list re-registers data-flow references on the parent
 * SurfaceConcept. Evaluate clears the target Surface, adds each entry's transformed build and then
 * calls Prepare. Deletion, copying and healing keep the list consistent, and the parent's function
 * types follow the sources. A discontinuity check uses the parent's evaluated topology to find
 * which sub-surfaces would stay connected after a deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CombineSurfacesSurfaceDefinition : SurfaceDefinition
    {
        /// <summary>
        /// Stays null until Surfaces is first read, so the change handler is attached exactly once,
        /// when the list is created.
        /// </summary>
        private RelationalList<SurfaceTransformedConcept> _surfaces;
        public RelationalList<SurfaceTransformedConcept> Surfaces
        {
            get
            {
                if (_surfaces == null)
                {
                    _surfaces = new RelationalList<SurfaceTransformedConcept>(this, "Surfaces", true);
                    _surfaces.CollectionChanged += UpdateDataFlowRelations;
                }
                return _surfaces;
            }
        }

        /// <summary>
        /// The new entry keeps its default axis, modification and values; it is skipped when
        /// SurfaceTransformedConcept.Equals matches an existing entry.
        /// </summary>
        public void AddSurface(SurfaceConceptBase surface)
        {
            var transformedSurf = new SurfaceTransformedConcept { Surface = surface };
            if (!Surfaces.Any(s => s.Equals(transformedSurf)))
            {
                Surfaces.Add(transformedSurf);
            }
        }

        public override void Evaluate(Surface surface)
        {
            // Clearing first stops repeated evaluations from piling up old parts, and Prepare runs
            // only once every part is added.
            surface.Clear();
            foreach (var surfaceConceptTransformed in Surfaces)
            {
                surface.AddSurfaceToCombine(surfaceConceptTransformed.BuildTransformedSurface());
            }
            surface.Prepare();
        }


        public override string ToString()
        {
            return "COM surfaces";
        }

        public override void UpdateReferences()
        {
            foreach (var surface in Surfaces)
            {
                surface.UpdateReferences();
            }
        }
        /// <summary>
        /// Adapts CollectionChanged, so any add, remove or reset re-runs the reference registration
        /// below.
        /// </summary>
        private void UpdateDataFlowRelations(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateDataFlowRelations();
        }
        /// <summary>
        /// Does nothing without a SurfaceConcept parent; otherwise it registers this definition,
        /// each entry's source surface when set, and its three values. It only adds references
        /// here.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            var surfaceConcept = this.GetParent() as SurfaceConcept;
            if (surfaceConcept == null)
            {
                return;
            }

            surfaceConcept.AddReference(this);

            foreach (var surface in Surfaces)
            {
                if (surface.Surface.HasValue) surfaceConcept.AddReference(surface.Surface.Value);
                surfaceConcept.AddReference(surface.ValueX);
                surfaceConcept.AddReference(surface.ValueY);
                surfaceConcept.AddReference(surface.ValueZ);
            }
        }

        /// <summary>
        /// The deleted surface leaves the combination; with no surface left the combined surface
        /// is unused and is deleted, otherwise it is rebuilt from the rest.
        /// </summary>
        internal override void OnDeletingReferencedSurface(SurfaceConceptBase surfaceToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteParent, out bool updateTargets)
        {
            // The matches are copied with ToList before removal so the query is not enumerated
            // while the list changes. Example: three entries, two using the deleted surface,
            // leaves one, so deleteParent is false and updateTargets is true; if no entry matched,
            // updateTargets is false.
            var removed = Surfaces.Where(s => s.Surface.HasValue && s.Surface.Value == surfaceToDelete).ToList();
            removed.ForEach(s => Surfaces.Remove(s));
            deleteParent = Surfaces.Count == 0;
            updateTargets = removed.Count > 0 && !deleteParent;
        }

        /// <summary>
        /// Entries without a surface are skipped, and a source used by two entries appears twice.
        /// </summary>
        internal override IEnumerable<ISortableObject> GetSources()
        {
            return Surfaces.Where(s => s.Surface.HasValue).Select(s => s.Surface.Value).ToList();
        }

        public override SurfaceDefinition CreateCopy(SurfaceConcept surfaceConcept, TransformationInfo transInfo, ICopyMappings mapping)
        {
            var combSurfDef = new CombineSurfacesSurfaceDefinition();

            // The new definition is attached to the target concept before it is filled, so later
            // additions already see that parent.
            surfaceConcept.Definition = combSurfDef;

            foreach (var combineSurface in Surfaces)
            {
                var newCombSurf = new SurfaceTransformedConcept
                {
                    Axis = combineSurface.Axis,
                    Modification = combineSurface.Modification
                };
                newCombSurf.ValueX.CopyFrom(combineSurface.ValueX, mapping);
                newCombSurf.ValueY.CopyFrom(combineSurface.ValueY, mapping);
                newCombSurf.ValueZ.CopyFrom(combineSurface.ValueZ, mapping);

                // With no mapping, or no mapped copy, the new entry points at the same source
                // surface as the original.
                var copy = combineSurface.Surface.HasValue ? mapping?.GetCopy(combineSurface.Surface.Value) : null;
                if (copy != null)
                    newCombSurf.Surface = copy;
                else
                    newCombSurf.Surface = combineSurface.Surface.Value;

                combSurfDef.Surfaces.Add(newCombSurf);
            }

            return combSurfDef;
        }

        /// <summary>
        /// Duplicates are dropped before the function types are derived from the remaining entries.
        /// </summary>
        internal override void Heal()
        {
            RemoveDuplicatedSurfaces();
            SetCorrectPositionCode();
        }

        void RemoveDuplicatedSurfaces()
        {
            // Walks backwards and keeps the first occurrence, so removing index i never shifts the
            // indices still to be checked. Example: [A,B,A,A] loses index 3, then index 2, leaving
            // [A,B].
            for (var i = Surfaces.Count - 1; i > 0; i--)
            {
                for (var j = 0; j < i; j++)
                {
                    if (Surfaces[i].Equals(Surfaces[j]))
                    {
                        Surfaces.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        #region Private SurfaceConceptBase link adjustments
        /// <summary>
        /// The parent gets the shared type of all sources, or UNDEFINED as soon as one differs; the
        /// two levels are decided separately, and an empty list leaves both unchanged.
        /// </summary>
        void SetCorrectPositionCode()
        {
            var surfaceConcept = this.GetParent() as SurfaceConceptBase;
            if (surfaceConcept == null)
            {
                return;
            }
            if (Surfaces.Count > 0 && Surfaces.Any(s => s.Surface.Value.FunctionType != Surfaces[0].Surface.Value.FunctionType))
                surfaceConcept.FunctionType = EnumSurfaceFunctionType.UNDEFINED;
            else if (Surfaces.Count > 0)
            {
                if (surfaceConcept.FunctionType != Surfaces[0].Surface.Value.FunctionType)
                    surfaceConcept.FunctionType = Surfaces[0].Surface.Value.FunctionType;
            }
            if (Surfaces.Count > 0 && Surfaces.Any(s => s.Surface.Value.FunctionTypeLevel2 != Surfaces[0].Surface.Value.FunctionTypeLevel2))
                surfaceConcept.FunctionTypeLevel2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            else if (Surfaces.Count > 0)
            {
                if (surfaceConcept.FunctionTypeLevel2 != Surfaces[0].Surface.Value.FunctionTypeLevel2)
                    surfaceConcept.FunctionTypeLevel2 = Surfaces[0].Surface.Value.FunctionTypeLevel2;
            }
        }
        /// <summary>
        /// Returns false with null clusters when there is no SurfaceConceptBase parent or the
        /// remaining faces form a single group; otherwise it returns one list of sub-surface
        /// concepts per group.
        /// </summary>
        public bool IsDeletingCausingDiscontinuity(List<SurfaceConceptBase> subSurfacesToDelete, out List<List<SurfaceConceptBase>> newContinuousClusters)
        {
            newContinuousClusters = null;

            var parentObject = this.GetParent();
            var parent = parentObject as SurfaceConceptBase;

            if (parent == null)
            {
                return false;
            }

            var topology = new RefTopology();
            // The topology comes from the parent's evaluated combined surface, not from the
            // concepts, so it reflects the last Evaluate.
            topology.Add(parent.Surface);

            var subSurfaceRefFacesInTopology = new HashSet<RefFace>();
            subSurfacesToDelete.ForEach(s => subSurfaceRefFacesInTopology.UnionWith(GetRefFacesFromSubSurface(s, parent, topology)));

            var remainingRefFaces = new HashSet<RefFace>(topology.Faces.Where(rf => !subSurfaceRefFacesInTopology.Contains(rf)));
            // The face groups are computed from all faces with only the remaining ones kept, and a
            // count of one means the deletion leaves the surface in one piece.
            var clusters = Commons.SurfaceGeometry.RefGeometry.GetFaceGroupsHelper.GetFaceGroups(topology.Faces, remainingRefFaces);

            if (clusters.Count == 1)
            {
                return false;
            }

            newContinuousClusters = new List<List<SurfaceConceptBase>>();
            foreach (var cluster in clusters)
            {
                // A set, because a sub-surface with several faces in one cluster must be listed
                // once.
                var subSurfConcepts = new HashSet<SurfaceConceptBase>();

                foreach (var rf in cluster)
                {
                    var subSurfConcept = GetSubSurfaceConceptFromRefFace(rf, parent);
                    if (subSurfConcept != null)
                    {
                        subSurfConcepts.Add(subSurfConcept);
                    }
                }
                newContinuousClusters.Add(subSurfConcepts.ToList());
            }

            return clusters.Count > 1;
        }

        SurfaceConceptBase GetSubSurfaceConceptFromRefFace(RefFace face, SurfaceConceptBase parent)
        {
            // Maps the face's first sub-face back to the combine entry that produced it, then to
            // that entry's source Surface, then to the entry whose concept holds that Surface;
            // null if any step fails.
            var surface = parent.Surface.SurfacesToCombine.FirstOrDefault(sc => sc.ProducedSurface == face.Faces[0].SubSurface)?.Surface;
            var transSurfaceConcept = Surfaces.FirstOrDefault(a => a.Surface.Value.Surface == surface);

            return transSurfaceConcept?.Surface.Value;
        }

        private static IEnumerable<RefFace> GetRefFacesFromSubSurface(SurfaceConceptBase subSurface, SurfaceConceptBase combinedSurface, RefTopology combinedSurfaceTopology)
        {
            // A sub-surface that is not in the parent's combine list yields no faces.
            var producedSubSurface = combinedSurface.Surface.SurfacesToCombine.FirstOrDefault(s => s.Surface == subSurface.Surface)?.ProducedSurface;

            if (producedSubSurface == null)
            {
                return new List<RefFace>();
            }

            // A RefFace belongs to the sub-surface when any of its faces was produced by it.
            var refFacesFromSubSurface = new HashSet<RefFace>(combinedSurfaceTopology.Faces.Where(rf => rf.Faces.Any(f => f.SubSurface == producedSubSurface)));
            return refFacesFromSubSurface;
        }

        #endregion
    }
}
