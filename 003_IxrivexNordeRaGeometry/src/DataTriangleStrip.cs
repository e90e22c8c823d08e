/*
 * Wraps a native triangle-strip object derived from Data. It follows the same pointer pairing,
 * ownership and Dispose chain as the fan and point wrappers. Its own pointer is stored here, and
 * DataTriangleStrip_SWIGUpcast supplies the base-class pointer. Vertex access, replacement and
 * clearing are single native calls on that pointer. TriangleCount is queried live, and
 * castFromBaseClass produces a strip wrapper from any Data whose native downcast returns non-zero.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// DataTriangleStrip class. 
/// </summary>
public class DataTriangleStrip : Data {
  /// <summary>
  /// Pointer of the derived native type, separate from the upcast pointer the Data base receives in
  /// the constructor.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  public DataTriangleStrip(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.DataTriangleStrip_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(DataTriangleStrip obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataTriangleStrip() {
    Dispose();
  }

  /// <summary>
  /// Holding the lock keeps a finalizer and an explicit call from both deleting. Resetting the
  /// handle to zero makes repeated calls skip the native delete but still reach base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_DataTriangleStrip(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates an empty native strip; any native error is rethrown only after the wrapper has been
  /// constructed around the returned pointer.
  /// </summary>
  public DataTriangleStrip() : this(TorveFen_modulePINVOKE.new_DataTriangleStrip__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public DataTriangleStrip(Vec3dArr vertices) : this(TorveFen_modulePINVOKE.new_DataTriangleStrip__SWIG_1(Vec3dArr.getCPtr(vertices)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3dArr vertices() {
    // Returns an owning Vec3dArr wrapper, so disposing it deletes the native array it refers to.
    Vec3dArr ret = new Vec3dArr(TorveFen_modulePINVOKE.DataTriangleStrip_vertices(swigCPtr), true);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setVertices(Vec3dArr vertices) {
    // Hands the native object the handle of vertices. A null array is sent as a zero pointer.
    TorveFen_modulePINVOKE.DataTriangleStrip_setVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAll() {
    TorveFen_modulePINVOKE.DataTriangleStrip_removeAll(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero native result becomes null; otherwise the wrapper owns the pointer and addRef is called
  /// before it is returned.
  /// </summary>
  public static DataTriangleStrip castFromBaseClass(Data baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataTriangleStrip_castFromBaseClass(Data.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataTriangleStrip ret = (cPtr == IntPtr.Zero) ? null : new DataTriangleStrip(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Queried from the native object on every read, so the count changes after setVertices or
  /// removeAll.
  /// </summary>
  public uint TriangleCount {
    get {
      uint ret = TorveFen_modulePINVOKE.DataTriangleStrip_TriangleCount_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
