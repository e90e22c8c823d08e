/*
 * Checks that the overlay plot wrapper deletes its native object once, and that casting a null
 * base-class reference yields null.
 */
using System;
using Ixrivex.NordeRa.Plot2d;
using Ixrivex.NordeRa.Visualization;
using Xunit;

namespace IxrivexNordeRaPlot2d.Tests
{
    public class PlotTests
    {
        [Fact]
        public void PlotOverlayDeletesItsNativeObjectOnce()
        {
            // The font wrapper is created only to satisfy the constructor.
            var plot = new OverlayPlot(Font.createNormalFont());
            Assert.NotEqual(IntPtr.Zero, OverlayPlot.getCPtr(plot).Handle);
            plot.Dispose();
            // The second Dispose must be a no-op.
            plot.Dispose();
            Assert.Equal(IntPtr.Zero, OverlayPlot.getCPtr(plot).Handle);
        }

        [Fact]
        public void CastOfAnOverlayThatIsNoPlotGivesNull()
        {
            Assert.Null(OverlayPlot.castFromBaseClass(null));
        }
    }
}
