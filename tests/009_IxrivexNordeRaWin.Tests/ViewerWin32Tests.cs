/*
 * Checks the Win32 viewer and OpenGL context-spec wrappers. Owned objects are deleted once,
 * borrowed ones only lose their handle, and null wrappers or null casts map to zero pointers and
 * null.
 */
using System;
using Ixrivex.NordeRa.Win;
using Xunit;

namespace IxrivexNordeRaWin.Tests
{
    public class ViewerWin32Tests
    {
        [Fact]
        public void OwnedViewerIsDeletedOnceAndItsHandleCleared()
        {
            var viewer = new ViewerWin32();
            Assert.NotEqual(IntPtr.Zero, ViewerWin32.getCPtr(viewer).Handle);
            viewer.Dispose();
            viewer.Dispose();
            Assert.Equal(IntPtr.Zero, ViewerWin32.getCPtr(viewer).Handle);
        }

        [Fact]
        public void NonOwningWrapperLeavesTheNativeObjectAlone()
        {
            var foreign = new IntPtr(0x10);
            // The pointer names no object; with ownership false, Dispose must only clear the
            // handle and never delete it.
            var spec = new OpenGLContextSpecWin(foreign, false);
            spec.Dispose();
            Assert.Equal(IntPtr.Zero, OpenGLContextSpecWin.getCPtr(spec).Handle);
        }

        [Fact]
        public void NullWrappersPassZeroPointersAndCastsOfNothingGiveNull()
        {
            // getCPtr accepts a null wrapper and returns a zero handle.
            Assert.Equal(IntPtr.Zero, ViewerWin32.getCPtr(null).Handle);
            Assert.Null(ViewerWin32.castFromBaseClass(null));
        }
    }
}
