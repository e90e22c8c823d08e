/*
 * Reads a free-edge 3D curve from the schema into a LimitingObject. An OcxCurveReader from the
 * reader factory supplies the curve geometry. The optional flag and identifiers are then copied
 * with defaults, and the curve is wrapped as a FreeEdgeCurve3D item. Only ReadAction is public.
 */
using OcxReader.OcxConceptModel;
using OcxReader.Interfaces;
using System;
using OCX_Schema.ocx;

namespace OcxReader.OcxSchemaReader
{
    public class FreeEdgeCurve3DReader : OcxSchemaReaderBase
    {
        private LimitingObject Read(FreeEdgeCurve3D_T freeEdge)
        {
            return InvokeAndHandleExceptions(ReadFreeEdge, freeEdge, null);
        }

        private LimitingObject ReadFreeEdge(FreeEdgeCurve3D_T dexFreeEdge)
        {
            var curve = ReaderFactory.Create<OcxCurveReader>().ReadToSingleCurve(dexFreeEdge);
            
            curve.IsUvSpace = dexFreeEdge.isUVSpace.Exists() && dexFreeEdge.isUVSpace.Value;
            // A missing GUIDRef gets a freshly generated GUID, so reading the same edge twice
            // yields two different values.
            curve.GuidRef = dexFreeEdge.GUIDRef.Exists() ? dexFreeEdge.GUIDRef.Value : System.Guid.NewGuid().ToString();
            // A missing id or name becomes an empty string, not null.
            curve.Id = dexFreeEdge.id.Exists() ? dexFreeEdge.id.Value : string.Empty;
            curve.Name = dexFreeEdge.name.Exists() ? dexFreeEdge.name.Value : string.Empty;
 

            return CreateLimitingObject(curve);
        }

        public Func<FreeEdgeCurve3D_T, LimitingObject> ReadAction => Read;

        private static LimitingObject CreateLimitingObject(OcxCurve dexCurve)
        {      
            return new LimitingObject { FreeEdgeCurve3D = dexCurve, ItemType = EnumLimitingObjectType.FreeEdgeCurve3D } ;
        }

        public FreeEdgeCurve3DReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory) { }
    }
}
