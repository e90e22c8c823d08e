/*
 * Builds a BulkCargo concept object from one schema BulkCargo_T. It reads permeability, stowage
 * factor and angle of repose through a QuantityReader that the reader factory supplies in the
 * constructor, and it maps the bulk cargo type attribute.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Compartments;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    /// <summary>
    /// Reader for OCX concept model BulkCargo.
    /// </summary>
    public class BulkCargoReader : DexEntityReaderBase<BulkCargo_T, BulkCargo>
    {
        private QuantityReader QuantityReader { get; }

        public BulkCargoReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        { 
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }

        protected override BulkCargo ReadData(BulkCargo_T ocxBulkCargo)
        {
            // Permeability and stowage factor are read as plain quantities with null as
            // ReadFirstItem's third argument. Only the angle goes through the degree action, with
            // 0 instead. A missing bulkCargoType attribute yields Undefined_.
            var bulkCargo = new BulkCargo
            {
                Permeability = this.ReadFirstItem(ocxBulkCargo.Permeability, QuantityReader.ReadQuantityAction, null),

                StowageFactorInM3 = this.ReadFirstItem(ocxBulkCargo.StowageFactor, QuantityReader.ReadQuantityAction, null),

                AngleOfResponseInDeg = this.ReadFirstItem(ocxBulkCargo.AngleOfRepose, QuantityReader.ReadAngleInDegAction, 0),

                BulkCargoType = ocxBulkCargo.bulkCargoType.Exists() ? ocxBulkCargo.bulkCargoType.EnumerationValue : bulkCargoTypeType.EnumValues.Undefined_
            };
            return bulkCargo;
        }
    }
}
