/*
 * Turns OCX schema item pointers into concept-model OcxItemPtr objects, taking the reference type
 * and the first bounding box and then copying the remaining attributes through the shared
 * attribute readers. ReadToLimitingObject wraps the result in a LimitingObject tagged as an
 * OcxItemPtr, and ReadToLimitingObjectAction exposes it as a delegate that collection readers can
 * take.
 */
using System;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    public class OcxItemPtrReader : DexEntityReaderBase<OcxItemPtr_T, OcxItemPtr>
    {
        private BoundingBoxReader BoundingBoxReader { get; }

        public OcxItemPtrReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory)
            : base(dexDocumentContainer, factory)
        {
            // The bounding-box reader is created once per instance through the factory and reused
            // for every pointer this reader handles.
            BoundingBoxReader = ReaderFactory.Create<BoundingBoxReader>();
        }
        protected override OcxItemPtr ReadData(OcxItemPtr_T dexOcxItemPtr)
        {
            // ReadFirstItem uses only the first BoundingBox child; when there is none, or its read
            // throws and is logged, BoundingBox gets the default value.
            var ocxItemPtr = new OcxItemPtr
            {
                RefType = dexOcxItemPtr.refType.EnumerationValue,
                BoundingBox = ReadFirstItem(dexOcxItemPtr.BoundingBox, BoundingBoxReader.ReadAction)
            };

            // Attributes are filled into the already built object, and failures there are logged
            // rather than thrown, so a pointer is still returned.
            ReadAttributes(dexOcxItemPtr, ocxItemPtr);

            return ocxItemPtr;
        }
        public LimitingObject ReadToLimitingObject(OcxItemPtr_T limitAsOcxItemPtr)
        {
            var dexItemPtrType = limitAsOcxItemPtr.refType.Value;
            var dexItemPtr = Read(limitAsOcxItemPtr);
            try
            {
                return new LimitingObject
                {
                    OcxItemPtr = dexItemPtr,
                    ItemType = EnumLimitingObjectType.OcxItemPtr
                };
            }
            catch (System.Collections.Generic.KeyNotFoundException exception)
            {
                throw new NotImplementedException($@"Reading DEXItemPtr of type {dexItemPtrType} not implemented or invalid type of OcxItemPtr", exception);
            }
        }
        public Func<OcxItemPtr_T, LimitingObject> ReadToLimitingObjectAction => ReadToLimitingObject;
    }
}
