/*
 * Bridges a native color-legend property handler to managed code through a HandleRef. It forwards
 * calls to ugPINVOKE and rethrows any pending native exception after each one. Besides reading and
 * writing Variant values by PropertyKey, it carries a result id in and out through encodeContext
 * and decodeContext. It also exchanges settings with a ScalarSettings object through
 * applyToScalarSettings and buildProperties. The native handler is deleted on Dispose or
 * finalization only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

public class OverlayColorLegendPropertyHandler : global::System.IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, so a derived wrapper can read or change whether the native object will be deleted.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer without any native call; with true, Dispose will delete the
  /// object at that pointer.
  /// </summary>
  public OverlayColorLegendPropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayColorLegendPropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OverlayColorLegendPropertyHandler() {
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
          ugPINVOKE.delete_OverlayColorLegendPropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public OverlayColorLegendPropertyHandler(PropertySet propSet) : this(ugPINVOKE.new_OverlayColorLegendPropertyHandler(PropertySet.getCPtr(propSet)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(ugPINVOKE.OverlayColorLegendPropertyHandler_propertySetClassType(), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = ugPINVOKE.OverlayColorLegendPropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(OverlayColorLegendPropertyHandler.PropertyKey key) {
    // The key is sent as its ordinal, for example TEXT_COLOR as 1, and the returned Variant is
    // wrapped with its ownership flag set.
    Variant ret = new Variant(ugPINVOKE.OverlayColorLegendPropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(OverlayColorLegendPropertyHandler.PropertyKey key, Variant data) {
    // The key crosses as its ordinal, so BACKGROUND_OPACITY is sent as 25.
    ugPINVOKE.OverlayColorLegendPropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool decodeContext(out int resultId) {
    // The native side fills resultId through the out argument and supplies the bool result; if a
    // pending exception is then thrown, resultId has already been written.
    bool ret = ugPINVOKE.OverlayColorLegendPropertyHandler_decodeContext(swigCPtr, out resultId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void encodeContext(int resultId) {
    // Sends resultId unchanged as an int, with no range check on the managed side.
    ugPINVOKE.OverlayColorLegendPropertyHandler_encodeContext(swigCPtr, resultId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void applyToScalarSettings(ScalarSettings scalarSettings) {
    ugPINVOKE.OverlayColorLegendPropertyHandler_applyToScalarSettings(swigCPtr, ScalarSettings.getCPtr(scalarSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void buildProperties(ScalarSettings scalarSettings) {
    ugPINVOKE.OverlayColorLegendPropertyHandler_buildProperties(swigCPtr, ScalarSettings.getCPtr(scalarSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// 28 members, from CONTEXT_RESULT_ID = 0 to DEPRECATED_VISIBLE = 27. Only the ordinal reaches
  /// native code, so inserting a member mid-list shifts every number after it.
  /// </summary>
  public enum PropertyKey {
    CONTEXT_RESULT_ID,
    TEXT_COLOR,
    LINE_COLOR,
    LINE_WIDTH,
    BAR_WIDTH,
    VISIBILITY_MODE,
    COLOR_MARKER_POSITIONS,
    COLOR_MARKER_COLORS,
    COLOR_MARKER_DESCRIPTIONS,
    CUSTOM_LEGEND_TITLE,
    NUMERIC_FORMAT,
    NUMERIC_PRECISION,
    USER_SCALING_FIRST_DEGREE,
    USER_SCALING_CONSTANT,
    FORCE_UNIFORM_LEVEL_SPACING,
    ABOVE_BELOW_RANGE_MARKER_MODE,
    COLOR_MARKER_BOX_HEIGHT,
    COLOR_MARKER_VERTICAL_MARGIN,
    FORCE_TICKMARKS_OVER_LEGEND,
    TICKMARKS_POSITION,
    DIRECTION,
    TICKMARKS_SKIP_OVERLAPPING_LABELS,
    TICKMARKS_MINIMUM_LABEL_DISTANCE,
    DRAW_BACKGROUND,
    BACKGROUND_COLOR,
    BACKGROUND_OPACITY,
    BACKGROUND_BORDER_COLOR,
    DEPRECATED_VISIBLE
  }

}

}
