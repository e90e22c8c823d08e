/*
 * Reads OCX physical properties into the concept model, taking the first dry weight as a mass in
 * kilograms and the first centre of gravity as a point in meters. Both conversions go through
 * QuantityReader, directly or via Point3DReader.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.Attributes;
using OCX_Schema.ocx;
using ConceptModel = OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the OCX PhysicalProperties object into the PhysicalProperties concept model.
    /// </summary>
    public class PhysicalPropertiesReader : DexEntityReaderBase<PhysicalProperties_T, ConceptModel.Attributes.PhysicalProperties>
    {
        #region Variables
        private QuantityReader QuantityReader { get; }
        #endregion
        #region Constructor

        public PhysicalPropertiesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory):
            base(dexDocumentContainer, factory)
        {
            this.QuantityReader = this.ReaderFactory.Create<QuantityReader>();
        }

        #endregion

        #region Reading methods

        protected override ConceptModel.Attributes.PhysicalProperties ReadData(PhysicalProperties_T physicalProperties)
        {
            // The point reader is requested from the factory on every call instead of being kept
            // in a field like QuantityReader.
            var pointReader = ReaderFactory.Create<Point3DReader>();
            return new ConceptModel.Attributes. PhysicalProperties
            {
                DryWeightInKg = ReadFirstItem(physicalProperties.DryWeight, QuantityReader.ReadMassInKgAction),
                CenterOfGravity = ReadFirstItem(physicalProperties.CenterOfGravity, pointReader.ReadInMetersAction)
            };
        }

        #endregion
    }
}
