/*
 * Gathers everything that limits an item into one list: OCX item pointers, free edge curves, and
 * grid references resolved to reference planes. The three helper readers come from the factory in
 * the constructor.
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
    /// Reads the OCX LimitedBy into a LimitedBy: each item pointer, free edge curve and grid
    /// reference becomes one limiting object.
    /// </summary>
    public class LimitedByReader : DexEntityReaderBase<LimitedBy_T, LimitedBy>
    {
        private readonly OcxItemPtrReader _ocxItemPtrReader;
        private readonly FreeEdgeCurve3DReader _freeEdgeCurve3DReader;
        private readonly RefPlaneReader _refPlaneReader;

        protected override LimitedBy ReadData(LimitedBy_T ocxLimitedBy)
        {
            // The list starts with the item pointers and the other kinds are appended, so the
            // order is pointers, then free edges, then grid references.
            var limitingObjects = ReadCollection(ocxLimitedBy.OcxItemPtr, _ocxItemPtrReader.ReadToLimitingObjectAction);
            limitingObjects.AddRange(ReadCollection(ocxLimitedBy.FreeEdgeCurve3D, _freeEdgeCurve3DReader.ReadAction));
            // Each grid reference is resolved by ReadGridRef, which throws ArgumentException when
            // no frame table plane matches, so one unresolved grid reference stops the whole
            // LimitedBy read.
            limitingObjects.AddRange(ReadCollection<GridRefType, LimitingObject>(ocxLimitedBy.GridRef,
                x => new LimitingObject { ItemType = EnumLimitingObjectType.GridRef, RefPlane = _refPlaneReader.ReadGridRef(x) }));
            // Attributes of the LimitedBy element are not copied.
            return new LimitedBy { LimitingObjects = limitingObjects };
        }

        public LimitedByReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _ocxItemPtrReader = ReaderFactory.Create<OcxItemPtrReader>();
            _freeEdgeCurve3DReader = ReaderFactory.Create<FreeEdgeCurve3DReader>();
            _refPlaneReader = ReaderFactory.Create<RefPlaneReader>();
        }
    }
}
