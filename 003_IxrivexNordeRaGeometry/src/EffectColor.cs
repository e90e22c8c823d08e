/*
 * Wraps a native color effect and exposes its color and its ambient and specular intensities as
 * properties. Each read or write is a single native call followed by a pending-exception check.
 * Instances come from the constructors, from castFromBaseClass on an Effect, or from clone, which
 * returns a separate owning wrapper around the pointer the native clone call produces. Disposal
 * deletes the native object only while the ownership flag is set, then continues up through
 * Effect.Dispose.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

public class EffectColor : Effect {
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  public EffectColor(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectColor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(EffectColor obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectColor() {
    Dispose();
  }

  /// <summary>
  /// Deletes this level's native object at most once, then clears the handle and passes the
  /// already-cleared ownership flag on to Effect.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectColor(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public EffectColor() : this(TorveFen_modulePINVOKE.new_EffectColor__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the handle of color; a null Color3f reaches the native constructor as a zero pointer.
  /// </summary>
  public EffectColor(Color3f color) : this(TorveFen_modulePINVOKE.new_EffectColor__SWIG_1(Color3f.getCPtr(color)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side answers with a zero pointer. A non-null result owns its
  /// pointer and has addRef called.
  /// </summary>
  public static EffectColor castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectColor_castFromBaseClass(Effect.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectColor ret = (cPtr == IntPtr.Zero) ? null : new EffectColor(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The new wrapper owns whatever pointer EffectColor_clone returns and gets addRef, the same as
  /// castFromBaseClass, so it is disposed independently of this one.
  /// </summary>
  public EffectColor clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectColor_clone(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectColor ret = (cPtr == IntPtr.Zero) ? null : new EffectColor(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The setter sends the handle of value. The getter wraps a non-zero pointer in an owning Color3f
  /// before checking for a pending exception, and yields null for a zero pointer.
  /// </summary>
  public Color3f Color {
    set {
      TorveFen_modulePINVOKE.EffectColor_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } get {
      IntPtr cPtr = TorveFen_modulePINVOKE.EffectColor_Color_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The float goes to the native side unchanged, and no range is checked on this side;
  /// SpecularIntensity below works the same way.
  /// </summary>
  public float AmbientIntensity {
    set {
      TorveFen_modulePINVOKE.EffectColor_AmbientIntensity_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } get {
      float ret = TorveFen_modulePINVOKE.EffectColor_AmbientIntensity_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float SpecularIntensity {
    set {
      TorveFen_modulePINVOKE.EffectColor_SpecularIntensity_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } get {
      float ret = TorveFen_modulePINVOKE.EffectColor_SpecularIntensity_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
