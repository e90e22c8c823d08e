/*
 * Lets managed code drive a native scalar-settings property handler created from a PropertySet.
 * PropertyKey ordinals address its properties, which are read and written as Variant values. A
 * result id moves through encodeContext and decodeContext, and a ScalarSettings object is passed
 * by handle to applyToScalarSettings and buildProperties. Every forwarded call is followed by a
 * check that rethrows an exception the native code left pending. The native handler's lifetime
 * follows the ownership flag through Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

public class ScalarSettingsPropertyHandler : global::System.IDisposable {
  /// <summary>
  /// Private; other wrappers obtain it through getCPtr rather than through the field.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ScalarSettingsPropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ScalarSettingsPropertyHandler obj) {
    // Hands back the stored HandleRef as it is, so after disposal it holds a zero handle.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScalarSettingsPropertyHandler() {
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
          // The deletion runs inside the lock, so a second thread calling Dispose waits and then
          // sees the zero handle.
          ugPINVOKE.delete_ScalarSettingsPropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public ScalarSettingsPropertyHandler(PropertySet propSet) : this(ugPINVOKE.new_ScalarSettingsPropertyHandler(PropertySet.getCPtr(propSet)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(ugPINVOKE.ScalarSettingsPropertyHandler_propertySetClassType(), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = ugPINVOKE.ScalarSettingsPropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    // Static, so a PropertySet can be checked before a handler is constructed from it.
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(ScalarSettingsPropertyHandler.PropertyKey key) {
    Variant ret = new Variant(ugPINVOKE.ScalarSettingsPropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(ScalarSettingsPropertyHandler.PropertyKey key, Variant data) {
    ugPINVOKE.ScalarSettingsPropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool decodeContext(out int resultId) {
    bool ret = ugPINVOKE.ScalarSettingsPropertyHandler_decodeContext(swigCPtr, out resultId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void encodeContext(int resultId) {
    ugPINVOKE.ScalarSettingsPropertyHandler_encodeContext(swigCPtr, resultId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void applyToScalarSettings(ScalarSettings scalarSettings) {
    // The ScalarSettings argument is passed by handle, and the handler itself is passed as
    // swigCPtr, which is a zero handle after Dispose.
    ugPINVOKE.ScalarSettingsPropertyHandler_applyToScalarSettings(swigCPtr, ScalarSettings.getCPtr(scalarSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void buildProperties(ScalarSettings scalarSettings) {
    ugPINVOKE.ScalarSettingsPropertyHandler_buildProperties(swigCPtr, ScalarSettings.getCPtr(scalarSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Nine keys, from CONTEXT_RESULT_ID = 0 through CONTOUR_LINES_SINGLE_COLOR = 8; FILTER_MIN is 1
  /// and FILTER_MAX is 2.
  /// </summary>
  public enum PropertyKey {
    CONTEXT_RESULT_ID,
    FILTER_MIN,
    FILTER_MAX,
    NODE_AVERAGE,
    AUTO_RANGE_MODE,
    CONTOUR_LINES_LEVEL_COUNT,
    CONTOUR_LINES_WIDTH,
    CONTOUR_LINES_COLOR_MODE,
    CONTOUR_LINES_SINGLE_COLOR
  }
}

}
