/*
 * Wraps a native effect that holds one on/off lighting flag. The flag can be fixed at
 * construction, or read and written later through Lighting. Each native call is followed by a
 * SWIGPendingException check that rethrows native errors. Construction hands the upcast pointer to
 * Effect while swigCPtr keeps the derived pointer for the calls made here.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectLighting : Effect {
  private HandleRef swigCPtr;

  public EffectLighting(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectLighting_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectLighting obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectLighting() {
    Dispose();
  }

  public override void Dispose() {
    // Runs under a lock so the finalizer and an explicit call cannot both delete the object. A
    // wrapper that does not own the object only zeroes its handle.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectLighting(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectLighting() : this(TorveFen_modulePINVOKE.new_EffectLighting__SWIG_0(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// enableLight is passed to the native constructor. The parameterless form leaves the flag at
  /// whatever the native side starts with.
  /// </summary>
  public EffectLighting(bool enableLight) : this(TorveFen_modulePINVOKE.new_EffectLighting__SWIG_1(enableLight), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectLighting castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectLighting_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // Returns null for a zero cast result; otherwise it returns an owning wrapper with addRef
    // called.
    EffectLighting ret = (cPtr == IntPtr.Zero) ? null : new EffectLighting(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectLighting clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectLighting_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectLighting ret = (cPtr == IntPtr.Zero) ? null : new EffectLighting(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }
  public bool Lighting {
    set {
    TorveFen_modulePINVOKE.EffectLighting_Lighting_set(swigCPtr, value);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
    bool ret = TorveFen_modulePINVOKE.EffectLighting_Lighting_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
