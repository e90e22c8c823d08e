/*
 * Checks that ReaderSettings releases its native object once, and that the reader-specific
 * settings it hands out are not owned by their wrapper.
 */
using System;
using Ixrivex.NordeRa.ImportCae;
using Xunit;

namespace IxrivexNordeRaImportCae.Tests
{
    public class ReaderSettingsTests
    {
        [Fact]
        public void SettingsDeleteTheirNativeObjectOnce()
        {
            var settings = new ReaderSettings();
            Assert.NotEqual(IntPtr.Zero, ReaderSettings.getCPtr(settings).Handle);
            settings.Dispose();
            settings.Dispose();
            Assert.Equal(IntPtr.Zero, ReaderSettings.getCPtr(settings).Handle);
        }

        [Fact]
        public void ReaderSpecificSettingsAreBorrowedFromTheirParent()
        {
            using (var settings = new ReaderSettings())
            {
                var marc = settings.marc();
                marc.Dispose();
                // Disposing the borrowed wrapper clears only its handle; the parent still owns the
                // object and frees it when the using block ends.
                Assert.Equal(IntPtr.Zero, ReaderSettingsMarc.getCPtr(marc).Handle);
            }
        }
    }
}
