/*
 * Wraps native indexed polylines, keeping the raw pointer here while Data holds the upcast one;
 * both levels read the same inherited swigCMemOwn flag.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Indexed polyline data, as the data generator and parts hand it out.
/// </summary>
public class DataIndexedPolylines : Data {
  private HandleRef swigCPtr;

  public DataIndexedPolylines(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.DataIndexedPolylines_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataIndexedPolylines obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataIndexedPolylines() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing the flag first means base.Dispose, which runs next, finds it false and skips
          // delete_Data, so the object is freed once.
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_DataIndexedPolylines(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
