/*
 * Wraps a native point set that derives from Data. The derived pointer is kept here, and the base
 * class is given the pointer converted by DataPoints_SWIGUpcast. The constructors create the
 * native object, optionally from a Vec3dArr. vertices, setVertices, removeAll and PointCount each
 * make one native call on the stored pointer and then rethrow any pending native exception.
 * castFromBaseClass turns a Data wrapper into a DataPoints when the native side returns a non-zero
 * pointer.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// DataPoints class. 
/// </summary>
public class DataPoints : Data {
  /// <summary>
  /// Pointer typed as the derived native object. Data-level calls use the upcast pointer held by
  /// the base class instead.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  public DataPoints(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.DataPoints_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(DataPoints obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataPoints() {
    Dispose();
  }

  /// <summary>
  /// Clears the inherited ownership flag before deleting the native object, so base.Dispose, which
  /// runs afterward, sees it already false.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_DataPoints(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The pending-exception check runs only after the this(...) chain has finished, so the wrapper
  /// is already built around the returned pointer before any native error is thrown.
  /// </summary>
  public DataPoints() : this(TorveFen_modulePINVOKE.new_DataPoints__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public DataPoints(Vec3dArr vertices) : this(TorveFen_modulePINVOKE.new_DataPoints__SWIG_1(Vec3dArr.getCPtr(vertices)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3dArr vertices() {
    // The returned array wrapper is marked as owning, so disposing it deletes the native array it
    // points to.
    Vec3dArr ret = new Vec3dArr(TorveFen_modulePINVOKE.DataPoints_vertices(swigCPtr), true);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setVertices(Vec3dArr vertices) {
    TorveFen_modulePINVOKE.DataPoints_setVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAll() {
    TorveFen_modulePINVOKE.DataPoints_removeAll(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side answers with a zero pointer for the given Data. A null
  /// argument is passed as a zero handle.
  /// </summary>
  public static DataPoints castFromBaseClass(Data baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataPoints_castFromBaseClass(Data.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataPoints ret = (cPtr == IntPtr.Zero) ? null : new DataPoints(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Read-only, and every read asks the native object, so the value follows any earlier setVertices
  /// or removeAll call.
  /// </summary>
  public uint PointCount {
    get {
      uint ret = TorveFen_modulePINVOKE.DataPoints_PointCount_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
