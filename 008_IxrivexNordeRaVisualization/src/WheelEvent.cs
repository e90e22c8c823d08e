/*
 * Wraps a raw native wheel-event pointer together with an ownership flag. Dispose, which the
 * finalizer also runs, deletes the native object only when it is owned and the handle is non-zero,
 * then zeroes the handle so later calls do nothing.
 */
namespace Ixrivex.NordeRa.Visualization {
 using System;
 using System.Runtime.InteropServices;

/// <summary>
/// A native mouse wheel event handed to the camera input handlers.
/// </summary>
public class WheelEvent : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public WheelEvent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle rather than throwing.
  /// </summary>
  public static HandleRef getCPtr(WheelEvent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~WheelEvent() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_WheelEvent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
