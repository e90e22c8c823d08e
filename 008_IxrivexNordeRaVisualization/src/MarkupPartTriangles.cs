/*
 * Wraps a native markup part that draws triangles given by vertex positions, with a color,
 * opacity, polygon offset factor, eye lift factor and a lighting switch. Vertices go in three at a
 * time or as a Vec3dArr. vertices() hands the stored array back through a non-owning wrapper.
 * Every member forwards swigCPtr to a SytavelVisualization_modulePINVOKE function and then
 * rethrows any error the native side left pending. The base MarkupPart holds an upcast pointer to
 * the same object. Dispose clears this class's handle first and then the base's.
 */
namespace Ixrivex.NordeRa.Visualization {
 using System;
 using System.Runtime.InteropServices;

public class MarkupPartTriangles : MarkupPart {
  /// <summary>
  /// Pointer typed as this class, separate from the upcast pointer kept by the base.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the result of MarkupPartTriangles_SWIGUpcast, while the raw pointer stays
  /// here for the calls that are specific to triangles.
  /// </summary>
  public MarkupPartTriangles(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartTriangles_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle.
  /// </summary>
  public static HandleRef getCPtr(MarkupPartTriangles obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reached only when Dispose was not called explicitly.
  /// </summary>
  ~MarkupPartTriangles() {
    Dispose();
  }

  public override void Dispose() {
    // The lock serializes an explicit Dispose with the finalizer, so the native delete happens at
    // most once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before deleting, so a second Dispose skips the delete even if it
          // gets past the handle check.
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartTriangles(swigCPtr);
        }
        // Zeroing the handle makes any later native call on this wrapper receive a null pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Drops the base wrapper's hold on the same native object after this class's handle is gone.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates an empty native part that this wrapper owns. Color and the factors come from the
  /// native defaults.
  /// </summary>
  public MarkupPartTriangles() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartTriangles__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets all four style values at construction. A null color is passed as a zero handle.
  /// </summary>
  public MarkupPartTriangles(Color3f color, float opacity, float polygonOffsetFactor, float eyeLiftFactor) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartTriangles__SWIG_1(Color3f.getCPtr(color), opacity, polygonOffsetFactor, eyeLiftFactor), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void add(Vec3d vertex1, Vec3d vertex2, Vec3d vertex3) {
    // Adds one triangle from three separate vectors.
    SytavelVisualization_modulePINVOKE.MarkupPartTriangles_add__SWIG_0(swigCPtr, Vec3d.getCPtr(vertex1), Vec3d.getCPtr(vertex2), Vec3d.getCPtr(vertex3));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void add(Vec3dArr vertices) {
    // Adds the vertices in the array in a single native call. Any grouping into triangles is done
    // on the native side.
    SytavelVisualization_modulePINVOKE.MarkupPartTriangles_add__SWIG_1(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAll() {
    SytavelVisualization_modulePINVOKE.MarkupPartTriangles_removeAll(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3dArr vertices() {
    // Wrapped with cMemoryOwn false, so disposing the returned array never deletes the native
    // storage, which stays with this part.
    Vec3dArr ret = new Vec3dArr(SytavelVisualization_modulePINVOKE.MarkupPartTriangles_vertices(swigCPtr), false);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static MarkupPartTriangles castFromBaseClass(MarkupPart baseClass) {
    // If the native cast returns a null pointer, the result is null. Otherwise the wrapper owns
    // the pointer and addRef is called on it.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartTriangles ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartTriangles(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public static MarkupPartTriangles create(Vec3dArr vertices, Color3f color, float opacity, float polygonOffsetFactor, float eyeLiftFactor) {
    // The create overloads each map to a separate native entry point. The shorter ones fill in no
    // values in managed code and leave the omitted factors to the native side.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_create__SWIG_0(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), opacity, polygonOffsetFactor, eyeLiftFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartTriangles ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartTriangles(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public static MarkupPartTriangles create(Vec3dArr vertices, Color3f color, float opacity, float polygonOffsetFactor) {
    // Same as the five-argument factory without eyeLiftFactor.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_create__SWIG_1(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), opacity, polygonOffsetFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartTriangles ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartTriangles(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public static MarkupPartTriangles create(Vec3dArr vertices, Color3f color, float opacity) {
    // Omits both polygonOffsetFactor and eyeLiftFactor.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_create__SWIG_2(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color), opacity);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartTriangles ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartTriangles(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public static MarkupPartTriangles create(Vec3dArr vertices, Color3f color) {
    // Only vertices and color are given, and every other setting comes from the native side.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_create__SWIG_3(Vec3dArr.getCPtr(vertices), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartTriangles ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartTriangles(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public Color3f Color {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Color_get(swigCPtr);
      // The color returned by the getter is wrapped as owning. The wrapper is built before the
      // pending-error check.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float Opacity {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Opacity_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Opacity_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float PolygonOffsetFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartTriangles_PolygonOffsetFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_PolygonOffsetFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float EyeLiftFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartTriangles_EyeLiftFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_EyeLiftFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, and each read asks the native part afresh.
  /// </summary>
  public uint Count {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Count_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Forwarded directly to the native flag, with no managed copy.
  /// </summary>
  public bool Lighting {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Lighting_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.MarkupPartTriangles_Lighting_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
