/*
 * Checks that the file browser wrapper deletes its native object once, and checks the element-set
 * array's constructors. Both the non-generic and the generic enumerable overloads reject null, and
 * an empty source gives an empty array.
 */
using System;
using System.Collections.Generic;
using Ixrivex.SelvaVan.UnstructGrid;
using Xunit;

namespace IxrivexSelvaVanUnstructGrid.Tests
{
    public class UnstructGridTests
    {
        [Fact]
        public void FileBrowserDeletesItsNativeObjectOnceAndClearsItsHandle()
        {
            var browser = new VTFxFileBrowser();
            Assert.NotEqual(IntPtr.Zero, VTFxFileBrowser.getCPtr(browser).Handle);
            browser.Dispose();
            browser.Dispose();
            Assert.Equal(IntPtr.Zero, VTFxFileBrowser.getCPtr(browser).Handle);
        }

        [Fact]
        public void ElementSetArrayRefusesAMissingSource()
        {
            // The casts pick the constructor overload; without them a bare null would be
            // ambiguous.
            Assert.Throws<ArgumentNullException>(() => new DataElementSetPtrArray((System.Collections.IEnumerable)null));
            Assert.Throws<ArgumentNullException>(() => new DataElementSetPtrArray((IEnumerable<DataElementSet>)null));
        }

        [Fact]
        public void ElementSetArrayFromAnEmptySourceIsEmpty()
        {
            using (var sets = new DataElementSetPtrArray(new List<DataElementSet>()))
            {
                Assert.Equal(0, sets.Count);
                // ToArray on an empty array gives a zero-length array.
                Assert.Empty(sets.ToArray());
            }
        }
    }
}
