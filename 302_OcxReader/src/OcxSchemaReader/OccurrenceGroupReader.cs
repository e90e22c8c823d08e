/*
 * Reads an occurrence group: its own occurrences, its attributes, and then its nested groups.
 * Nested groups are read recursively with this same reader.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.DesignView;

namespace OcxReader.OcxSchemaReader
{
  public class OccurrenceGroupReader : DexEntityReaderBase<OccurrenceGroup_T, OccurrenceGroup>
  {
    private OccurrenceReader OccurrenceReader { get; }

    protected override OccurrenceGroup ReadData(OccurrenceGroup_T dexOccurrenceGroup)
    {
      var occurrenceGroup = new OccurrenceGroup()
      {
        Occurrences = ReadCollection<Occurrence_T, Occurrence>(dexOccurrenceGroup.Occurrence, OccurrenceReader.ReadAction)
      };
      
      ReadAttributes(dexOccurrenceGroup, occurrenceGroup);

      // Passing this reader's own ReadAction makes the read recursive, so nesting of any depth is
      // followed. Children are attached only after the parent's attributes are read.
      var childOccurrenceGroups = ReadCollection<OccurrenceGroup_T, OccurrenceGroup>(dexOccurrenceGroup.OccurrenceGroup, ReadAction);
      occurrenceGroup.OccurrenceGroups = childOccurrenceGroups;

      return occurrenceGroup;
    }

    public OccurrenceGroupReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
    {
      OccurrenceReader = ReaderFactory.Create<OccurrenceReader>();
    }
  }
}
