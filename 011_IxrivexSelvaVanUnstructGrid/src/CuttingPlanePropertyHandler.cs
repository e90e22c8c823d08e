/*
 * Wraps a native cutting-plane property handler behind a HandleRef and forwards each property
 * read, property write, apply and build call to the matching ugPINVOKE function. Keys cross the
 * boundary as PropertyKey ordinals and values as Variant wrappers, while the CuttingPlane argument
 * travels as its own handle. Each forwarding call rethrows any exception the native side left
 * pending. The native object is deleted only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

public class CuttingPlanePropertyHandler : global::System.IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable while a native call that receives the pointer is
  /// running; disposal swaps in a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public CuttingPlanePropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(CuttingPlanePropertyHandler obj) {
    // A null wrapper maps to a zero handle instead of throwing a NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CuttingPlanePropertyHandler() {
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
          // The flag is cleared before the delete and the handle is zeroed after it, so a repeated
          // Dispose skips the native delete.
          swigCMemOwn = false;
          ugPINVOKE.delete_CuttingPlanePropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Ownership is passed as true, so Dispose deletes the native handler; the exception check runs
  /// only after the chained constructor has stored the handle.
  /// </summary>
  public CuttingPlanePropertyHandler(PropertySet propSet) : this(ugPINVOKE.new_CuttingPlanePropertyHandler(PropertySet.getCPtr(propSet)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(ugPINVOKE.CuttingPlanePropertyHandler_propertySetClassType(), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = ugPINVOKE.CuttingPlanePropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(CuttingPlanePropertyHandler.PropertyKey key) {
    Variant ret = new Variant(ugPINVOKE.CuttingPlanePropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(CuttingPlanePropertyHandler.PropertyKey key, Variant data) {
    ugPINVOKE.CuttingPlanePropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void applyToCuttingPlane(CuttingPlane cuttingPlane) {
    ugPINVOKE.CuttingPlanePropertyHandler_applyToCuttingPlane(swigCPtr, CuttingPlane.getCPtr(cuttingPlane));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void buildProperties(CuttingPlane cuttingPlane) {
    ugPINVOKE.CuttingPlanePropertyHandler_buildProperties(swigCPtr, CuttingPlane.getCPtr(cuttingPlane));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Ordinals follow declaration order, from VISIBLE = 0 up to LIGHTING = 19, and reach native code
  /// through the int casts above, so reordering members changes which property is addressed.
  /// </summary>
  public enum PropertyKey {
    VISIBLE,
    POINT,
    NORMAL,
    MAP_SCALAR_RESULT_ID,
    MAP_VECTOR_RESULT_ID,
    VECTOR_GRID_SPACING_MODE,
    VECTOR_GRID_SPACING,
    SURFACE_VISIBLE,
    SURFACE_COLOR,
    CLIP_MODEL,
    COMPUTE_FROM_VISIBLE_PARTS,
    DRAW_STYLE,
    OPACITY,
    SPECULAR_INTENSITY,
    USE_SOURCE_PART_COLOR,
    GRID_LINES_VISIBLE,
    PROJECT_VECTORS_ON_PLANE,
    CRINKLE_CUT_SURFACE,
    EYE_LIFT_FACTOR,
    LIGHTING
  }
}

}
