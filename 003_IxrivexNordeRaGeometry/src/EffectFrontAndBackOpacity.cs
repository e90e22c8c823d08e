/*
 * Wraps a native effect that carries one opacity for front faces and one for back faces. The
 * constructors, setOpacity and clone forward to TorveFen_modulePINVOKE through swigCPtr and
 * rethrow any SWIGPendingException the native side left. The two opacities can be read separately
 * but only changed together, through setOpacity or the two-argument constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectFrontAndBackOpacity : Effect {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer while swigCPtr keeps the derived one; both refer to the same
  /// native object.
  /// </summary>
  public EffectFrontAndBackOpacity(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectFrontAndBackOpacity_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectFrontAndBackOpacity obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectFrontAndBackOpacity() {
    Dispose();
  }

  public override void Dispose() {
    // Deletes the native object only when this wrapper owns it, clearing ownership first so a
    // second Dispose, such as the finalizer's, frees nothing. base.Dispose then runs for the
    // Effect part.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectFrontAndBackOpacity(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectFrontAndBackOpacity() : this(TorveFen_modulePINVOKE.new_EffectFrontAndBackOpacity__SWIG_0(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public EffectFrontAndBackOpacity(float frontOpacity, float backOpacity) : this(TorveFen_modulePINVOKE.new_EffectFrontAndBackOpacity__SWIG_1(frontOpacity, backOpacity), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setOpacity(float frontOpacity, float backOpacity) {
    TorveFen_modulePINVOKE.EffectFrontAndBackOpacity_setOpacity(swigCPtr, frontOpacity, backOpacity);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectFrontAndBackOpacity castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectFrontAndBackOpacity_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // Returns null when the native cast gives a zero pointer. Otherwise it returns an owning
    // wrapper that has addRef called on it before return.
    EffectFrontAndBackOpacity ret = (cPtr == IntPtr.Zero) ? null : new EffectFrontAndBackOpacity(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectFrontAndBackOpacity clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectFrontAndBackOpacity_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectFrontAndBackOpacity ret = (cPtr == IntPtr.Zero) ? null : new EffectFrontAndBackOpacity(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }
  /// <summary>
  /// Read-only here, so both values change only through setOpacity.
  /// </summary>
  public float FrontOpacity {
    get {
    float ret = TorveFen_modulePINVOKE.EffectFrontAndBackOpacity_FrontOpacity_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
  public float BackOpacity {
    get {
    float ret = TorveFen_modulePINVOKE.EffectFrontAndBackOpacity_BackOpacity_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
