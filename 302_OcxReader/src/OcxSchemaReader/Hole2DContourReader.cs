/*
 * Builds a Hole2DContour from its schema element. The referenced hole is resolved through a
 * Hole2DReader and the transformation through a TransformationReader, both created by the reader
 * factory, and attributes are then copied onto the result. A contour without a hole reference
 * fails with a DataException instead of yielding an empty contour.
 */
using OcxReader.OcxConceptModel;
using OcxReader.Interfaces;
using OcxReader.ExtensionMethods;
using OCX_Schema.ocx;
using System.Data;

namespace OcxReader.OcxSchemaReader
{
    public class Hole2DContourReader : DexEntityReaderBase<Hole2DContour_T, OcxReader.OcxConceptModel.Hole2DContour>
    {
        protected override OcxReader.OcxConceptModel.Hole2DContour ReadData(Hole2DContour_T dexHole2DContour)
        {
            var result = ReadHole2DContour(dexHole2DContour);
            ReadAttributes(dexHole2DContour, result);
            return result;
        }

        private OcxReader.OcxConceptModel.Hole2DContour ReadHole2DContour(Hole2DContour_T dexHole2DContour)
        {
            OcxReader.OcxConceptModel.Hole2D hole2
                = null;
            OcxReader.OcxConceptModel.Transformation transformation
                = null;

            if (dexHole2DContour.HoleRef.Exists)
            {
                var hole2DReader = ReaderFactory.Create<Hole2DReader>();
                var transformationReader = ReaderFactory.Create<TransformationReader>();               
                // Both lookups run only when a hole reference exists, so the transformation is
                // never read on its own. Each reader's ReadAction delegate is handed to
                // ReadFirstItem.
                hole2 = ReadFirstItem(dexHole2DContour.HoleRef, hole2DReader.ReadAction);
                transformation = ReadFirstItem(dexHole2DContour.Transformation, transformationReader.ReadAction);
            }
            else
            {
                ThrowNoHoleDefinitionException(dexHole2DContour);
            }

            return new OcxReader.OcxConceptModel.Hole2DContour { Hole2D = hole2, Transformation = transformation };
        }

        private static void ThrowNoHoleDefinitionException(GeometryRepresentation_T dexHole2DContour)
        {
            // If GUIDRef is null, the GUID is left out of the message, because interpolating null
            // gives an empty string.
            throw new DataException($"No definition of hole for Hole2DContour {dexHole2DContour.GUIDRef?.GetValue()}.");
        }

        public Hole2DContourReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
