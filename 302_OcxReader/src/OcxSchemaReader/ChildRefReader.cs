/*
 * Turns a schema ChildRef_T element into an OcxItemPtr. It first reads the shared reference
 * attributes into an EntityRefBase, then converts that to the derived pointer type with ToDerived,
 * and finally sets the reference type.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader.OcxSchemaReader
{
    public class ChildRefReader : DexEntityReaderBase<ChildRef_T, OcxItemPtr>
    {
        protected override OcxItemPtr ReadData(ChildRef_T dexOcxItemPtr)
        {
            EntityRefBase baseEntity = new EntityRefBase();
            ReadAttributes(dexOcxItemPtr, baseEntity);
            OcxItemPtr entity = baseEntity.ToDerived<EntityRefBase, OcxItemPtr>(true);

            // If refType is absent, RefType becomes the enum cast of -1 and EnumerationValue is
            // not read.
            entity.RefType = dexOcxItemPtr.refType.Exists() ? (OCX_Schema.ocx.refTypeType.EnumValues) dexOcxItemPtr.refType.EnumerationValue : (OCX_Schema.ocx.refTypeType.EnumValues) (-1);

            return entity;
        }

        public ChildRefReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
