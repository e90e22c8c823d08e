/*
 * Reads OCX reference-plane groups into the concept model. RefPlanesReader fills the RefPlane
 * list, the first origin in meters and the main-system flag. XRefPlanesReader reuses it for that
 * shared part, then adds the X-specific distance to AP and the reversal flag.
 */
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.Tools;

namespace OcxReader.OcxSchemaReader
{
    public class XRefPlanesReader : DexEntityReaderBase<XRefPlanesType, OcxConceptModel.XRefPlanes>
    {
        private readonly QuantityReader _quantityReader;
        private readonly RefPlanesReader _refPlanesReader;

        protected override XRefPlanes ReadData(XRefPlanesType ocxRefPlanes)
        {
            // The same OCX element is passed to RefPlanesReader, and CopyToDerived.ToDerived turns
            // the resulting RefPlanes into an XRefPlanes so the X fields can be set on it.
            var xRefPlanes = CopyToDerived.ToDerived<RefPlanes, XRefPlanes>(_refPlanesReader.Read(ocxRefPlanes), true);

            xRefPlanes.DistanceToApInM = ReadFirstItem(ocxRefPlanes.DistanceToAP, _quantityReader.ReadLengthInMetersAction);
            // IsReversed is false unless isReveresed exists and is true.
            xRefPlanes.IsReversed = ocxRefPlanes.isReveresed.Exists() && ocxRefPlanes.isReveresed.Value;

            return xRefPlanes;
        }

        public XRefPlanesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _quantityReader = ReaderFactory.Create<QuantityReader>();
            _refPlanesReader = ReaderFactory.Create<RefPlanesReader>();
        }
    }

    public class RefPlanesReader : DexEntityReaderBase<RefPlanes_T, RefPlanes>
    {
        private readonly Point3DReader _point3DReader;
        private readonly RefPlaneReader _refPlaneReader;

        protected override RefPlanes ReadData(RefPlanes_T ocxRefPlanes)
        {
            // IsMainSystem defaults to true when the attribute is missing, and is false only when
            // it exists with a false value.
            return new RefPlanes
            {
                RefPlane = ReadCollection(ocxRefPlanes.RefPlane, _refPlaneReader.ReadRefPlaneAction),
                Origin = ReadFirstItem(ocxRefPlanes.Origin, _point3DReader.ReadInMetersAction),
                IsMainSystem = !ocxRefPlanes.isMainSystem.Exists() || ocxRefPlanes.isMainSystem.Value
            };
        }

        public RefPlanesReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _point3DReader = ReaderFactory.Create<Point3DReader>();
            _refPlaneReader = ReaderFactory.Create<RefPlaneReader>();
        }
    }
}
