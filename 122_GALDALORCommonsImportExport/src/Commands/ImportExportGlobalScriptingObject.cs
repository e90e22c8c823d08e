/*
 * Exposes file imports to scripts by forwarding each call to the wrapped
 * ImportExportCommands.ImportFile with an import type, an optional target part and two fixed true
 * flags. ImportResource and Import(string) call ScriptingService.ChangeIncidentRegenTree before
 * importing and return the imported part. Import3DModel first writes the shared ImportOptions
 * settings, which stay set for later imports.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using OBBEBEX.Sigma.ModelCore;

namespace GALDALOR.Commons.ImportExport.Commands
{
    public class ImportExportGlobalScriptingObject
    {
        private readonly ImportExportCommands commands;

        public ImportExportGlobalScriptingObject(ImportExportCommands importExportCommands)
        {
            commands = importExportCommands;
        }

        /// <summary>
        /// Imports the specified resource.
        /// </summary>
        [ScriptingVisible]
        public GeometryPartConceptModel ImportResource(string filePath)
        {

            // Run the incident regen to show the changes due to regeneration
            ScriptingService.ChangeIncidentRegenTree();            
            return commands.ImportFile(filePath, ImportType.Resources, null, true, true);
        }

        [ScriptingVisible]
        public void Import3DModel(string filePath)
        {
            // Passes false for both flags, so any ship data or compartment options left by an
            // earlier call are cleared.
            Import3DModel(filePath, false, false);
        }

        [ScriptingVisible]
        public void Import3DModel(string filePath, bool includeShipData, bool includeCompartments)
        {
            // The single includeShipData flag drives four ImportOptions settings together.
            ImportOptions.IncludeGeneralShipData = includeShipData;
            ImportOptions.IncludeFrameTable = includeShipData;
            ImportOptions.IncludeYZGrid = includeShipData;
            ImportOptions.IncludeMainStructuralArrangement = includeShipData;
            ImportOptions.IncludeCompartmentModel = includeCompartments;
            commands.ImportFile(filePath, ImportType.GlobalModel, null, true, true);
        }

        /// <summary>
        /// Imports into the given part, does not call ChangeIncidentRegenTree and, unlike the other
        /// methods, is not marked ScriptingVisible.
        /// </summary>
        public void Import(GeometryPartConceptModel part, string filePath)
        {
            commands.ImportFile(filePath, ImportType.Resources, part, true, true);
        }

        public GeometryPartConceptModel Import(string filePath)
        {

            // Run the incident regen to show the changes due to regeneration
            ScriptingService.ChangeIncidentRegenTree();
            return commands.ImportFile(filePath, ImportType.Resources, null, true, true);
        }
    }
}
