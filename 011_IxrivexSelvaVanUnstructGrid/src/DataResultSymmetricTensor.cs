/*
 * Wraps a native symmetric-tensor result; construction records ownership in RefCountedObject, and
 * Dispose deletes the native object only when this wrapper owns it, then zeroes the handle and
 * defers to the base.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Symmetric tensor result data, as a reader fills it.
/// </summary>
public class DataResultSymmetricTensor : RefCountedObject {
  private HandleRef swigCPtr;

  public DataResultSymmetricTensor(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataResultSymmetricTensor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataResultSymmetricTensor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The lock serializes concurrent Dispose calls, so only one of them can see a non-zero, owned
    // handle.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataResultSymmetricTensor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
