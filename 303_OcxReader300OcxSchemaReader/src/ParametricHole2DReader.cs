/*
 * Reads a schema 2D hole into the matching concept-model parametric hole and then copies the
 * hole's attributes onto the result. The variants are checked in a fixed order: rectangular,
 * symmetrical, parametric circle, super-elliptical. The first one present decides the reader, and
 * each reader is created from the factory on every call.
 */
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxConceptModel.Interfaces;
using OcxReader300.Interfaces;
using System;

namespace OcxReader300.OcxSchemaReader
{
    public class ParametricHole2DReader : OcxSchemaReaderBase
    {
        public OcxConceptModel.OcxConceptModel.ParametricHole2D ReadInMeters(Hole2DType dexHole2D)
        {
            var hole2D = ReadParametricHole2D(dexHole2D);
            ReadAttributes(dexHole2D, hole2D);
            return hole2D;
        }

        /// <summary>
        /// The order of the checks sets which variant wins if more than one is present. For
        /// example, a hole with both RectangularHole and ParametricCircle is read as rectangular.
        /// </summary>
        private OcxConceptModel.OcxConceptModel.ParametricHole2D ReadParametricHole2D(Hole2DType dexHole2D)
        {
            if (dexHole2D.RectangularHole.Exists)
            {
                var rectangularReader = ReaderFactory.Create<RectangularReader>();
                return ReadFirstItem(dexHole2D.RectangularHole, rectangularReader.ReadInMetersAction);
            }

            if (dexHole2D.SymmetricalHole.Exists)
            {
                var symmetricalReader = ReaderFactory.Create<SymmetricalHoleReader>();
                return ReadFirstItem(dexHole2D.SymmetricalHole, symmetricalReader.ReadInMetersAction);
            }

            if (dexHole2D.ParametricCircle.Exists)
            {
                var parametricCircleReader = ReaderFactory.Create<ParametricCircleReader>();
                // The circle reader is called directly on the first element and not through
                // ReadFirstItem.
                return parametricCircleReader.ReadInMeters(dexHole2D.ParametricCircle.First);
            }

            if (dexHole2D.SuperElliptical.Exists)
            {
                var superEllipticalReader = ReaderFactory.Create<SuperEllipticalReader>();
                return ReadFirstItem(dexHole2D.SuperElliptical, superEllipticalReader.ReadInMetersAction);
            }

            // Reached only when none of the four variants exists.
            throw new ArgumentException("Neither of ParametricHole2D types found.");
        }

        public ParametricHole2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
