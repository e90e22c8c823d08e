/*
 * Converts a schema FeatureCope_T into a FeatureCope model. Its height, length and radius are read
 * as millimetre lengths through a QuantityReader created in the constructor, with 0.0 passed as
 * the default for each quantity. ReadAction lets callers such as EndCutReader hand Read over as a
 * delegate.
 */
using System;

using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class FeatureCopeReader : OcxSchemaReaderBase
  {
    private QuantityReader QuantityReader { get; }

    public FeatureCope Read(FeatureCope_T ocxFeatureCope)
    {
      return new FeatureCope
      {
        CopeHeightInMm = ReadFirstItem(ocxFeatureCope.CopeHeight, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        CopeLengthInMm = ReadFirstItem(ocxFeatureCope.CopeLength, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        CopeRadiusInMm = ReadFirstItem(ocxFeatureCope.CopeRadius, QuantityReader.ReadLengthInMillimetersAction, 0.0)
      };
    }

    public Func<FeatureCope_T, FeatureCope> ReadAction => Read;

    public FeatureCopeReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
    {
      QuantityReader = ReaderFactory.Create<QuantityReader>();
    }
  }
}
