/*
 * Wraps a native cutting plane, exposing its placement, drawing options, result mapping, sampling
 * and per-frame transforms to managed code. Each member forwards to one PINVOKE entry point with
 * the stored handle and afterwards rethrows any pending native exception. Value-type results such
 * as points, colours and matrices come back as new wrappers that own their native copy, and enum
 * values cross the boundary as plain ints. Disposal frees the native plane only when this wrapper
 * owns it, then hands off to the reference-counted base.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class CuttingPlane : RefCountedObject {
  /// <summary>
  /// Pointer to the native plane as this type; the base class keeps its own upcast pointer from the
  /// constructor.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Passed to native code as its int value: ABSOLUTE_SPACING is 0 and RELATIVE_SPACING is 1.
  /// </summary>
  public enum SpacingMode {
    ABSOLUTE_SPACING,
    RELATIVE_SPACING
  };

  /// <summary>
  /// Sent and read as ints from SURFACE = 0 to OUTLINE = 4; reordering members changes the numbers
  /// native code sees.
  /// </summary>
  public enum DrawStyle {
    SURFACE,
    SURFACE_MESH,
    SURFACE_OUTLINE_MESH,
    LINE,
    OUTLINE
  };

  /// <summary>
  /// A null plane yields a zero handle, so callers can pass null without a managed exception here.
  /// </summary>
  public static HandleRef getCPtr(CuttingPlane obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native plane; pass false when wrapping a
  /// pointer that something else frees.
  /// </summary>
  public CuttingPlane(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.CuttingPlane_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~CuttingPlane() {
    Dispose();
  }

  /// <summary>
  /// Ownership is dropped before the delete so a second call, including the finalizer, cannot free
  /// the plane again; base.Dispose still runs on every call.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_CuttingPlane(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Reads Point three times and Normal three times, so this makes six native calls and creates six
  /// owning Vec3d wrappers; e.g. point (1,2,3) with normal (0,0,1) gives "point: x=1, y=2, z=3 -
  /// normal: x=0, y=0, z=1".
  /// </summary>
  public override string ToString() {
    string ret = "point: x=" + Point.X + ", y=" + Point.Y + ", z=" + Point.Z;
    ret += " - normal: x=" + Normal.X + ", y=" + Normal.Y + ", z=" + Normal.Z;

    return ret;
  }

  /// <summary>
  /// Creates a new native plane owned by this wrapper.
  /// </summary>
  public CuttingPlane() : this(SytavelUnstructGrid_modulePINVOKE.new_CuttingPlane(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public float specularIntensity() {
    float ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_specularIntensity(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSpecularIntensity(float intensity) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setSpecularIntensity(swigCPtr, intensity);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool crinkleCutSurface() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_crinkleCutSurface(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setCrinkleCutSurface(bool useCrinkleCutSurface) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setCrinkleCutSurface(swigCPtr, useCrinkleCutSurface);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool alsoComputeFromUndeformedModel() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_alsoComputeFromUndeformedModel(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setAlsoComputeFromUndeformedModel(bool alsoShowForUndeformedModel) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setAlsoComputeFromUndeformedModel(swigCPtr, alsoShowForUndeformedModel);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int mapContourLinesResultId() {
    int ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_mapContourLinesResultId(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMapContourLinesResultId(int resultId) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setMapContourLinesResultId(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets spacing and its mode in one call; the VectorGridSpacing and VectorGridSpacingMode
  /// properties below are read-only, so this is the only way to change either from here.
  /// </summary>
  public void setVectorGridSpacing(SpacingMode mode, double spacing) {
    // The enum is cast to int, so ABSOLUTE_SPACING goes across as 0 and RELATIVE_SPACING as 1.
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setVectorGridSpacing(swigCPtr, (int)mode, spacing);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool projectVectorsOnPlane() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_projectVectorsOnPlane(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setProjectVectorsOnPlane(bool project) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setProjectVectorsOnPlane(swigCPtr, project);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overload that also passes a triangle index; it goes to a different native entry point than the
  /// two-argument form.
  /// </summary>
  public double sampleScalarValue(int stateId, Vec3d samplePosition, uint triangleIndex) {
    // A null samplePosition is passed as a zero handle rather than rejected here.
    double ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_sampleScalarValue__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double sampleScalarValue(int stateId, Vec3d samplePosition) {
    double ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_sampleScalarValue__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned pointer is wrapped with ownership true, so the caller's Vec3d frees the native
  /// vector when disposed.
  /// </summary>
  public Vec3d sampleVector(int stateId, Vec3d samplePosition, uint triangleIndex) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.CuttingPlane_sampleVector__SWIG_0(swigCPtr, stateId, Vec3d.getCPtr(samplePosition), triangleIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d sampleVector(int stateId, Vec3d samplePosition) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.CuttingPlane_sampleVector__SWIG_1(swigCPtr, stateId, Vec3d.getCPtr(samplePosition)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing, so the caller must create the CuttingPlaneData beforehand and the only output
  /// is whatever native code leaves in it.
  /// </summary>
  public void data(int stateId, CuttingPlaneData cuttingPlaneData) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_data(swigCPtr, stateId, CuttingPlaneData.getCPtr(cuttingPlaneData));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same pattern as data, narrowed by a geometry index and part id, writing into the caller's
  /// object.
  /// </summary>
  public void partData(int stateId, uint globalGeometryIndex, int partId, CuttingPlaneData cuttingPlaneData) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_partData(swigCPtr, stateId, globalGeometryIndex, partId, CuttingPlaneData.getCPtr(cuttingPlaneData));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The whole matrix array is handed over by handle; TransformationMatrixFrameCount and
  /// frameTransformationMatrix are the read side of this state.
  /// </summary>
  public void setPerFrameTransformationMatrices(Mat4dArr matrices) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_setPerFrameTransformationMatrices(swigCPtr, Mat4dArr.getCPtr(matrices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owning Mat4d for the requested frame.
  /// </summary>
  public Mat4d frameTransformationMatrix(uint frameIndex) {
    Mat4d ret = new Mat4d(SytavelUnstructGrid_modulePINVOKE.CuttingPlane_frameTransformationMatrix(swigCPtr, frameIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Visible {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Visible_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Visible_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public bool Highlight {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Highlight_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Highlight_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public bool PlaneSurfaceVisible {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_PlaneSurfaceVisible_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_PlaneSurfaceVisible_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  /// <summary>
  /// The getter casts the native int straight to DrawStyle without a range check, so an
  /// out-of-range value arrives as an unnamed enum value.
  /// </summary>
  public DrawStyle Style {
    get {
    DrawStyle ret = (DrawStyle)SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Style_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Style_set(swigCPtr, (int)value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  /// <summary>
  /// Returns null when native code gives a zero pointer; otherwise a new owning Color3f. Setting
  /// null passes a zero handle.
  /// </summary>
  public Color3f SurfaceColor {
    get {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_SurfaceColor_get(swigCPtr);
    Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_SurfaceColor_set(swigCPtr, Color3f.getCPtr(value));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public float Opacity {
    get {
    float ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Opacity_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Opacity_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public bool Clipping {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Clipping_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Clipping_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  /// <summary>
  /// Each read makes a native call and returns a fresh owning Vec3d, or null for a zero pointer;
  /// changing the returned vector does not alter the plane unless it is assigned back.
  /// </summary>
  public Vec3d Point {
    get {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Point_get(swigCPtr);
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Point_set(swigCPtr, Vec3d.getCPtr(value));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  /// <summary>
  /// Follows the same rules as Point: a fresh owning wrapper per read, null on a zero pointer, and
  /// null assigned as a zero handle.
  /// </summary>
  public Vec3d Normal {
    get {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Normal_get(swigCPtr);
    Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_Normal_set(swigCPtr, Vec3d.getCPtr(value));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public bool ComputeFromVisibleParts {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_ComputeFromVisibleParts_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_ComputeFromVisibleParts_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public int MapScalarResultId {
    get {
    int ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_MapScalarResultId_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_MapScalarResultId_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public int MapVectorResultId {
    get {
    int ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_MapVectorResultId_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_MapVectorResultId_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  /// <summary>
  /// Read-only; change it through setVectorGridSpacing together with the mode.
  /// </summary>
  public double VectorGridSpacing {
    get {
    double ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_VectorGridSpacing_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
}

  /// <summary>
  /// Cast from the native int without validation, like Style.
  /// </summary>
  public SpacingMode VectorGridSpacingMode {
    get {
    SpacingMode ret = (SpacingMode)SytavelUnstructGrid_modulePINVOKE.CuttingPlane_VectorGridSpacingMode_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
}

  public bool GridLinesVisible {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_GridLinesVisible_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_GridLinesVisible_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}

  public bool IsPrecomputed {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_IsPrecomputed_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
}

  /// <summary>
  /// Paired with setPerFrameTransformationMatrices and frameTransformationMatrix; this property
  /// exposes no setter.
  /// </summary>
  public uint TransformationMatrixFrameCount {
    get {
    uint ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_TransformationMatrixFrameCount_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
}

  public bool UseSourcePartColor {
    get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CuttingPlane_UseSourcePartColor_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } set {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlane_UseSourcePartColor_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } 
}
}

}
