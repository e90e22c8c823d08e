/*
 * Checks that the grid model wrapper deletes its native object once. It also checks that a file
 * browser wrapper built over a pointer it does not own only clears its handle on Dispose.
 */
using System;
using Ixrivex.NordeRa.UnstructGrid;
using Xunit;

namespace IxrivexNordeRaUnstructGrid.Tests
{
    public class UnstructGridTests
    {
        [Fact]
        public void ModelDeletesItsNativeObjectOnce()
        {
            var model = new UnstructGridModel();
            Assert.NotEqual(IntPtr.Zero, UnstructGridModel.getCPtr(model).Handle);
            model.Dispose();
            model.Dispose();
            Assert.Equal(IntPtr.Zero, UnstructGridModel.getCPtr(model).Handle);
        }

        [Fact]
        public void BorrowedFileBrowserIsLeftAloneOnDispose()
        {
            // 0x10 points at no native object; ownership false means Dispose must never delete it.
            var browser = new VTFxFileBrowser(new IntPtr(0x10), false);
            browser.Dispose();
            Assert.Equal(IntPtr.Zero, VTFxFileBrowser.getCPtr(browser).Handle);
        }
    }
}
