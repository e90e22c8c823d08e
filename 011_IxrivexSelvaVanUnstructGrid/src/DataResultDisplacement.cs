/*
 * Wraps a native displacement-result object: the constructor hands the upcast pointer and
 * ownership flag to RefCountedObject, getCPtr gives native calls the kept pointer, and Dispose
 * frees the native object.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Displacement result data, as a reader fills it.
/// </summary>
public class DataResultDisplacement : RefCountedObject {
  private HandleRef swigCPtr;

  public DataResultDisplacement(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataResultDisplacement_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataResultDisplacement obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Runs at most once, because the flag is cleared before the call and the handle is
          // zeroed after it.
          ugPINVOKE.delete_DataResultDisplacement(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
