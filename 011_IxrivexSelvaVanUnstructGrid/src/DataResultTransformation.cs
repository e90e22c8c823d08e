/*
 * Wraps a native transformation-result object; getCPtr and Dispose use the pointer as received,
 * while RefCountedObject holds the form returned by DataResultTransformation_SWIGUpcast together
 * with the ownership flag.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Transformation result data, as a reader fills it.
/// </summary>
public class DataResultTransformation : RefCountedObject {
  private HandleRef swigCPtr;

  public DataResultTransformation(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataResultTransformation_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataResultTransformation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataResultTransformation(swigCPtr);
        }
        // The handle is zeroed even for objects this wrapper does not own, so later getCPtr calls
        // pass a null pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
