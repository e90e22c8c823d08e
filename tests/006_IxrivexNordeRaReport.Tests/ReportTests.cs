/*
 * Checks that a Table wrapper deletes its native object once, that cell values always come back
 * wrapped, and that a missing chart title comes back as null.
 */
using System;
using Ixrivex.NordeRa.Report;
using Xunit;

namespace IxrivexNordeRaReport.Tests
{
    public class ReportTests
    {
        [Fact]
        public void TableDeletesItsNativeObjectOnce()
        {
            var table = new Table(2, 3);
            Assert.NotEqual(IntPtr.Zero, Table.getCPtr(table).Handle);
            table.Dispose();
            // The second Dispose must find the handle already zero.
            table.Dispose();
            Assert.Equal(IntPtr.Zero, Table.getCPtr(table).Handle);
        }

        [Fact]
        public void CellValuesAreAlwaysWrappedWhileMissingTitlesGiveNull()
        {
            using (var table = new Table(1, 1))
            {
                Assert.NotNull(table.value(0, 0));
                Assert.Null(table.ChartYAxisTitle);
            }
        }
    }
}
