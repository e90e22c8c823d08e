/*
 * Maps a schema EndCut_T into an EndCut model. Cope features are delegated to FeatureCopeReader,
 * and lengths and angles to QuantityReader; both readers are created once in the constructor.
 */
using System;

using OCX_Schema.ocx;

using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
  public class EndCutReader : OcxSchemaReaderBase
  {
    private QuantityReader QuantityReader { get; }

    private FeatureCopeReader FeatureCopeReader { get; }

    public EndCut Read(EndCut_T ocxEndCut)
    {
      return new EndCut
      {
        Sniped = ocxEndCut.sniped.Exists() && ocxEndCut.sniped.Value,
        SymmetricFlange = ocxEndCut.symmetricFlange.Exists() && ocxEndCut.symmetricFlange.Value,
        FeatureCope = ReadFirstItem(ocxEndCut.FeatureCope, FeatureCopeReader.ReadAction, null),
        CutbackDistanceInMm = ReadFirstItem(ocxEndCut.CutbackDistance, QuantityReader.ReadLengthInMillimetersAction, 0.0),
        WebCutBackAngleInDeg = ReadFirstItem(ocxEndCut.WebCutBackAngle, QuantityReader.ReadAngleInDegAction, 0.0),
        FlangeCutBackAngleInDeg = ReadFirstItem(ocxEndCut.FlangeCutBackAngle, QuantityReader.ReadAngleInDegAction, 0.0)
      };
    }

    public Func<EndCut_T, EndCut> ReadAction => Read;

    public EndCutReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
    {
      QuantityReader = ReaderFactory.Create<QuantityReader>();
      FeatureCopeReader = ReaderFactory.Create<FeatureCopeReader>();
    }
  }
}
