/*
 * Wraps a native background object, held by pointer, whose top and bottom colors are set either to
 * one color or to two. It can be created directly, copied, or built by the static factories. Every
 * call passes the stored handle to visPINVOKE and then rethrows any exception the native side left
 * pending, so native errors surface as managed exceptions after the call returns. An owning
 * wrapper deletes the native object at most once, on Dispose or from the finalizer.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

public class Background : IDisposable {
    private HandleRef swigCPtr;
    /// <summary>
    /// True only when this wrapper must delete the native object; it is cleared before the delete,
    /// so a later Dispose or the finalizer cannot delete it a second time.
    /// </summary>
    protected bool swigCMemOwn;

    public Background(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(Background obj) {
      // A null wrapper maps to a zero handle, so the native call receives a null pointer instead
      // of the managed side throwing.
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~Background() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      // The lock stops two concurrent disposals from both passing the zero check; the handle is
      // zeroed even for a non-owning wrapper, so it reads as released afterwards.
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            visPINVOKE.delete_Background(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }
  /// <summary>
  /// Each component is printed as a float and as a byte, scaled by 255 and truncated, so R=0.5
  /// shows as 127; every TopColor or BottomColor read fetches a new owning Color3f.
  /// </summary>
  public override string ToString() { return "Top: r=" + TopColor.R + ", g=" + TopColor.G + ", b=" + TopColor.B + " - Byte: [" + (int)(TopColor.R * 255.0f) + ", " + (int)(TopColor.G * 255.0f) + ", " + (int)(TopColor.B * 255.0f) + "] - Bottom: r=" + BottomColor.R + ", g=" + BottomColor.G + ", b=" + BottomColor.B + " - Byte: [" + (int)(BottomColor.R * 255.0f) + ", " + (int)(BottomColor.G * 255.0f) + ", " + (int)(BottomColor.B * 255.0f) + "]"; }

  public Background() : this(visPINVOKE.new_Background__SWIG_0(), true) {
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null other is sent as a zero handle.
  /// </summary>
  public Background(Background other) : this(visPINVOKE.new_Background__SWIG_1(Background.getCPtr(other)), true) {
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSingleColor(Color3f color) {
    visPINVOKE.Background_setSingleColor(swigCPtr, Color3f.getCPtr(color));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTopAndBottomColor(Color3f topColor, Color3f bottomColor) {
    visPINVOKE.Background_setTopAndBottomColor(swigCPtr, Color3f.getCPtr(topColor), Color3f.getCPtr(bottomColor));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Background createSingleColor(Color3f color) {
    Background ret = new Background(visPINVOKE.Background_createSingleColor(Color3f.getCPtr(color)), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Background createTopAndBottomColor(Color3f topColor, Color3f bottomColor) {
    Background ret = new Background(visPINVOKE.Background_createTopAndBottomColor(Color3f.getCPtr(topColor), Color3f.getCPtr(bottomColor)), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color3f TopColor {
    get {
      IntPtr cPtr = visPINVOKE.Background_TopColor_get(swigCPtr);
      // A zero pointer yields null; any other pointer is wrapped as owning, so each read hands
      // back a separate object to dispose.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f BottomColor {
    get {
      IntPtr cPtr = visPINVOKE.Background_BottomColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
