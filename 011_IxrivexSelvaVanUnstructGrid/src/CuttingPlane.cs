/*
 * Wraps a native CuttingPlane pointer: the constructor gives the upcast pointer to
 * RefCountedObject and keeps the original in its own HandleRef. Dispose, locked on the instance,
 * deletes the native object once if owned, zeroes the handle, and then always runs base Dispose.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A cutting plane through the model.
/// </summary>
public class CuttingPlane : RefCountedObject {
  private HandleRef swigCPtr;

  public CuttingPlane(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.CuttingPlane_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(CuttingPlane obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_CuttingPlane(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
