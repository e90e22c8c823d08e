/*
 * Holds a native DataElementSet through two pointers: its own HandleRef, and the upcast one given
 * to RefCountedObject. Dispose, under a lock on the instance, calls delete_DataElementSet at most
 * once when owned, zeroes the handle, and then always chains to the base Dispose.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A set of elements, as the element set generator creates it.
/// </summary>
public class DataElementSet : RefCountedObject {
  private HandleRef swigCPtr;

  public DataElementSet(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataElementSet_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataElementSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataElementSet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
