/*
 * Builds a concept-model ParametricCircle whose only member, Diameter, is read from the schema
 * circle and converted to meters by a cached QuantityReader.
 */
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxConceptModel.Interfaces;
using OcxReader300.Interfaces;

namespace OcxReader300.OcxSchemaReader
{
    public class ParametricCircleReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Created once in the constructor and reused for every circle.
        /// </summary>
        private QuantityReader QuantityReader { get; }

        public OcxConceptModel.OcxConceptModel.ParametricCircle ReadInMeters(ParametricCircle_T dexCircle)
        {
            return new OcxConceptModel.OcxConceptModel.ParametricCircle
            {
                Diameter = ReadFirstItem(dexCircle.Diameter, QuantityReader.ReadLengthInMetersAction)
            };
        }

        public ParametricCircleReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
