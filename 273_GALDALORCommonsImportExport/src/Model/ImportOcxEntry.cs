/*
 * Imports an OCX file into a structural part: it builds a converter factory and an importer that
 * share one logger, then runs the importer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using OcxReader.Interfaces;
using OcxImport;
using OcxImport.Interfaces;
using OcxImport.Tools;

namespace GALDALOR.Commons.ImportExport.Model
{
    public class ImportOcxEntry : IImportEntryConcept
    {
        /// <summary>
        /// Two patterns separated by a semicolon, one for .xml and one for .3docx files.
        /// </summary>
        public string FileMask => "*.xml;*.3docx";

        public async Task<bool> Import(string fileNamePath, object geometryPart)
        {
            // Any other geometryPart type is skipped, yet the method still returns true.
            if (geometryPart is StructuralPartModel structuralPart)
            {
                var ocxLogger = new OcxLogger();

                IOcxConverterFactory factory = new OcxConverterFactory(structuralPart, GeometryAsyncService.Service, ocxLogger);

                // DoImportValidation is read here, so it must be set before Import runs; no
                // filtering and no geometry part are passed.
                var myOcxImporter = new OcxImporter(factory, structuralPart, fileNamePath, ocxLogger, DoImportValidation, (IFiltering)null, (GeometryPart)null);
                // The method contains no await, so it runs synchronously and returns an already
                // completed task.
                myOcxImporter.Import();

                return true;
            }

            return true;
        }
        /// <inheritdoc cref="IImportEntryConcept"/>
        public string Name => "OCX";

        /// <inheritdoc cref="IImportEntryConcept"/>
        public string LogServiceCategory => "OCX import";

        /// <inheritdoc cref="IImportEntryConcept"/>
        public bool GeometryOnly => false;

        /// <inheritdoc cref="IImportEntryConcept"/>
        public IEnumerable<ImportType> SupportedImportTypes => new List<ImportType>
        { ImportType.Global3DModel };

        public bool DoImportValidation { get; set; } = true;
    }
}
