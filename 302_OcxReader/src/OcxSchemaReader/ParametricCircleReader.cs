/*
 * Converts an OCX parametric circle into the concept model circle, taking only its diameter as a
 * length in meters through a QuantityReader obtained from the reader factory in the constructor.
 */
using OcxReader.Interfaces;
using OCX_Schema.ocx;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// The geometry reader reading OCX_Schema.ocx.ParametricCircle_T into OcxConceptModel.ParametricCircle.
    /// All read values are converted to meter.
    /// </summary>
    public class ParametricCircleReader : OcxSchemaReaderBase
    {
        #region Properties

        private QuantityReader QuantityReader { get; }

        #endregion

        #region Reading methods

        public ConceptModel.ParametricCircle ReadInMeters(ParametricCircle_T dexCircle)
        {
            // Only the first Diameter item is read, converted by ReadLengthInMetersAction, which
            // scales the numeric value by the multiplier for its unit.
            return new ConceptModel.ParametricCircle
            {
                Diameter = ReadFirstItem(dexCircle.Diameter, QuantityReader.ReadLengthInMetersAction)
            };
        }
        #endregion

        #region Constructor

        public ParametricCircleReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory):
            base(dexDocumentContainer, factory)
        {
            this.QuantityReader = ReaderFactory.Create<QuantityReader>();
        }

        #endregion
    }
}
