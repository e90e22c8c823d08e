/*
 * Wraps a native geometry component handle, released either by Dispose or by the finalizer, and
 * exposes static queries. These queries initialize the component with an Instance, report whether
 * it is initialized, and give its version both as a number and as a Str. Each static call forwards
 * to TorveFen_modulePINVOKE and then rethrows any exception the native side left pending, so a
 * native error surfaces as a managed exception right after the call that caused it.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

public class GeometryComponent : IDisposable {
  /// <summary>
  /// Wrapping the pointer in a HandleRef with this wrapper as owner keeps the wrapper from being
  /// collected while a native call using the handle is still running.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public GeometryComponent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(GeometryComponent obj) {
    // A null wrapper maps to a zero handle, so passing null into any native call here sends a null
    // pointer rather than throwing in managed code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GeometryComponent() {
    Dispose();
  }

  public virtual void Dispose() {
    // Dispose can safely run more than once: after the first call zeroes the handle, later calls,
    // including the finalizer's, skip the delete entirely.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_GeometryComponent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static bool isInitialized() {
    bool ret = TorveFen_modulePINVOKE.GeometryComponent_isInitialized();
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool initialize(Instance instance) {
    bool ret = TorveFen_modulePINVOKE.GeometryComponent_initialize(Instance.getCPtr(instance));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static uint version() {
    uint ret = TorveFen_modulePINVOKE.GeometryComponent_version();
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Str versionString() {
    Str ret = new Str(TorveFen_modulePINVOKE.GeometryComponent_versionString(), true);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
