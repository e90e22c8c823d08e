/*
 * Converts a schema edge-curve reference into an item pointer whose reference type is taken
 * straight from the element's refType enumeration.
 */
using ocx = OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    public class EdgeCurveRefReader: DexEntityReaderBase<ocx.EdgeCurveRef_T,OcxItemPtr>
    {

        protected override OcxItemPtr ReadData(ocx.EdgeCurveRef_T ocxEdgeCurveRef)
        {
            var itemPtr = new OcxItemPtr
            {
                RefType = ocxEdgeCurveRef.refType.EnumerationValue
            };
            // Runs after RefType is set, so the inherited attribute step receives a pointer that
            // already carries its type.
            ReadAttributes(ocxEdgeCurveRef,itemPtr);
            return itemPtr;
        }

        public EdgeCurveRefReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
