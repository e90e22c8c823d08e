/*
 * Exposes static queries and initialization for the native Win component through
 * SytavelWin_modulePINVOKE, rethrowing any pending native exception after each call. Instances
 * only carry a pointer and an ownership flag, and Dispose deletes the native object solely when
 * that flag is set.
 */
namespace Ixrivex.NordeRa.Win {

using System;
using System.Runtime.InteropServices;

public class WinComponent : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public WinComponent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(WinComponent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~WinComponent() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the flag and zeroing the handle keep a second Dispose or the finalizer from
        // deleting the native object twice.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelWin_modulePINVOKE.delete_WinComponent(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static bool isInitialized() {
    bool ret = SytavelWin_modulePINVOKE.WinComponent_isInitialized();
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool initialize(Instance instance) {
    bool ret = SytavelWin_modulePINVOKE.WinComponent_initialize(Instance.getCPtr(instance));
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static uint version() {
    uint ret = SytavelWin_modulePINVOKE.WinComponent_version();
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static Str versionString() {
    // The returned Str is constructed with ownership set to true, so the native string's lifetime
    // follows that wrapper.
    Str ret = new Str(SytavelWin_modulePINVOKE.WinComponent_versionString(), true);
    if (SytavelWin_modulePINVOKE.SWIGPendingException.Pending) throw SytavelWin_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
