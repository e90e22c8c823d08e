/*
 * Reads a schema PhysicalProperties element into the concept model. The dry weight is converted to
 * kilograms through a cached QuantityReader, and the centre of gravity is converted to a point in
 * meters.
 */
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxConceptModel.Interfaces;
using OcxConceptModel.OcxConceptModel.Attributes;
using OcxReader300.Interfaces;

namespace OcxReader300.OcxSchemaReader
{
    public class PhysicalPropertiesReader : DexEntityReaderBase<PhysicalProperties_T, PhysicalProperties>
    {
        private QuantityReader QuantityReader { get; }

        public PhysicalPropertiesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }

        protected override PhysicalProperties ReadData(PhysicalProperties_T physicalProperties)
        {
            // Unlike QuantityReader, the point reader is fetched from the factory on every call.
            var point3DReader = ReaderFactory.Create<Point3DReader>();
            return new PhysicalProperties
            {
                DryWeightInKg = ReadFirstItem(physicalProperties.DryWeight, QuantityReader.ReadMassInKgAction),
                CenterOfGravity = ReadFirstItem(physicalProperties.CenterOfGravity, point3DReader.ReadInMetersAction)
            };
        }
    }
}
