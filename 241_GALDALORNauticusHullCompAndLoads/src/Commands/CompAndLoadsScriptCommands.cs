/*
 * Exposes one scripting command that exports the current compartments-and-loads data as a JSON
 * tank plan, and optionally also as glTF and as 3D graphics JSON. It calls UpdateCsis on the
 * current concept, builds a model from its Csis ship, and passes that model's X, Y and Z
 * intersections and used parts to the exporters.
 */
using System;
using System.IO;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Hull.CommonModels.Export;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Commands
{
    public class CompAndLoadsScriptCommands
    {
        [ScriptingVisible()]
        public void ExportTankPlanToJson(string pathForJsonFiles, bool writeFormatted, bool useOnly3DModel, bool exportGltf, bool export3DGraphicsJson)
        {
            try
            {
                var currentCompAndLoads = CompAndLoads.CurrentInstance();
                // With no current concept the command returns at once and writes no files.
                if (currentCompAndLoads == null)
                    return;
                currentCompAndLoads.UpdateCsis();

                var makeCompAndLoadsModel = new MakeCompAndLoadsModel();
                makeCompAndLoadsModel.CsisShip = currentCompAndLoads.CsisShip;
                // MakeModel must run before the intersections and UsedParts are read, since every
                // export below uses its results.
                makeCompAndLoadsModel.MakeModel(useOnly3DModel);
                JsonIntersect2DExporter.BuildTankPlan(makeCompAndLoadsModel.XIntersections, makeCompAndLoadsModel.YIntersections, makeCompAndLoadsModel.ZIntersections);
                JsonIntersect2DExporter.SaveJsonTankPlan(pathForJsonFiles, writeFormatted);

                if (exportGltf)
                {
                    //Export to Gltf
                    var filenameWithoutExtension = Path.GetFileNameWithoutExtension(pathForJsonFiles);
                    // Example: a pathForJsonFiles of C:\out\plan.json gives C:\out\plan here and
                    // C:\out\plan.gltf after the next line, beside the JSON file.
                    var filenameGltf = Path.Combine(Path.GetDirectoryName(pathForJsonFiles), filenameWithoutExtension);
                    filenameGltf += ".gltf";
                    ExportCompAndLoadsToGltf.Export(makeCompAndLoadsModel.UsedParts, filenameGltf);
                }

                if (export3DGraphicsJson)
                {
                    //Export to 3D Json
                    var folder = Path.GetDirectoryName(pathForJsonFiles);
                    // The 3D JSON export receives only the folder of pathForJsonFiles, not a file
                    // name.
                    ExportCompAndLoadsToJson3D.Export(makeCompAndLoadsModel.UsedParts, folder);
                }
            }
            catch (Exception exception)
            {
                // An exception at any step skips the remaining steps and is only printed, never
                // rethrown to the script.
                Console.WriteLine("Error: ExportTankPlanToJson - " + exception.Message);
            }
        }
    }
}
