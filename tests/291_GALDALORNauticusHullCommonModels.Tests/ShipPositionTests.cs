using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using Xunit;

namespace GALDALORNauticusHullCommonModels.Tests
{
    public class ShipPositionTests
    {
        // frame 0 at the AP, 800 mm up to frame 10, then 700 mm
        private static CsisShip Ship()
        {
            var ship = new CsisShip("V1");
            ship.FrameTable.FromHMX(new HullModelFrameTable
            {
                FrameRef = HullModelFrameTableFrameRef.AP,
                FrameOffset = 0,
                Spacing = new[] { new HullModelFrameTableSpacing { FrameNo = "0", Spacing = 0.8m }, new HullModelFrameTableSpacing { FrameNo = "10", Spacing = 0.7m } }
            });
            return ship;
        }

        private static void AddBulkhead(CsisShip ship, string name, string frame)
        {
            var table = ship.ShipData.DataSet.CTransBulkPositions;
            var row = table.NewCTransBulkPositionsRow();
            row.mName = name;
            row.mPos = frame;
            table.AddCTransBulkPositionsRow(row);
        }

        [Fact]
        public void TransverseBulkheadPositionsComeSortedOnceEachAtTheirFrames()
        {
            CsisShip ship = Ship();
            AddBulkhead(ship, "TB2", "12");
            AddBulkhead(ship, "TB1", "5");
            AddBulkhead(ship, "TB2 again", "12");

            var positions = ship.GetTrvBhdPositionsFromShipData();

            Assert.Equal(new[] { "5", "12" }, positions.Select(p => p.Frame));
            Assert.Equal(new[] { 4000.0, 9400.0 }, positions.Select(p => p.mmPosD));
        }

        [Fact]
        public void FrameIsFoundAtAPositionAndAnUnknownFrameIsRefused()
        {
            CsisShip ship = Ship();

            LongitudinalPos pos = ship.GetLongitudinalPos(9400.0);

            Assert.Equal("#12", pos.Frame);
            Assert.Equal(9400.0, pos.mmPos);
            Assert.Throws<Exception>(() => ship.GetLongitudinalPos("no such frame"));
        }
    }
}
