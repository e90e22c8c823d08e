/*
 * Wraps a native instanced-geometry markup part so managed code can set one shared mesh and a list
 * of per-instance transforms and colors, then read them back. Each call forwards this object's
 * native handle to an interop entry point and then checks for a pending native error, rethrowing
 * it as a managed exception. Construction either allocates and owns a new native object or wraps
 * an existing pointer with a given ownership flag. Dispose, also reached from the finalizer,
 * releases the native object only when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.Visualization {

public class MarkupPartInstancedGeometry : MarkupPart {
  /// <summary>
  /// Unconverted native pointer for this class's own calls; it is reset to zero by Dispose.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by the upcast call, while this class keeps the
  /// unconverted one. cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  public MarkupPartInstancedGeometry(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument yields a zero handle, so native calls receive a null pointer rather than a
  /// managed null reference.
  /// </summary>
  public static System.Runtime.InteropServices.HandleRef getCPtr(MarkupPartInstancedGeometry obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupPartInstancedGeometry() {
    Dispose();
  }

  /// <summary>
  /// Runs under a lock on this object. Zeroing the handle makes a second call skip the delete, and
  /// clearing the owner flag first means the native delete runs at most once. The base class's
  /// Dispose then runs for its own handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartInstancedGeometry(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
  /// <summary>
  /// Creates and owns a new native object; a native error during creation is rethrown here.
  /// </summary>
  public MarkupPartInstancedGeometry() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartInstancedGeometry__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// singleColor is passed by handle, and the two factors are the same values exposed by
  /// PolygonOffsetFactor and EyeLiftFactor.
  /// </summary>
  public MarkupPartInstancedGeometry(Color3f singleColor, float polygonOffsetFactor, float eyeLiftFactor) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartInstancedGeometry__SWIG_1(Color3f.getCPtr(singleColor), polygonOffsetFactor, eyeLiftFactor), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum is passed as its int value (TRIANGLES is 0, LINES is 1). Indices and vertices go by
  /// handle, so a null array becomes a zero pointer.
  /// </summary>
  public void setGeometry(PrimitiveType primitiveType, UIntArr indices, Vec3dArr vertices) {
    SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_setGeometry(swigCPtr, (int)primitiveType, UIntArr.getCPtr(indices), Vec3dArr.getCPtr(vertices));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The wrapper is created with ownership false, so disposing it does not delete the native index
  /// array.
  /// </summary>
  public UIntArr geometryIndices() {
    UIntArr ret = new UIntArr(SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_geometryIndices(swigCPtr), false);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like geometryIndices, the returned vertex wrapper does not own its native array.
  /// </summary>
  public Vec3dArr geometryVertices() {
    Vec3dArr ret = new Vec3dArr(SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_geometryVertices(swigCPtr), false);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sets all instance transforms in one call, as an alternative to calling addInstance once per
  /// instance.
  /// </summary>
  public void setInstanceTransformArray(Mat4dArr transformArr) {
    SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_setInstanceTransformArray(swigCPtr, Mat4dArr.getCPtr(transformArr));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setInstanceColorArray(Color3fArr colorArr) {
    SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_setInstanceColorArray(swigCPtr, Color3fArr.getCPtr(colorArr));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload passes only a transform; the one below also passes a per-instance color.
  /// </summary>
  public void addInstance(Mat4d transform) {
    SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_addInstance__SWIG_0(swigCPtr, Mat4d.getCPtr(transform));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addInstance(Mat4d transform, Color3f color) {
    SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_addInstance__SWIG_1(swigCPtr, Mat4d.getCPtr(transform), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint instanceCount() {
    uint ret = SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_instanceCount(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// instanceCount reads the number of instances that addInstance and the array setters have added
  /// on the native side.
  /// </summary>
  public void removeAllInstances() {
    SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_removeAllInstances(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero native result returns null. Otherwise the wrapper owns the pointer and addRef is called
  /// on it, so it holds its own reference and does not share the base object's.
  /// </summary>
  public static MarkupPartInstancedGeometry castFromBaseClass(MarkupPart baseClass) {
    global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartInstancedGeometry ret = null;
    if (cPtr != global::System.IntPtr.Zero)
    {
      ret = new MarkupPartInstancedGeometry(cPtr, true);
      bool sharedMemory = false;
      if (!sharedMemory)
      {
        ret.addRef();
      }
    }
    return ret;
  }

  public float PolygonOffsetFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_PolygonOffsetFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_PolygonOffsetFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float EyeLiftFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_EyeLiftFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_EyeLiftFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public PrimitiveType GeometryPrimitiveType {
    get {
      // The native int is cast straight to the enum, so a value other than 0 or 1 gives an unnamed
      // enum value.
      PrimitiveType ret = (PrimitiveType)SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_GeometryPrimitiveType_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f SingleColor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_SingleColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_SingleColor_get(swigCPtr);
      // A zero pointer gives null. Otherwise the returned Color3f owns its native object, and the
      // wrapper is built before the pending-error check.
      Color3f ret = (cPtr == global::System.IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool FixedPixelSize {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_FixedPixelSize_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.MarkupPartInstancedGeometry_FixedPixelSize_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The member order fixes the int values sent to and read from the native side, so reordering the
  /// members changes what setGeometry sends.
  /// </summary>
  public enum PrimitiveType {
    TRIANGLES,
    LINES
  }

}

}
