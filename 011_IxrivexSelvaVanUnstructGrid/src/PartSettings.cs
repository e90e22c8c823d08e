/*
 * Wraps a native part-settings object; construction converts the pointer through
 * PartSettings_SWIGUpcast for RefCountedObject, and Dispose deletes it through delete_PartSettings
 * only if owned.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Display settings of one part of the model.
/// </summary>
public class PartSettings : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// With cMemoryOwn false, the native object outlives this wrapper, because Dispose then only
  /// zeroes the handle.
  /// </summary>
  public PartSettings(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.PartSettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PartSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_PartSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
