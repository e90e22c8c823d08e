/*
 * Holds a part's display settings behind a native handle: visibility, whether the part can be
 * intersected, and an ordered list of effects. Effects are added, removed, found by index or
 * looked up by index number, and a typed getter per effect kind returns the one that is currently
 * active, or null if none is. Every member calls native code through the same handle and rethrows
 * any pending native error as a managed exception. Effect wrappers returned from here own their
 * native object and receive an added reference before being handed back.
 */
namespace Ixrivex.NordeRa.Geometry {
	
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Derives from RefCountedObject, and its wrappers take part in the same addRef scheme as the
/// effects.
/// </summary>
public class PartSettings : RefCountedObject {
  /// <summary>
  /// The pointer to the native settings object that every member below sends to native code.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast pointer goes to the base; this class keeps the original for its own native calls.
  /// </summary>
  public PartSettings(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.PartSettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument gives a zero handle instead of throwing in managed code.
  /// </summary>
  public static HandleRef getCPtr(PartSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

    ~PartSettings() {
    Dispose();
  }
  /// <summary>
  /// Safe to call more than once: once the handle has been zeroed, native delete is skipped and
  /// only the base cleanup runs again.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes the native settings; a borrowed one just drops its
        // handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_PartSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates owning settings; a native error recorded during creation surfaces here as an
  /// exception.
  /// </summary>
  public PartSettings() : this(TorveFen_modulePINVOKE.new_PartSettings(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the effect's handle to native code; a null effect is sent as a zero pointer.
  /// </summary>
  public uint effectIndex(Effect effect) {
    uint ret = TorveFen_modulePINVOKE.PartSettings_effectIndex(swigCPtr, Effect.getCPtr(effect));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the effect as a plain Effect wrapper; use a type's castFromBaseClass to reach its
  /// specific members, which gives null on a type mismatch.
  /// </summary>
  public Effect effect(uint index) {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_effect(swigCPtr, index);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    Effect ret = (cPtr == IntPtr.Zero) ? null : new Effect(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The effect is passed by handle, so the caller's wrapper and the settings both refer to the
  /// same native effect afterward.
  /// </summary>
  public void addEffect(Effect effect) {
    TorveFen_modulePINVOKE.PartSettings_addEffect(swigCPtr, Effect.getCPtr(effect));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Identified by the effect's native handle, so the same wrapper or another wrapper of the same
  /// native object both match.
  /// </summary>
  public void removeEffect(Effect effect) {
    TorveFen_modulePINVOKE.PartSettings_removeEffect(swigCPtr, Effect.getCPtr(effect));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// After this, EffectCount reads zero and every activeEffect getter should be checked for null.
  /// </summary>
  public void removeAllEffects() {
    TorveFen_modulePINVOKE.PartSettings_removeAllEffects(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when native code gives a zero pointer, meaning no active effect of this kind;
  /// otherwise an owning wrapper with an added reference.
  /// </summary>
  public EffectColor activeEffectColor() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectColor(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectColor ret = (cPtr == IntPtr.Zero) ? null : new EffectColor(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectEyeLift activeEffectEyeLift() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectEyeLift(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectEyeLift ret = (cPtr == IntPtr.Zero) ? null : new EffectEyeLift(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectFrontAndBackColor activeEffectFrontAndBackColor() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectFrontAndBackColor(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectFrontAndBackColor ret = (cPtr == IntPtr.Zero) ? null : new EffectFrontAndBackColor(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectFrontAndBackOpacity activeEffectFrontAndBackOpacity() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectFrontAndBackOpacity(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectFrontAndBackOpacity ret = (cPtr == IntPtr.Zero) ? null : new EffectFrontAndBackOpacity(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectHalo activeEffectHalo() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectHalo(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectHalo ret = (cPtr == IntPtr.Zero) ? null : new EffectHalo(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectLighting activeEffectLighting() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectLighting(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectLighting ret = (cPtr == IntPtr.Zero) ? null : new EffectLighting(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectLineWidth activeEffectLineWidth() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectLineWidth(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectLineWidth ret = (cPtr == IntPtr.Zero) ? null : new EffectLineWidth(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectOpacity activeEffectOpacity() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectOpacity(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectOpacity ret = (cPtr == IntPtr.Zero) ? null : new EffectOpacity(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public EffectPointSize activeEffectPointSize() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectPointSize(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectPointSize ret = (cPtr == IntPtr.Zero) ? null : new EffectPointSize(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Same pattern as the other active getters: null when none is active, otherwise an owning
  /// wrapper with its own reference.
  /// </summary>
  public EffectPolygonOffset activeEffectPolygonOffset() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectPolygonOffset(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectPolygonOffset ret = (cPtr == IntPtr.Zero) ? null : new EffectPolygonOffset(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Gives access to the texture effect's image and sampler settings when one is active; check for
  /// null first.
  /// </summary>
  public EffectTexture activeEffectTexture() {
    IntPtr cPtr = TorveFen_modulePINVOKE.PartSettings_activeEffectTexture(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectTexture ret = (cPtr == IntPtr.Zero) ? null : new EffectTexture(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Read and written directly on the native object; no value is cached in managed code.
  /// </summary>
  public bool Visible {
    set {
      TorveFen_modulePINVOKE.PartSettings_Visible_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = TorveFen_modulePINVOKE.PartSettings_Visible_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A separate flag from Visible; the two can be set independently.
  /// </summary>
  public bool Intersectable {
    set {
      TorveFen_modulePINVOKE.PartSettings_Intersectable_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = TorveFen_modulePINVOKE.PartSettings_Intersectable_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only; it changes only through addEffect, removeEffect and removeAllEffects.
  /// </summary>
  public uint EffectCount {
    get {
      uint ret = TorveFen_modulePINVOKE.PartSettings_EffectCount_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Makes two native calls, for example producing "Visible=Yes - effectCount=2", so it throws if
  /// the handle has already been disposed and native code reports an error.
  /// </summary>
  public override string ToString() { return "Visible="+(Visible?"Yes":"No")+" - effectCount="+EffectCount; }
}

}
