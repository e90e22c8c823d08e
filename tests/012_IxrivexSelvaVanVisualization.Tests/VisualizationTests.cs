/*
 * Checks that the background wrapper deletes its native object once. It also checks that a
 * borrowed camera over a pointer it does not own returns null for its input handler and only
 * clears its handle on Dispose.
 */
using System;
using Ixrivex.SelvaVan.Visualization;
using Xunit;

namespace IxrivexSelvaVanVisualization.Tests
{
    public class VisualizationTests
    {
        [Fact]
        public void BackgroundDeletesItsNativeObjectOnce()
        {
            var background = new Background();
            Assert.NotEqual(IntPtr.Zero, Background.getCPtr(background).Handle);
            background.Dispose();
            background.Dispose();
            Assert.Equal(IntPtr.Zero, Background.getCPtr(background).Handle);
        }

        [Fact]
        public void BorrowedCameraWithoutInputHandlerGivesNoneAndIsLeftAloneOnDispose()
        {
            // Ownership false: Dispose must only clear the handle and never delete the object at
            // 0x10.
            var camera = new Camera(new IntPtr(0x10), false);
            Assert.Null(camera.inputHandler());
            camera.Dispose();
            Assert.Equal(IntPtr.Zero, Camera.getCPtr(camera).Handle);
        }
    }
}
