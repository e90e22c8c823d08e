/*
 * Reads a Penetration_T by first reading it as a connection configuration and copying that result
 * into a derived Penetration. It then adds the penetration-only tightness and slot parameters.
 */
using System;

using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class PenetrationReader : OcxSchemaReaderBase
  {
    private ConnectionConfigurationReader ConnectionConfigurationReader { get; }

    private SlotReader SlotReader { get; }

    public Penetration Read(Penetration_T ocxPenetration)
    {
      var penetration =
        Tools.CopyToDerived.ToDerived<ConnectionConfiguration, Penetration>(InvokeAndHandleExceptions(ConnectionConfigurationReader.ReadAction, ocxPenetration), true);

      // If the wrapped read or the copy yields null, the method stops here and tightness and slot
      // are not read.
      if (penetration == null)
      {
        return null;
      }

      // A missing tightness attribute is treated as eNotTight.
      penetration.Tightness = ocxPenetration.tightness.Exists()
        ? ocxPenetration.tightness.EnumerationValue
        : tightnessType.EnumValues.eNotTight;
      penetration.SlotParameters = ReadFirstItem(ocxPenetration.SlotParameters, SlotReader.ReadAction, null);

      return penetration;
    }

    public Func<Penetration_T, Penetration> ReadAction => Read;

    public PenetrationReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
    {
      ConnectionConfigurationReader = ReaderFactory.Create<ConnectionConfigurationReader>();
      SlotReader = ReaderFactory.Create<SlotReader>();
    }
  }
}
