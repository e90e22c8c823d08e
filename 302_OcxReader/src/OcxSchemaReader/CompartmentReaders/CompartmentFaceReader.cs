/*
 * Converts a schema CompartmentFace_T into a CompartmentFace that holds a boundary contour and a
 * surface. ReadData sends the work through InvokeAndHandleExceptions, and the two type-name
 * overrides supply the names used in that path's error messages. The contour and geometry readers
 * come from the reader factory in the constructor and are reused for every face.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel.Compartments;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader.CompartmentReaders
{
    public class CompartmentFaceReader : DexEntityReaderBase<CompartmentFace_T, CompartmentFace>
    {
        private readonly Contour3DReader _contour3DReader;
        private readonly UnboundedGeometryReader _unboundedGeometryReader;

        protected override CompartmentFace ReadData(CompartmentFace_T dexSchemaCompartmentFace)
        {
            return this.InvokeAndHandleExceptions(ReadCompartmentFace, dexSchemaCompartmentFace);
        }

        protected override string ErrorMessageOcxSchemaObjectType()
        {
            return typeof(CompartmentFace_T).ToString();
        }

        protected override string ErrorMessageObjectType()
        {
            return nameof(CompartmentFace);
        }

        private CompartmentFace ReadCompartmentFace(CompartmentFace_T dexSchemaCompartmentFace)
        {
            // The boundary takes only the first FaceBoundaryCurve. The surface reader is handed
            // the whole face object rather than a child element of it.
            var compartmentFace = new CompartmentFace
            {
                FaceBoundaryCurve = this.ReadFirstItem(dexSchemaCompartmentFace.FaceBoundaryCurve, _contour3DReader.ReadAction, null),
                Surface = _unboundedGeometryReader.ReadAction(dexSchemaCompartmentFace),
            };

            return compartmentFace;
        }

        public CompartmentFaceReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
            _unboundedGeometryReader = ReaderFactory.Create<UnboundedGeometryReader>();
        }
    }
}
