/*
 * Wraps a native geometry model that holds a set of Part objects, building on the visualization
 * Model base and sharing its ownership flag. Parts are added, removed, counted and looked up by
 * index through native calls. Picking queries (ray, rectangular region and polygon) test the model
 * against a View and take a caller-supplied HitItem or PartPtrArr. Each member passes this
 * wrapper's handle to TorveFen_modulePINVOKE and then rethrows any pending native exception before
 * returning.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

public class GeometryModel : Ixrivex.NordeRa.Visualization.Model {
  /// <summary>
  /// Pointer to the native object typed as GeometryModel; the base class separately holds the
  /// upcast pointer, and the two are not assumed to be the same address.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by GeometryModel_SWIGUpcast while this class keeps the
  /// original, so base-class calls and GeometryModel calls each get the pointer type they expect.
  /// </summary>
  public GeometryModel(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.GeometryModel_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(GeometryModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GeometryModel() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before the delete and before base.Dispose runs, so the
        // base sees no ownership left and the native object is freed once, through
        // delete_GeometryModel.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_GeometryModel(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Every property read here is a separate native call. Example: a model with 2 parts and an
  /// invalid box gives "Part count=2 - BoundingBox: Invalid".
  /// </summary>
  public override string ToString() {
    string result = "Part count=" + PartCount;
    BoundingBox bb = BoundingBox;
    if (bb.IsValid) {
      result += " - BoundingBox: Min: x=" + bb.Minimum.X + ", y="+ bb.Minimum.Y + ", z=" + bb.Minimum.Z 
        + " Max: x=" + bb.Maximum.X + ", y=" + bb.Maximum.Y + ", z=" + bb.Maximum.Z;
    }
    else
      result += " - BoundingBox: Invalid";
    return result;
  }  

  /// <summary>
  /// Creates a new native model and takes ownership, so Dispose or the finalizer deletes it; a
  /// pending native exception still throws after the wrapper exists.
  /// </summary>
  public GeometryModel() : this(TorveFen_modulePINVOKE.new_GeometryModel(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public override Str modelInfo() {
    Str ret = new Str(TorveFen_modulePINVOKE.GeometryModel_modelInfo(swigCPtr), true);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void update(bool forceRecreate) {
    TorveFen_modulePINVOKE.GeometryModel_update(swigCPtr, forceRecreate);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint partIndex(Part part) {
    uint ret = TorveFen_modulePINVOKE.GeometryModel_partIndex(swigCPtr, Part.getCPtr(part));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null native pointer yields null; otherwise the Part wrapper is created as owning and addRef
  /// is called on it before it is returned.
  /// </summary>
  public Part part(uint index) {
    IntPtr cPtr = TorveFen_modulePINVOKE.GeometryModel_part(swigCPtr, index);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    Part ret = (cPtr == IntPtr.Zero) ? null : new Part(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public void addPart(Part part) {
    TorveFen_modulePINVOKE.GeometryModel_addPart(swigCPtr, Part.getCPtr(part));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removePart(Part part) {
    TorveFen_modulePINVOKE.GeometryModel_removePart(swigCPtr, Part.getCPtr(part));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    TorveFen_modulePINVOKE.GeometryModel_removeAllParts(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasPart(Part part) {
    bool ret = TorveFen_modulePINVOKE.GeometryModel_hasPart(swigCPtr, Part.getCPtr(part));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Picks at the integer position x, y as seen through view; hitItem is handed over by pointer, so
  /// a null hitItem becomes a null pointer via getCPtr.
  /// </summary>
  public bool rayIntersect(int x, int y, Ixrivex.NordeRa.Visualization.View view, HitItem hitItem) {
    bool ret = TorveFen_modulePINVOKE.GeometryModel_rayIntersect__SWIG_0(swigCPtr, x, y, Ixrivex.NordeRa.Visualization.View.getCPtr(view), HitItem.getCPtr(hitItem));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Tests the rectangle starting at x, y with the given width and height;
  /// acceptPartiallyContainedParts is forwarded unchanged and partList is passed by pointer to the
  /// native side.
  /// </summary>
  public bool regionIntersect(int x, int y, uint width, uint height, Ixrivex.NordeRa.Visualization.View view, bool acceptPartiallyContainedParts, PartPtrArr partList) {
    bool ret = TorveFen_modulePINVOKE.GeometryModel_regionIntersect(swigCPtr, x, y, width, height, Ixrivex.NordeRa.Visualization.View.getCPtr(view), acceptPartiallyContainedParts, PartPtrArr.getCPtr(partList));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape of call as regionIntersect, but the area is an arbitrary outline given as a
  /// Vec2fArr of window coordinates, as the parameter name states.
  /// </summary>
  public bool polygonIntersect(Vec2fArr polygonInWindowCoordinates, Ixrivex.NordeRa.Visualization.View view, bool acceptPartiallyContainedParts, PartPtrArr partList) {
    bool ret = TorveFen_modulePINVOKE.GeometryModel_polygonIntersect(swigCPtr, Vec2fArr.getCPtr(polygonInWindowCoordinates), Ixrivex.NordeRa.Visualization.View.getCPtr(view), acceptPartiallyContainedParts, PartPtrArr.getCPtr(partList));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload taking a Ray instead of a pixel position; it goes to the separate native entry
  /// GeometryModel_rayIntersect__SWIG_1.
  /// </summary>
  public bool rayIntersect(Ray ray, Ixrivex.NordeRa.Visualization.View view, HitItem hitItem) {
    bool ret = TorveFen_modulePINVOKE.GeometryModel_rayIntersect__SWIG_1(swigCPtr, Ray.getCPtr(ray), Ixrivex.NordeRa.Visualization.View.getCPtr(view), HitItem.getCPtr(hitItem));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint renderedPartCount() {
    uint ret = TorveFen_modulePINVOKE.GeometryModel_renderedPartCount(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool internal_exportGeometry(Str fileName) {
    bool ret = TorveFen_modulePINVOKE.GeometryModel_internal_exportGeometry(swigCPtr, Str.getCPtr(fileName));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when the native cast gives a null pointer, so a null result shows the Model is
  /// not a GeometryModel; a non-null result is an owning wrapper with addRef called on it.
  /// </summary>
  public static GeometryModel castFromBaseClass(Ixrivex.NordeRa.Visualization.Model baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.GeometryModel_castFromBaseClass(Ixrivex.NordeRa.Visualization.Model.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    GeometryModel ret = (cPtr == IntPtr.Zero) ? null : new GeometryModel(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public Mat4d Transformation {
    set {
      TorveFen_modulePINVOKE.GeometryModel_Transformation_set(swigCPtr, Mat4d.getCPtr(value));
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Each read builds a new Mat4d wrapper with ownership set to true; a null native pointer
      // yields null.
      IntPtr cPtr = TorveFen_modulePINVOKE.GeometryModel_Transformation_get(swigCPtr);
      Mat4d ret = (cPtr == IntPtr.Zero) ? null : new Mat4d(cPtr, true);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PartCount {
    get {
      // Queried from native code on every read; no count is cached on the managed side.
      uint ret = TorveFen_modulePINVOKE.GeometryModel_PartCount_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
