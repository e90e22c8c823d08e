  /*
   * Wraps a native markup part that draws lines, holding its vertices plus a color, line width,
   * always-visible flag and eye-lift factor; every call after construction goes through
   * SytavelVisualization_modulePINVOKE. Each wrapper holds a HandleRef to the native object as
   * this type, while MarkupPart keeps the upcast view and the ownership flag. After each native
   * call the pending-exception slot is checked and any stored error is rethrown, so native
   * failures surface as managed exceptions at the call site. Instances come from the constructors,
   * the create factories or castFromBaseClass, and are released by Dispose, which the finalizer
   * also calls.
   */
  using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

/// <summary>
/// Deriving from MarkupPart lets an instance be used wherever a base part is expected; the base
/// supplies swigCMemOwn, addRef and its own Dispose, all used below.
/// </summary>
public class MarkupPartLines : MarkupPart {
  /// <summary>
  /// Native pointer viewed as this type. The HandleRef carries this wrapper as its owner, so the
  /// wrapper stays reachable during a P/Invoke call. Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Adopts an existing native pointer. If cMemoryOwn is true, this wrapper deletes the native
  /// object in Dispose. The base receives the pointer converted by the upcast call rather than the
  /// raw one, because the base view of a C++ object need not share this type's address.
  /// </summary>
  public MarkupPartLines(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartLines_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so a missing argument reaches the native side as a null
  /// pointer instead of throwing here.
  /// </summary>
  public static HandleRef getCPtr(MarkupPartLines obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// This runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~MarkupPartLines() {
    Dispose();
  }

  /// <summary>
  /// Locking on the instance keeps a concurrent Dispose and finalizer from both reaching the
  /// delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      // A zero handle means the pointer was already released, so a second call skips deletion.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the native delete, so no later path can delete the same
          // object again.
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartLines(swigCPtr);
        }
        // The handle is zeroed even for non-owning wrappers, so this wrapper never touches the
        // native object again.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The base is released after this type's pointer has been cleared, and it drops its own view
      // of the object.
      base.Dispose();
    }
  }

  /// <summary>
  /// Allocates a fresh native part and owns it. The check after the chained constructor rethrows
  /// any error the allocation left pending.
  /// </summary>
  public MarkupPartLines() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartLines__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets up the part's appearance at creation time. The color is passed by native pointer, so a
  /// null color arrives as a zero pointer.
  /// </summary>
  public MarkupPartLines(Color3f color, float lineWidth, bool alwaysVisible, float eyeLiftFactor) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartLines__SWIG_1(Color3f.getCPtr(color), lineWidth, alwaysVisible, eyeLiftFactor), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Appends one segment given by its two end vertices to the native vertex list.
  /// </summary>
  public void add(Vec3d vertex1, Vec3d vertex2) {
    SytavelVisualization_modulePINVOKE.MarkupPartLines_add__SWIG_0(swigCPtr, Vec3d.getCPtr(vertex1), Vec3d.getCPtr(vertex2));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the whole array to the native side in a single call, instead of one call per segment.
  /// </summary>
  public void add(Vec3dArr vertices) {
    SytavelVisualization_modulePINVOKE.MarkupPartLines_add__SWIG_1(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Empties the native vertex list. Count and vertices() reflect the change on their next call.
  /// </summary>
  public void removeAll() {
    SytavelVisualization_modulePINVOKE.MarkupPartLines_removeAll(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The array wrapper is created with ownership false, so disposing it never deletes the native
  /// array it points to.
  /// </summary>
  public Vec3dArr vertices() {
    Vec3dArr ret = new Vec3dArr(SytavelVisualization_modulePINVOKE.MarkupPartLines_vertices(swigCPtr), false);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Asks the native side to cast the base part's pointer to this type.
  /// </summary>
  public static MarkupPartLines castFromBaseClass(MarkupPart baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer from the cast yields null rather than a wrapper, so callers must check the
    // result.
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    // The flag is always false at this point, so addRef runs for every non-null result. The new
    // owning wrapper therefore holds its own reference, alongside the one held by the wrapper
    // passed in.
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// This factory and the shorter overloads below follow one pattern: they create the native
  /// object, rethrow any pending error, map a zero pointer to null, then wrap the object with
  /// ownership and add a reference.
  /// </summary>
  public static MarkupPartLines create(Vec3dArr vertices, Color3f color, float lineWidth, bool alwaysVisible, float eyeLiftFactor) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_0(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), lineWidth, alwaysVisible, eyeLiftFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Leaves out the eye-lift factor; the matching native overload handles the missing argument.
  /// </summary>
  public static MarkupPartLines create(Vec3dArr vertices, Color3f color, float lineWidth, bool alwaysVisible) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_1(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), lineWidth, alwaysVisible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Leaves out both the always-visible flag and the eye-lift factor.
  /// </summary>
  public static MarkupPartLines create(Vec3dArr vertices, Color3f color, float lineWidth) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_2(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), lineWidth);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Takes only vertices and color. Width, visibility and eye-lift are left to the native overload.
  /// </summary>
  public static MarkupPartLines create(Vec3dArr vertices, Color3f color) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_3(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Builds a part holding a single segment from two end vertices, with the full set of settings.
  /// </summary>
  public static MarkupPartLines create(Vec3d vertex1, Vec3d vertex2, Color3f color, float lineWidth, bool alwaysVisible, float eyeLiftFactor) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_4(Vec3d.getCPtr(vertex1), Vec3d.getCPtr(vertex2), Color3f.getCPtr(color), lineWidth, alwaysVisible, eyeLiftFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Two-vertex form without the eye-lift factor.
  /// </summary>
  public static MarkupPartLines create(Vec3d vertex1, Vec3d vertex2, Color3f color, float lineWidth, bool alwaysVisible) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_5(Vec3d.getCPtr(vertex1), Vec3d.getCPtr(vertex2), Color3f.getCPtr(color), lineWidth, alwaysVisible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Two-vertex form without the visibility flag or the eye-lift factor.
  /// </summary>
  public static MarkupPartLines create(Vec3d vertex1, Vec3d vertex2, Color3f color, float lineWidth) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_6(Vec3d.getCPtr(vertex1), Vec3d.getCPtr(vertex2), Color3f.getCPtr(color), lineWidth);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Two-vertex form with color only.
  /// </summary>
  public static MarkupPartLines create(Vec3d vertex1, Vec3d vertex2, Color3f color) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_create__SWIG_7(Vec3d.getCPtr(vertex1), Vec3d.getCPtr(vertex2), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartLines ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartLines(cPtr, true);
    if (ret != null) { bool ignoreRvalueRefCounting = false; if (!ignoreRvalueRefCounting) ret.addRef(); }
    return ret;
  }

  /// <summary>
  /// Reading creates a new wrapper each time.
  /// </summary>
  public Color3f Color {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartLines_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartLines_Color_get(swigCPtr);
      // The returned color wrapper owns its native object, so disposing it deletes that color and
      // not the part's setting.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Reads and writes go straight to the native part. Nothing is cached on the managed side.
  /// </summary>
  public float LineWidth {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartLines_LineWidth_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartLines_LineWidth_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Each read and each write is a separate native call, followed by the pending-exception check.
  /// </summary>
  public bool AlwaysVisible {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartLines_AlwaysVisible_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.MarkupPartLines_AlwaysVisible_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored on the native part like the other settings. Assigning it changes the value held there.
  /// </summary>
  public float EyeLiftFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartLines_EyeLiftFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartLines_EyeLiftFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only size reported by the native part as an unsigned 32-bit value. It drops to zero once
  /// removeAll has run.
  /// </summary>
  public uint Count {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartLines_Count_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
