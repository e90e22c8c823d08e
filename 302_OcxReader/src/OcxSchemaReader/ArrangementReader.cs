/*
 * Builds a concept-model Arrangement from a schema Arrangement_T. ReadData runs the construction
 * through the base class's exception wrapper, then reads attributes onto the result. Compartment
 * and physical space lists are converted item by item by two child readers, which the constructor
 * takes from the factory so they exist before any ReadData call.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Compartments;
using OcxReader.OcxSchemaReader.CompartmentReaders;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    public class ArrangementReader : DexEntityReaderBase<Arrangement_T, Arrangement>
    {
        private readonly CompartmentReader _compartmentReader;
        private readonly PhysicalSpaceReader _physicalSpaceReader;

        protected override Arrangement ReadData(Arrangement_T dexSchemaArrangement)
        {
            // ReadArrangement is passed as a delegate so the base wrapper decides how its failures
            // are handled.
            var arrangement = InvokeAndHandleExceptions(ReadArrangement, dexSchemaArrangement, null);
            // Attributes are read after construction, onto whatever object the wrapper returned.
            ReadAttributes(dexSchemaArrangement, arrangement);
            return arrangement;
        }

        /// <summary>
        /// Supplies the schema type's full name to the base class's error messages.
        /// </summary>
        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(Arrangement_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            return "Arrangement";
        }

        private Arrangement ReadArrangement(Arrangement_T ocxSchemaArrangement)
        {
            // Each collection goes through ReadCollection with the matching child reader's
            // ReadAction.
            return new Arrangement()
            {
                Compartment = ReadCollection<Compartment_T, Compartment>(ocxSchemaArrangement.Compartment, _compartmentReader.ReadAction),
                PhysicalSpace = ReadCollection<PhysicalSpace_T, PhysicalSpace>(ocxSchemaArrangement.PhysicalSpace, _physicalSpaceReader.ReadAction)
            };
        }

        public ArrangementReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            // ReaderFactory comes from the base constructor, which has already run by this point.
            _compartmentReader =  ReaderFactory.Create<CompartmentReader>();
            _physicalSpaceReader = ReaderFactory.Create<PhysicalSpaceReader>();
        }
    }
}
