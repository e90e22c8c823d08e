/*
 * Static entry points for the visualization component: initialization with an Instance, status
 * queries, version values and creation of an OpenGLContextGroup. Each forwards to the native
 * module and rethrows any pending native exception. An instance only holds a handle and an
 * ownership flag, released once by Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class VisualizationComponent : IDisposable {
  internal HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal VisualizationComponent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VisualizationComponent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~VisualizationComponent() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before delete_VisualizationComponent, so a later finalizer run
  /// or repeated Dispose frees nothing twice; the handle is zeroed either way.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_VisualizationComponent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static bool initialize(Instance instance) {
    bool ret = SytavelVisualization_modulePINVOKE.VisualizationComponent_initialize(Instance.getCPtr(instance));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isInitialized() {
    bool ret = SytavelVisualization_modulePINVOKE.VisualizationComponent_isInitialized();
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isNoLicense() {
    bool ret = SytavelVisualization_modulePINVOKE.VisualizationComponent_isNoLicense();
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static uint version() {
    uint ret = SytavelVisualization_modulePINVOKE.VisualizationComponent_version();
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Str versionString() {
    // The returned Str is wrapped as owned with no zero-pointer check, so the caller always gets a
    // wrapper and should dispose it.
    Str ret = new Str(SytavelVisualization_modulePINVOKE.VisualizationComponent_versionString(), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static OpenGLContextGroup createOpenGLContextGroup() {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.VisualizationComponent_createOpenGLContextGroup();
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // Owned and addRef'd, like View.model, or null for a zero pointer. This group is the type the
    // ViewerUIFramework constructor takes.
    OpenGLContextGroup ret = (cPtr == IntPtr.Zero) ? null : new OpenGLContextGroup(cPtr, true);
if (ret != null) { ret.addRef(); }return ret;
  }

}

}
