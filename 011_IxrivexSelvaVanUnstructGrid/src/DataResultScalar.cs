/*
 * Wraps a native scalar-result object; RefCountedObject gets the pointer after
 * DataResultScalar_SWIGUpcast, while this class keeps the unconverted pointer for getCPtr and
 * delete_DataResultScalar.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Scalar result data, as a reader fills it.
/// </summary>
public class DataResultScalar : RefCountedObject {
  private HandleRef swigCPtr;

  public DataResultScalar(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataResultScalar_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataResultScalar obj) {
    // A null wrapper yields a zero handle, so native code receives a null pointer instead of
    // managed code throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataResultScalar(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
