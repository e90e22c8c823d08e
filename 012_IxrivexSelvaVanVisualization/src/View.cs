/*
 * Wraps a native view pointer for managed use and releases the native object on disposal, but only
 * when this wrapper owns it.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A view of a viewer, holding the camera and the models shown.
/// </summary>
public class View : RefCountedObject {
  private HandleRef swigCPtr;

  public View(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.View_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(View obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is dropped before the native delete and the handle is zeroed afterwards, so
          // a second Dispose finds a zero handle and frees nothing.
          swigCMemOwn = false;
          visPINVOKE.delete_View(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
