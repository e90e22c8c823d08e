/*
 * Reads a CutBy element into the model. Hole contours and the slot contour share one 2D hole
 * contour reader, and inner contours go through the 3D contour reader; both readers are made by
 * the factory in the constructor. Unlike most readers here, it copies no attributes.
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
    /// Reads the OCX CutBy: the holes, the slot contour and the inner contours.
    /// </summary>
    public class CutByReader : DexEntityReaderBase<CutBy_T, CutBy>
    {
        private readonly Hole2DContourReader _hole2DContourReader;
        private readonly Contour3DReader _contour3DReader;

        protected override CutBy ReadData(CutBy_T ocxCutBy)
        {
            // Only the first SlotContour is read, while every hole and inner contour is kept.
            return new CutBy
            {
                Hole2DContours = ReadCollection(ocxCutBy.Hole2DContour, _hole2DContourReader.ReadAction),
                SlotContour = ReadFirstItem(ocxCutBy.SlotContour, _hole2DContourReader.ReadAction),
                InnerContours = ReadCollection(ocxCutBy.InnerContour, _contour3DReader.ReadAction)
            };
        }

        public CutByReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _hole2DContourReader = ReaderFactory.Create<Hole2DContourReader>();
            _contour3DReader = ReaderFactory.Create<Contour3DReader>();
        }
    }
}
