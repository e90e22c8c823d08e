/*
 * Wraps a native effect that holds separate front and back colours plus ambient and specular
 * intensities, exposing it as a managed subclass of Effect. Every member forwards to
 * TorveFen_modulePINVOKE using the swigCPtr handle. After each native call it checks
 * SWIGPendingException, so an error the native side recorded is rethrown as a managed exception.
 * Construction passes the upcast pointer to Effect and keeps the derived pointer here, so both
 * layers address the same native object. Dispose releases the derived side first and then lets
 * Effect release its part.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectFrontAndBackColor : Effect {
  /// <summary>
  /// Native pointer for the derived type. HandleRef keeps this wrapper reachable while a native
  /// call is using the pointer, and a zero handle marks the wrapper as released.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer returned by the upcast call rather than cPtr itself, because the
  /// native base part may sit at a different address. cMemoryOwn decides whether Dispose deletes
  /// the native object.
  /// </summary>
  public EffectFrontAndBackColor(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectFrontAndBackColor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectFrontAndBackColor obj) {
    // A null wrapper becomes a zero handle, so callers can pass null straight into native calls.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectFrontAndBackColor() {
    Dispose();
  }

  public override void Dispose() {
    // The lock stops the finalizer and an explicit Dispose from both deleting the object.
    // Ownership is cleared before delete, so a repeated call frees nothing, and the handle is
    // zeroed whether or not this wrapper owned it.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectFrontAndBackColor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectFrontAndBackColor() : this(TorveFen_modulePINVOKE.new_EffectFrontAndBackColor__SWIG_0(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public EffectFrontAndBackColor(Color3f frontColor, Color3f backColor) : this(TorveFen_modulePINVOKE.new_EffectFrontAndBackColor__SWIG_1(Color3f.getCPtr(frontColor), Color3f.getCPtr(backColor)), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setColor(Color3f frontColor, Color3f backColor) {
    TorveFen_modulePINVOKE.EffectFrontAndBackColor_setColor(swigCPtr, Color3f.getCPtr(frontColor), Color3f.getCPtr(backColor));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectFrontAndBackColor castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectFrontAndBackColor_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer from the native cast yields null instead of a wrapper. Otherwise the new
    // wrapper is marked as owner, and addRef is called on it before it is returned.
    EffectFrontAndBackColor ret = (cPtr == IntPtr.Zero) ? null : new EffectFrontAndBackColor(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectFrontAndBackColor clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectFrontAndBackColor_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectFrontAndBackColor ret = (cPtr == IntPtr.Zero) ? null : new EffectFrontAndBackColor(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }
  public Color3f FrontColor {
    get {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectFrontAndBackColor_FrontColor_get(swigCPtr);
    // The returned colour is wrapped as owned, so disposing it deletes that native object. The
    // pending-exception check here runs after the wrapper has been created.
    Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
  public Color3f BackColor {
    get {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectFrontAndBackColor_BackColor_get(swigCPtr);
    Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
  public float AmbientIntensity {
    set {
    TorveFen_modulePINVOKE.EffectFrontAndBackColor_AmbientIntensity_set(swigCPtr, value);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
    float ret = TorveFen_modulePINVOKE.EffectFrontAndBackColor_AmbientIntensity_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
  public float SpecularIntensity {
    set {
    TorveFen_modulePINVOKE.EffectFrontAndBackColor_SpecularIntensity_set(swigCPtr, value);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
    float ret = TorveFen_modulePINVOKE.EffectFrontAndBackColor_SpecularIntensity_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
