/*
 * Reads the contents of an OCX file without converting them. The version flag comes from the
 * caller, or is detected here when not given, and selects the 287 or 300 reader factory.
 * ReadVessel and ReadEquipments go through that factory. ReadRudder streams the XML directly and
 * does not use the factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxConceptModel.OcxConceptModel.Equipment;
using OcxConceptModel.OcxConceptModel.Rudder;
using OcxImport.Tools;
using OcxReader.OcxSchemaReader;
using OcxReader300.OcxSchemaReader.EquipmentReaders;

namespace OcxImport
{
    public class SchemaReader
    {
        private readonly bool _isSchema300;
        private readonly IFiltering _filtering;
        private readonly string _ocxFilePath;


        private IOcxReaderFactory OcxSchemaReaderFactory { get; }
        public IOcxLogger Logger { get; }

        public SchemaReader(string ocxFilePath, IFiltering filtering, IOcxLogger logger, bool? isSchema300 = null)
        {
            _filtering = filtering;
            _ocxFilePath = ocxFilePath;
            _isSchema300 = isSchema300 ?? SchemaVersionHandler.IsSchema300(ocxFilePath, logger);
            Logger = logger;

            OcxSchemaReaderFactory = !_isSchema300
                ? new OcxReader287.OcxSchemaReaderFactory287(ocxFilePath, Logger)
                : new OcxReader300.OcxSchemaReaderFactory300(ocxFilePath, Logger);
        }


        public Vessel ReadVessel()
        {
            // A file without an OCX model gives null instead of a vessel.
            if(!OcxSchemaReaderFactory.HasOcxModel())
            {
                return null;
            }

            // Both branches call Read with the same arguments, but on VesselReader types from
            // different namespaces.
            return _isSchema300 ? 
                OcxSchemaReaderFactory.Create<OcxReader300.OcxSchemaReader.VesselReader>().Read(Logger, _filtering) : 
                OcxSchemaReaderFactory.Create<OcxReader.OcxSchemaReader.VesselReader>().Read(Logger, _filtering);
        }

        /// <summary>
        /// A rudder document holds semi-spade rudders and general rudder data where a model file holds its vessel;
        /// any other file gives null.
        /// </summary>
        public RudderDocument ReadRudder()
        {
            var rudders = new List<SemiSpadeRudder>();
            var rudderData = new List<GeneralRudderData>();
            string schemaVersion;
            // The top elements are walked without loading the model: a vessel is skipped over.
            using (var reader = XmlReader.Create(_ocxFilePath))
            {
                // MoveToContent places the reader on the root element, so schemaVersion is read
                // from the root (null if it is absent). The Read that follows steps to the root's
                // first child.
                reader.MoveToContent();
                schemaVersion = reader.GetAttribute("schemaVersion");
                reader.Read();
                // Skip moves past an element's whole subtree to the next node, so only direct
                // children of the root are examined. A rudder element nested deeper is not found.
                // The root's end tag is a non-element and is stepped over until EOF.
                while (!reader.EOF)
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        reader.Read();
                    }
                    else if (reader.LocalName == "SemiSpadeRudder")
                    {
                        // Only the id and name attributes are kept; the element's content is
                        // skipped.
                        rudders.Add(new SemiSpadeRudder { Id = reader.GetAttribute("id"), Name = reader.GetAttribute("name") });
                        reader.Skip();
                    }
                    else if (reader.LocalName == "GeneralRudderData")
                    {
                        // Child elements are matched by local name only, so any namespace works.
                        // Only the first match counts, and a missing child gives a null value.
                        var data = XElement.Load(reader.ReadSubtree());
                        rudderData.Add(new GeneralRudderData
                        {
                            RudderArrangement = data.Elements().FirstOrDefault(x => x.Name.LocalName == "RudderArrangement")?.Value,
                            RudderProfileType = data.Elements().FirstOrDefault(x => x.Name.LocalName == "RudderProfileType")?.Value
                        });
                        reader.Skip();
                    }
                    else
                    {
                        reader.Skip();
                    }
                }
            }

            // A file with neither element, for example one holding only a vessel, gives null.
            // Import relies on that null to continue down the vessel path.
            return rudders.Any() || rudderData.Any()
                ? new RudderDocument { SchemaVersion = schemaVersion, SemiSpadeRudder = rudders, GeneralRudderData = rudderData }
                : null;
        }

        /// <summary>
        /// Equipment is read only for schema 300 files; 287 files give null.
        /// </summary>
        public Equipments ReadEquipments()
        {
            return _isSchema300 ? 
                OcxSchemaReaderFactory.Create<EquipmentsReader>().Read() : 
                null;
        }

    }
}
