/*
 * Drops shells whose identity clashes, logging an error for each one dropped, then drops shells
 * with empty geometry. A shell survives only if no other shell shares its GuidID or its ID and the
 * vessel helper reports no duplicated parent panel for its reference.
 */
using System.Collections.Generic;
using System.Linq;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.Tools.CgeoProvider;

public class OcxShellFilter
{
    public static OcxShell[] FilterOutInvalid(OcxShell[] shells, Vessel ocxVessel, IOcxLogger logger)
    {
        // Null or single-shell input is returned as given, skipping both the duplicate and the
        // geometry checks.
        if (shells == null || shells.Length < 2)
        {
            return shells;
        }

        var vessel = new VesselDataHelper(ocxVessel);
        var resultShells = new List<OcxShell>();
        foreach (var shell in shells)
        {
            var hasDuplicatedParentPanel = vessel.HasDuplicatedParentPanel(shell.ExternalReference);
            // The count includes the shell itself, so 1 means unique; two shells sharing just an
            // ID are both dropped rather than one being kept.
            if (shells.Count(x => x.ExternalReference.GuidID == shell.ExternalReference.GuidID
                                  || x.ExternalReference.ID == shell.ExternalReference.ID) == 1 && !hasDuplicatedParentPanel)
            {
                resultShells.Add(shell);
                continue;
            }

            if (!hasDuplicatedParentPanel)
            {
                logger.LogError($"Items with duplicate guids or ids detected: (Guid: {shell.ExternalReference.GuidID}, Id: {shell.ExternalReference.ID}). " +
                                $"Items are not imported.", null);
            }
            else
            {
                logger.LogError($"Item (Guid: {shell.ExternalReference.GuidID}, Id: {shell.ExternalReference.ID}) not imported " +
                                $"because its parent panel has duplicated guids or ids.", null);
            }
        }

        // Geometry is checked only after the duplicate pass, so a duplicate with empty geometry
        // still causes its partner to be dropped.
        return resultShells.Where(HasValidGeometry).ToArray();
    }

    private static bool HasValidGeometry(OcxShell shell)
    {
        return shell.Indices.Count > 0 && shell.Vertices.Count > 0;
    }
}
