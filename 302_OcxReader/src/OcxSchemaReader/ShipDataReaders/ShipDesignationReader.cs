/*
 * Reads a schema ship designation into the concept model's ShipDesignation. It plugs into
 * DexEntityReaderBase by overriding ReadData, which copies four optional text attributes. It also
 * supplies the two type names the base uses in its error messages.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ShipData;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
    public class ShipDesignationReader : DexEntityReaderBase<ShipDesignation_T, ShipDesignation>
    {
        protected override ShipDesignation ReadData(ShipDesignation_T ocxShipDesignation)
        {
            // Each attribute falls back to string.Empty when absent. A missing value therefore
            // cannot be told apart from one given as an empty string.
            return new ShipDesignation()
            {
                ShipName = ocxShipDesignation.shipName.Exists() ? ocxShipDesignation.shipName.Value : string.Empty,
                CallSign = ocxShipDesignation.callSign.Exists() ? ocxShipDesignation.callSign.Value : string.Empty,
                NumberIMO = ocxShipDesignation.numberIMO.Exists() ? ocxShipDesignation.numberIMO.Value : string.Empty,
                ShipType = ocxShipDesignation.shipType.Exists() ? ocxShipDesignation.shipType.Value : string.Empty
            };
        }
        protected override string ErrorMessageObjectType() { return "ShipDesignation"; }
        /// <summary>
        /// typeof(...).ToString() gives the namespace-qualified name of the schema class, so error
        /// messages name the exact generated type, not only the concept name.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType() { return typeof(ShipDesignation_T).ToString(); }

        public ShipDesignationReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
        }
    }
}
