/*
 * Wraps a native vector-settings property handler created from a PropertySet and forwards every
 * property, context, apply and build call to ugPINVOKE. Keys are sent as PropertyKey ordinals with
 * Variant values, the context is a single result id, and the VectorSettings argument goes over as
 * its handle. A pending native exception is rethrown after each forwarded call. The native object
 * is deleted only if this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

public class VectorSettingsPropertyHandler : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Stores the pointer without validating it; a zero pointer makes Dispose a no-op.
  /// </summary>
  public VectorSettingsPropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(VectorSettingsPropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~VectorSettingsPropertyHandler() {
    // Reached only when Dispose was not called first.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // The native delete receives the HandleRef, which keeps this wrapper reachable until
          // that call returns.
          ugPINVOKE.delete_VectorSettingsPropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public VectorSettingsPropertyHandler(PropertySet propSet) : this(ugPINVOKE.new_VectorSettingsPropertyHandler(PropertySet.getCPtr(propSet)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(ugPINVOKE.VectorSettingsPropertyHandler_propertySetClassType(), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = ugPINVOKE.VectorSettingsPropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(VectorSettingsPropertyHandler.PropertyKey key) {
    // SCALE_FACTOR is sent as 2 and DRAW_MAX_COUNT as 19, and the Variant result is wrapped with
    // its ownership flag set.
    Variant ret = new Variant(ugPINVOKE.VectorSettingsPropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(VectorSettingsPropertyHandler.PropertyKey key, Variant data) {
    ugPINVOKE.VectorSettingsPropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool decodeContext(out int resultId) {
    // Returns the native bool and fills resultId. It uses the stored handle, so a call made after
    // Dispose passes a zero handle.
    bool ret = ugPINVOKE.VectorSettingsPropertyHandler_decodeContext(swigCPtr, out resultId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void encodeContext(int resultId) {
    ugPINVOKE.VectorSettingsPropertyHandler_encodeContext(swigCPtr, resultId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void applyToVectorSettings(VectorSettings vectorSettings) {
    // Both this handler and the VectorSettings object cross as handles, and no managed state
    // changes.
    ugPINVOKE.VectorSettingsPropertyHandler_applyToVectorSettings(swigCPtr, VectorSettings.getCPtr(vectorSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void buildProperties(VectorSettings vectorSettings) {
    ugPINVOKE.VectorSettingsPropertyHandler_buildProperties(swigCPtr, VectorSettings.getCPtr(vectorSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// 22 keys, from CONTEXT_RESULT_ID = 0 to PROJECT_ON_SURFACE = 21. Adding new keys only at the
  /// end keeps the existing ordinals that native code receives.
  /// </summary>
  public enum PropertyKey {
    CONTEXT_RESULT_ID,
    SCALE_MODE,
    SCALE_FACTOR,
    COLOR_MODE,
    SINGLE_COLOR,
    CLAMP_MIN_LENGTH,
    CLAMP_MAX_LENGTH,
    FILTER_MIN_LENGTH,
    FILTER_MAX_LENGTH,
    ARROW_SHAFT_RELATIVE_RADIUS,
    ARROW_HEAD_RELATIVE_RADIUS,
    ARROW_HEAD_RELATIVE_LENGTH,
    LOCAL_COORDINATES,
    SHOW_ON_REFERENCED_NODES_ONLY,
    SIMPLE_VECTOR_LINE_WIDTH,
    SIMPLE_VECTOR_NULL_VECTOR_POINT_SIZE,
    DRAW_NULL_VECTORS,
    DRAW_MODE,
    DRAW_SKIPBY,
    DRAW_MAX_COUNT,
    VECTOR_TYPE,
    PROJECT_ON_SURFACE
  }
}

}
