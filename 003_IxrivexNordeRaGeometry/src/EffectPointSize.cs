/*
 * Wraps a native effect that stores a point size as an unsigned integer, set at construction or
 * later through Size. Calls forward to TorveFen_modulePINVOKE on swigCPtr and rethrow any
 * SWIGPendingException left by native code. Release goes derived first, then base: Dispose deletes
 * the owned native object, zeroes the handle and then calls Effect.Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectPointSize : Effect {
  private HandleRef swigCPtr;

  public EffectPointSize(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectPointSize_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectPointSize obj) {
    // Null maps to a zero handle, so a missing wrapper can be passed to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectPointSize() {
    Dispose();
  }

  public override void Dispose() {
    // Under the lock, ownership is cleared before delete so finalizer and explicit calls cannot
    // free the object twice. A non-owning wrapper only zeroes its handle.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectPointSize(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectPointSize() : this(TorveFen_modulePINVOKE.new_EffectPointSize__SWIG_0(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public EffectPointSize(uint size) : this(TorveFen_modulePINVOKE.new_EffectPointSize__SWIG_1(size), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectPointSize castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectPointSize_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // Returns null for a zero pointer; otherwise it returns an owning wrapper with addRef called.
    EffectPointSize ret = (cPtr == IntPtr.Zero) ? null : new EffectPointSize(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectPointSize clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectPointSize_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectPointSize ret = (cPtr == IntPtr.Zero) ? null : new EffectPointSize(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }
  public uint Size {
    set {
    // The uint type rules out negatives; zero and large values go to native code without a check
    // here.
    TorveFen_modulePINVOKE.EffectPointSize_Size_set(swigCPtr, value);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
    uint ret = TorveFen_modulePINVOKE.EffectPointSize_Size_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
