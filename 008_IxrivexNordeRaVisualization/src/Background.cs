/*
 * Wraps a native background that holds a top and a bottom color, and forwards each operation
 * through SytavelVisualization_modulePINVOKE on the held native pointer. The parameterless
 * constructor, the copy constructor and the two static create methods all pass ownership true, so
 * this wrapper deletes what they return. The setters then change the colors in place. After each
 * native call the code checks SWIGPendingException and throws any exception the native side left
 * pending. Dispose, whether called directly or by the finalizer, deletes the native object at most
 * once, and only when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class Background : IDisposable {
  /// <summary>
  /// HandleRef ties the pointer to this wrapper, so the wrapper cannot be collected while a native
  /// call that uses it is still running. A zero handle marks the wrapper as disposed.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is the one that must delete the native object.
  /// </summary>
  protected bool swigCMemOwn;

  public Background(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero pointer, so a null argument reaches native code as a null
  /// pointer instead of throwing here.
  /// </summary>
  public static global::System.Runtime.InteropServices.HandleRef getCPtr(Background obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~Background() {
    Dispose();
  }

  public virtual void Dispose() {
    // Ownership is cleared before delete_Background runs and the handle is zeroed afterwards, so
    // repeated calls find a zero handle and delete nothing.
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Background(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // This runs even when the handle is already zero, so the finalizer is skipped once Dispose
      // has run.
      global::System.GC.SuppressFinalize(this);
    }
  }
  
  public override string ToString() {
    // Each component is printed as stored and as a byte, found by multiplying by 255 and
    // truncating: 0.5 gives 127.5, which prints 127. Every TopColor or BottomColor read builds a
    // new owning Color3f, so this line makes six wrappers.
    return "Top: r=" + TopColor.R + ", g=" + TopColor.G + ", b=" + TopColor.B + " - Byte: [" + (int)(TopColor.R*255f) + ", " + (int)(TopColor.G*255f) + ", " + (int)(TopColor.B*255f) + "]" + " - Bottom: r=" + BottomColor.R + ", g=" + BottomColor.G + ", b=" + BottomColor.B + " - Byte: [" + (int)(BottomColor.R*255f) + ", " + (int)(BottomColor.G*255f) + ", " + (int)(BottomColor.B*255f) + "]";
  }

  public Background() : this(SytavelVisualization_modulePINVOKE.new_Background__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes other's native pointer to the native copy constructor, and the result is owned by the
  /// new wrapper.
  /// </summary>
  public Background(Background other) : this(SytavelVisualization_modulePINVOKE.new_Background__SWIG_1(Background.getCPtr(other)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSingleColor(Color3f color) {
    SytavelVisualization_modulePINVOKE.Background_setSingleColor(swigCPtr, Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTopAndBottomColor(Color3f topColor, Color3f bottomColor) {
    SytavelVisualization_modulePINVOKE.Background_setTopAndBottomColor(swigCPtr, Color3f.getCPtr(topColor), Color3f.getCPtr(bottomColor));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static Background createSingleColor(Color3f color) {
    Background ret = new Background(SytavelVisualization_modulePINVOKE.Background_createSingleColor(Color3f.getCPtr(color)), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Background createTopAndBottomColor(Color3f topColor, Color3f bottomColor) {
    Background ret = new Background(SytavelVisualization_modulePINVOKE.Background_createTopAndBottomColor(Color3f.getCPtr(topColor), Color3f.getCPtr(bottomColor)), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color3f TopColor {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.Background_TopColor_get(swigCPtr);
      // A zero pointer gives null. Otherwise the Color3f is built with ownership true before the
      // pending-exception check runs.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f BottomColor {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.Background_BottomColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
