/*
 * Converts an OCX super-elliptical shape into its concept object. Height and width go through the
 * shared QuantityReader in metres, and the exponent attribute is copied unchanged.
 */
using System;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    public class SuperEllipticalReader : OcxSchemaReaderBase
    {
        private QuantityReader QuantityReader { get; }

        /// <summary>
        /// The exponent is taken straight from the attribute's Value with no unit conversion,
        /// unlike Height and Width.
        /// </summary>
        private SuperElliptical ReadInMeters(SuperElliptical_T superElliptical)
        {
            return new SuperElliptical
            {
                Height = ReadFirstItem(superElliptical.Height, QuantityReader.ReadLengthInMetersAction),
                Width  = ReadFirstItem(superElliptical.Width, QuantityReader.ReadLengthInMetersAction),
                Exponent = superElliptical.exponent.Value
            };
            
        }

        /// <summary>
        /// Exposes ReadInMeters as a delegate, so callers can pass it to collection and first-item
        /// helpers.
        /// </summary>
        public Func<SuperElliptical_T, SuperElliptical> ReadInMetersAction => ReadInMeters;

        public SuperEllipticalReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
