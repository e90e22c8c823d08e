/*
 * Reads the vessel's reference surfaces. The unbounded geometry reader receives the whole
 * ReferenceSurfaces element, and its result becomes the only entry of Surface. Each surface
 * collection goes through the collection reader.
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
    /// Reads the vessel's reference surfaces: its unbounded surfaces and surface collections.
    /// </summary>
    public class ReferenceSurfacesReader : DexEntityReaderBase<ReferenceSurfaces_T, ReferenceSurfaces>
    {
        private readonly UnboundedGeometryReader _unboundedGeometryReader;
        private readonly SurfaceCollectionReader _surfaceCollectionReader;

        protected override ReferenceSurfaces ReadData(ReferenceSurfaces_T ocxReferenceSurfaces)
        {
            return new ReferenceSurfaces
            {
                Surface = new List<UnboundedGeometry> { _unboundedGeometryReader.ReadAction(ocxReferenceSurfaces) },
                SurfaceCollection = ReadCollection(ocxReferenceSurfaces.SurfaceCollection, _surfaceCollectionReader.ReadAction)
            };
        }

        public ReferenceSurfacesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _unboundedGeometryReader = ReaderFactory.Create<UnboundedGeometryReader>();
            _surfaceCollectionReader = ReaderFactory.Create<SurfaceCollectionReader>();
        }
    }
}
