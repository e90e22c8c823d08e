/*
 * Converts an OCX symmetrical hole into its concept object, reading height and width in metres
 * through the shared QuantityReader.
 */
using System;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    public class SymmetricalHoleReader : OcxSchemaReaderBase
    {
        private QuantityReader QuantityReader { get; }

        /// <summary>
        /// Each dimension is the first matching element, converted through the metre length action.
        /// </summary>
        private SymmetricalHole ReadInMeters(SymmetricalHole_T hole)
        {
            return new SymmetricalHole
            {
                Height = ReadFirstItem(hole.Height, QuantityReader.ReadLengthInMetersAction),
                Width  = ReadFirstItem(hole.Width, QuantityReader.ReadLengthInMetersAction)
            };
            
        }

        /// <summary>
        /// Delegate form of ReadInMeters, for use with first-item and collection helpers.
        /// </summary>
        public Func<SymmetricalHole_T, SymmetricalHole> ReadInMetersAction => ReadInMeters;

        public SymmetricalHoleReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
