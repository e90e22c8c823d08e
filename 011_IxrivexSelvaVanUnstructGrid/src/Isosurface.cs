/*
 * Lets managed code drive a native isosurface object. Every property and method forwards to a
 * ugPINVOKE function with the stored handle, and nothing is cached, so every read returns whatever
 * native code holds at that moment. After each native call the code checks
 * ugPINVOKE.SWIGPendingException and rethrows any exception recorded on the native side, before a
 * result is used. Disposal deletes the native object only when this wrapper owns it, then passes
 * on to RefCountedObject. The sampling methods and data take a state id, and data works with an
 * IsosurfaceData container.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class Isosurface : RefCountedObject {
  /// <summary>
  /// Shadows the base class's handle. The base was built from the upcast pointer, while this field
  /// keeps the pointer to the full isosurface that every call below uses.
  /// </summary>
  private new HandleRef swigCPtr;

  /// <summary>
  /// The base constructor runs first, with the pointer converted by Isosurface_SWIGUpcast, and the
  /// unconverted cPtr is kept here. HandleRef keeps this wrapper reachable while a native call is
  /// using the handle.
  /// </summary>
  public Isosurface(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.Isosurface_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle rather than a NullReferenceException.
  /// </summary>
  public static HandleRef getCPtr(Isosurface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The lock keeps two threads from both deleting the object. The ownership flag is inherited from
  /// RefCountedObject and is cleared before the delete; the handle is then zeroed, so a repeat call
  /// skips straight to base.Dispose. A wrapper created with cMemoryOwn false only forgets its
  /// handle.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_Isosurface(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Reads IsoValue through a native call, so it can throw a pending exception. An iso value of 1.5
  /// gives "isoValue=1.5", formatted in the current culture.
  /// </summary>
  public override string ToString() {
    return "isoValue=" + IsoValue;
  }

  /// <summary>
  /// Style sends these members to native code as int, by declaration order: SURFACE is 0 and
  /// OUTLINE is 4. Reordering the members changes the numbers exchanged.
  /// </summary>
  public enum DrawStyle {
    SURFACE,
    SURFACE_MESH,
    SURFACE_OUTLINE_MESH,
    LINE,
    OUTLINE,
  }

  /// <summary>
  /// Passes true as cMemoryOwn, so this wrapper deletes the native object when disposed. A failure
  /// in the native constructor surfaces here as a thrown exception.
  /// </summary>
  public Isosurface() : this(ugPINVOKE.new_Isosurface(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload also passes a triangle index and calls the _SWIG_0 native function; the overload
  /// without the index calls _SWIG_1.
  /// </summary>
  public double sampleScalarValue(int stateId, Vec3d samplePosition, uint triangleIndex) {
    double ret = ugPINVOKE.Isosurface_sampleScalarValue__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double sampleScalarValue(int stateId, Vec3d samplePosition) {
    double ret = ugPINVOKE.Isosurface_sampleScalarValue__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned pointer is wrapped with true as the second Vec3d argument, unlike the Color3f
  /// getter below, which passes false.
  /// </summary>
  public Vec3d sampleVector(int stateId, Vec3d samplePosition, uint triangleIndex) {
    Vec3d ret = new Vec3d(ugPINVOKE.Isosurface_sampleVector__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d sampleVector(int stateId, Vec3d samplePosition) {
    Vec3d ret = new Vec3d(ugPINVOKE.Isosurface_sampleVector__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition)), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing. The IsosurfaceData goes over by handle, and getCPtr leaves its ownership flag
  /// alone, so the caller's wrapper still controls its deletion; a null argument becomes a zero
  /// handle.
  /// </summary>
  public void data(int stateId, IsosurfaceData data) {
    ugPINVOKE.Isosurface_data(swigCPtr, stateId, IsosurfaceData.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like each property here, both accessors make one native call and keep no managed copy.
  /// </summary>
  public bool Visible {
    set {
      ugPINVOKE.Isosurface_Visible_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isosurface_Visible_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool Highlight {
    set {
      ugPINVOKE.Isosurface_Highlight_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isosurface_Highlight_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool SurfaceGeometryVisible {
    set {
      ugPINVOKE.Isosurface_SurfaceGeometryVisible_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isosurface_SurfaceGeometryVisible_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The value is cast to int on set and back on get; a native value outside 0 to 4 becomes an
  /// unnamed DrawStyle rather than throwing.
  /// </summary>
  public Isosurface.DrawStyle Style {
    set {
      ugPINVOKE.Isosurface_Style_set(swigCPtr, (int)value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      Isosurface.DrawStyle ret = (Isosurface.DrawStyle)ugPINVOKE.Isosurface_Style_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f SurfaceColor {
    set {
      ugPINVOKE.Isosurface_SurfaceColor_set(swigCPtr, Color3f.getCPtr(value));
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ugPINVOKE.Isosurface_SurfaceColor_get(swigCPtr);
      // A zero pointer becomes null. Otherwise the new Color3f is created without ownership, like
      // the TextureImage getter on Isovolume.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float Opacity {
    set {
      ugPINVOKE.Isosurface_Opacity_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = ugPINVOKE.Isosurface_Opacity_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float SpecularIntensity {
    set {
      ugPINVOKE.Isosurface_SpecularIntensity_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = ugPINVOKE.Isosurface_SpecularIntensity_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double IsoValue {
    set {
      ugPINVOKE.Isosurface_IsoValue_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = ugPINVOKE.Isosurface_IsoValue_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int IsoScalarResultId {
    set {
      ugPINVOKE.Isosurface_IsoScalarResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isosurface_IsoScalarResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ComputeFromVisibleParts {
    set {
      ugPINVOKE.Isosurface_ComputeFromVisibleParts_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isosurface_ComputeFromVisibleParts_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapScalarResultId {
    set {
      ugPINVOKE.Isosurface_MapScalarResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isosurface_MapScalarResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapVectorResultId {
    set {
      ugPINVOKE.Isosurface_MapVectorResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isosurface_MapVectorResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapContourLinesResultId {
    set {
      ugPINVOKE.Isosurface_MapContourLinesResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isosurface_MapContourLinesResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Get-only: native code determines this, and managed code cannot set it.
  /// </summary>
  public bool IsPrecomputed {
    get {
      bool ret = ugPINVOKE.Isosurface_IsPrecomputed_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
