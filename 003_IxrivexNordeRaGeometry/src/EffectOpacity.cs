/*
 * Wraps a native effect that holds one float opacity. Opacity may be set at construction, then
 * read or written through the Opacity property. Every native call is checked for a
 * SWIGPendingException, so native errors are rethrown in managed code. No range is enforced on the
 * managed side, so any float, including NaN, is passed through unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectOpacity : Effect {
  private HandleRef swigCPtr;

  /// <summary>
  /// Effect receives the upcast pointer while swigCPtr keeps the derived one. cMemoryOwn decides
  /// whether Dispose deletes the native object.
  /// </summary>
  public EffectOpacity(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectOpacity_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectOpacity obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectOpacity() {
    Dispose();
  }

  public override void Dispose() {
    // The lock serialises the finalizer and explicit calls. Ownership is cleared before delete, so
    // a second Dispose finds nothing to free, and the handle is zeroed either way.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectOpacity(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectOpacity() : this(TorveFen_modulePINVOKE.new_EffectOpacity__SWIG_0(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public EffectOpacity(float opacity) : this(TorveFen_modulePINVOKE.new_EffectOpacity__SWIG_1(opacity), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectOpacity castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectOpacity_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // Returns null for a zero cast pointer; otherwise it returns an owning wrapper with addRef
    // called before return.
    EffectOpacity ret = (cPtr == IntPtr.Zero) ? null : new EffectOpacity(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectOpacity clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectOpacity_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectOpacity ret = (cPtr == IntPtr.Zero) ? null : new EffectOpacity(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }
  public float Opacity {
    set {
    TorveFen_modulePINVOKE.EffectOpacity_Opacity_set(swigCPtr, value);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
    float ret = TorveFen_modulePINVOKE.EffectOpacity_Opacity_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
