/*
 * Checks that the VTFx and geometry exporter wrappers release their native objects once and clear
 * their handles. It also checks that a wrapper constructed with ownership false only clears its
 * handle on Dispose.
 */
using System;
using Ixrivex.NordeRa.Export;
using Ixrivex.NordeRa.UnstructGrid;
using Xunit;

namespace IxrivexNordeRaExport.Tests
{
    public class ExportTests
    {
        [Fact]
        public void VtfxExporterOfAModelDeletesItsNativeObjectOnce()
        {
            using (var model = new UnstructGridModel())
            {
                var export = new ExportVTFx(ExportVTFx.ExportType.FULL_DATA_MODEL, model);
                Assert.NotEqual(IntPtr.Zero, ExportVTFx.getCPtr(export).Handle);
                export.Dispose();
                // A second Dispose must be a no-op.
                export.Dispose();
                Assert.Equal(IntPtr.Zero, ExportVTFx.getCPtr(export).Handle);
            }
        }

        [Fact]
        public void BorrowedGeometryExporterIsLeftAloneOnDispose()
        {
            // 0x10 points at no native object; with ownership false, Dispose must not touch it.
            var export = new ExportCgeo(new IntPtr(0x10), false);
            export.Dispose();
            Assert.Equal(IntPtr.Zero, ExportCgeo.getCPtr(export).Handle);
        }
    }
}
