/*
 * Reads a LugPlateRef_T into a LugPlateRef model that holds the referenced plate's local ref, GUID
 * ref, ref type and two millimetre lengths. The public Read does not build the object itself.
 * Instead it passes the private ReadLugPlateRef delegate to InvokeAndHandleExceptions, so the
 * object is built inside that base-class wrapper.
 */
using System;

using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class LugPlateRefReader : OcxSchemaReaderBase
  {
    private QuantityReader QuantityReader { get; }

    public LugPlateRef Read(LugPlateRef_T ocxLugPlateRef)
    {
      return InvokeAndHandleExceptions(ReadLugPlateRefAction, ocxLugPlateRef);
    }

    public Func<LugPlateRef_T, LugPlateRef> ReadAction => Read;

    private LugPlateRef ReadLugPlateRef(LugPlateRef_T ocxLugPlateRef)
    {
      return new LugPlateRef
      {
        LocalRef = ocxLugPlateRef.localRef.Exists() ? ocxLugPlateRef.localRef.Value : string.Empty,
        GuidRef = ocxLugPlateRef.GUIDRef.Exists() ? ocxLugPlateRef.GUIDRef.Value : string.Empty,
        RefType = ocxLugPlateRef.refType.Exists()
          ? ocxLugPlateRef.refType.EnumerationValue
          : refTypeType.EnumValues.eNotDefined,
        DistanceAboveInMm = ReadFirstItem(ocxLugPlateRef.DistanceAbove, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        WeldLegLengthInMm = ReadFirstItem(ocxLugPlateRef.ConnectionLength, QuantityReader.ReadLengthInMillimetersAction, 0.0),
      };
    }

    /// <summary>
    /// Exposes the private builder as a delegate so that Read can hand it to the wrapper.
    /// </summary>
    private Func<LugPlateRef_T, LugPlateRef> ReadLugPlateRefAction => ReadLugPlateRef;

    public LugPlateRefReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
    {
      QuantityReader = ReaderFactory.Create<QuantityReader>();
    }
  }
}
