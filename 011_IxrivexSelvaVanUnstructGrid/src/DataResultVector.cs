/*
 * Wraps a native vector-result object with the same ownership scheme as the other result wrappers:
 * delete_DataResultVector runs only for an owned, still-live handle.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Vector result data, as a reader fills it.
/// </summary>
public class DataResultVector : RefCountedObject {
  private HandleRef swigCPtr;

  public DataResultVector(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataResultVector_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataResultVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing the flag before the native delete means a repeated Dispose cannot delete the
          // same object twice.
          swigCMemOwn = false;
          ugPINVOKE.delete_DataResultVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
