/*
 * Wraps a native reference-counted geometry part that carries one Data object, plus texture
 * coordinates, a transformation matrix, a bounding box and settings. Five accessors (indexed
 * polylines, indexed triangles, points, triangle fan and triangle strip) each ask native code for
 * one specific data form, and each returns null when it gets a null pointer. Every
 * reference-counted result is wrapped as owning and has addRef called on it. Every native call is
 * followed by a check that rethrows a pending native exception.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

public class Part : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base RefCountedObject gets the pointer converted by Part_SWIGUpcast, while this class
  /// keeps the original pointer for its own Part calls.
  /// </summary>
  public Part(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.Part_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Part obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Part() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before base.Dispose, so the base sees no ownership left
        // and the native part is deleted once, through delete_Part.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_Part(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public PartSettings Settings {
    get {
      IntPtr cPtr = TorveFen_modulePINVOKE.Part_Settings_get(swigCPtr);
      // Unlike the other getters, PartSettings is wrapped with ownership false, so this wrapper
      // does not claim the native settings object.
      PartSettings ret = (cPtr == IntPtr.Zero) ? null : new PartSettings(cPtr, false);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Mat4d Transformation {
    set {
      TorveFen_modulePINVOKE.Part_Transformation_set(swigCPtr, Mat4d.getCPtr(value));
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = TorveFen_modulePINVOKE.Part_Transformation_get(swigCPtr);
      // Each read returns a new Mat4d wrapper created with ownership true; a null native pointer
      // yields null.
      Mat4d ret = (cPtr == IntPtr.Zero) ? null : new Mat4d(cPtr, true);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoundingBox BoundingBox {
    get {
      IntPtr cPtr = TorveFen_modulePINVOKE.Part_BoundingBox_get(swigCPtr);
      // Each read returns a new owning BoundingBox wrapper, or null when the native pointer is
      // null.
      BoundingBox ret = (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, true);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Part() : this(TorveFen_modulePINVOKE.new_Part__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a native part around data and owns it; a null data sends a null pointer through
  /// Data.getCPtr.
  /// </summary>
  public Part(Data data) : this(TorveFen_modulePINVOKE.new_Part__SWIG_1(Data.getCPtr(data)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null native pointer yields null. The points, triangle fan, triangle strip and data accessors
  /// below follow the same pattern: null check first, then addRef on a wrapper created as owning.
  /// </summary>
  public DataIndexedPolylines dataIndexedPolylines() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_dataIndexedPolylines(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedPolylines ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedPolylines(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public DataIndexedTriangles dataIndexedTriangles() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_dataIndexedTriangles(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public DataPoints dataPoints() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_dataPoints(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataPoints ret = (cPtr == IntPtr.Zero) ? null : new DataPoints(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public DataTriangleFan dataTriangleFan() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_dataTriangleFan(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataTriangleFan ret = (cPtr == IntPtr.Zero) ? null : new DataTriangleFan(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public DataTriangleStrip dataTriangleStrip() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_dataTriangleStrip(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataTriangleStrip ret = (cPtr == IntPtr.Zero) ? null : new DataTriangleStrip(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public Data data() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_data(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    Data ret = (cPtr == IntPtr.Zero) ? null : new Data(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public void setData(Data data) {
    // Passing null sends a null pointer to native code through Data.getCPtr.
    TorveFen_modulePINVOKE.Part_setData(swigCPtr, Data.getCPtr(data));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public TextureCoordinates textureCoordinates() {
    IntPtr cPtr = TorveFen_modulePINVOKE.Part_textureCoordinates(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    TextureCoordinates ret = (cPtr == IntPtr.Zero) ? null : new TextureCoordinates(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public void setTextureCoordinates(TextureCoordinates coordinates) {
    // As with setData, a null coordinates argument reaches native code as a null pointer.
    TorveFen_modulePINVOKE.Part_setTextureCoordinates(swigCPtr, TextureCoordinates.getCPtr(coordinates));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public override int GetHashCode() {
    // The hash comes from the Part pointer, so two wrappers around the same native part hash
    // alike. After Dispose the handle becomes IntPtr.Zero, whose hash is 0, so a disposed Part
    // kept in a hash-based collection changes its hash.
    return swigCPtr.Handle.GetHashCode();
  }
  
}

}
