/*
 * Wraps a native animation object and exposes its frame count, scalar interpolation switch,
 * interpolation mode and animation mode as properties, each of which reads or writes the native
 * object directly. Every accessor passes the held handle to the native module and then rethrows
 * any exception the native side recorded as pending. Dispose or finalization deletes the native
 * object only if the wrapper was constructed with the ownership flag set.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class ModeShapeAnimation : IDisposable {
  /// <summary>
  /// Handle to the native object; HandleRef keeps this wrapper reachable for the length of each
  /// P/Invoke call, so the finalizer cannot run in the middle of a call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Dispose clears it before deleting, so a
  /// repeated Dispose never deletes the object twice.
  /// </summary>
  protected bool swigCMemOwn;

  public ModeShapeAnimation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so callers can pass null straight through to native
  /// functions.
  /// </summary>
  public static HandleRef getCPtr(ModeShapeAnimation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ModeShapeAnimation() {
    Dispose();
  }

  /// <summary>
  /// The lock makes an explicit Dispose and the finalizer run this block one at a time. After the
  /// first pass the handle is zero, so later calls skip deletion, and SuppressFinalize keeps the
  /// finalizer from running afterwards.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ModeShapeAnimation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public void clear() {
    SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_clear(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint FrameCount {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_FrameCount_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_FrameCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool InterpolateScalars {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_InterpolateScalars_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_InterpolateScalars_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public ModeShapeAnimation.InterpolationType InterpolationMode {
    set {
      // The enum crosses the boundary as an int by declaration position (LINEAR is 0, SINE is 1),
      // so reordering the members changes what the native side receives.
      SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_InterpolationMode_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The cast back from int does not range-check, so a native value of 5 would still come back
      // as an undeclared InterpolationType.
      ModeShapeAnimation.InterpolationType ret = (ModeShapeAnimation.InterpolationType)SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_InterpolationMode_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public ModeShapeAnimation.AnimationType AnimationMode {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_AnimationMode_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      ModeShapeAnimation.AnimationType ret = (ModeShapeAnimation.AnimationType)SytavelUnstructGrid_modulePINVOKE.ModeShapeAnimation_AnimationMode_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public enum InterpolationType {
    LINEAR,
    SINE
  }

  public enum AnimationType {
    /// <summary>
    /// As ints these are QUARTER 0, HALF 1 and FULL 2, the values AnimationMode sends and receives.
    /// </summary>
    QUARTER,
    HALF,
    FULL
  }

}

}
