/*
 * Turns an OCX two-dimensional hole element into a ParametricHole2D shape, then reads the
 * element's attributes onto that shape. The shape comes from the first hole kind found
 * (rectangular, symmetrical, parametric circle or super-elliptical), and each kind is read by its
 * own reader from ReaderFactory.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OCX_Schema.ocx;
using System;
using System.Linq;


namespace OcxReader.OcxSchemaReader
{
   public class ParametricHole2DReader : OcxSchemaReaderBase
   {
        public ParametricHole2D ReadInMeters(Hole2DType dexHole2D)
        {
            ParametricHole2D hole2D = ReadParametricHole2D(dexHole2D);
            // Attributes are applied to the shape that was already built, so the shape must be
            // read first.
            ReadAttributes(dexHole2D, hole2D);

            return hole2D;
        }

        private ParametricHole2D ReadParametricHole2D(Hole2DType dexHole2D)
        {
            // The order of these checks sets precedence: if an element holds more than one hole
            // kind, only the earliest one in this order is read.
            if (dexHole2D.RectangularHole.Exists)
            {
                RectangularReader reader = ReaderFactory.Create<RectangularReader>();
                return ReadFirstItem<RectangularHole_T, Rectangular>(dexHole2D.RectangularHole, reader.ReadInMetersAction);
            }
            if (dexHole2D.SymmetricalHole.Exists)
            {
                SymmetricalHoleReader reader = ReaderFactory.Create<SymmetricalHoleReader>();
                return ReadFirstItem<SymmetricalHole_T, SymmetricalHole>(dexHole2D.SymmetricalHole, reader.ReadInMetersAction);
            }
            if (dexHole2D.ParametricCircle.Exists)
            {
                ParametricCircleReader reader = ReaderFactory.Create<ParametricCircleReader>();
                // The circle is read from its First item by calling the reader directly, not
                // through ReadFirstItem.
                return reader.ReadInMeters(dexHole2D.ParametricCircle.First);
            }
            if (dexHole2D.SuperElliptical.Exists)
            {
                SuperEllipticalReader reader = ReaderFactory.Create<SuperEllipticalReader>();
                return ReadFirstItem<SuperElliptical_T, SuperElliptical>(dexHole2D.SuperElliptical, reader.ReadInMetersAction);
            }

            // This is reached only when none of the four hole kinds exists on the element.
            throw new ArgumentException("Neither of ParametricHole2D types found.");
        }



        public ParametricHole2DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory = null)
            : base(dexDocumentContainer, factory) { }
    }
}
