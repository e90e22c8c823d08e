/*
 * Reads one occurrence into an Occurrence model with its child references and its instance
 * reference. The instance reference is first read into a plain EntityRefBase, then copied into an
 * OcxItemPtr, and finally given the occurrence's reference type.
 */
using OCX_Schema.ocx;
using OcxReader.ExtensionMethods;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using OcxReader.OcxConceptModel.DesignView;
using OcxReader.OcxSchemaReader.AttributesReaders;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader.OcxSchemaReader
{
  public class OccurrenceReader : DexEntityReaderBase<Occurrence_T, Occurrence>
  {
    private OcxItemPtrReader OcxItemPtrReader { get; }
    private ChildRefReader ChildRefReader { get; }

    protected override Occurrence ReadData(Occurrence_T dexOccurrence)
    {
      var occurrence = new Occurrence()
      {
        ChildRef = ReadCollection<ChildRef_T, OcxItemPtr>(dexOccurrence.ChildRef, this.ChildRefReader.ReadAction)
      };

      var entityRef = new EntityRefBase();
      // EntityRefReader fills the freshly created entityRef from the occurrence element.
      new EntityRefReader(entityRef, dexOccurrence).Read();
      // The base reference is copied into the derived OcxItemPtr type so that RefType can be set
      // on it next.
      occurrence.InstanceRef = CopyToDerived.ToDerived<EntityRefBase, OcxItemPtr>(entityRef, true);
      // When refType is absent, RefType is set to Invalid instead of being left at its default.
      occurrence.InstanceRef.RefType = dexOccurrence.refType.Exists() ? dexOccurrence.refType.EnumerationValue : OCX_Schema.ocx.refTypeType.EnumValues.Invalid; 

      ReadAttributes(dexOccurrence, occurrence);

      return occurrence;
    }

    public OccurrenceReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      OcxItemPtrReader = ReaderFactory.Create<OcxItemPtrReader>();
      // Both helper readers come from the same factory that built this reader.
      ChildRefReader = ReaderFactory.Create<ChildRefReader>();
    }
  }
}
