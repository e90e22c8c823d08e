/*
 * Reads the seams of a SplitBy element, turning each seam's trace into a single curve and then
 * copying the seam's attributes.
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
    /// Reads the seams splitting a panel, each with its trace curve.
    /// </summary>
    public class SeamsReader : DexEntityReaderBase<SplitBy_T, List<Seam>>
    {
        protected override List<Seam> ReadData(SplitBy_T ocxSplitBy)
        {
            return ReadCollection<Seam_T, Seam>(ocxSplitBy.Seam, ReadSeam);
        }

        private Seam ReadSeam(Seam_T ocxSeam)
        {
            // A new curve reader is requested from the factory for every seam.
            var seam = new Seam { Curve = ReaderFactory.Create<OcxCurveReader>().ReadToSingleCurve(ocxSeam) };
            ReadAttributes(ocxSeam, seam);
            return seam;
        }

        public SeamsReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
        }
    }
}
