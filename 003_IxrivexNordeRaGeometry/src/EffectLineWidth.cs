/*
 * Wraps a native effect that stores a line width as an unsigned integer. The width can be given at
 * construction, or read and changed through Width. All calls forward to TorveFen_modulePINVOKE
 * with swigCPtr and are followed by a SWIGPendingException check. Because Width is uint, negative
 * values cannot be passed, and no other range check happens on the managed side.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Geometry {

public class EffectLineWidth : Effect {
  private HandleRef swigCPtr;

  /// <summary>
  /// Effect keeps the upcast pointer and this class keeps the derived pointer. cMemoryOwn controls
  /// whether Dispose deletes the native object.
  /// </summary>
  public EffectLineWidth(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectLineWidth_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectLineWidth obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~EffectLineWidth() {
    Dispose();
  }

  public override void Dispose() {
    // Ownership is dropped before delete and the handle is zeroed afterwards, so later Dispose
    // calls, including the finalizer's, free nothing twice. GC.SuppressFinalize stops the
    // finalizer once disposal has run.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectLineWidth(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  public EffectLineWidth() : this(TorveFen_modulePINVOKE.new_EffectLineWidth__SWIG_0(), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public EffectLineWidth(uint width) : this(TorveFen_modulePINVOKE.new_EffectLineWidth__SWIG_1(width), true) {
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static EffectLineWidth castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectLineWidth_castFromBaseClass(Effect.getCPtr(baseClass));
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectLineWidth ret = (cPtr == IntPtr.Zero) ? null : new EffectLineWidth(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }

  public EffectLineWidth clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectLineWidth_clone(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // Clone result: null for a zero pointer, otherwise an owning wrapper with addRef called.
    EffectLineWidth ret = (cPtr == IntPtr.Zero) ? null : new EffectLineWidth(cPtr, true);
    if (!false && ret != null) {
      ret.addRef();
    }
    return ret;
  }
  public uint Width {
    set {
    TorveFen_modulePINVOKE.EffectLineWidth_Width_set(swigCPtr, value);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
    uint ret = TorveFen_modulePINVOKE.EffectLineWidth_Width_get(swigCPtr);
  if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
