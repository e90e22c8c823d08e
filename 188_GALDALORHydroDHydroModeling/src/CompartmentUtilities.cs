/*
 * Tests whether a workspace selection has a concept of one type and a non-empty set of parts that
 * all have another type.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

public static class CompartmentUtilities
{
    public static bool AreConceptAndPartsOfType<TConcept, TPart>(SelectedWorkspaceObjects selectedWorkspaceObjects)
    {
        if (!(selectedWorkspaceObjects.Concept is TConcept))
            return false;

        // Parts is turned into a list only when it is not one already, so Any and All below don't
        // enumerate a lazy sequence twice.
        var parts = selectedWorkspaceObjects.Parts as IList<WorkspaceObject> ?? selectedWorkspaceObjects.Parts.ToList();

        if (parts.Any())
        {
            return parts.All(x => x is TPart);
        }

        // An empty selection of parts gives false, although All alone would return true for it.
        return false;
    }
}
