/*
 * Reads the OCX vessel grid into the concept model as a tree of readers. VesselGridReader hands
 * every X, Y and Z grid element to its own axis reader, and each axis reader hands its spacing
 * groups to GridSpacingSystemReader. Every reader builds its child readers through the factory in
 * its constructor and exposes Read as a ReadAction delegate, so a parent can pass it to
 * ReadCollection. Lengths are converted to meters by QuantityReader, and the axis and spacing
 * readers copy element attributes after building each object.
 */
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxSchemaReader.Tools;
using System;

namespace OcxReader.OcxSchemaReader
{
    public class VesselGridReader : OcxSchemaReaderBase
    {
        private XGridReader XGridReader { get; }
        private YGridReader YGridReader { get; }
        private ZGridReader ZGridReader { get; }

        public OcxConceptModel.VesselGrid Read(OCX_Schema.ocx.VesselGrid_T ocxVesselGrid)
        {
            // Each axis becomes a list with one entry per grid element of that axis. No attribute
            // copy is made for the vessel grid object itself here.
            return new VesselGrid
            {
                XGrid = ReadCollection(ocxVesselGrid.XGrid, XGridReader.ReadAction),
                YGrid = ReadCollection(ocxVesselGrid.YGrid, YGridReader.ReadAction),
                ZGrid = ReadCollection(ocxVesselGrid.ZGrid, ZGridReader.ReadAction)
            };
        }

        public Func<OCX_Schema.ocx.VesselGrid_T, VesselGrid> ReadAction => Read;

        public VesselGridReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            // The axis readers are created once here, so every Read call reuses them.
            XGridReader = ReaderFactory.Create<XGridReader>();
            YGridReader = ReaderFactory.Create<YGridReader>();
            ZGridReader = ReaderFactory.Create<ZGridReader>();
        }
    }

    public class ZGridReader : OcxSchemaReaderBase
    {
        private GridSpacingSystemReader GridSpacingSystemReader { get; }

        /// <summary>
        /// Z and Y grids hold only spacing groups plus attributes. They share the Grid type and
        /// differ only in the OCX element they accept.
        /// </summary>
        public OcxConceptModel.Grid Read(OCX_Schema.ocx.ZGrid_T ocxZGrid)
        {
            var grid = new Grid
            {
                SpacingGroup = ReadCollection(ocxZGrid.ZSpacingGroup, GridSpacingSystemReader.ReadAction)
            };

            ReadAttributes(ocxZGrid, grid);

            return grid;
        }

        public Func<OCX_Schema.ocx.ZGrid_T, Grid> ReadAction => Read;

        public ZGridReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            GridSpacingSystemReader = ReaderFactory.Create<GridSpacingSystemReader>();
        }
    }

    public class YGridReader : OcxSchemaReaderBase
    {
        private GridSpacingSystemReader GridSpacingSystemReader { get; }

        public OcxConceptModel.Grid Read(OCX_Schema.ocx.YGrid_T ocxYGrid)
        {
            var grid = new Grid
            {
                SpacingGroup = ReadCollection(ocxYGrid.YSpacingGroup, GridSpacingSystemReader.ReadAction)
            };

            ReadAttributes(ocxYGrid, grid);
            return grid;
        }

        public Func<OCX_Schema.ocx.YGrid_T, Grid> ReadAction => Read;

        public YGridReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            GridSpacingSystemReader = ReaderFactory.Create<GridSpacingSystemReader>();
        }
    }

    public class XGridReader : OcxSchemaReaderBase
    {
        private GridSpacingSystemReader GridSpacingSystemReader { get; }
        private QuantityReader QuantityReader { get; }

        public XGrid Read(OCX_Schema.ocx.XGrid_T ocxXGrid)
        {
            // IsReversed is false unless the flag exists and is true, while IsMainSystem is true
            // unless the flag exists and is false. For example, a missing isMainSystem gives
            // !false, which is true. DistanceToAP is taken from its first element in meters, with
            // 0 passed as an extra argument to ReadFirstItem.
            var xGrid = new XGrid
            {
                IsReversed = ocxXGrid.isReversed.Exists() && ocxXGrid.isReversed.Value,
                IsMainSystem = !ocxXGrid.isMainSystem.Exists() || ocxXGrid.isMainSystem.Value,
                DistanceToAPInM = ReadFirstItem(ocxXGrid.DistanceToAP, QuantityReader.ReadLengthInMetersAction, 0),
                XSpacingGroup = ReadCollection(ocxXGrid.XSpacingGroup, GridSpacingSystemReader.ReadAction)
            };

            ReadAttributes(ocxXGrid, xGrid);

            return xGrid;
        }

        public Func<OCX_Schema.ocx.XGrid_T, XGrid> ReadAction => Read;

        public XGridReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            GridSpacingSystemReader = ReaderFactory.Create<GridSpacingSystemReader>();
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }

    public class GridSpacingSystemReader : OcxSchemaReaderBase
    {
        private QuantityReader QuantityReader { get; }

        public GridSpacingSystem Read(OCX_Schema.ocx.GridSpacingSystem_T ocxSpacingSystem)
        {
            // firstGridNumber and count are read through Value with no Exists check, unlike the
            // optional flags of XGrid. Grid position and spacing come from their first elements in
            // meters, again with 0 as the extra argument.
            var spacingSystem = new GridSpacingSystem
            {
                FirstGridNumber = ocxSpacingSystem.firstGridNumber.Value,
                Count = ocxSpacingSystem.count.Value,
                GridPositionInM = ReadFirstItem(ocxSpacingSystem.GridPosition, QuantityReader.ReadLengthInMetersAction, 0),
                SpacingInM = ReadFirstItem(ocxSpacingSystem.Spacing, QuantityReader.ReadLengthInMetersAction, 0),
            };

            ReadAttributes(ocxSpacingSystem, spacingSystem);

            return spacingSystem;
        }

        public Func<OCX_Schema.ocx.GridSpacingSystem_T, GridSpacingSystem> ReadAction => Read;

        public GridSpacingSystemReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            QuantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
