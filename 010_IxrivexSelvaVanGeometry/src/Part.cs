namespace Ixrivex.SelvaVan.Geometry {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A part of a geometry model: data with its settings, as hit items and part arrays hand it out.
/// </summary>
public class Part : RefCountedObject {
  private HandleRef swigCPtr;

  public Part(IntPtr cPtr, bool cMemoryOwn) : base(geoPINVOKE.Part_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Part obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          geoPINVOKE.delete_Part(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
