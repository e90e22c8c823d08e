/*
 * Maps a schema external-geometry reference to an ExternalGeometryRef that holds the external
 * reference text and the geometry format. Both attributes are optional, so each is checked with
 * Exists() and given a default when absent.
 */
using ocx = OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    public class ExternalGeometryRefReader : DexEntityReaderBase<ocx.ExternalGeometryRef_T, ExternalGeometryRef>
    {
        protected override ExternalGeometryRef ReadData(ocx.ExternalGeometryRef_T ocxExternalGeometryRef)
        {

            // A missing externalRef becomes an empty string and a missing geometryFormat becomes
            // the Invalid enumeration value. Callers therefore test for these defaults rather than
            // for absent attributes.
            return new ExternalGeometryRef
            {
                ExternalRef = ocxExternalGeometryRef.externalRef.Exists() ? ocxExternalGeometryRef.externalRef.Value : string.Empty,
                GeometryFormat = ocxExternalGeometryRef.geometryFormat.Exists() ? ocxExternalGeometryRef.geometryFormat.EnumerationValue : ocx.geometryFormatType.EnumValues.Invalid
            };
        }

        public ExternalGeometryRefReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
