/*
 * Builds a new combined surface that joins a set of existing surfaces, and detaches a single
 * surface from the combined surfaces that use it. Create records a "Join" script line in an undo
 * scope. It then flattens any combined inputs into the surfaces they reference and removes the
 * inputs from other combined surfaces. Finally it creates the new surface, fills its definition
 * and copies shared attributes. UpdateAffectedCombinedSurfaces is shared by both public methods:
 * it deletes combined targets left unused and rebuilds the rest in two parallel passes. Geometry
 * and scantlings follow-up runs only after the definition is complete.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public static class CreateCombinedSurfaceCommand
    {
        /// <summary>
        /// Returns the new combined surface, or null when the input collection is empty; a null
        /// collection throws from LINQ's Any before any work is done.
        /// </summary>
        public static SurfaceConcept Create(
            GeometryPartConceptModel part,
            string name,
            ICollection<SurfaceConceptBase> surfacesToCombine,
            bool buildGeometry = true,
            bool enableScantlingsModelling = true)
        {
            if (!surfacesToCombine.Any())
            {
                return null;
            }

            string script = GeometryScriptCommandsBase.GetScriptCommand("Join", part.GetScriptableNamePrefix() + name, new object[] { name, surfacesToCombine });

            using GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(script, "Join surfaces");

            // Combined inputs are replaced by the surfaces they reference, so joining A with a
            // combined C made of B and D yields the list A, B, D, and C itself is deleted unless
            // it is an owner.
            DeleteExistingCombinedSurfaces(surfacesToCombine, out List<SurfaceConceptBase> surfacesWithCombinedReplacedBySubs);

            // Detaches every input from other combined surfaces that reference it before the new
            // one claims them; targets left with nothing are deleted, the others are rebuilt.
            UpdateAffectedCombinedSurfaces(surfacesToCombine);

            SurfaceConcept combinedSurface = CreateCombinedSurface(part, name, out var combinedSurfaceDefinition);

            using (_ = new InitializationScope())
            {
                foreach (SurfaceConceptBase surface in surfacesWithCombinedReplacedBySubs)
                {
                    combinedSurfaceDefinition.AddSurface(surface);
                }

                // A function type is copied only when every input agrees; with mixed types the new
                // surface keeps whatever CreateSurfaceConcept gave it.
                if (surfacesToCombine.All(s => s.FunctionType == surfacesToCombine.First().FunctionType))
                {
                    combinedSurface.FunctionType = surfacesToCombine.First().FunctionType;
                }

                if (surfacesToCombine.All(s => s.FunctionTypeLevel2 == surfacesToCombine.First().FunctionTypeLevel2))
                {
                    combinedSurface.FunctionTypeLevel2 = surfacesToCombine.First().FunctionTypeLevel2;
                }

                // Watertight only if all inputs are, so inputs of true, true, false give false.
                combinedSurface.IsWaterTight.Value = surfacesToCombine.All(s => s.IsWaterTight.Value);
            }

            // complete creation of the combined surface.
            if (buildGeometry)
            {
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(combinedSurface, true);
            }

            if (enableScantlingsModelling)
            {
                // Passes the new surface as added geometry; the second argument is null here as in
                // RemoveSurfaceFromCombinedSurfaces.
                part.OnGeometryAdded(
                    new List<SurfaceConceptBase> { combinedSurface },
                    null);
            }

            scope.Complete();
            return combinedSurface;
        }

        /// <summary>
        /// Returns false for a null surface, a surface without a parent part, a surface that is
        /// itself combined, or one with no combined targets; otherwise detaches it and reports it
        /// as added geometry.
        /// </summary>
        public static bool RemoveSurfaceFromCombinedSurfaces(SurfaceConceptBase surface)
        {
            GeometryPartConceptModel part = surface?.ParentPart;
            if (part is null || surface.IsCombined())
            {
                return false;
            }

            if (surface.GetCombinedTargets().ToList().Count <= 0)
            {
                return false;
            }

            UpdateAffectedCombinedSurfaces(
                new List<SurfaceConceptBase> { surface });

            part.OnGeometryAdded(
                new List<SurfaceConceptBase> { surface },
                null);

            return true;
        }

        private static SurfaceConcept CreateCombinedSurface(GeometryPartConceptModel part, string name, out CombineSurfacesSurfaceDefinition combinedSurfaceDefinition)
        {
            var combinedSurface = part.CreateSurfaceConcept(name);
            combinedSurfaceDefinition = new CombineSurfacesSurfaceDefinition();

            using (_ = new InitializationScope())
            {
                combinedSurface.Definition = combinedSurfaceDefinition;
            }

            return combinedSurface;
        }

        /// <summary>
        /// Walks the inputs in order and collects the flattened member list; if the first input has
        /// no parent part, it returns an empty list and deletes nothing.
        /// </summary>
        private static void DeleteExistingCombinedSurfaces(ICollection<SurfaceConceptBase> surfaces, out List<SurfaceConceptBase> surfacesWithCombinedReplacedBySubs)
        {
            surfacesWithCombinedReplacedBySubs = new List<SurfaceConceptBase>();

            var part = surfaces?.FirstOrDefault()?.ParentPart;
            if (part is null)
            {
                return;
            }

            foreach (SurfaceConceptBase surface in surfaces)
            {
                if (surface.IsCombined(out List<SurfaceConceptBase> surfacesReferencingCombined))
                {
                    surfacesWithCombinedReplacedBySubs.AddRange(surfacesReferencingCombined);
                    if (surface.IsOwner == false)
                    {
                        part.Delete(surface, deleteSourcesIfPossible: false, keepShapeOnTargets: true);
                    }
                }
                else
                {
                    surfacesWithCombinedReplacedBySubs.Add(surface);
                }
            }
        }

        /// <summary>
        /// Only non-owner SurfaceConcept targets whose definition combines surfaces are touched.
        /// The set avoids rebuilding a target twice when several inputs share it. A target deleted
        /// after an earlier input added it is also dropped from the set so it is not rebuilt.
        /// </summary>
        private static void UpdateAffectedCombinedSurfaces(ICollection<SurfaceConceptBase> surfaces)
        {
            var part = surfaces?.FirstOrDefault()?.ParentPart;
            if (part is null)
            {
                return;
            }

            var foundRelatedSurfaces = new HashSet<SurfaceConceptBase>();
            foreach (SurfaceConceptBase surface in surfaces)
            {
                foreach (var target in surface.GetCombinedTargets())
                {
                    if (target is SurfaceConcept targetSurface &&
                        target.IsOwner == false &&
                        targetSurface.Definition is CombineSurfacesSurfaceDefinition combineSurfacesDefinition)
                    {
                        combineSurfacesDefinition.OnDeletingReferencedSurface(surface, null, true, out var surfaceIsUnused, out _);

                        if (surfaceIsUnused)
                        {
                            foundRelatedSurfaces.Remove(target);
                            part.Delete(target, deleteSourcesIfPossible: false, keepShapeOnTargets: true);
                        }
                        else
                        {
                            foundRelatedSurfaces.Add(target);
                        }
                    }
                }
            }

            // Parallel.ForEach blocks until every geometry build finishes, so the relation update
            // below sees all rebuilt targets.
            Parallel.ForEach(
                foundRelatedSurfaces,
                new SurfaceGeometryParallelOptions(),
                s =>
                {
                    s.BuildGeometry(GeometryAsyncService.Service, null);
                });

            Parallel.ForEach(
                foundRelatedSurfaces,
                new SurfaceGeometryParallelOptions(),
                s =>
                {
                    s.ScantlingsPanel?.UpdateRelations(false);
                });
        }

    }
}
