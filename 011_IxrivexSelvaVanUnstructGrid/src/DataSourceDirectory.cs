/*
 * Wraps a native data-source directory object, passing the upcast pointer and ownership flag to
 * RefCountedObject; Dispose frees it through delete_DataSourceDirectory when owned, then clears
 * the kept handle before calling the base Dispose.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Directory of the parts, results and states a data source holds.
/// </summary>
public class DataSourceDirectory : RefCountedObject {
  private HandleRef swigCPtr;

  public DataSourceDirectory(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataSourceDirectory_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns the raw pointer, not the upcast one handed to RefCountedObject.
  /// </summary>
  public static HandleRef getCPtr(DataSourceDirectory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataSourceDirectory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
