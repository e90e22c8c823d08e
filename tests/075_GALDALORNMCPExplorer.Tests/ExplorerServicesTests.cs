using System;
using GALDALOR.NMCP.Explorer.Services;
using Xunit;

namespace GALDALOR.NMCP.Explorer.Tests
{
    public class ExplorerServicesTests
    {
        [Fact]
        public void Toolbar_StaysDisabledUntilSavesAndDatabaseWritesAreBothDone()
        {
            ConcurrentSaveHelper.ResetActiveSaveCount();
            Assert.True(ConcurrentSaveHelper.IncrementActiveSaveCount());
            Assert.False(ConcurrentSaveHelper.IncrementActiveSaveCount());
            ConcurrentSaveHelper.IncrementDatabaseWriteCount();
            Assert.Equal(3, ConcurrentSaveHelper.GetActiveSaveCount());

            Assert.False(ConcurrentSaveHelper.DecrementActiveSaveCount());
            Assert.True(ConcurrentSaveHelper.DecrementActiveSaveCount());
            Assert.False(ConcurrentSaveHelper.ShouldEnableToolbar());
            ConcurrentSaveHelper.DecrementDatabaseWriteCount();
            Assert.True(ConcurrentSaveHelper.ShouldEnableToolbar());
        }

        [Fact]
        public void SaveTracking_IsKeptPerCalculationUntilRemoved()
        {
            var oid = Guid.NewGuid();
            Assert.False(ConcurrentSaveHelper.WasSaveCompleted(oid));
            ConcurrentSaveHelper.RecordSaveCompleted(oid);
            Assert.True(ConcurrentSaveHelper.WasSaveCompleted(oid));
            Assert.False(ConcurrentSaveHelper.WasSaveCompleted(Guid.NewGuid()));
            ConcurrentSaveHelper.RemoveSaveTracking(oid);
            Assert.False(ConcurrentSaveHelper.WasSaveCompleted(oid));
        }

        [Fact]
        public void Drawings_AreRecognisedByImageExtensionIgnoringCase()
        {
            Assert.True(Util.IsSupportedDrawingFile("deck.PNG"));
            Assert.True(Util.IsSupportedDrawingFile("scan.tif"));
            Assert.False(Util.IsSupportedDrawingFile("report.pdf"));
        }
    }
}
