/*
 * Wraps native indexed triangles: this field keeps the pointer it was given, Data keeps the upcast
 * one, and one inherited swigCMemOwn flag governs both.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Indexed triangle data, as the data generator and parts hand it out.
/// </summary>
public class DataIndexedTriangles : Data {
  private HandleRef swigCPtr;

  public DataIndexedTriangles(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.DataIndexedTriangles_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataIndexedTriangles obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataIndexedTriangles() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // With the flag now false, Data.Dispose, reached through base.Dispose below, skips
          // delete_Data, so only this type's delete frees the object.
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_DataIndexedTriangles(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
