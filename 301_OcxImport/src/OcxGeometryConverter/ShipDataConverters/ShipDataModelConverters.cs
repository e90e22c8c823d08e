using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using OcxImport.ExtensionMethods;
using OcxImport.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter.ShipDataConverters
{
    /// <summary>
    /// Converts the main x reference planes (frames) of the vessel into the frame table: frame 0 at the first
    /// plane, a new frame section wherever the spacing changes.
    /// </summary>
    public class FrameTableConverter : DexConverterBase
    {
        private const double SpacingToleranceInM = 1e-4;

        public FrameTableConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory)
            : base(model, geometryService, vessel, factory)
        {
        }

        public void ConvertFrameTable()
        {
            var frameTable = FrameTable.CurrentInstance();
            var macro = GetFrameTableMacro(Vessel.GlobalCoordinateSystem?.FrameTables?.XRefPlanes);
            if (frameTable == null || macro == null)
                return;

            frameTable.ParseFrames(macro);
        }

        /// <summary>
        /// The frame table's macro: the first frame's position (m), then each spacing (m), each after the first
        /// preceded by the number of the frame it starts at.
        /// </summary>
        public static string GetFrameTableMacro(List<XRefPlanes> xRefPlanes)
        {
            var planes = xRefPlanes?.FirstOrDefault(x => x.IsMainSystem) ?? xRefPlanes?.FirstOrDefault();
            var positions = planes?.RefPlane?.Select(x => x.Value).OrderBy(x => x).ToList();
            if (positions == null || positions.Count < 2)
                return null;

            var items = new List<string> { Format(positions[0]) };
            var spacing = double.NaN;
            for (var i = 1; i < positions.Count; i++)
            {
                var next = positions[i] - positions[i - 1];
                if (!double.IsNaN(spacing) && Math.Abs(next - spacing) < SpacingToleranceInM)
                    continue;

                if (!double.IsNaN(spacing))
                    items.Add((i - 1).ToString(CultureInfo.InvariantCulture));
                items.Add(Format(next));
                spacing = next;
            }

            return string.Join(", ", items);
        }

        private static string Format(double value) => Math.Round(value, 6).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Adds the positions of the vessel's transverse bulkheads to the girder and bulkhead positions.
    /// </summary>
    public class GirdersAndBulkheadsConverter : DexConverterBase
    {
        public GirdersAndBulkheadsConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory)
            : base(model, geometryService, vessel, factory)
        {
        }

        public void Convert()
        {
            var girderPositions = GirdersAndBulkheads.CurrentInstance()?.GirderPositions;
            if (girderPositions == null || Vessel.Panels == null)
                return;

            var frameTable = FrameTable.CurrentInstance();
            foreach (var panel in Vessel.Panels.Where(x => x.IsTransverseBulkhead() && x.UnboundedGeometry != null))
            {
                var x = DexConverterFactory.Create<UnboundedGeometryConverter>(panel.UnboundedGeometry).GetXPositionInMeters();
                girderPositions.AddLocation(frameTable != null ? frameTable.ToFr(x) : x.ToString(CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// Converts the principal particulars of the classification data into the general ship data.
    /// </summary>
    public class GeneralShipDataConverter : DexConverterBase
    {
        public GeneralShipDataConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory)
            : base(model, geometryService, vessel, factory)
        {
        }

        public void Convert()
        {
            var particulars = Vessel.ClassificationData?.PrincipalParticulars;
            var generalShipData = ShipData.CurrentInstance()?.GeneralShipData;
            if (particulars == null || generalShipData == null)
                return;

            generalShipData.ServiceSpeed = particulars.DesignSpeedInKnots;
            generalShipData.Tnba.ValueInMeter = particulars.NormalBallastDraughtInM;
            generalShipData.Thba.ValueInMeter = particulars.HeavyBallastDraughtInM;
        }
    }
}
