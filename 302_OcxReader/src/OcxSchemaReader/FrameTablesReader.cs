/*
 * Reads a coordinate system's frame tables into the model. The X planes go through their own
 * reader, while the Y and Z planes share one reader. Both readers are made by the factory in the
 * constructor, and every element of each list is read.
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
    /// Reads the X, Y and Z reference plane tables of a coordinate system.
    /// </summary>
    public class FrameTablesReader : DexEntityReaderBase<FrameTables_T, FrameTables>
    {
        private readonly XRefPlanesReader _xRefPlanesReader;
        private readonly RefPlanesReader _refPlanesReader;

        protected override FrameTables ReadData(FrameTables_T ocxFrameTables)
        {
            // Attributes of the frame tables element itself are not copied.
            return new FrameTables
            {
                XRefPlanes = ReadCollection(ocxFrameTables.XRefPlanes, _xRefPlanesReader.ReadAction),
                YRefPlanes = ReadCollection(ocxFrameTables.YRefPlanes, _refPlanesReader.ReadAction),
                ZRefPlanes = ReadCollection(ocxFrameTables.ZRefPlanes, _refPlanesReader.ReadAction)
            };
        }

        public FrameTablesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _xRefPlanesReader = ReaderFactory.Create<XRefPlanesReader>();
            _refPlanesReader = ReaderFactory.Create<RefPlanesReader>();
        }
    }
}
