/*
 * Wraps native OpenGL information with its own disposal pattern, since it does not derive from
 * RefCountedObject.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Information about the OpenGL contexts of a context group.
/// </summary>
public class OpenGLInfo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public OpenGLInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OpenGLInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was not called, and then releases an owned native object during
  /// finalization.
  /// </summary>
  ~OpenGLInfo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Once the handle is zeroed, later calls, including the finalizer, do nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          visPINVOKE.delete_OpenGLInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }
}

}
