/*
 * Turns a selection of surfaces into one scantlings-panel surface inside a single undo scope.
 * CanCreateScantlingsPanel gates the request, and with handleCombinedSurfaces set, a selection
 * that splits into more than one continuous cluster is refused with a warning. A single surface is
 * detached from the combined surfaces that target it. Several surfaces are joined through
 * CreateCombinedSurfaceCommand.Create under the name "<first name>Joined". The undo scope is
 * completed only when that step succeeds.
 */
namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
    using System.Collections.Generic;
    using System.Linq;

    public static class CreateScantlingsPanelCommand
    {
        public static bool CreateScantlingsPanelFromSurfaces(IEnumerable<SurfaceConceptBase> surfaces, out SurfaceConceptBase joinedSurface, bool handleCombinedSurfaces = true)
        {
            var surfaceList = surfaces.ToList();
            joinedSurface = null;
            // Returns false with joinedSurface null and opens no undo scope.
            if (!CanCreateScantlingsPanel(surfaceList))
            {
                return false;
            }

            if (handleCombinedSurfaces && SurfaceConceptHelper.GetContinuousClusters(surfaceList).Count > 1)
            {
                //Discontinuous surfaces
                LogService.Warning(Constants.LogServiceModellingCategory, "Discontinuity detected - Cannot assign surfaces to panel.");
                return false;
            }

            string scriptCommand = GeometryScriptCommandsBase.GetScriptCommand("AssignToNewPanel", null, surfaceList);
            // The first surface's part owns the undo scope; CanCreateScantlingsPanel has already
            // refused any surface without a parent part.
            using (GeometryUndoTransactionScope geometryUndoScope = surfaceList[0].ParentPart.BeginGeometryUndoScope(
                scriptCommand, "Create scantlings panel from surfaces"))
            {
                bool result;
                GeometryPartConceptModel part = surfaceList[0].ParentPart;

                // If a surface is a target to combined surfaces, the combined surfaces should be removed before exploding the surfaces
                if (handleCombinedSurfaces)
                {
                    // Combined surfaces that target the selection are handled before the surfaces
                    // are exploded or joined.
                    part.HandleCombinedSurfacesWhenDeletingSubs(surfaceList);
                }

                if (surfaceList.Count == 1)
                {
                    result = CreateCombinedSurfaceCommand.RemoveSurfaceFromCombinedSurfaces(surfaceList[0]);
                    joinedSurface = surfaceList[0];
                }
                else
                {
                    var name = $"{surfaceList[0].Name}Joined";
                    joinedSurface = CreateCombinedSurfaceCommand.Create(part, name, surfaceList, true, true);
                    result = joinedSurface != null;
                }

                if (result)
                {
                    // The joined surface inherits the wizard properties only when every surface
                    // has a value equal to the first one's. If any surface lacks a value, nothing
                    // is copied.
                    if (surfaceList.Count > 0 && surfaceList.All(s =>
                    {
                        return s.WizardProperties.HasValue && s.WizardProperties.Value == surfaceList[0].WizardProperties.Value;
                    }))
                    {
                        joinedSurface.WizardProperties = surfaceList[0].WizardProperties.Value;
                    }
                    geometryUndoScope.Complete();
                }

                // When result is false the scope is disposed without Complete.
                return result;
            }
        }

        public static bool CreateScantlingsPanelFromSurfaces(IEnumerable<SurfaceConceptBase> surfaces, bool handleCombinedSurfaces = true)
        {
            return CreateScantlingsPanelFromSurfaces(surfaces, out _, handleCombinedSurfaces);
        }

        #region CanCreateScantlingsPanel

        /// <summary>
        /// Refuses a null or empty list. It also refuses when any entry is null, has no parent
        /// part, is a GeneralPanel3DBase, cannot be exploded, or belongs to a panel covered by
        /// plates. A single surface qualifies only if it is not itself combined and is the target
        /// of at least one combined surface. Several surfaces qualify only if they form exactly one
        /// continuous cluster.
        /// </summary>
        public static bool CanCreateScantlingsPanel(ICollection<SurfaceConceptBase> surfaceList)
        {
            if (surfaceList is null || surfaceList.Count <= 0)
            {
                return false;
            }

            if (surfaceList.Any(s => s?.ParentPart is null || s is GeneralPanel3DBase || s.CannotExplode ||
                (s.ScantlingsPanel?.IsCoveredByPlates() ?? false)))
            {
                return false;
            }

            if (surfaceList.Count == 1)
            {
                return !surfaceList.First().IsCombined() && surfaceList.First().GetCombinedTargets().Any();
            }

            return SurfaceConceptHelper.GetContinuousClusters(surfaceList).Count == 1;
        }

        #endregion
    }
}
