using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxConceptModel.OcxConceptModel.Equipment;
using OcxConceptModel.OcxConceptModel.Rudder;
using OcxImport.Tools;
using OcxReader.OcxSchemaReader;
using OcxReader300.OcxSchemaReader.EquipmentReaders;

namespace OcxImport
{
    /// <summary>
    /// Selects the version-specific reader factory for a file and reads the vessel or equipment
    /// from it.
    /// </summary>
    public class SchemaReader
    {
        private readonly bool _isSchema300;
        private readonly IFiltering _filtering;


        private IOcxReaderFactory OcxSchemaReaderFactory { get; }
        public IOcxLogger Logger { get; }

        public SchemaReader(string ocxFilePath, IFiltering filtering, IOcxLogger logger, bool? isSchema300 = null)
        {
            _filtering = filtering;
            // When the caller already knows the version, it is used as given; otherwise the file
            // is probed.
            _isSchema300 = isSchema300 ?? SchemaVersionHandler.IsSchema300(ocxFilePath, logger);
            Logger = logger;

            OcxSchemaReaderFactory = !_isSchema300
                ? (IOcxReaderFactory)new OcxReader287.OcxSchemaReaderFactory287(ocxFilePath, Logger)
                : new OcxReader300.OcxSchemaReaderFactory300(ocxFilePath, Logger);
        }


        /// <summary>
        /// Returns null when the file has no model, so callers must check for null.
        /// </summary>
        public Vessel ReadVessel()
        {
            if(!OcxSchemaReaderFactory.HasOcxModel())
            {
                return null;
            }

            return _isSchema300 ? 
                OcxSchemaReaderFactory.Create<OcxReader300.OcxSchemaReader.VesselReader>().Read(Logger, _filtering) : 
                OcxSchemaReaderFactory.Create<OcxReader.OcxSchemaReader.VesselReader>().Read(Logger, _filtering);
        }

        /// <summary>
        /// Equipment is read only for schema 300; schema 287 always gives null.
        /// </summary>
        public Equipments ReadEquipments()
        {
            return _isSchema300 ? 
                OcxSchemaReaderFactory.Create<EquipmentsReader>().Read() : 
                null;
        }

    }
}
