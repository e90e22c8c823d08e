/*
 * Wraps a native windowed viewer derived from Viewer, whose create call takes an OpenGL context
 * group and a parent window handle, and which can then show a View, be positioned and be
 * destroyed. Each method passes this object's pointer to SytavelWin_modulePINVOKE and rethrows any
 * pending native exception. Construction and disposal follow the same pattern as the other Viewer
 * wrappers: the base holds an upcast pointer, and the inherited ownership flag decides whether the
 * native object is deleted.
 */
namespace Ixrivex.NordeRa.Win {

using System;
using System.Runtime.InteropServices;

using Ixrivex.NordeRa.Visualization;
public class ViewerWindowed : Viewer {
  private HandleRef swigCPtr;

  public ViewerWindowed(IntPtr cPtr, bool cMemoryOwn) : base(SytavelWin_modulePINVOKE.ViewerWindowed_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ViewerWindowed obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewerWindowed() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Ownership is dropped before delete_ViewerWindowed so that base.Dispose, called last,
        // finds the inherited flag already false.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelWin_modulePINVOKE.delete_ViewerWindowed(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ViewerWindowed() : this(SytavelWin_modulePINVOKE.new_ViewerWindowed(), true) {
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool create(OpenGLContextGroup contextGroup, int parentWndHandleAsInt) {
    bool ret = SytavelWin_modulePINVOKE.ViewerWindowed_create(swigCPtr, OpenGLContextGroup.getCPtr(contextGroup), parentWndHandleAsInt);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void destroy() {
    SytavelWin_modulePINVOKE.ViewerWindowed_destroy(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setView(Ixrivex.NordeRa.Visualization.View view) {
    SytavelWin_modulePINVOKE.ViewerWindowed_setView(swigCPtr, Ixrivex.NordeRa.Visualization.View.getCPtr(view));
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPosition(int x, int y, int width, int height) {
    // Position and size are not validated here, so any range rules for x, y, width and height are
    // left to native code.
    SytavelWin_modulePINVOKE.ViewerWindowed_setPosition(swigCPtr, x, y, width, height);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static ViewerWindowed castFromBaseClass(Viewer baseClass) {
    IntPtr cPtr = SytavelWin_modulePINVOKE.ViewerWindowed_castFromBaseClass(Viewer.getCPtr(baseClass));
    // The wrapper is non-owning, so disposing it never deletes the object still held through
    // baseClass.
    ViewerWindowed ret = (cPtr == IntPtr.Zero) ? null : new ViewerWindowed(cPtr, false);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
