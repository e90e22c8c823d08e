/*
 * Static factory methods build triangle and polyline geometry on the native side and hand it back
 * as managed wrappers. Each factory passes the native handles of its Vec3d, Vec3dArr or UIntArr
 * arguments to TorveFen_modulePINVOKE and rethrows any exception the native call left pending. A
 * non-zero result is wrapped in an owning DataIndexedTriangles or DataIndexedPolylines and addRef
 * is called on it, while a zero result comes back as null. The class also carries the
 * owned-pointer Dispose pattern that the other wrappers use, even though its factories need no
 * instance.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

/// <summary>
///  Class that has helper functions to generate data to use in Graphics3 objects
/// </summary>
public class DataGenerator : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable while the
  /// pointer is inside a native call. Dispose resets it to a zero handle.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object itself. Dispose clears it before
  /// deleting, so a second call cannot delete the object twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer, and cMemoryOwn decides whether Dispose deletes it; no native
  /// call is made here.
  /// </summary>
  public DataGenerator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so null arguments reach native calls as a zero pointer
  /// instead of throwing in managed code.
  /// </summary>
  public static System.Runtime.InteropServices.HandleRef getCPtr(DataGenerator obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer goes through Dispose, so an undisposed owning wrapper still releases its native
  /// object.
  /// </summary>
  ~DataGenerator() {
    Dispose();
  }

  /// <summary>
  /// Runs under a lock on this so a finalizer and an explicit call cannot both delete. After the
  /// first call the handle is zero, so later calls only suppress finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_DataGenerator(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static DataIndexedTriangles createSphere(Vec3d centerPos, double radius, uint numSubDivisions) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createSphere(Vec3d.getCPtr(centerPos), radius, numSubDivisions);
    // Native failures are recorded rather than thrown across the boundary; this check rethrows
    // them here before the returned pointer is used.
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer becomes null; otherwise the new wrapper owns the native object and deletes it
    // on Dispose.
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    // dummy is always false at this point, so addRef runs for every non-null result.
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  public static DataIndexedTriangles createCylinder(Vec3d bottomCenterPos, double outerRadius, double innerRadius, Vec3d heightDirection, double height, uint numSubDivisions) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createCylinder(Vec3d.getCPtr(bottomCenterPos), outerRadius, innerRadius, Vec3d.getCPtr(heightDirection), height, numSubDivisions);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  public static DataIndexedTriangles createBox(Vec3d centerPos, Vec3d totalExtent) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createBox(Vec3d.getCPtr(centerPos), Vec3d.getCPtr(totalExtent));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  public static DataIndexedPolylines createLineSegments(Vec3dArr vertices) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createLineSegments(Vec3dArr.getCPtr(vertices));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedPolylines ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedPolylines(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The four createTriangles overloads differ only in whether an index array and a crease angle
  /// are passed. Each maps to its own native entry point, _SWIG_0 through _SWIG_3, chosen at
  /// compile time by the argument list.
  /// </summary>
  public static DataIndexedTriangles createTriangles(Vec3dArr vertices, double creaseAngleDegrees) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createTriangles__SWIG_0(Vec3dArr.getCPtr(vertices), creaseAngleDegrees);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  public static DataIndexedTriangles createTriangles(Vec3dArr vertices) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createTriangles__SWIG_1(Vec3dArr.getCPtr(vertices));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  public static DataIndexedTriangles createTriangles(Vec3dArr vertices, UIntArr indices, double creaseAngleDegrees) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createTriangles__SWIG_2(Vec3dArr.getCPtr(vertices), UIntArr.getCPtr(indices), creaseAngleDegrees);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

  public static DataIndexedTriangles createTriangles(Vec3dArr vertices, UIntArr indices) {
    IntPtr cPtr = TorveFen_modulePINVOKE.DataGenerator_createTriangles__SWIG_3(Vec3dArr.getCPtr(vertices), UIntArr.getCPtr(indices));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    DataIndexedTriangles ret = (cPtr == IntPtr.Zero) ? null : new DataIndexedTriangles(cPtr, true);
    bool dummy = false;
    if (!dummy && ret != null) ret.addRef();
    return ret;
  }

}

}
