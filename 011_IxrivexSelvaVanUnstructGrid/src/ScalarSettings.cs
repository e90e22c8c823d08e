/*
 * Wraps a native scalar-settings object, keeping its raw pointer for getCPtr and passing the
 * ScalarSettings_SWIGUpcast result with the ownership flag to RefCountedObject.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Display settings of one scalar result.
/// </summary>
public class ScalarSettings : RefCountedObject {
  private HandleRef swigCPtr;

  public ScalarSettings(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.ScalarSettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ScalarSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Reached only for an owned, non-zero handle; afterwards the wrapper no longer owns
          // anything.
          ugPINVOKE.delete_ScalarSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
