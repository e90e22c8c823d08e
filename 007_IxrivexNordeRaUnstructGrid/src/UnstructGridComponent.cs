/*
 * Wraps a native component handle and offers static calls that query and set up the native
 * library. Each static method calls one native entry point, then throws any exception the native
 * side left pending before it returns. The instance part only owns a handle. The constructor
 * records whether this wrapper must delete the native object, and Dispose, also run from the
 * finalizer, deletes it at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {
public class UnstructGridComponent : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public UnstructGridComponent(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper gives a zero handle, so the native call receives a null pointer instead of a
  /// .NET exception being raised here.
  /// </summary>
  public static HandleRef getCPtr(UnstructGridComponent obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~UnstructGridComponent() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_UnstructGridComponent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public static bool isInitialized() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridComponent_isInitialized();
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool initialize(Instance instance) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridComponent_initialize(Instance.getCPtr(instance));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static uint version() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridComponent_version();
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Str versionString() {
    // The Str is built as owning, so disposing it, or letting it be finalized, releases its native
    // string.
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.UnstructGridComponent_versionString(), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
