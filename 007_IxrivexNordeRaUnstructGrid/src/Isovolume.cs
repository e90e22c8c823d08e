/*
 * Exposes a native isovolume object to managed code through a pointer held in a HandleRef, and
 * passes that pointer to a static interop class for every operation. A new instance either adopts
 * an existing native pointer or creates and owns a new native object. The base class receives an
 * upcast pointer, while this class keeps the original pointer for its own calls. Every native call
 * is followed by a check of the module's pending-exception slot, so a native error is rethrown as
 * a managed exception as soon as the call returns. Dispose, which the finalizer also reaches,
 * deletes the native object only when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class Isovolume : RefCountedObject {
  /// <summary>
  /// Pointer to the native isovolume as this class sees it; the base class keeps its own upcast
  /// pointer. Because the HandleRef names this object as its wrapper, the wrapper cannot be
  /// collected while a native call that uses the pointer is running.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object. Pass false for a pointer whose
  /// lifetime is controlled elsewhere, as the colour and image getters below do for the wrappers
  /// they return.
  /// </summary>
  public Isovolume(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.Isovolume_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null, so a null argument reaches native code as a null pointer
  /// instead of throwing here.
  /// </summary>
  public static HandleRef getCPtr(Isovolume obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose so that an owned native object is freed even when the caller never disposed the
  /// wrapper.
  /// </summary>
  ~Isovolume() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before the delete, so a second Dispose, or the finalizer
        // after an explicit Dispose, does not delete the same native object again.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_Isovolume(swigCPtr);
        }
        // Once the handle is zero, later Dispose calls skip this block, and any later method call
        // passes a null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The native object is already released or disowned here, so the finalizer is no longer
      // needed.
      GC.SuppressFinalize(this);
      // The base Dispose runs on every call, even when the handle was already zero, so the base
      // class deals with its own upcast pointer.
      base.Dispose();
    }
  }

  /// <summary>
  /// Each bound is a separate native read, and either read can throw a pending exception. Example:
  /// with bounds 0.5 and 2 under a culture that uses a dot as the decimal separator, the result is
  /// "minValue=0.5 - maxValue=2".
  /// </summary>
  public override string ToString() {
    return "minValue=" + MinimumIsoValue + " - maxValue=" + MaximumIsoValue;
  }

  /// <summary>
  /// The members take the values 0 to 4 in declaration order, and Style sends them to native code
  /// as those integers, so reordering or inserting a member changes what native code receives.
  /// </summary>
  public enum DrawStyle {
    SURFACE,
    SURFACE_MESH,
    SURFACE_OUTLINE_MESH,
    LINE,
    OUTLINE
  }

  /// <summary>
  /// Creates a new native isovolume with ownership set to true, so Dispose or the finalizer deletes
  /// it.
  /// </summary>
  public Isovolume() : this(SytavelUnstructGrid_modulePINVOKE.new_Isovolume(), true) {
    // This check runs after the chained constructor has stored the pointer, so the wrapper already
    // exists even if this line throws.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public float specularIntensity() {
    float ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_specularIntensity(swigCPtr);
    // Every native call in this class uses this pattern: if the native side recorded an exception
    // during the call, it is taken out and thrown here, and the value read on the line above is
    // discarded.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSpecularIntensity(float intensity) {
    SytavelUnstructGrid_modulePINVOKE.Isovolume_setSpecularIntensity(swigCPtr, intensity);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The two overloads call different native entry points: this one also forwards a triangle index
  /// and the other omits it. A null samplePosition reaches native code as a null pointer.
  /// </summary>
  public double sampleScalarValue(int stateId, Vec3d samplePosition, uint triangleIndex) {
    double ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_sampleScalarValue__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double sampleScalarValue(int stateId, Vec3d samplePosition) {
    double ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_sampleScalarValue__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned Vec3d is created as an owner, so each call yields a new managed object that
  /// deletes its native vector when it is disposed or finalized.
  /// </summary>
  public Vec3d sampleVector(int stateId, Vec3d samplePosition, uint triangleIndex) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.Isovolume_sampleVector__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Ownership is the same as in the overload above; only the native entry point differs, because
  /// no triangle index is passed.
  /// </summary>
  public Vec3d sampleVector(int stateId, Vec3d samplePosition) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.Isovolume_sampleVector__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing. The native side receives the state id and the handle of the caller's
  /// IsovolumeData, so any result can come back only through that object. A null data object is
  /// passed as a null pointer.
  /// </summary>
  public void data(int stateId, IsovolumeData data) {
    SytavelUnstructGrid_modulePINVOKE.Isovolume_data(swigCPtr, stateId, IsovolumeData.getCPtr(data));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This property and every property below read or write native state directly. Nothing is cached
  /// on the managed side, so each get is a fresh native call.
  /// </summary>
  public bool Visible {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_Visible_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_Visible_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool Highlight {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_Highlight_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_Highlight_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool VolumeGeometryVisible {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_VolumeGeometryVisible_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_VolumeGeometryVisible_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public DrawStyle Style {
    set {
      // The enum is sent to native code as its integer value.
      SytavelUnstructGrid_modulePINVOKE.Isovolume_Style_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // A native integer outside 0 to 4 still casts without error, which gives a DrawStyle value
      // that matches no named member.
      DrawStyle ret = (DrawStyle)SytavelUnstructGrid_modulePINVOKE.Isovolume_Style_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f VolumeColor {
    set {
      // Only the colour's handle is passed; a null colour arrives as a null pointer.
      SytavelUnstructGrid_modulePINVOKE.Isovolume_VolumeColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.Isovolume_VolumeColor_get(swigCPtr);
      // A zero pointer becomes null. Otherwise the returned wrapper refers to the native colour
      // held by this isovolume and never deletes it.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float Opacity {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_Opacity_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_Opacity_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// ToString reads this value together with MaximumIsoValue.
  /// </summary>
  public double MinimumIsoValue {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_MinimumIsoValue_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_MinimumIsoValue_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double MaximumIsoValue {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_MaximumIsoValue_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_MaximumIsoValue_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int IsoScalarResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_IsoScalarResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_IsoScalarResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ComputeFromVisibleParts {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_ComputeFromVisibleParts_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_ComputeFromVisibleParts_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapScalarResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_MapScalarResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_MapScalarResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapVectorResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_MapVectorResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_MapVectorResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Image TextureImage {
    set {
      // As with VolumeColor, only the image's handle is passed, and null becomes a null pointer.
      SytavelUnstructGrid_modulePINVOKE.Isovolume_TextureImage_set(swigCPtr, Image.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.Isovolume_TextureImage_get(swigCPtr);
      // Like VolumeColor, this wrapper does not own the image, so disposing it never deletes the
      // native image.
      Image ret = (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool TextureEnvironmentMapping {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isovolume_TextureEnvironmentMapping_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_TextureEnvironmentMapping_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// There is no setter, so managed code can only read this value.
  /// </summary>
  public bool IsPrecomputed {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isovolume_IsPrecomputed_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
