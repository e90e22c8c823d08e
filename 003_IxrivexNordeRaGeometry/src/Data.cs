/*
 * Wraps one native data object: the constructor gives RefCountedObject an upcast pointer while
 * keeping the raw one, getCPtr maps null to a zero handle, and Dispose deletes only while owning.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native geometry data of a part; the typed data classes derive from it.
/// </summary>
public class Data : RefCountedObject {
  private HandleRef swigCPtr;

  public Data(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.Data_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Data obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Data() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The flag is cleared before the delete, so a repeated Dispose on this object skips the
        // delete.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_Data(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
