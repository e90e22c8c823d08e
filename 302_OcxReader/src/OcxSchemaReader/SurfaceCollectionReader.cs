/*
 * Reads an OCX surface collection into a SurfaceCollection holding an UnboundedGeometry.
 * ReadSurfaces sends each surface kind to its own sub-reader, and the constructor creates those
 * sub-readers once for reuse. Read wraps only the geometry step in InvokeAndHandleExceptions, then
 * sets the GUID reference and reads attributes onto the finished object.
 */
using System;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    public class SurfaceCollectionReader : OcxSchemaReaderBase
    {
        private readonly NurbsSurfaceReader _nurbsSurfaceReader;
        private readonly Plane3DReader _plane3DReader;
        private readonly Cylinder3DReader _cylinder3DReader;
        private readonly Cone3DReader _cone3DReader;
        private readonly ExtrudedSurfaceReader _extrudedSurfaceReader;
        private readonly Sphere3DReader _sphere3DReader;

        /// <summary>
        /// The GUID reference becomes an empty string when the attribute is absent, not null.
        /// Attributes are read after construction because ReadAttributes needs the target object.
        /// </summary>
        private SurfaceCollection Read(SurfaceCollection_T ocxSurfaceCollection)
        {
            var geometry = InvokeAndHandleExceptions(ReadSurfaces, ocxSurfaceCollection);
            SurfaceCollection surfaceCollection = new SurfaceCollection()
            {
                Surface = geometry,
                GuidRef = ocxSurfaceCollection.GUIDRef.Exists() ? ocxSurfaceCollection.GUIDRef.Value : string.Empty
            };
            
            ReadAttributes(ocxSurfaceCollection, surfaceCollection);
            return surfaceCollection;
        }

        /// <summary>
        /// Delegate form of Read, for passing to the collection helpers.
        /// </summary>
        public Func<SurfaceCollection_T, SurfaceCollection> ReadAction => Read;

        protected override string ErrorMessageOcxSchemaObjectType() => typeof(SurfaceCollection_T).ToString();
        protected override string ErrorMessageObjectType() => "SurfaceCollection";

        /// <summary>
        /// Fills the same UnboundedGeometry type that UnboundedGeometryReader uses, but only the
        /// six surface lists. RefPlane and SurfaceRef are left at their defaults.
        /// </summary>
        private UnboundedGeometry ReadSurfaces(SurfaceCollection_T geometry)
        {
            UnboundedGeometry unboundedGeometry = new UnboundedGeometry()
            {
                NurbsSurface = ReadCollection(geometry.NURBSSurface, _nurbsSurfaceReader.ReadAction),
                Plane3D = ReadCollection(geometry.Plane3D, _plane3DReader.ReadAction),
                Cylinder3D = ReadCollection(geometry.Cylinder3D, _cylinder3DReader.ReadAction),
                Cone3D = ReadCollection(geometry.Cone3D, _cone3DReader.ReadAction),
                Sphere3D = ReadCollection(geometry.Sphere3D, _sphere3DReader.ReadAction),
                ExtrudedSurface = ReadCollection(geometry.ExtrudedSurface, _extrudedSurfaceReader.ReadAction)
            };

            return unboundedGeometry;
        }

        /// <summary>
        /// Each sub-reader is created once here and shared by every collection this reader
        /// processes.
        /// </summary>
        public SurfaceCollectionReader(IOcxDocumentContainer ocxDocumentContainer, IOcxReaderFactory factory) : base(ocxDocumentContainer, factory)
        {
            _nurbsSurfaceReader = ReaderFactory.Create<NurbsSurfaceReader>();
            _plane3DReader = ReaderFactory.Create<Plane3DReader>();
            _cylinder3DReader = ReaderFactory.Create<Cylinder3DReader>();
            _cone3DReader = ReaderFactory.Create<Cone3DReader>();
            _extrudedSurfaceReader = ReaderFactory.Create<ExtrudedSurfaceReader>();
            _sphere3DReader = ReaderFactory.Create<Sphere3DReader>();
        }
    }
}
