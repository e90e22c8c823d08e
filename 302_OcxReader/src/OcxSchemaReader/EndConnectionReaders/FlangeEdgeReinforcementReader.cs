/*
 * Reads a flange edge reinforcement's width and radius, both in metres with 0 passed as the
 * fallback, unlike the millimetre lengths read by BracketParametersReader, which uses this reader
 * for its nested element. ReadAction lets callers hand Read to ReadFirstItem.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.ConnectionConfigurations;
using System;

namespace OcxReader.OcxSchemaReader.EndConnectionReaders
{
    public class FlangeEdgeReinforcementReader : OcxSchemaReaderBase
    {
        private QuantityReader QuantityReader { get; }

        public FlangeEdgeReinforcement Read(FlangeEdgeReinforcement_T ocxFlangeEdgeReinforcement)
        {
            return new FlangeEdgeReinforcement
            {
                FlangeWidthInMeters = ReadFirstItem(ocxFlangeEdgeReinforcement.FlangeWidth, QuantityReader.ReadLengthInMetersAction, 0),
                RadiusInMeters = ReadFirstItem(ocxFlangeEdgeReinforcement.Radius, QuantityReader.ReadLengthInMetersAction, 0),
            };
        }

        public Func<FlangeEdgeReinforcement_T, FlangeEdgeReinforcement> ReadAction => Read;

        public FlangeEdgeReinforcementReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
