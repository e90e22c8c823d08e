/*
 * Lets managed code control a native isovolume object, which is bounded by a minimum and a maximum
 * iso value rather than a single one. Each member calls a matching ugPINVOKE function with the
 * stored handle and keeps no managed copy, and each native call is followed by a check that
 * rethrows any exception the native side left pending. The wrapper and the RefCountedObject base
 * hold separate handles, derived from one native pointer. Isovolume.data fills an IsovolumeData
 * supplied by the caller, which is disposed on its own.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class Isovolume : RefCountedObject {
  /// <summary>
  /// Hides the base handle. This field holds the original native pointer, while the base was given
  /// the pointer returned by Isovolume_SWIGUpcast.
  /// </summary>
  private new HandleRef swigCPtr;

  /// <summary>
  /// The base constructor runs before this body, receiving the upcast pointer; the original cPtr is
  /// stored afterwards. The HandleRef target is this wrapper, so the wrapper cannot be collected in
  /// the middle of a native call.
  /// </summary>
  public Isovolume(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.Isovolume_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Turns a null Isovolume into a zero handle for native calls.
  /// </summary>
  public static HandleRef getCPtr(Isovolume obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Everything happens inside lock(this). The native delete runs only if the inherited ownership
  /// flag is still set, and the flag is cleared first. Zeroing the handle means a later call does
  /// nothing here before base.Dispose runs. Wrappers made with cMemoryOwn false never delete.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_Isovolume(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Makes two native reads, either of which can throw. With a minimum of 0.5 and a maximum of 2 it
  /// returns "minValue=0.5 - maxValue=2", with numbers in the current culture's format.
  /// </summary>
  public override string ToString() {
    return "minValue=" + MinimumIsoValue + " - " + "maxValue=" + MaximumIsoValue;
  }

  /// <summary>
  /// Values cross to native code as int by position, from SURFACE = 0 to OUTLINE = 4, so changing
  /// the member order changes what Style sends and reads back.
  /// </summary>
  public enum DrawStyle {
    SURFACE,
    SURFACE_MESH,
    SURFACE_OUTLINE_MESH,
    LINE,
    OUTLINE,
  }

  /// <summary>
  /// Creates the native isovolume with ownership set to true. The pending check runs after the
  /// chained constructor, so a native failure throws from here.
  /// </summary>
  public Isovolume() : this(ugPINVOKE.new_Isovolume(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The extra triangleIndex selects native overload _SWIG_0; the two-argument form below calls
  /// _SWIG_1 instead.
  /// </summary>
  public double sampleScalarValue(int stateId, Vec3d samplePosition, uint triangleIndex) {
    double ret = ugPINVOKE.Isovolume_sampleScalarValue__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double sampleScalarValue(int stateId, Vec3d samplePosition) {
    double ret = ugPINVOKE.Isovolume_sampleScalarValue__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native result is wrapped in a new Vec3d, given true as the second argument.
  /// </summary>
  public Vec3d sampleVector(int stateId, Vec3d samplePosition, uint triangleIndex) {
    Vec3d ret = new Vec3d(ugPINVOKE.Isovolume_sampleVector__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d sampleVector(int stateId, Vec3d samplePosition) {
    Vec3d ret = new Vec3d(ugPINVOKE.Isovolume_sampleVector__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition)), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Hands the IsovolumeData over by handle without changing its ownership, so the caller still
  /// disposes it. Null becomes a zero handle.
  /// </summary>
  public void data(int stateId, IsovolumeData data) {
    ugPINVOKE.Isovolume_data(swigCPtr, stateId, IsovolumeData.getCPtr(data));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each accessor here is one native call with a pending-exception check, and no value is kept in
  /// managed fields.
  /// </summary>
  public bool Visible {
    set {
      ugPINVOKE.Isovolume_Visible_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isovolume_Visible_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool Highlight {
    set {
      ugPINVOKE.Isovolume_Highlight_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isovolume_Highlight_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool VolumeGeometryVisible {
    set {
      ugPINVOKE.Isovolume_VolumeGeometryVisible_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isovolume_VolumeGeometryVisible_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Cast to int going out and back to DrawStyle coming in. An out-of-range native value is not
  /// rejected; it becomes an unnamed enum value. OUTLINE, for example, travels as 4.
  /// </summary>
  public Isovolume.DrawStyle Style {
    set {
      ugPINVOKE.Isovolume_Style_set(swigCPtr, (int)value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      Isovolume.DrawStyle ret = (Isovolume.DrawStyle)ugPINVOKE.Isovolume_Style_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f VolumeColor {
    set {
      ugPINVOKE.Isovolume_VolumeColor_set(swigCPtr, Color3f.getCPtr(value));
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ugPINVOKE.Isovolume_VolumeColor_get(swigCPtr);
      // A zero pointer yields null. Otherwise the Color3f wrapper is created without ownership,
      // like TextureImage below.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float Opacity {
    set {
      ugPINVOKE.Isovolume_Opacity_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = ugPINVOKE.Isovolume_Opacity_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float SpecularIntensity {
    set {
      ugPINVOKE.Isovolume_SpecularIntensity_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = ugPINVOKE.Isovolume_SpecularIntensity_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Together with MaximumIsoValue, this gives the range that ToString reports. Each bound is set
  /// by its own call, and this code does not check that the minimum is below the maximum.
  /// </summary>
  public double MinimumIsoValue {
    set {
      ugPINVOKE.Isovolume_MinimumIsoValue_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = ugPINVOKE.Isovolume_MinimumIsoValue_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double MaximumIsoValue {
    set {
      ugPINVOKE.Isovolume_MaximumIsoValue_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = ugPINVOKE.Isovolume_MaximumIsoValue_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int IsoScalarResultId {
    set {
      ugPINVOKE.Isovolume_IsoScalarResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isovolume_IsoScalarResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ComputeFromVisibleParts {
    set {
      ugPINVOKE.Isovolume_ComputeFromVisibleParts_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isovolume_ComputeFromVisibleParts_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapScalarResultId {
    set {
      ugPINVOKE.Isovolume_MapScalarResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isovolume_MapScalarResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapVectorResultId {
    set {
      ugPINVOKE.Isovolume_MapVectorResultId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.Isovolume_MapVectorResultId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the image by handle. The getter returns null for a zero pointer, and
  /// otherwise a non-owning Image, so disposing it leaves the native image in place.
  /// </summary>
  public Image TextureImage {
    set {
      ugPINVOKE.Isovolume_TextureImage_set(swigCPtr, Image.getCPtr(value));
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ugPINVOKE.Isovolume_TextureImage_get(swigCPtr);
      Image ret = (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool TextureEnvironmentMapping {
    set {
      ugPINVOKE.Isovolume_TextureEnvironmentMapping_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = ugPINVOKE.Isovolume_TextureEnvironmentMapping_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Has no setter; the value comes only from native code.
  /// </summary>
  public bool IsPrecomputed {
    get {
      bool ret = ugPINVOKE.Isovolume_IsPrecomputed_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
