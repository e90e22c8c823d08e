/*
 * Reads a rectangular hole's height, width and fillet radius in metres, each from the first
 * element of its list, through the quantity reader made by the factory. Other readers reach it
 * through the ReadInMetersAction delegate, since the reading method is private.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads an OCX rectangular hole, lengths in metres.
    /// </summary>
    public class RectangularReader : OcxSchemaReaderBase
    {
        private QuantityReader QuantityReader { get; }

        private Rectangular ReadInMeters(RectangularHole_T hole)
        {
            return new Rectangular
            {
                Height = ReadFirstItem(hole.Height, QuantityReader.ReadLengthInMetersAction),
                Width = ReadFirstItem(hole.Width, QuantityReader.ReadLengthInMetersAction),
                FilletRadius = ReadFirstItem(hole.FilletRadius, QuantityReader.ReadLengthInMetersAction)
            };
        }

        /// <summary>
        /// Each access creates a new delegate bound to this instance.
        /// </summary>
        public Func<RectangularHole_T, Rectangular> ReadInMetersAction => ReadInMeters;

        public RectangularReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
