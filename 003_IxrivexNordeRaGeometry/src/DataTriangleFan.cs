/*
 * Wraps a native triangle-fan object derived from Data. This class keeps the derived pointer, and
 * the base class holds the form returned by DataTriangleFan_SWIGUpcast. Vertices are supplied at
 * construction or through setVertices, read back as an owning Vec3dArr, and cleared with
 * removeAll. TriangleCount is read from the native side on every access. Each call checks for a
 * pending native exception before returning.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// DataTriangleFan class. 
/// </summary>
public class DataTriangleFan : Data {
  /// <summary>
  /// Derived-type pointer used by every call in this class; Data-level calls go through the upcast
  /// pointer held by the base.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  public DataTriangleFan(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.DataTriangleFan_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(DataTriangleFan obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataTriangleFan() {
    Dispose();
  }

  /// <summary>
  /// Releases the derived native object once, under a lock, and sets the shared ownership flag to
  /// false beforehand, so the base.Dispose that follows sees it already cleared.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_DataTriangleFan(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public DataTriangleFan() : this(TorveFen_modulePINVOKE.new_DataTriangleFan__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// vertices is passed by handle; a null Vec3dArr arrives at the native constructor as a zero
  /// pointer.
  /// </summary>
  public DataTriangleFan(Vec3dArr vertices) : this(TorveFen_modulePINVOKE.new_DataTriangleFan__SWIG_1(Vec3dArr.getCPtr(vertices)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3dArr vertices() {
    // The wrapper is created with ownership, so the caller should dispose it to delete the native
    // array.
    Vec3dArr ret = new Vec3dArr(TorveFen_modulePINVOKE.DataTriangleFan_vertices(swigCPtr), true);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setVertices(Vec3dArr vertices) {
    TorveFen_modulePINVOKE.DataTriangleFan_setVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAll() {
    TorveFen_modulePINVOKE.DataTriangleFan_removeAll(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Yields null for a zero native result; a non-null result owns its pointer and has addRef
  /// called, the same as the geometry factories.
  /// </summary>
  public static DataTriangleFan castFromBaseClass(Data baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataTriangleFan_castFromBaseClass(Data.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataTriangleFan ret = (cPtr == IntPtr.Zero) ? null : new DataTriangleFan(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Each read makes a native call, so the count reflects the current vertex list.
  /// </summary>
  public uint TriangleCount {
    get {
      uint ret = TorveFen_modulePINVOKE.DataTriangleFan_TriangleCount_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
