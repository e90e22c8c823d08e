/*
 * Tests for the shaft alignment model's unit conversions, bearing group slope, undo history,
 * solver wrapper, pressure report and grid cell saving. UnitQuantity is set up with unit symbols
 * in brackets and then converts values into those units or back from them. The model-based tests
 * take their two-bearing shaft from the ShaftAlignmentTests helper. The Windows Forms test builds
 * a real DataGridView so that CellStyles can read the column tag and the format.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftAlignment.Model;
using Xunit;

namespace GALDALORNMCPShaftAlignmentModel.Tests
{
    public class ShaftAlignmentModelTests
    {
        [Fact]
        public void LengthLargeUId_InFeet_Converts()
        {
            var unit = new UnitQuantity { LengthLargeUnitSymbol = "[ft]" };

            // 3048 gives 10 in feet, the foot count of 3048 mm.
            Assert.Equal(10.0, unit.LengthLargeUId(3048.0), 9);
        }

        [Fact]
        public void LengthSmallUId_UnderCommaCulture_KeepsTheFraction()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture uses a decimal comma, so a conversion that went through culture-bound
            // text would lose the fraction of 2.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, new UnitQuantity { LengthSmallUnitSymbol = "[mm]" }.LengthSmallUId(2.5), 9);
            }
            finally
            {
                // The thread culture is restored in finally so that later tests on this thread are
                // not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    

        [Fact]
        public void BearingGroupGetSlope_AnotherGroupWithShaftCentreReference_KeepsClearanceReference()
        {
            var model = ShaftAlignmentTests.TwoBearingShaft(0.0004, 0.0008);
            var group = new BearingGroup(false);

            // This second group is built only so the first group's slope can be checked while
            // another group with the other flag exists.
            new BearingGroup(true);

            // Half clearances 0.2 mm and 0.4 mm over 2000 mm give -0.1 mm/m.
            Assert.Equal(-0.1, group.GetSlope(model.Bearings[0], model.Bearings[1]), 9);
        }

        [Fact]
        public void ShaftModelHistory_Default_KeepsChangesForUndo()
        {
            var model = ShaftAlignmentTests.TwoBearingShaft();
            var history = new ShaftModelHistory();

            // Two changes are recorded for the same model, so a step back is possible.
            history.AddChange(model, "First");
            history.AddChange(model, "Second");

            Assert.True(history.CanUndo());
            // GetPreviousModel returns the entry recorded before the latest one, here "First".
            Assert.Equal("First", history.GetPreviousModel().Change);
        }

        [Fact]
        public void CalculateAlignment_VerticalShaftSections_HaveAPositionForEachDeflection()
        {
            var model = ShaftAlignmentTests.TwoBearingShaft();
            // The solver works in a new temp folder named with a GUID, so runs do not share files.
            var solver = new MelvenixSolverWrapper(Path.Combine(Path.GetTempPath(), "ShaftSections" + Guid.NewGuid().ToString("N")));
            var oc = model.OperatingConditions[0];
            // The basic data check must pass before CalculateAlignment is run on the same
            // operating condition.
            Assert.True(solver.IsBasicAlignmentDataCorrect(model, oc));

            solver.CalculateAlignment(model, oc);

            Assert.NotEmpty(solver.VerticalPlaneShaftSection.Deflections);
            // Each deflection in the vertical plane needs a matching position, so the two lists
            // have equal counts.
            Assert.Equal(solver.VerticalPlaneShaftSection.Deflections.Count, solver.VerticalPlaneShaftSection.Positions.Count);
        }
    

        [Fact]
        public void BearingPressureReport_PositionInMetres_IsConvertedAsALength()
        {
            var unit = new UnitQuantity { LengthLargeUnitSymbol = "[m]", PressureUnitSymbol = "[N/mm2]" };
            var result = new BearingPressureResult(new OperatingCondition(1, "Static"), "Bearing pressure", unit, new NumberFormats());
            // The position 2500 is shown as 2.5 when the large length unit is [m].
            result.AddResultRow(1, "Aft", 2500.0, 1e6, 0.5);

            var row = result.GetRichtTextResult().Split('\n').Single(l => l.StartsWith("Aft"));
            // The row starting with "Aft" is read at its 20-character column from 20 to 40 and
            // parsed with the current culture.
            Assert.Equal(2.5, double.Parse(row.Substring(20, 20), CultureInfo.CurrentCulture), 6);
        }

        [Fact]
        public void SaveFormattedCellValue_DensityColumn_StoresKilogramsPerCubicMetre()
        {
            using (var grid = new DataGridView())
            {
                var column = new DataGridViewTextBoxColumn { Tag = NumberFormats.NumberFormatTypes.Density.ToString() };
                column.DefaultCellStyle.Format = "F4";
                grid.Columns.Add(column);
                // The cell holds 0.2836, shown with four decimals in a column tagged as density.
                grid.Rows.Add(0.2836);
                var unit = new UnitQuantity { DensityUnitSymbol = "[lb/in3]" };

                // The saved cell value is converted from lb/in3 back into kg/m3, as the assert
                // below shows.
                CellStyles.SaveFormattedCellValue(grid, new DataGridViewCellEventArgs(0, 0), unit);

                // 0.2836 lb/in3 is about 7850 kg/m3.
                Assert.Equal(0.2836 / 3.61273e-05, (double)grid.Rows[0].Cells[0].Value, 6);
            }
        }
    }
}
