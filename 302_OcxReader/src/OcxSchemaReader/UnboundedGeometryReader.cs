/*
 * Reads an OCX UnboundedGeometry element into the concept model. Read wraps the whole build in
 * InvokeAndHandleExceptions. ReadUnboundedGeometry fills one list per surface kind, plus reference
 * planes taken from GridRef elements. GetSurfaceRef turns the first SurfaceRef into an OcxItemPtr,
 * but only keeps it when its refType is Surface. Otherwise it logs an error and leaves SurfaceRef
 * null. The sub-readers are created once in the constructor and reused.
 */
using System;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.Tools;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    public class UnboundedGeometryReader : OcxSchemaReaderBase
    {
        private readonly NurbsSurfaceReader _nurbsSurfaceReader;
        private readonly RefPlaneReader _refPlaneReader;
        private readonly Plane3DReader _plane3DReader;
        private readonly Cylinder3DReader _cylinder3DReader;
        private readonly Cone3DReader _cone3DReader;
        private readonly ExtrudedSurfaceReader _extrudedSurfaceReader;
        private readonly Sphere3DReader _speSphere3DReader;

        /// <summary>
        /// Unlike SurfaceCollectionReader, everything happens inside the exception wrapper,
        /// including the SurfaceRef check.
        /// </summary>
        private UnboundedGeometry Read(UnboundedGeometry_T geometry)
        {
            return InvokeAndHandleExceptions(ReadUnboundedGeometry, geometry);
        }

        public Func<UnboundedGeometry_T, UnboundedGeometry> ReadAction => Read;

        protected override string ErrorMessageOcxSchemaObjectType() => typeof(UnboundedGeometry_T).ToString();
        protected override string ErrorMessageObjectType() => "UnboundedGeometry";

        /// <summary>
        /// RefPlane is filled from the GridRef children through the grid-ref action of
        /// RefPlaneReader, not from a child named RefPlane.
        /// </summary>
        private UnboundedGeometry ReadUnboundedGeometry(UnboundedGeometry_T geometry)
        {
            UnboundedGeometry unboundedGeometry = new UnboundedGeometry()
            {
                NurbsSurface = ReadCollection(geometry.NURBSSurface, _nurbsSurfaceReader.ReadAction),
                RefPlane = ReadCollection(geometry.GridRef, _refPlaneReader.ReadGridRefAction),
                Plane3D = ReadCollection(geometry.Plane3D, _plane3DReader.ReadAction),
                Cylinder3D = ReadCollection(geometry.Cylinder3D, _cylinder3DReader.ReadAction),
                Cone3D = ReadCollection(geometry.Cone3D, _cone3DReader.ReadAction),
                Sphere3D = ReadCollection(geometry.Sphere3D, _speSphere3DReader.ReadAction),
                ExtrudedSurface = ReadCollection(geometry.ExtrudedSurface, _extrudedSurfaceReader.ReadAction),
                SurfaceRef = GetSurfaceRef(geometry)
            };

            return unboundedGeometry;
        }
        
        /// <summary>
        /// Returns null when there is no SurfaceRef or when its refType is wrong. Otherwise it
        /// returns a pointer whose RefType is always Surface.
        /// </summary>
        private OcxItemPtr GetSurfaceRef(UnboundedGeometry_T geometry)
        {
            OcxItemPtr surfaceRef = null;
            if (geometry.SurfaceRef.Exists)
            {
                var guidRef = geometry.SurfaceRef.First.GUIDRef;
                var localRef = geometry.SurfaceRef.First.localRef;
                // The pointer is built before the refType check so that the error message can
                // describe the offending reference. Missing GUID or local references become empty
                // strings.
                surfaceRef = new OcxItemPtr()
                {
                    RefType = refTypeType.EnumValues.eocx_Surface,
                    GuidRef = guidRef.Exists() ? guidRef.Value : string.Empty,
                    LocalRef = localRef.Exists() ? localRef.Value : string.Empty,
                };

                var refType = geometry.SurfaceRef.First.refType;
                // A missing refType is rejected just like a wrong one. For example, a SurfaceRef
                // with a GUIDRef but no refType attribute is logged and then discarded.
                if (!refType.Exists() || refType.EnumerationValue != refTypeType.EnumValues.eocx_Surface)
                {
                    OcxLogger.LogError($"Invalid refType of SurfaceRef (must be ocx:Surface) {ItemInfoFormatter.EntityObjectInfo(surfaceRef)}. SurfaceRef is set to null.");
                    surfaceRef = null;
                }
            }

            return surfaceRef;
        }


        public UnboundedGeometryReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _nurbsSurfaceReader = ReaderFactory.Create<NurbsSurfaceReader>();
            _refPlaneReader = ReaderFactory.Create<RefPlaneReader>();
            _plane3DReader = ReaderFactory.Create<Plane3DReader>();
            _cylinder3DReader = ReaderFactory.Create<Cylinder3DReader>();
            _cone3DReader = ReaderFactory.Create<Cone3DReader>();
            _extrudedSurfaceReader = ReaderFactory.Create<ExtrudedSurfaceReader>();
            _speSphere3DReader = ReaderFactory.Create<Sphere3DReader>();
        }
    }
}
