/*
 * Wraps a native isosurface object for C#. Each member forwards to a matching
 * SytavelUnstructGrid_modulePINVOKE call with swigCPtr, then rethrows any exception the native
 * side left pending through SWIGPendingException. One native pointer is held two ways: the base
 * RefCountedObject receives it after Isosurface_SWIGUpcast, while swigCPtr keeps it unchanged for
 * this class's own calls. Dispose, called directly or from the finalizer, deletes the native
 * object only when this wrapper owns it, then always hands on to the base. Display settings,
 * result ids and the iso value are properties, while sampling and data export take a state id.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class Isosurface : RefCountedObject {
  /// <summary>
  /// Unconverted native pointer used by every call below. Dispose sets it to a zero handle, so any
  /// later call passes a zero pointer.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object. The base gets the upcast
  /// pointer; the raw cPtr is wrapped on the next line.
  /// </summary>
  public Isosurface(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.Isosurface_SWIGUpcast(cPtr), cMemoryOwn) {
    // HandleRef keeps this wrapper reachable for the length of each native call that uses it.
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Isosurface obj) {
    // A null wrapper becomes a zero handle, so native calls receive a zero pointer instead of
    // throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Isosurface() {
    // The finalizer runs the same Dispose path, so an undisposed owned object is still deleted
    // when it is collected.
    Dispose();
  }

  public override void Dispose() {
    // The lock serialises an explicit Dispose with another Dispose on the same object.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // swigCMemOwn, inherited from the base, is cleared before the delete, so a repeated
          // Dispose never deletes the native object twice.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_Isosurface(swigCPtr);
        }
        // The handle is zeroed even when this wrapper did not own the memory, which detaches it
        // from the native object in both cases.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // base.Dispose runs on every call, including repeats where the handle is already zero.
      base.Dispose();
    }
  }

public override string ToString() {
    // This reads IsoValue through a native call, so ToString can throw if the native side reports
    // an exception.
    return "isoValue=" + IsoValue;
}


  /// <summary>
  /// The new native object is owned by this wrapper (true), so Dispose or the finalizer deletes it.
  /// </summary>
  public Isosurface() : this(SytavelUnstructGrid_modulePINVOKE.new_Isosurface(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public float specularIntensity() {
    float ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_specularIntensity(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSpecularIntensity(float intensity) {
    SytavelUnstructGrid_modulePINVOKE.Isosurface_setSpecularIntensity(swigCPtr, intensity);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This result id is set and read through a method pair rather than a property, unlike the other
  /// result ids below.
  /// </summary>
  public int mapContourLinesResultId() {
    int ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_mapContourLinesResultId(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMapContourLinesResultId(int resultId) {
    SytavelUnstructGrid_modulePINVOKE.Isosurface_setMapContourLinesResultId(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload also passes triangleIndex. The overload on the next signature passes only the
  /// state and the position.
  /// </summary>
  public double sampleScalarValue(int stateId, Vec3d samplePosition, uint triangleIndex) {
    double ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_sampleScalarValue__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double sampleScalarValue(int stateId, Vec3d samplePosition) {
    double ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_sampleScalarValue__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d sampleVector(int stateId, Vec3d samplePosition, uint triangleIndex) {
    // The returned Vec3d is constructed with ownership true, so the caller's wrapper is
    // responsible for the native result.
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.Isosurface_sampleVector__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d sampleVector(int stateId, Vec3d samplePosition) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.Isosurface_sampleVector__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The caller supplies the IsosurfaceData object and passes it by handle. A null argument reaches
  /// native code as a zero handle through getCPtr.
  /// </summary>
  public void data(int stateId, IsosurfaceData data) {
    SytavelUnstructGrid_modulePINVOKE.Isosurface_data(swigCPtr, stateId, IsosurfaceData.getCPtr(data));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Visible {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_Visible_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_Visible_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool Highlight {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_Highlight_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_Highlight_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool SurfaceGeometryVisible {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_SurfaceGeometryVisible_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_SurfaceGeometryVisible_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public DrawStyle Style {
    set {
      // The enum is sent as its int value. The native side therefore sees the positional numbers
      // of DrawStyle (SURFACE = 0 through OUTLINE = 4).
      SytavelUnstructGrid_modulePINVOKE.Isosurface_Style_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      DrawStyle ret = (DrawStyle)SytavelUnstructGrid_modulePINVOKE.Isosurface_Style_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f SurfaceColor {
    set {
      // A null colour is passed as a zero handle through Color3f.getCPtr.
      SytavelUnstructGrid_modulePINVOKE.Isosurface_SurfaceColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Each get builds a new wrapper over the returned pointer; the native isosurface keeps ownership.
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.Isosurface_SurfaceColor_get(swigCPtr);
      // A zero pointer from native code gives null instead of a wrapper.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float Opacity {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_Opacity_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_Opacity_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// ToString also reads this value.
  /// </summary>
  public double IsoValue {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_IsoValue_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_IsoValue_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int IsoScalarResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_IsoScalarResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_IsoScalarResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ComputeFromVisibleParts {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_ComputeFromVisibleParts_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_ComputeFromVisibleParts_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapScalarResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_MapScalarResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_MapScalarResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int MapVectorResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.Isosurface_MapVectorResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_MapVectorResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This property has no setter and can only be read from the native object.
  /// </summary>
  public bool IsPrecomputed {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.Isosurface_IsPrecomputed_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The members take the implicit values 0 to 4 in this order. Reordering or inserting members
  /// changes which native style each value selects.
  /// </summary>
  public enum DrawStyle {
    SURFACE,
    SURFACE_MESH,
    SURFACE_OUTLINE_MESH,
    LINE,
    OUTLINE
  }

}

}
