/*
 * Turns a schema unit-cargo element into a UnitCargo concept object, carrying over only its cargo
 * type.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.Compartments;
namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    public class UnitCargoReader : DexEntityReaderBase<UnitCargo_T, UnitCargo>
    {
        public UnitCargoReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }

        protected override UnitCargo ReadData(UnitCargo_T ocxUnitCargo) => new UnitCargo()
        {
            UnitCargoType = (unitCargoTypeType.EnumValues)(ocxUnitCargo.unitCargoType.Exists() ? (int)ocxUnitCargo.unitCargoType.EnumerationValue : -1)
        };
    }
}
