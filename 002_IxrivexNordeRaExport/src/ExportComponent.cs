/*
 * Exposes static, process-wide queries and setup for the native export component. These cover
 * whether it is initialized, initializing it from an `Instance`, evaluation status, a license
 * number, and the version as a number or as a `Str`. Each static call goes straight to native code
 * and then rethrows any exception the native side recorded. The instance members only manage a
 * native pointer handed in from outside, and they delete it on `Dispose` when the wrapper owns it.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class ExportComponent : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ExportComponent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ExportComponent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ExportComponent() {
    Dispose();
  }

  /// <summary>
  /// A second call finds the handle already zeroed and makes no native call. The ownership flag is
  /// cleared before the delete call, so the native object is deleted at most once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_ExportComponent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static bool isInitialized() {
    bool ret = SytavelExport_modulePINVOKE.ExportComponent_isInitialized();
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool initialize(Instance instance) {
    bool ret = SytavelExport_modulePINVOKE.ExportComponent_initialize(Instance.getCPtr(instance));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isEvaluationVersion() {
    bool ret = SytavelExport_modulePINVOKE.ExportComponent_isEvaluationVersion();
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static int licenseNumber() {
    int ret = SytavelExport_modulePINVOKE.ExportComponent_licenseNumber();
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static uint version() {
    uint ret = SytavelExport_modulePINVOKE.ExportComponent_version();
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Str versionString() {
    // The returned `Str` is given ownership (`true`) of the native string, so disposing that `Str`
    // frees the memory.
    Str ret = new Str(SytavelExport_modulePINVOKE.ExportComponent_versionString(), true);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
