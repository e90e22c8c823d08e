  /*
   * Wraps a native markup part that draws points, holding its vertices plus a color, point size,
   * always-visible flag and eye-lift factor, and forwards every call after construction to
   * SytavelVisualization_modulePINVOKE. A HandleRef to the native object as this type sits beside
   * the upcast view and ownership flag kept by MarkupPart. Each native call is followed by a check
   * of the pending-exception slot, which rethrows errors stored on the native side. Instances are
   * built by the constructors, the create factories or castFromBaseClass, and are torn down by
   * Dispose, which the finalizer also invokes.
   */
  using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

/// <summary>
/// As a MarkupPart subclass, it inherits swigCMemOwn, addRef and a base Dispose, which the code
/// below relies on.
/// </summary>
public class MarkupPartPoints : MarkupPart {
  /// <summary>
  /// Native pointer seen as this type. HandleRef ties it to this wrapper so the wrapper is not
  /// collected during a native call, and Dispose resets it to zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Adopts a native pointer. When cMemoryOwn is true, this wrapper deletes the object in Dispose.
  /// The base is handed the upcast pointer, because a C++ base view may sit at a different address.
  /// </summary>
  public MarkupPartPoints(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartPoints_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null maps to a zero handle, so a null argument reaches the native call as a null pointer.
  /// </summary>
  public static HandleRef getCPtr(MarkupPartPoints obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This fires only if Dispose never ran, since Dispose calls GC.SuppressFinalize.
  /// </summary>
  ~MarkupPartPoints() {
    Dispose();
  }

  /// <summary>
  /// The instance lock serializes an explicit Dispose with the finalizer, so only one of them can
  /// run the delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      // If the handle is already zero, earlier disposal happened, and the delete is skipped.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is dropped before the native delete runs, so the object is freed at most
          // once.
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartPoints(swigCPtr);
        }
        // The handle is cleared whether or not this wrapper owned the object.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The base runs its own release after this type's pointer is gone.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates and owns a new native part. Errors stored during allocation are rethrown once the
  /// chained constructor returns.
  /// </summary>
  public MarkupPartPoints() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartPoints__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets up color, size, visibility and eye-lift at construction. A null color is passed as a zero
  /// pointer.
  /// </summary>
  public MarkupPartPoints(Color3f color, float pointSize, bool alwaysVisible, float eyeLiftFactor) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartPoints__SWIG_1(Color3f.getCPtr(color), pointSize, alwaysVisible, eyeLiftFactor), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Appends a single point to the native vertex list.
  /// </summary>
  public void add(Vec3d vertex) {
    SytavelVisualization_modulePINVOKE.MarkupPartPoints_add__SWIG_0(swigCPtr, Vec3d.getCPtr(vertex));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Appends every vertex of the array in one native call.
  /// </summary>
  public void add(Vec3dArr vertices) {
    SytavelVisualization_modulePINVOKE.MarkupPartPoints_add__SWIG_1(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears the native vertex list. Count and vertices() read the result afresh.
  /// </summary>
  public void removeAll() {
    SytavelVisualization_modulePINVOKE.MarkupPartPoints_removeAll(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned array is non-owning, so disposing it leaves the native data in place.
  /// </summary>
  public Vec3dArr vertices() {
    Vec3dArr ret = new Vec3dArr(SytavelVisualization_modulePINVOKE.MarkupPartPoints_vertices(swigCPtr), false);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Converts a base part's pointer to this type on the native side.
  /// </summary>
  public static MarkupPartPoints castFromBaseClass(MarkupPart baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // When the native cast returns zero, the result is null.
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    // Because the flag is fixed at false, every non-null result gets addRef, so the owning wrapper
    // holds its own reference.
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Like each factory below, it creates the native object, rethrows pending errors, returns null
  /// for a zero pointer, and otherwise wraps the object with ownership and an added reference.
  /// </summary>
  public static MarkupPartPoints create(Vec3dArr vertices, Color3f color, float pointSize, bool alwaysVisible, float eyeLiftFactor) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_0(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), pointSize, alwaysVisible, eyeLiftFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Omits the eye-lift factor; the native overload with this arity supplies what is missing.
  /// </summary>
  public static MarkupPartPoints create(Vec3dArr vertices, Color3f color, float pointSize, bool alwaysVisible) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_1(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), pointSize, alwaysVisible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Omits the visibility flag and the eye-lift factor.
  /// </summary>
  public static MarkupPartPoints create(Vec3dArr vertices, Color3f color, float pointSize) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_2(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), pointSize);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Takes vertices and color only.
  /// </summary>
  public static MarkupPartPoints create(Vec3dArr vertices, Color3f color) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_3(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Builds a part from a single point with all settings.
  /// </summary>
  public static MarkupPartPoints create(Vec3d vertex, Color3f color, float pointSize, bool alwaysVisible, float eyeLiftFactor) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_4(Vec3d.getCPtr(vertex), Color3f.getCPtr(color), pointSize, alwaysVisible, eyeLiftFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Single-point form without the eye-lift factor.
  /// </summary>
  public static MarkupPartPoints create(Vec3d vertex, Color3f color, float pointSize, bool alwaysVisible) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_5(Vec3d.getCPtr(vertex), Color3f.getCPtr(color), pointSize, alwaysVisible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Single-point form without visibility or eye-lift.
  /// </summary>
  public static MarkupPartPoints create(Vec3d vertex, Color3f color, float pointSize) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_6(Vec3d.getCPtr(vertex), Color3f.getCPtr(color), pointSize);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Single-point form with color only.
  /// </summary>
  public static MarkupPartPoints create(Vec3d vertex, Color3f color) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_create__SWIG_7(Vec3d.getCPtr(vertex), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartPoints ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartPoints(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Each read builds a fresh wrapper around the color returned by the native side.
  /// </summary>
  public Color3f Color {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartPoints_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartPoints_Color_get(swigCPtr);
      // The wrapper is marked as owning, so disposing it deletes only that returned color.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A write goes straight to the native part, and reads are never cached.
  /// </summary>
  public float PointSize {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartPoints_PointSize_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartPoints_PointSize_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Each access is a separate native call followed by the exception check.
  /// </summary>
  public bool AlwaysVisible {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartPoints_AlwaysVisible_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.MarkupPartPoints_AlwaysVisible_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored on the native part alongside the other settings.
  /// </summary>
  public float EyeLiftFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartPoints_EyeLiftFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartPoints_EyeLiftFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Number of points as reported natively, as an unsigned 32-bit value. It reads zero after
  /// removeAll.
  /// </summary>
  public uint Count {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartPoints_Count_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
