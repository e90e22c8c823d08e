/*
 * Checks the button text of the still water bending moment column in a grid. The column reads the
 * ship's moment and shear force curves through a load command, and a cell value names a curve by
 * ship type, condition and hog or sag, joined by commas. When a curve with those fields exists,
 * the button shows its description. Otherwise it shows the cell value, or an empty text when
 * ShowDescriptionOnly is set.
 */
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.ShipRules.Common;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class LoadCurveColumnTests
    {
        /// <summary>
        /// Subclass made only to set the protected ship field of the load command.
        /// </summary>
        private class LoadCommand : CommonCommand_PrescriptiveLoads
        {
            public LoadCommand(CsisShip ship) { _csisShip = ship; }
        }

        [Fact]
        public void CurveButtonShowsTheDescriptionOfTheChosenStillWaterCurve()
        {
            var ship = new CsisShip("V1");
            ShipDataDS.CMomentAndShearForceCurvesDataTable curves = ship.ShipData.DataSet.CMomentAndShearForceCurvesTable;
            // One curve: a tanker, seagoing, sagging, still water bending, with a description to
            // show.
            ShipDataDS.CMomentAndShearForceCurves curve = curves.NewCMomentAndShearForceCurves();
            curve.mShipType = "Tanker";
            curve.mBendingOrShear = (string)CSRCurveBendingOrShear.Bending;
            curve.mStillWaterOrWave = (string)CSRCurveStillwaterOrWave.Stillwater;
            curve.mCondition = "Seagoing";
            curve.mHogOrSag = (string)CSRCurveHogOrSag.Sagging;
            curve.mDescription = "Seagoing sagging envelope";
            curves.AddCMomentAndShearForceCurves(curve);

            var grid = new DataGridView();
            var col = new DataGridViewSWBMColumn { loadCmd = new LoadCommand(ship) };
            grid.Columns.Add(col);
            grid.Rows.Add();
            grid.Rows.Add();
            // Row 0 names the curve made above; row 1 names a harbour curve that the ship does not
            // have.
            grid.Rows[0].Cells[0].Value = "Tanker,Seagoing,Sagging";
            grid.Rows[1].Cells[0].Value = "Tanker,Harbour,Sagging";

            Assert.Equal("Seagoing sagging envelope", grid.Rows[0].Cells[0].FormattedValue);
            // no such curve: the button shows the chosen type, or nothing when it shows descriptions only
            Assert.Equal("Tanker,Harbour,Sagging", grid.Rows[1].Cells[0].FormattedValue);
            col.ShowDescriptionOnly = true;
            Assert.Equal("", grid.Rows[1].Cells[0].FormattedValue);
        }
    }
}
