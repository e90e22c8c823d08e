/*
 * Wraps a native axis-settings object behind a handle and forwards every method and property to a
 * matching entry point in SytavelPlot2d_modulePINVOKE. After each native call the wrapper checks
 * SWIGPendingException and rethrows any error the native side recorded, so failures appear as
 * managed exceptions right after the call. Whether Dispose deletes the native object depends on
 * the ownership flag given to the constructor, and OverlayPlot.axisSettings hands out instances
 * with that flag off. Colors and titles come back as new wrappers. The four range bounds are
 * read-only and change through setXAxisRange and setYAxisRange.
 */
namespace Ixrivex.NordeRa.Plot2d {
using System;
using System.Runtime.InteropServices;

public class AxisSettings : IDisposable {
  /// <summary>
  /// Handle to the native object. The HandleRef's wrapper reference keeps this object from being
  /// collected while a native call that uses the handle is still running. It becomes a zero handle
  /// once Dispose has run.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Dispose clears it before deleting, so
  /// the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Takes an existing native pointer. With cMemoryOwn false, Dispose and the finalizer only drop
  /// the handle and leave the native object alive.
  /// </summary>
  public AxisSettings(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null, so a native call receives a null pointer instead of this
  /// method throwing.
  /// </summary>
  public static HandleRef getCPtr(AxisSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback for wrappers that were never disposed; it takes the same path as an explicit Dispose.
  /// </summary>
  ~AxisSettings() {
    Dispose();
  }

  /// <summary>
  /// Runs under a lock on this, so a concurrent Dispose and finalizer cannot both delete. Example:
  /// the first call on an owning wrapper deletes the native object and zeroes the handle. A second
  /// call finds the handle zero and only suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelPlot2d_modulePINVOKE.delete_AxisSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Sets both X bounds in one native call. XAxisRangeMinimum and XAxisRangeMaximum read them back.
  /// </summary>
  public void setXAxisRange(double min, double max) {
    SytavelPlot2d_modulePINVOKE.AxisSettings_setXAxisRange(swigCPtr, min, max);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setYAxisRange(double min, double max) {
    SytavelPlot2d_modulePINVOKE.AxisSettings_setYAxisRange(swigCPtr, min, max);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Has no arguments and no result, so the pending-exception check is the only way a native
  /// failure reaches the caller.
  /// </summary>
  public void forceRangeUpdate() {
    SytavelPlot2d_modulePINVOKE.AxisSettings_forceRangeUpdate(swigCPtr);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool UseAutoRange {
    set {
      SytavelPlot2d_modulePINVOKE.AxisSettings_UseAutoRange_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelPlot2d_modulePINVOKE.AxisSettings_UseAutoRange_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the color's handle, or a zero handle for null. The getter wraps the returned
  /// pointer as an owning Color3f, so disposing that result deletes the native object it points at.
  /// A zero pointer gives null.
  /// </summary>
  public Color3f AxisColor {
    set {
      SytavelPlot2d_modulePINVOKE.AxisSettings_AxisColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.AxisSettings_AxisColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same pattern as AxisColor: a null value is passed as a zero handle, and the getter returns an
  /// owning Str or null.
  /// </summary>
  public Str XAxisTitle {
    set {
      SytavelPlot2d_modulePINVOKE.AxisSettings_XAxisTitle_set(swigCPtr, Str.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.AxisSettings_XAxisTitle_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str YAxisTitle {
    set {
      SytavelPlot2d_modulePINVOKE.AxisSettings_YAxisTitle_set(swigCPtr, Str.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.AxisSettings_YAxisTitle_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool DrawGridLines {
    set {
      SytavelPlot2d_modulePINVOKE.AxisSettings_DrawGridLines_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelPlot2d_modulePINVOKE.AxisSettings_DrawGridLines_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f GridLinesColor {
    set {
      SytavelPlot2d_modulePINVOKE.AxisSettings_GridLinesColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.AxisSettings_GridLinesColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only on the managed side. setXAxisRange is the managed way to change it.
  /// </summary>
  public double XAxisRangeMinimum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.AxisSettings_XAxisRangeMinimum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double YAxisRangeMinimum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.AxisSettings_YAxisRangeMinimum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double XAxisRangeMaximum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.AxisSettings_XAxisRangeMaximum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double YAxisRangeMaximum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.AxisSettings_YAxisRangeMaximum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
