/*
 * Reads the equipment items of an OCX 3.0 vessel as plain entities. Read wraps the vessel node's
 * Equipment child elements in an element list. ReadEquipment turns each one into an EntityBase
 * that carries only the attributes ReadAttributes copies.
 */
using Altova.Xml;
using OCX_Schema.ocx;
using OcxConceptModel.OcxConceptModel.Equipment;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxSchemaReader;

namespace OcxReader300.OcxSchemaReader.EquipmentReaders
{
    /// <summary>
    /// Reads the equipment items of an OCX 3.0 vessel with their id, name and GUID.
    /// </summary>
    public class EquipmentsReader : OcxSchemaReaderBase
    {
        public EquipmentsReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory readerFactory) : base(dexDocumentContainer, readerFactory)
        {
        }

        public Equipments Read()
        {
            // The list is built directly over the child elements named Equipment; when there is no
            // vessel, a null node is passed.
            var items = new ElementList<Equipment_T>(DexDocumentContainer.Vessel?.Node, "Equipment", n => new Equipment_T(n));
            return new Equipments { Equipment = ReadCollection<Equipment_T, EntityBase>(items, ReadEquipment) };
        }

        private EntityBase ReadEquipment(Equipment_T ocxEquipment)
        {
            // No equipment data beyond the attributes is read.
            var equipment = new EntityBase();
            ReadAttributes(ocxEquipment, equipment);
            return equipment;
        }
    }
}
