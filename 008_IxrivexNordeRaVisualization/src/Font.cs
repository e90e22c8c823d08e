/*
 * Wraps a native reference-counted font, created through three static factories: normal, large and
 * TrueType. Each factory first checks for a pending native exception and returns null when the
 * native side gives a zero pointer. Otherwise it wraps the pointer as owned and calls addRef once
 * before returning it. Dispose deletes the native font when owned, zeroes the handle and then
 * calls the base Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class Font : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer, while swigCPtr keeps the original one.
  /// </summary>
  public Font(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.Font_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Font obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Font() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Font(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static Font createNormalFont() {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.Font_createNormalFont();
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer yields null, so callers must check the result. Only a non-null wrapper
    // reaches the addRef below, and that call always runs because boolRet is fixed at true.
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
    if (ret != null) {
      bool boolRet = true;
      if (boolRet) {
        ret.addRef();
      }
    }
    return ret;
  }

  public static Font createLargeFont() {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.Font_createLargeFont();
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
    if (ret != null) {
      bool boolRet = true;
      if (boolRet) {
        ret.addRef();
      }
    }
    return ret;
  }

  public static Font createTrueTypeFont(Str filename, uint pointSize) {
    // filename is sent as the handle of a native Str; a null Str becomes a zero handle.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.Font_createTrueTypeFont(Str.getCPtr(filename), pointSize);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
    if (ret != null) {
      bool boolRet = true;
      if (boolRet) {
        ret.addRef();
      }
    }
    return ret;
  }

  public Str Name {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.Font_Name_get(swigCPtr);
      // Each read returns a new wrapper marked as owner, so disposing it deletes the native string
      // it wraps. Model.Name, by contrast, returns a wrapper that never deletes.
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PointSize {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.Font_PointSize_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
