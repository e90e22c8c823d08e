/*
 * Imports one OCX file, either into the given structural part model or, for a rudder file, as a
 * rudder document. The constructor detects the schema version once and uses it to pick the 287 or
 * 300 reader factory and to set up the SchemaReader. Import first asks the SchemaReader for rudder
 * data and stops there if any is found. Otherwise it reads the vessel, converts it through the
 * converter factory while data-flow updates are suspended, optionally writes an SI input file, and
 * optionally validates the result. GetVessel and GetRudderDocument return what the last Import
 * stored, which is null before Import runs.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter;
using OcxImport.Tools;
using OcxImport.Tools.cgeoProvider;
using OcxReader.OcxSchemaReader.ModelStripper;
using OcxReader300.OcxSchemaReader;
using OcxReader300.OcxSchemaReader.EquipmentReaders;
using OcxReader300.OcxSchemaReader.ModelStripper;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using Import.Tools;
using System;
using System.Diagnostics;
using System.IO;
using OcxConceptModel.OcxConceptModel.Equipment;
using OcxConceptModel.OcxConceptModel.Rudder;

namespace OcxImport
{
    public class OcxImporter
    {
        private readonly string _ocxFileName;
        private readonly bool _doImportValidation;
        private readonly IFiltering _filtering;
        private readonly string _ocxFilePath;
        private readonly bool _isSchema300;
        private readonly IOcxReaderFactory _ocxReaderFactory;
        private readonly SchemaReader _schemaReader;

        private StructuralPartModel Model { get; }
        private IOcxConverterFactory DexConverterFactory { get; }
        private Vessel Vessel { get; set; }
        private RudderDocument RudderDocument { get; set; } 

        public IOcxLogger OcxLogger { get; }

        /// <param name="geometryPart">The import entry hands on a geometry part (none today); the file is imported into the
        /// model.</param>
        public OcxImporter(IOcxConverterFactory dexConverterFactory, StructuralPartModel model, string ocxFilePath, IOcxLogger logger, bool doImportValidation = true, IFiltering filtering = null, GeometryPart geometryPart = null)
        {
            _ocxFilePath = ocxFilePath;
            // The detected flag drives every later 287/300 choice in this class: reader factory,
            // schema reader, model stripper and validator.
            _isSchema300 = SchemaVersionHandler.IsSchema300(_ocxFilePath, logger);
            OcxLogger = logger;

            // The cast gives the conditional expression a common type, since the two factory
            // classes differ.
            _ocxReaderFactory = !_isSchema300 
                ? (IOcxReaderFactory)new OcxReader287.OcxSchemaReaderFactory287(ocxFilePath, OcxLogger) 
                : new OcxReader300.OcxSchemaReaderFactory300(ocxFilePath,OcxLogger);
            DexConverterFactory = dexConverterFactory;

            Model = model;
            _ocxFileName = Path.GetFileName(ocxFilePath);

            _doImportValidation = doImportValidation;

            // Without a filter from the caller, a default Filtering is built on the same converter
            // factory and logger. The one instance is then passed to both the schema reader and
            // the vessel converter, so reading and converting filter alike.
            if (filtering == null)
            {
                _filtering = new Filtering(DexConverterFactory, OcxLogger);
            }
            else
            {
                _filtering = filtering;
            }

            // The version flag is handed on so the SchemaReader does not detect the version a
            // second time.
            _schemaReader = new SchemaReader(ocxFilePath, _filtering, OcxLogger, _isSchema300);
        }

        public void Import()
        {
            // Rudder files take a separate path: Import returns right away with no start/finish
            // log and no timing, and the caller collects the result with GetRudderDocument.
            RudderDocument = _schemaReader.ReadRudder();
            if (RudderDocument != null)
            {
                return;
            }

            LogOcxImport("Start");
            var stopwatch = Stopwatch.StartNew();

            Vessel = _schemaReader.ReadVessel();
            // ReadVessel gives null when the factory reports no OCX model. The import then ends
            // after the "Start" message, and no "Finished" message is logged.
            if (Vessel == null)
            {
                return;
            }

            // The vessel is set on the factory before that same factory creates the converter.
            DexConverterFactory.SetData(Vessel);
            // The converters set parameters of curves already in the data flow; suspended, the data flow starts no update
            // that rebuilds those curves on another thread while the converters still build them.
            using (new SuspendDataFlowServiceScope())
            {
                DexConverterFactory.Create<VesselConverter>(_filtering).Convert();
            }

            if (ImportOptions.GenerateSiInput)
            {
                // Only the directory of the SI input path must exist, not the file itself. A
                // missing directory logs an error, and the import still goes on to validation.
                if (Directory.Exists(Path.GetDirectoryName(ImportOptions.SiInputFilePath)))
                {

                    // The stripper matches the file's schema and shares the importer's reader
                    // factory.
                    IOcxModelStripper modelStripper = !_isSchema300 ? 
                        (IOcxModelStripper) new OcxModelStripper287(_ocxReaderFactory) : 
                        new OcxModelStripper300(_ocxReaderFactory);

                    // The `as` cast gives null when the model is not a StructuralPart. The `?.`
                    // then passes null as the compartments part instead of throwing.
                    var structuralPart = Model as StructuralPart;

                    new CgeoProvider(structuralPart, 
                        structuralPart?
                            .ImportedCompartmentsPart, 
                        ImportOptions.SiInputFilePath, 
                        _ocxFilePath, 
                        Vessel, 
                        OcxLogger, 
                        modelStripper 
                        ).Save();
                }
                else
                {
                    OcxLogger.LogError("Invalid path for the SI input file.");
                }
            }

            if (_doImportValidation)
            {
                // Pending patch meshing is awaited before the model is checked. If no geometry
                // service is registered, the wait is skipped.
                var geometryAsyncService = GeometryAsyncService.Service;
                geometryAsyncService?.WaitForPatchMeshingToFinish();

                if (_isSchema300)
                {
                    var ocxImportValidator = new OcxImportValidator300(Model, Vessel, _ocxFilePath, _ocxReaderFactory, OcxLogger);
                    ocxImportValidator.Validate();
                    ocxImportValidator.Summarize();
                }
                else
                {
                    var ocxImportValidator = new OcxImportValidator287(Model, Vessel, _ocxFilePath, _ocxReaderFactory, OcxLogger);
                    ocxImportValidator.Validate();
                    ocxImportValidator.Summarize();
                }
            }

            stopwatch.Stop();
            // Integer division truncates the elapsed time, so 2999 ms prints as "2 s".
            Console.WriteLine("OCX imported in " + stopwatch.ElapsedMilliseconds / 1000 + " s");

            LogOcxImport("Finished");
        }

        public Vessel GetVessel()
        {
            return Vessel;
        }

        public RudderDocument GetRudderDocument()
        {
            return RudderDocument;
        }

        private void LogOcxImport(string messagePrefix)
        {
            OcxLogger.LogInfo($"{messagePrefix} reading of file: {_ocxFileName}.");
        }
    }
}
