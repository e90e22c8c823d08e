/*
 * Wraps a native marker line that holds a value, a draw flag and a color. Each property is
 * forwarded to a native entry point, and any error the native side left pending is rethrown.
 * OverlayPlot.markerLine returns instances that do not own the native object, so disposing them
 * does not delete it.
 */
namespace Ixrivex.NordeRa.Plot2d {
using System;
using System.Runtime.InteropServices;

public class MarkerLine : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public MarkerLine(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkerLine obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkerLine() {
    Dispose();
  }

  /// <summary>
  /// Clears the ownership flag before the native delete and zeroes the handle afterwards, so a
  /// repeated Dispose or finalizer call does nothing further.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelPlot2d_modulePINVOKE.delete_MarkerLine(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public double Value {
    set {
      SytavelPlot2d_modulePINVOKE.MarkerLine_Value_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelPlot2d_modulePINVOKE.MarkerLine_Value_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool DrawLine {
    set {
      SytavelPlot2d_modulePINVOKE.MarkerLine_DrawLine_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelPlot2d_modulePINVOKE.MarkerLine_DrawLine_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A null color is passed as a zero handle. The getter returns an owning Color3f, or null for a
  /// zero pointer.
  /// </summary>
  public Color3f Color {
    set {
      SytavelPlot2d_modulePINVOKE.MarkerLine_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.MarkerLine_Color_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
