/*
 * Wraps a native eye-lift effect that exposes no settable fields here: it can only be created,
 * downcast from an Effect, cloned and disposed. Its derived pointer is held next to the upcast
 * pointer kept by Effect. Dispose deletes the native object only while the shared ownership flag
 * is set, then hands on to Effect.Dispose.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

public class EffectEyeLift : Effect {
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  public EffectEyeLift(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectEyeLift_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(EffectEyeLift obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectEyeLift() {
    Dispose();
  }

  /// <summary>
  /// Clears the ownership flag before the native delete and zeroes the handle, so repeated or
  /// finalizer calls skip the delete but still reach Effect.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectEyeLift(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// There is a single native constructor, so its entry point has no overload suffix; any native
  /// error is rethrown after the wrapper has been built.
  /// </summary>
  public EffectEyeLift() : this(TorveFen_modulePINVOKE.new_EffectEyeLift(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native downcast yields a zero pointer. Otherwise the wrapper owns the
  /// pointer and addRef is called.
  /// </summary>
  public static EffectEyeLift castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectEyeLift_castFromBaseClass(Effect.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectEyeLift ret = (cPtr == IntPtr.Zero) ? null : new EffectEyeLift(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Wraps the pointer from EffectEyeLift_clone as a new owning wrapper with addRef applied,
  /// independent of this instance's lifetime.
  /// </summary>
  public EffectEyeLift clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectEyeLift_clone(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectEyeLift ret = (cPtr == IntPtr.Zero) ? null : new EffectEyeLift(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

}

}
