/*
 * Wraps a native part-settings property handler, created from a PropertySet together with
 * ImageResources. Each operation is forwarded to ugPINVOKE and followed by a pending-exception
 * check. A part context travels as a geometry index and a part id through encodeContext and
 * decodeContext. Property values go through propertyValue and setPropertyValue as Variant wrappers
 * keyed by PropertyKey ordinals, and a PartSettings object is passed by handle to
 * applyToPartSettings and buildProperties. Disposal deletes the native handler only when this
 * wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

public class PartSettingsPropertyHandler : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PartSettingsPropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PartSettingsPropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PartSettingsPropertyHandler() {
    // Runs on the finalizer thread only if Dispose was never called, since Dispose suppresses
    // finalization.
    Dispose(false);
  }

  public void Dispose() {
    // Release happens first and finalization is suppressed afterwards; if the release throws, the
    // finalizer stays registered.
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_PartSettingsPropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Both arguments are passed as handles to the native constructor, and the resulting wrapper owns
  /// the object it creates.
  /// </summary>
  public PartSettingsPropertyHandler(PropertySet propSet, ImageResources imageResources) : this(ugPINVOKE.new_PartSettingsPropertyHandler(PropertySet.getCPtr(propSet), ImageResources.getCPtr(imageResources)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(ugPINVOKE.PartSettingsPropertyHandler_propertySetClassType(), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = ugPINVOKE.PartSettingsPropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(PartSettingsPropertyHandler.PropertyKey key) {
    Variant ret = new Variant(ugPINVOKE.PartSettingsPropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(PartSettingsPropertyHandler.PropertyKey key, Variant data) {
    ugPINVOKE.PartSettingsPropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool decodeContext(out uint geoIdx, out int partId) {
    // geoIdx is unsigned and partId is signed, matching the out types the native call fills; the
    // bool comes straight from native code.
    bool ret = ugPINVOKE.PartSettingsPropertyHandler_decodeContext(swigCPtr, out geoIdx, out partId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void encodeContext(uint geoIdx, int partId) {
    // Negative part ids pass through unchanged, but a negative geometry index cannot be expressed
    // because geoIdx is uint.
    ugPINVOKE.PartSettingsPropertyHandler_encodeContext(swigCPtr, geoIdx, partId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void applyToPartSettings(PartSettings partSettings) {
    ugPINVOKE.PartSettingsPropertyHandler_applyToPartSettings(swigCPtr, PartSettings.getCPtr(partSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void buildProperties(PartSettings partSettings) {
    ugPINVOKE.PartSettingsPropertyHandler_buildProperties(swigCPtr, PartSettings.getCPtr(partSettings));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// 25 keys: CONTEXT_GEOMETRY_INDEX = 0 and CONTEXT_PART_ID = 1 come first, TEXTURE_IMAGE_NAME is
  /// 17 and FEATURE_EXTRACTION_DISABLED is 24. Each key is sent to native code as that int.
  /// </summary>
  public enum PropertyKey {
    CONTEXT_GEOMETRY_INDEX,
    CONTEXT_PART_ID,
    VISIBLE,
    DRAW_STYLE,
    COLOR,
    OPACITY,
    SPECULAR_INTENSITY,
    LIGHTING,
    SMOOTH_SHADING,
    LINE_WIDTH,
    POINT_SIZE,
    FRINGES_VISIBLE,
    CONTOUR_LINES_VISIBLE,
    VECTORS_VISIBLE,
    DISPLACEMENT_VISIBLE,
    ELEMENTSET_FILTERING_ENABLED,
    EYE_LIFT_FACTOR,
    TEXTURE_IMAGE_NAME,
    TEXTURE_ENVIRONMENT_MAPPING,
    TEXTURE_REPEAT_FACTOR,
    TEXTURE_AUTO_IMAGE_SCALE,
    TEXTURE_MODULATE,
    TEXTURE_FILTER_NEAREST,
    MIRRORING_DISABLED,
    FEATURE_EXTRACTION_DISABLED
  }
}

}
