/*
 * Wraps an engine font; the two static factories call the native create functions and wrap any
 * nonzero pointer as an owned Font, so disposing it releases the native font.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A font the engine draws text with. The create methods answer null when the engine makes no font.
/// </summary>
public class Font : RefCountedObject {
  private HandleRef swigCPtr;

  public Font(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.Font_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Font obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public static Font createNormalFont() {
    IntPtr cPtr = visPINVOKE.Font_createNormalFont();
    // A zero pointer yields null; a pending native error is checked and rethrown only after the
    // wrapper is built.
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Font createTrueTypeFont(Str filename, uint pointSize) {
    // A null filename is passed as a zero handle by Str.getCPtr.
    IntPtr cPtr = visPINVOKE.Font_createTrueTypeFont(Str.getCPtr(filename), pointSize);
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
