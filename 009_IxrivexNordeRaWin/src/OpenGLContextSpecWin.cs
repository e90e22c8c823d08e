/*
 * Wraps a native OpenGL context specification object behind a managed handle, and each getter and
 * setter forwards the stored pointer to a SytavelWin_modulePINVOKE entry point, then rethrows any
 * exception the native side left pending. The parameterless constructor allocates a native
 * instance that this wrapper owns, while the pointer constructor can wrap one it does not own.
 * That ownership flag decides whether Dispose, reached directly or from the finalizer, deletes the
 * native object.
 */
namespace Ixrivex.NordeRa.Win {

using System;
using System.Runtime.InteropServices;

public class OpenGLContextSpecWin : IDisposable {
  /// <summary>
  /// HandleRef ties the wrapper to the pointer so the garbage collector cannot finalize this object
  /// while a native call that uses it is still running.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public OpenGLContextSpecWin(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OpenGLContextSpecWin obj) {
    // A null wrapper maps to a zero pointer, so native code receives a null object instead of the
    // managed call failing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OpenGLContextSpecWin() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          // Clearing the flag before the delete and zeroing the handle afterwards make repeated
          // Dispose calls, including a later finalizer run, do nothing.
          swigCMemOwn = false;
          SytavelWin_modulePINVOKE.delete_OpenGLContextSpecWin(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public OpenGLContextSpecWin() : this(SytavelWin_modulePINVOKE.new_OpenGLContextSpecWin(), true) {
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefault() {
    SytavelWin_modulePINVOKE.OpenGLContextSpecWin_setDefault(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setColorBitsCount(byte count) {
    SytavelWin_modulePINVOKE.OpenGLContextSpecWin_setColorBitsCount(swigCPtr, count);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public byte colorBitsCount() {
    byte ret = SytavelWin_modulePINVOKE.OpenGLContextSpecWin_colorBitsCount(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMultiSampling(bool set, int samplesCount) {
    SytavelWin_modulePINVOKE.OpenGLContextSpecWin_setMultiSampling__SWIG_0(swigCPtr, set, samplesCount);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload without samplesCount calls a separate native entry point, so the count it ends
  /// up using is decided on the native side.
  /// </summary>
  public void setMultiSampling(bool set) {
    SytavelWin_modulePINVOKE.OpenGLContextSpecWin_setMultiSampling__SWIG_1(swigCPtr, set);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool multiSampling() {
    bool ret = SytavelWin_modulePINVOKE.OpenGLContextSpecWin_multiSampling(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int samplesCount() {
    int ret = SytavelWin_modulePINVOKE.OpenGLContextSpecWin_samplesCount(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool needsWGLExtensions() {
    bool ret = SytavelWin_modulePINVOKE.OpenGLContextSpecWin_needsWGLExtensions(swigCPtr);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
