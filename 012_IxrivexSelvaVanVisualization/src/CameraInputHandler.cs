/*
 * Wraps an engine camera input handler as a managed object whose native pointer is released on
 * disposal, but only when the wrapper owns it.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Turns mouse and wheel input into camera navigation; the camera holds one.
/// </summary>
public class CameraInputHandler : RefCountedObject {
  private HandleRef swigCPtr;

  public CameraInputHandler(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.CameraInputHandler_SWIGUpcast(cPtr), cMemoryOwn) {
    // Keeps the pointer as given, while the base class receives the form returned by
    // CameraInputHandler_SWIGUpcast.
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(CameraInputHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete call, so a repeated Dispose never deletes the native object
          // twice.
          swigCMemOwn = false;
          visPINVOKE.delete_CameraInputHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
