/*
 * Builds a LiquidCargo from a schema LiquidCargo_T using a QuantityReader from the factory.
 * Density stays a plain quantity, carriage pressure is converted to MPa, and the cargo type
 * attribute is mapped to its enum.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Compartments;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    /// <summary>
    /// Reader for OCX concept model LiquidCargo.
    /// </summary>
    public class LiquidCargoReader : DexEntityReaderBase<LiquidCargo_T, LiquidCargo>
    {
        private QuantityReader QuantityReader { get; }

        public LiquidCargoReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        { 
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }

        protected override LiquidCargo ReadData(LiquidCargo_T ocxLiquidCargo)
        {
            // Density passes null and pressure passes 0 as ReadFirstItem's third argument. Without
            // a liquidCargoType attribute the type becomes Undefined_.
            var liquidCargo = new LiquidCargo
            {
                Density = this.ReadFirstItem(ocxLiquidCargo.Density, QuantityReader.ReadQuantityAction, null),

                CarriagePressureInMPa = this.ReadFirstItem(ocxLiquidCargo.CarriagePressure, QuantityReader.ReadPressureInMPaAction, 0),

                LiquidCargoType = ocxLiquidCargo.liquidCargoType.Exists() ? ocxLiquidCargo.liquidCargoType.EnumerationValue : liquidCargoTypeType.EnumValues.Undefined_
            };
            return liquidCargo;
        }
    }
}
