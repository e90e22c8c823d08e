/*
 * Wraps a native halo effect that has no settings of its own: it offers only creation, a checked
 * cast from Effect, cloning and release. Each native call is followed by a SWIGPendingException
 * check, so native errors surface as managed exceptions. Dispose frees the derived native object
 * before Effect.Dispose handles the base part.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectHalo : Effect {
  private HandleRef swigCPtr;

  public EffectHalo(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectHalo_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectHalo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectHalo() {
    Dispose();
  }

  public override void Dispose() {
    // Ownership is cleared before deletion so that repeated calls never free the object twice.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectHalo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectHalo() : this(TorveFen_modulePINVOKE.new_EffectHalo(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectHalo castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectHalo_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer gives null. A non-null result becomes an owning wrapper with addRef already
    // called.
    EffectHalo ret = (cPtr == IntPtr.Zero) ? null : new EffectHalo(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectHalo clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectHalo_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectHalo ret = (cPtr == IntPtr.Zero) ? null : new EffectHalo(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

}

}
