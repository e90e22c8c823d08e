/*
 * Builds a zip of input files from a structural part and its compartments. Save recreates a
 * scratch folder next to the output. It exports the shells and drops those without an external
 * reference or rejected by the shell filter. It then writes a JSON mapping, a .cgeo model with one
 * part per remaining shell, and a stripped copy of the OCX model into the folder. It zips the
 * folder only when exactly those three files are present, and finally removes the folder. Mapping
 * entry n and cgeo part n describe the same shell because both come from the same array in the
 * same order.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using OBBEBEX.One.Graphics.C3;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using Newtonsoft.Json;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxImport.Tools.CgeoProvider;

namespace OcxImport.Tools.cgeoProvider
{
    public class CgeoProvider
    {
        public CgeoProvider(StructuralPart part, ImportedCompartmentsPart compartments, string outputFilePath,
                string ocxModelPath, Vessel vessel, IOcxLogger ocxLogger, IOcxModelStripper ocxModelStripper)
        {
            Part = part;
            Compartments = compartments;
            OutputFilePath = outputFilePath;
            OcxModelPath = ocxModelPath;
            Vessel = vessel;
            OcxLogger = ocxLogger;
            OcxModelStripper = ocxModelStripper;
            // For an output path "out/model.zip" the scratch folder is "out/siInputFileTemp", so
            // it sits beside the output file.
            TempDirectoryPath = Path.Combine(Path.GetDirectoryName(outputFilePath)!, "siInputFileTemp");
        }

        private StructuralPart Part { get; }
        private ImportedCompartmentsPart Compartments { get; }
        private Vessel Vessel { get; }
        public IOcxLogger OcxLogger { get; }
        private string OutputFilePath { get; }
        private string TempDirectoryPath { get; }
        private string OcxModelPath { get; }
        private IOcxModelStripper OcxModelStripper { get; }

        public void Save()
        {
            // Any leftover folder from an earlier run is wiped first, because the file count
            // checked before zipping must only see files from this run.
            if (Directory.Exists(TempDirectoryPath))
            {
                Directory.Delete(TempDirectoryPath, true);
            }
            Directory.CreateDirectory(TempDirectoryPath);

            var importProvider = new DexImportShellProvider();
            var partAllShellsDns = importProvider.ExportShells(Part, EnumGeometryExportMode.All);
            var compartmentsAllShellsDns = importProvider.ExportCompartments(Compartments);
            // Shells lacking an external reference are dropped here, since both the mapping and
            // the part colouring read fields of that reference.
            var shellsDns = partAllShellsDns.Concat(compartmentsAllShellsDns).Where(x => x?.ExternalReference != null).ToArray();
            shellsDns = OcxShellFilter.FilterOutInvalid(shellsDns, Vessel, OcxLogger);

            // The mapping is written from the final filtered array, so its indexes line up with
            // the parts built next.
            WriteMapping(shellsDns);

            var typeProvider = new TypeProvider(Vessel);
            var cgeoParts = shellsDns.Select((s, i) => ConvertToPart(s, typeProvider)).ToArray();

            var cgeoModel = new CgeoModel();
            cgeoModel.Parts.AddRange(cgeoParts);
            WriteCgeo(cgeoModel);

            // The stripped model keeps the OCX model's own file name inside the scratch folder.
            OcxModelStripper.SaveStripped(Path.Combine(TempDirectoryPath, Path.GetFileName(OcxModelPath)));
            // Three is the mapping, the cgeo file and the stripped model. If any is missing, or
            // the model's file name equals one of the other two, the count differs. The error is
            // then logged and an existing output file is left untouched.
            if (Directory.EnumerateFiles(TempDirectoryPath).Count() == 3)
            {
                if (File.Exists(OutputFilePath))
                {
                    File.Delete(OutputFilePath);
                }
                // An existing output is deleted first because CreateFromDirectory does not
                // overwrite.
                ZipFile.CreateFromDirectory(TempDirectoryPath, OutputFilePath);
            }
            else
            {
                OcxLogger.LogError("Error when exporting Sesam Insight input files. Input will not be created.", null);
            }

            if (Directory.Exists(TempDirectoryPath))
            {
                Directory.Delete(TempDirectoryPath, true);
            }
        }

        private void WriteMapping(OcxShell[] shells)
        {
            // Each entry gets a single-element index array holding its position, e.g. the third
            // shell maps to part [2].
            var json = JsonConvert.SerializeObject(shells.Select((s, ind) => new CgeoEntry(s.ExternalReference.ID, s.ExternalReference.GuidID, s.ExternalReference.Name, new int[] {ind })), Formatting.None);
            File.WriteAllText(Path.Combine(TempDirectoryPath, "cgeoMapping.json"), json);
        }

        private void WriteCgeo(CgeoModel cgeoModel)
        {
            using FileStream fileStream = new FileStream(Path.Combine(TempDirectoryPath, "structure.cgeo"), FileMode.Create);
            new CgeoWriter(3).WriteFile(fileStream, cgeoModel);
        }

        private CgeoPart ConvertToPart(OcxShell shell, TypeProvider typeProvider)
        {
            var color = PartTypeToColorMap.GetColor(typeProvider, shell.ExternalReference, Vessel);
            // Each part is a plain triangle list coloured by the shell's part type.
            var part = new CgeoPart { VerticesPerPrimitive = 3, Color = color };
            var faceter = new CgeoFaceter(part);
            shell.Vertices.ForEach(x => faceter.AddVertex(x));
            var indices = shell.Indices;
            // Shell indices are read in groups of three, so their count must be a multiple of
            // three or the last group reads past the end.
            for (var i = 0; i < indices.Count; i += 3)
            {
                faceter.AddTriangle(indices[i], indices[i + 1], indices[i + 2]);
            }
            return part;
        }
    }
}
