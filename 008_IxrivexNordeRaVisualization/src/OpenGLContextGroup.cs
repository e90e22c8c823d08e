/*
 * Wraps a native OpenGL context group that is reference counted through the RefCountedObject base.
 * It reports a context count and returns an OpenGLInfo on request. Dispose drops this class's
 * pointer and then calls base.Dispose for the base's upcast pointer.
 */
namespace Ixrivex.NordeRa.Visualization {
 using System;
 using System.Runtime.InteropServices;

public class OpenGLContextGroup : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer, while the pointer typed as this class stays in swigCPtr.
  /// </summary>
  public OpenGLContextGroup(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OpenGLContextGroup_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OpenGLContextGroup obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OpenGLContextGroup() {
    Dispose();
  }

  public override void Dispose() {
    // Ownership is cleared before deleting and the handle is then zeroed, so a second Dispose or
    // the finalizer deletes nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_OpenGLContextGroup(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public OpenGLInfo info() {
    // The OpenGLInfo is wrapped as owning, so disposing it deletes the native object it points to.
    // It is wrapped before the pending-error check.
    OpenGLInfo ret = new OpenGLInfo(SytavelVisualization_modulePINVOKE.OpenGLContextGroup_info(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint ContextCount {
    get {
      // Read-only, and every read goes to the native group.
      uint ret = SytavelVisualization_modulePINVOKE.OpenGLContextGroup_ContextCount_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
