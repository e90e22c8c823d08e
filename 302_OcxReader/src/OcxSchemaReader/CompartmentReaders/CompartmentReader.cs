/*
 * Reads a schema Compartment_T into a Compartment by handing each child element to its own reader:
 * faces, properties, unit, bulk and liquid cargo, and an external geometry reference. The six
 * child readers come from the factory in the constructor and are reused for every compartment.
 * ReadData first builds the object under InvokeAndHandleExceptions and then applies the element's
 * attributes to that result.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.Compartments;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    public class CompartmentReader : DexEntityReaderBase<Compartment_T, Compartment>
    {
        private readonly CompartmentFaceReader _compartmentFaceReader;
        private readonly CompartmentPropertiesReader _compartmentPropertiesReader;
        private readonly UnitCargoReader _unitCargoReader;
        private readonly BulkCargoReader _bulkCargoReader;
        private readonly LiquidCargoReader _liquidCargoReader;
        private readonly ExternalGeometryRefReader _externalGeometryRefReader;


        protected override Compartment ReadData(Compartment_T dexSchemaCompartment)
        {
            // Attributes are applied only after the object exists, because ReadAttributes needs
            // the created Compartment as its target. The two overrides below give the type names
            // for error messages from the exception-handling path.
            var compartment = this.InvokeAndHandleExceptions(ReadCompartment, dexSchemaCompartment);
            ReadAttributes(dexSchemaCompartment, compartment);
            return compartment;
        }

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Compartment_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            return nameof(Compartment);
        }

        private Compartment ReadCompartment(Compartment_T ocxSchemaCompartment)
        {
            // Faces are read as a whole collection, while each other child element contributes
            // only its first item, so extra CompartmentProperties or cargo entries are not read. A
            // missing compartmentPurpose attribute gives Undefined_.
            var compartment = new Compartment
            {
                CompartmentFace = this.ReadCollection(ocxSchemaCompartment.CompartmentFace, _compartmentFaceReader.ReadAction),

                CompartmentPurpose = ocxSchemaCompartment.compartmentPurpose.Exists() ? ocxSchemaCompartment.compartmentPurpose.EnumerationValue : compartmentPurposeType.EnumValues.Undefined_,

                CompartmentProperties = this.ReadFirstItem(ocxSchemaCompartment.CompartmentProperties, _compartmentPropertiesReader.ReadAction),

                UnitCargo = this.ReadFirstItem(ocxSchemaCompartment.UnitCargo, _unitCargoReader.ReadAction),

                BulkCargo = this.ReadFirstItem(ocxSchemaCompartment.BulkCargo, _bulkCargoReader.ReadAction),

                LiquidCargo = this.ReadFirstItem(ocxSchemaCompartment.LiquidCargo, _liquidCargoReader.ReadAction),

                ExternalGeometryRef = this.ReadFirstItem(ocxSchemaCompartment.ExternalGeometryRef, _externalGeometryRefReader.ReadAction)
            };
            return compartment;
        }

        /// <summary>
        /// Every child reader must exist before ReadCompartment runs, so all six are created here
        /// from ReaderFactory.
        /// </summary>
        public CompartmentReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
            _compartmentFaceReader = ReaderFactory.Create<CompartmentFaceReader>();
            _compartmentPropertiesReader = ReaderFactory.Create<CompartmentPropertiesReader>();
            _unitCargoReader = ReaderFactory.Create<UnitCargoReader>();
            _bulkCargoReader = ReaderFactory.Create<BulkCargoReader>();
            _liquidCargoReader = ReaderFactory.Create<LiquidCargoReader>();
            _externalGeometryRefReader = ReaderFactory.Create<ExternalGeometryRefReader>();
        }
    }
}
