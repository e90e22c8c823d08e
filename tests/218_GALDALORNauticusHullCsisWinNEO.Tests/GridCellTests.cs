/*
 * Checks the frame number and target grid cells of the hull editor by placing each in a real
 * DataGridView column, setting Value and reading Value and FormattedValue back. The frame number
 * column turns frame text into metres through a CsisFrameTable or keeps it as text, depending on
 * its DSFormat. ParseFormattedValue is checked on a bare cell under the invariant culture. The
 * target cell test shows that what a cell accepts on parsing depends on the value it currently
 * holds.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO.Tests
{
    public class GridCellTests
    {
        /// <summary>
        /// Builds one frame table from two sections: frame 0 onwards with 800 mm spacing and frame
        /// 10 onwards with 700 mm, so frame 12 lies at 10 × 800 + 2 × 700 = 9400 mm.
        /// </summary>
        private static CsisFrameTable MakeFrameTable()
        {
            // frame 0 at the AP, 800 mm up to frame 10, then 700 mm
            var ft = new CsisFrameTable("V1");
            FrameTableDS.CFrametable tbl = csisFrameTableDSF.UpdateFrameTable(ft.DataSet, "V1", 0.0, true, true, false, "", "", "", 0.0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, tbl, "0", 800.0, 0);
            csisFrameTableDSF.NewFrameSection(ft.DataSet, tbl, "10", 700.0, 1);
            return ft;
        }

        [Fact]
        public void FrameNoCellStoresMetresAndShowsFrameNumbers()
        {
            var grid = new DataGridView();
            var col = new DataGridViewFrameNoColumn { DSFormat = FrameNoDataSetFormat.dsm, FrameTable = MakeFrameTable() };
            grid.Columns.Add(col);
            grid.Rows.Add();
            DataGridViewCell cell = grid.Rows[0].Cells[0];

            // With the dsm format a typed frame number is stored as metres, so frame 12 gives 9.4,
            // while the displayed text puts a # in front of the frame number.
            cell.Value = "12";
            Assert.Equal(9.4, (double)cell.Value, 6);
            Assert.Equal("#12", cell.FormattedValue);

            // In the dsFrameNo format the value is kept as frame text with the # prefix, including
            // the +250 offset, instead of a distance.
            col.DSFormat = FrameNoDataSetFormat.dsFrameNo;
            cell.Value = "12+250";
            Assert.Equal("#12+250", cell.Value);
        }

        [Fact]
        public void FrameNoCellKeepsOnlyNumberCharactersWhenParsing()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes '.' as the decimal separator; the finally block gives
            // the thread its old culture back so later tests are not affected.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var cell = new DataGridViewFrameNoCell();
                // Letters and the # are dropped, and of the repeated dots and signs only those in
                // "+12.5-" are kept; text with no digits parses to "0".
                Assert.Equal("+12.5-", cell.ParseFormattedValue("#+1a2.5.-+-", null, null, null));
                Assert.Equal("0", cell.ParseFormattedValue("abc", null, null, null));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void TargetCellRejectsTextOnceItShowsANumber()
        {
            var grid = new DataGridView();
            grid.Columns.Add(new DataGridViewTargetColumn());
            grid.Rows.Add();
            var cell = (DataGridViewTargetCell)grid.Rows[0].Cells[0];

            cell.Value = "12";
            Assert.Equal("12", cell.FormattedValue);
            // While the cell holds a number, parsing non-numeric text gives back the current value
            // "12", and numeric text such as "7" is taken.
            Assert.Equal("12", cell.ParseFormattedValue("abc", cell.InheritedStyle, null, null));
            Assert.Equal("7", cell.ParseFormattedValue("7", cell.InheritedStyle, null, null));

            // Free text is shown as it is; the cell then reports a non-numeric value and has no
            // editing control type.
            cell.Value = "see report";
            Assert.Equal("see report", cell.FormattedValue);
            Assert.False(cell.IsNumericValue);
            Assert.Null(cell.EditType);
        }
    }
}
