/*
 * Reads reference planes and resolves grid references to them. ReadRefPlane takes the plane's
 * location in metres and infers its axis from the name of the parent table element. ReadGridRef
 * searches all frame tables for the plane a grid reference points at, reads it with ReadRefPlane
 * and then adds the reference's offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.ExtensionMethods;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads reference planes of the frame tables, and resolves grid references to them.
    /// </summary>
    public class RefPlaneReader : OcxSchemaReaderBase
    {
        private readonly QuantityReader _quantityReader;

        /// <summary>
        /// The plane direction comes from the plane table holding it: XRefPlanes, YRefPlanes or ZRefPlanes.
        /// </summary>
        public RefPlane ReadRefPlane(RefPlane_T ocxRefPlane)
        {
            // The axis comes from the parent element: a plane under ZRefPlanes gets Z, and a
            // missing parent passes null, which GetPlaneType turns into X.
            var refPlane = new RefPlane
            {
                Value = ReadFirstItem(ocxRefPlane.ReferenceLocation, _quantityReader.ReadLengthInMetersAction),
                IntersectPlane = GetPlaneType(ocxRefPlane.Node.ParentNode?.LocalName)
            };
            ReadAttributes(ocxRefPlane, refPlane);
            return refPlane;
        }

        public Func<RefPlane_T, RefPlane> ReadRefPlaneAction => ReadRefPlane;

        /// <summary>
        /// Reads the plane a grid reference points at, with the offset of the reference.
        /// </summary>
        public RefPlane ReadGridRef(GridRefType ocxGridRef)
        {
            // Searches every frame table, with X planes before Y and Z, and the first plane
            // IsPointerTo matches wins. Cast gives the three lists one element type so they can be
            // concatenated. With no frame tables the search runs over an empty list and finds
            // nothing.
            var ocxRefPlane = (DexDocumentContainer.FrameTables ?? new List<FrameTables_T>())
                .SelectMany(x => x.XRefPlanes.Cast<RefPlanes_T>().Concat(x.YRefPlanes).Concat(x.ZRefPlanes))
                .SelectMany(x => x.RefPlane)
                .FirstOrDefault(ocxGridRef.IsPointerTo);
            // An unresolved reference throws; the message names the local ref, or the GUID ref
            // when the local ref is null.
            if (ocxRefPlane == null)
            {
                throw new ArgumentException($"No reference plane found for grid reference {ocxGridRef.localRef.Value ?? ocxGridRef.GUIDRef.Value}.");
            }
            var refPlane = ReadRefPlane(ocxRefPlane);
            // The offset is set after ReadRefPlane, so reading the plane itself is unchanged.
            refPlane.Offset = ReadFirstItem(ocxGridRef.Offset, _quantityReader.ReadLengthInMetersAction);
            return refPlane;
        }

        public Func<GridRefType, RefPlane> ReadGridRefAction => ReadGridRef;

        /// <summary>
        /// Any name other than YRefPlanes or ZRefPlanes, including XRefPlanes and null, maps to X.
        /// </summary>
        private static PlaneTypeEnum GetPlaneType(string refPlanesName)
        {
            switch (refPlanesName)
            {
                case "YRefPlanes": return PlaneTypeEnum.Y;
                case "ZRefPlanes": return PlaneTypeEnum.Z;
                default: return PlaneTypeEnum.X;
            }
        }

        public RefPlaneReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _quantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
