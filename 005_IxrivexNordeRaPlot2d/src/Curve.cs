/*
 * Wraps one native curve: its X and Y value arrays, its color and title, its value count, and the
 * minima and maxima of its values. Instances come from OverlayPlot.curve and addCurve, which do
 * not own the native curve, or from the copy constructor, which does. Every call goes to a native
 * entry point and then rethrows any error the native side left pending. Getters for arrays, colors
 * and titles return new owning wrappers, or null for a zero pointer.
 */
namespace Ixrivex.NordeRa.Plot2d {
using System;
using System.Runtime.InteropServices;

public class Curve : IDisposable {
  /// <summary>
  /// Native curve handle; it is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer. OverlayPlot passes false, so the plot's curves are never deleted
  /// through this class.
  /// </summary>
  public Curve(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Curve obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Curve() {
    Dispose();
  }

  /// <summary>
  /// Same order as in AxisSettings: the ownership flag is cleared before the native delete. The
  /// handle is zeroed whether or not this wrapper owned the object.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelPlot2d_modulePINVOKE.delete_Curve(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native curve from the other curve's handle and owns it; a null other is passed
  /// as a zero handle. The pending-exception check runs after construction, so a failed native copy
  /// throws out of the constructor.
  /// </summary>
  public Curve(Curve other) : this(SytavelPlot2d_modulePINVOKE.new_Curve(Curve.getCPtr(other)), true) {
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Hands both arrays to the native curve in one call; null arrays become zero handles.
  /// </summary>
  public void setValues(DoubleArr xValues, DoubleArr yValues) {
    SytavelPlot2d_modulePINVOKE.Curve_setValues(swigCPtr, DoubleArr.getCPtr(xValues), DoubleArr.getCPtr(yValues));
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the other getters, this one has no zero-pointer test. The result is always wrapped as
  /// an owning Vec2d, and valueIndex goes to the native side as given.
  /// </summary>
  public Vec2d value(uint valueIndex) {
    Vec2d ret = new Vec2d(SytavelPlot2d_modulePINVOKE.Curve_value(swigCPtr, valueIndex), true);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color3f Color {
    set {
      SytavelPlot2d_modulePINVOKE.Curve_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.Curve_Color_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only count reported by the native curve.
  /// </summary>
  public uint ValueCount {
    get {
      uint ret = SytavelPlot2d_modulePINVOKE.Curve_ValueCount_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str Title {
    set {
      SytavelPlot2d_modulePINVOKE.Curve_Title_set(swigCPtr, Str.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.Curve_Title_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only on the managed side; setValues is the managed way to replace the arrays. Each read
  /// returns a fresh owning DoubleArr wrapper, or null for a zero pointer.
  /// </summary>
  public DoubleArr XValues {
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.Curve_XValues_get(swigCPtr);
      DoubleArr ret = (cPtr == IntPtr.Zero) ? null : new DoubleArr(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public DoubleArr YValues {
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.Curve_YValues_get(swigCPtr);
      DoubleArr ret = (cPtr == IntPtr.Zero) ? null : new DoubleArr(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only. Nothing is cached on the managed side, so each read makes a native call.
  /// </summary>
  public double XValuesMinimum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.Curve_XValuesMinimum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double YValuesMinimum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.Curve_YValuesMinimum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double XValuesMaximum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.Curve_XValuesMaximum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double YValuesMaximum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.Curve_YValuesMaximum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
