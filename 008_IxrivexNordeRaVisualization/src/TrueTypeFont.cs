/*
 * Wraps a native TrueType font behind the managed Font hierarchy. Each call goes through the
 * P/Invoke module and then rethrows any exception the native side left pending. Two native handles
 * are kept: the base class holds the upcast pointer, and this class holds the original one in its
 * own hiding field.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class TrueTypeFont : Font {
  internal new HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by TrueTypeFont_SWIGUpcast, while swigCPtr keeps the
  /// unconverted one, so font calls and Font calls each get the pointer their native functions
  /// take.
  /// </summary>
  internal TrueTypeFont(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.TrueTypeFont_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TrueTypeFont obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TrueTypeFont() {
    Dispose();
  }

  /// <summary>
  /// Runs both from explicit disposal and from the finalizer. The ownership flag is cleared before
  /// delete_TrueTypeFont, so a second call finds nothing to free. The handle is zeroed whether or
  /// not this wrapper owned it.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_TrueTypeFont(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public TrueTypeFont(Str filename, uint pointSize) : this(SytavelVisualization_modulePINVOKE.new_TrueTypeFont(Str.getCPtr(filename), pointSize), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPointSize(uint size) {
    SytavelVisualization_modulePINVOKE.TrueTypeFont_setPointSize(swigCPtr, size);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static new TrueTypeFont castFromBaseClass(Font baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.TrueTypeFont_castFromBaseClass(Font.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer from the native cast gives null. A non-zero one is wrapped as owned, and
    // addRef is called on it before it is returned.
    TrueTypeFont ret = (cPtr == IntPtr.Zero) ? null : new TrueTypeFont(cPtr, true);
if (ret != null) { ret.addRef(); }return ret;
  }

  public static new MarkupPartArrows create(Vec3d startPosition, Vec3d endPosition, Color3f color) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.TrueTypeFont_create(Vec3d.getCPtr(startPosition), Vec3d.getCPtr(endPosition), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartArrows ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartArrows(cPtr, true);
if (ret != null) { ret.addRef(); }return ret;
  }

  public bool IsLoaded {
    get {
      bool ret = SytavelVisualization_modulePINVOKE.TrueTypeFont_IsLoaded_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
