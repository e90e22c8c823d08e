/*
 * Reads schema statutory data into the concept model through the DexEntityReaderBase hooks.
 * ReadData copies the port registration and flag state, and the two overrides name the concept and
 * schema types for error messages.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ShipData;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader.ShipDataReaders
{
    public class StatutoryDataReader : DexEntityReaderBase<StatutoryData_T, StatutoryData>
    {
        protected override StatutoryData ReadData(StatutoryData_T ocxStatutoryData)
        {
            // An absent attribute becomes string.Empty, so both properties are filled even when
            // the source element omits them.
            return new StatutoryData()
            {
                PortRegistration = ocxStatutoryData.portRegistration.Exists() ? ocxStatutoryData.portRegistration.Value : string.Empty,
                FlagState = ocxStatutoryData.flagState.Exists() ? ocxStatutoryData.flagState.Value : string.Empty
            };
        }
        protected override string ErrorMessageObjectType() { return "StatutoryData"; }
        /// <summary>
        /// The full name of the generated class is used here, and the plain concept name is used
        /// above.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType() { return typeof(StatutoryData_T).ToString(); }

        public StatutoryDataReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
        }
    }
}
