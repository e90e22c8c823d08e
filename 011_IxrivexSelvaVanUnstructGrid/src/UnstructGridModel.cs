/*
 * Wraps a native unstructured-grid model object; its lifetime follows the ownership flag given at
 * construction, with Dispose calling delete_UnstructGridModel once for an owned handle and then
 * the base Dispose.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The unstructured grid model that element sets are picked from.
/// </summary>
public class UnstructGridModel : RefCountedObject {
  private HandleRef swigCPtr;

  public UnstructGridModel(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.UnstructGridModel_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(UnstructGridModel obj) {
    // Native calls that take a model receive a null pointer when given a null wrapper.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_UnstructGridModel(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
