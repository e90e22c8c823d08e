/*
 * Reads a section reference's U and V offsets from the first quantity of each, converted to
 * millimetres, then copies its attributes. The quantity reader is made once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the reference to a bar section with its U and V offsets in millimetres.
    /// </summary>
    public class SectionRefReader : DexEntityReaderBase<SectionRef_T, SectionRef>
    {
        private readonly QuantityReader _quantityReader;

        protected override SectionRef ReadData(SectionRef_T ocxSectionRef)
        {
            // Offsets are in millimetres, unlike the metre-based geometry readers.
            var sectionRef = new SectionRef
            {
                OffsetUInMm = ReadFirstItem(ocxSectionRef.OffsetU, _quantityReader.ReadLengthInMillimetersAction),
                OffsetVInMm = ReadFirstItem(ocxSectionRef.OffsetV, _quantityReader.ReadLengthInMillimetersAction)
            };
            ReadAttributes(ocxSectionRef, sectionRef);
            return sectionRef;
        }

        public SectionRefReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _quantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
