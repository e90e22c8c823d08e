/*
 * Wraps a native Win32 viewer derived from Viewer, letting managed code create, share or delete
 * the OpenGL context it draws with and swap its buffers. Each call forwards this object's own
 * pointer to SytavelWin_modulePINVOKE and rethrows any pending native exception. The base Viewer
 * receives an upcast pointer to the same native object, and a single inherited ownership flag
 * governs both, so Dispose deletes the native object once through the derived entry point before
 * handing control to the base.
 */
namespace Ixrivex.NordeRa.Win {

using System;
using System.Runtime.InteropServices;

using Ixrivex.NordeRa.Visualization;
public class ViewerWin32 : Viewer {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base stores the pointer upcast to Viewer, while this class keeps the unconverted one for
  /// its own native calls.
  /// </summary>
  public ViewerWin32(IntPtr cPtr, bool cMemoryOwn) : base(SytavelWin_modulePINVOKE.ViewerWin32_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ViewerWin32 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewerWin32() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is inherited, so clearing it here means it is already false when
        // base.Dispose runs after the native delete.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelWin_modulePINVOKE.delete_ViewerWin32(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ViewerWin32() : this(SytavelWin_modulePINVOKE.new_ViewerWin32(), true) {
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null spec is passed as a zero pointer, while the two-argument overload below uses a
  /// different native entry point that takes no spec at all.
  /// </summary>
  public bool createOpenGLContext(OpenGLContextGroup contextGroup, int windowHandleAsInt, OpenGLContextSpecWin spec) {
    bool ret = SytavelWin_modulePINVOKE.ViewerWin32_createOpenGLContext__SWIG_0(swigCPtr, OpenGLContextGroup.getCPtr(contextGroup), windowHandleAsInt, OpenGLContextSpecWin.getCPtr(spec));
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool createOpenGLContext(OpenGLContextGroup contextGroup, int windowHandleAsInt) {
    bool ret = SytavelWin_modulePINVOKE.ViewerWin32_createOpenGLContext__SWIG_1(swigCPtr, OpenGLContextGroup.getCPtr(contextGroup), windowHandleAsInt);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool createSharedOpenGLContext(OpenGLContextGroup contextGroup, ViewerWin32 shareWithViewer, int windowHandleAsInt) {
    // shareWithViewer goes through ViewerWin32.getCPtr, so a null viewer reaches native code as a
    // zero pointer.
    bool ret = SytavelWin_modulePINVOKE.ViewerWin32_createSharedOpenGLContext(swigCPtr, OpenGLContextGroup.getCPtr(contextGroup), ViewerWin32.getCPtr(shareWithViewer), windowHandleAsInt);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool createSoftwareOpenGLContext(OpenGLContextGroup contextGroup, int windowHandleAsInt) {
    bool ret = SytavelWin_modulePINVOKE.ViewerWin32_createSoftwareOpenGLContext(swigCPtr, OpenGLContextGroup.getCPtr(contextGroup), windowHandleAsInt);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void deleteOpenGLContext() {
    SytavelWin_modulePINVOKE.ViewerWin32_deleteOpenGLContext(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void swapBuffers() {
    SytavelWin_modulePINVOKE.ViewerWin32_swapBuffers(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static bool supportsHardwareOpenGL(int windowHandleAsInt) {
    bool ret = SytavelWin_modulePINVOKE.ViewerWin32_supportsHardwareOpenGL(windowHandleAsInt);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ViewerWin32 castFromBaseClass(Viewer baseClass) {
    IntPtr cPtr = SytavelWin_modulePINVOKE.ViewerWin32_castFromBaseClass(Viewer.getCPtr(baseClass));
    // A zero result means the native object is not a ViewerWin32 and yields null; otherwise the
    // new wrapper does not own the object, so disposing it leaves the object that baseClass wraps
    // intact.
    ViewerWin32 ret = (cPtr == IntPtr.Zero) ? null : new ViewerWin32(cPtr, false);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
