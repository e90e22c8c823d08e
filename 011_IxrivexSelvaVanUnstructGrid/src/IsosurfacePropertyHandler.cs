/*
 * Gives managed code access to a native isosurface property handler built from a PropertySet. It
 * reads and writes properties by PropertyKey as Variant wrappers, and passes an Isosurface handle
 * to applyToIsosurface and buildProperties. Each call goes through ugPINVOKE and then rethrows a
 * pending native exception. Lifetime follows the ownership flag, with Dispose and the finalizer
 * sharing one guarded release path.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

public class IsosurfacePropertyHandler : global::System.IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When false, disposal only forgets the pointer and leaves the native object alive.
  /// </summary>
  protected bool swigCMemOwn;

  public IsosurfacePropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IsosurfacePropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IsosurfacePropertyHandler() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes concurrent Dispose calls, so only one of them can see a live handle and
    // delete it.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_IsosurfacePropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public IsosurfacePropertyHandler(PropertySet propSet) : this(ugPINVOKE.new_IsosurfacePropertyHandler(PropertySet.getCPtr(propSet)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    // The static call needs no handler instance; the returned pointer is wrapped with its
    // ownership flag set to true.
    Str ret = new Str(ugPINVOKE.IsosurfacePropertyHandler_propertySetClassType(), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = ugPINVOKE.IsosurfacePropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(IsosurfacePropertyHandler.PropertyKey key) {
    // Only the number crosses the boundary: ISO_VALUE travels as 1 and OPACITY as 9.
    Variant ret = new Variant(ugPINVOKE.IsosurfacePropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(IsosurfacePropertyHandler.PropertyKey key, Variant data) {
    ugPINVOKE.IsosurfacePropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void applyToIsosurface(Isosurface isosurface) {
    ugPINVOKE.IsosurfacePropertyHandler_applyToIsosurface(swigCPtr, Isosurface.getCPtr(isosurface));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void buildProperties(Isosurface isosurface) {
    ugPINVOKE.IsosurfacePropertyHandler_buildProperties(swigCPtr, Isosurface.getCPtr(isosurface));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Eleven members, from VISIBLE = 0 through SPECULAR_INTENSITY = 10. Appending a member keeps the
  /// existing ordinals, while inserting one shifts every value after it.
  /// </summary>
  public enum PropertyKey {
    VISIBLE,
    ISO_VALUE,
    ISO_SCALAR_RESULT_ID,
    MAP_SCALAR_RESULT_ID,
    MAP_VECTOR_RESULT_ID,
    SURFACE_VISIBLE,
    SURFACE_COLOR,
    COMPUTE_FROM_VISIBLE_PARTS,
    DRAW_STYLE,
    OPACITY,
    SPECULAR_INTENSITY
  }
}

}
