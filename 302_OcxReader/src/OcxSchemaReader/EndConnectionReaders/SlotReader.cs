/*
 * Reads SlotParameters_T into a Slot model. The flag and slot type come from attributes with
 * defaults, and five millimetre lengths go through QuantityReader. Every LugPlateRef child is read
 * by LugPlateRefReader into a collection.
 */
using System;

using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class SlotReader : OcxSchemaReaderBase
  {
    private QuantityReader QuantityReader { get; }

    private LugPlateRefReader LugPlateRefReader { get; }

    /// <summary>
    /// Used when the slotType attribute is absent, so such a slot reads as eOpen.
    /// </summary>
    private slotTypeType.EnumValues DefaultSlotType { get; } = slotTypeType.EnumValues.eOpen;

    public Slot Read(SlotParameters_T ocxSlot)
    {
      return new Slot
      {
        Asymmetric = !ocxSlot.asymmetric.Exists() || ocxSlot.asymmetric.Value,
        SlotType = ocxSlot.slotType.Exists() ? ocxSlot.slotType.EnumerationValue : DefaultSlotType,
        HeightInMm = ReadFirstItem(ocxSlot.Height, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        WidthInMm = ReadFirstItem(ocxSlot.Width, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        UpperRadiusInMm = ReadFirstItem(ocxSlot.UpperRadius, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        LowerRadiusInMm = ReadFirstItem(ocxSlot.LowerRadius, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        ConnectionLengthInMm =
          ReadFirstItem(ocxSlot.ConnectionLength, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        LugPlateRef = ReadCollection(ocxSlot.LugPlateRef, LugPlateRefReader.ReadAction)
      };
    }

    public Func<SlotParameters_T, Slot> ReadAction => Read;

    public SlotReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
    {
      QuantityReader = ReaderFactory.Create<QuantityReader>();
      LugPlateRefReader = ReaderFactory.Create<LugPlateRefReader>();
    }
  }
}
