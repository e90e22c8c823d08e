/*
 * Wraps a native color legend as a subclass of OverlayItem, adding a size setter, a read-only
 * result id and a checked cast from a base OverlayItem wrapper. The constructor gives the base
 * class the upcast pointer and keeps the derived pointer for its own calls. Dispose releases the
 * derived side first and then calls the base Dispose.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class OverlayColorLegend : Ixrivex.NordeRa.Visualization.OverlayItem {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by OverlayColorLegend_SWIGUpcast, while this
  /// class stores the unconverted pointer for its own native calls.
  /// </summary>
  public OverlayColorLegend(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.OverlayColorLegend_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayColorLegend obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OverlayColorLegend() {
    Dispose();
  }

  /// <summary>
  /// Deletes through the derived delete function when owned, and clears the inherited ownership
  /// flag before base.Dispose runs.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_OverlayColorLegend(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override void setSize(uint width, uint height) {
    SytavelUnstructGrid_modulePINVOKE.OverlayColorLegend_setSize(swigCPtr, width, height);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The exception check runs before wrapping, so no wrapper is created when native code reports an
  /// error. A zero result returns null, and a non-zero result is wrapped with ownership true.
  /// </summary>
  public static OverlayColorLegend castFromBaseClass(Ixrivex.NordeRa.Visualization.OverlayItem baseClass) {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.OverlayColorLegend_castFromBaseClass(Ixrivex.NordeRa.Visualization.OverlayItem.getCPtr(baseClass));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    OverlayColorLegend ret = (cPtr == IntPtr.Zero) ? null : new OverlayColorLegend(cPtr, true);
    return ret;
  }

  public int ResultId {
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.OverlayColorLegend_ResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
