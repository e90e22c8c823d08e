/*
 * Builds DataNodeSet objects from an UnstructGridModel at a fixed frame index. It can take all
 * nodes or only those picked by a window rectangle or a polygon in a given View. Each factory
 * method calls the native creator and turns a zero pointer into null; otherwise it wraps the
 * pointer as an owning DataNodeSet and calls addRef on it. The generator is not reference counted:
 * Dispose deletes the native generator only while swigCMemOwn is set, and the lock plus the zeroed
 * handle make repeated calls do nothing further.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class DataNodeSetGenerator : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public DataNodeSetGenerator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataNodeSetGenerator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataNodeSetGenerator() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataNodeSetGenerator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The model and frame index are fixed here, and every later create call works against that
  /// native generator.
  /// </summary>
  public DataNodeSetGenerator(UnstructGridModel model, uint frameIndex) : this(SytavelUnstructGrid_modulePINVOKE.new_DataNodeSetGenerator(UnstructGridModel.getCPtr(model), frameIndex), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// x and y are signed, so they can be negative, while width and height are unsigned.
  /// </summary>
  public DataNodeSet createFromRegion(int setId, int x, int y, uint width, uint height, Ixrivex.NordeRa.Visualization.View view) {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataNodeSetGenerator_createFromRegion(swigCPtr, setId, x, y, width, height, Ixrivex.NordeRa.Visualization.View.getCPtr(view));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataNodeSet ret = (cPtr == IntPtr.Zero) ? null : new DataNodeSet(cPtr, true);
    // ownRef is fixed to false, so addRef runs on every non-null result before it is returned.
    if (ret != null) { bool ownRef = false; if (!ownRef) { ret.addRef(); } }
    return ret;
  }

  public DataNodeSet createAllNodes(int setId) {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataNodeSetGenerator_createAllNodes(swigCPtr, setId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer from the native side comes back as null rather than as an exception, so
    // callers need a null check.
    DataNodeSet ret = (cPtr == IntPtr.Zero) ? null : new DataNodeSet(cPtr, true);
    if (ret != null) { bool ownRef = false; if (!ownRef) { ret.addRef(); } }
    return ret;
  }

  public DataNodeSet createFromPolygon(int setId, Vec2fArr polygonInWindowCoordinates, Ixrivex.NordeRa.Visualization.View view) {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataNodeSetGenerator_createFromPolygon(swigCPtr, setId, Vec2fArr.getCPtr(polygonInWindowCoordinates), Ixrivex.NordeRa.Visualization.View.getCPtr(view));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataNodeSet ret = (cPtr == IntPtr.Zero) ? null : new DataNodeSet(cPtr, true);
    if (ret != null) { bool ownRef = false; if (!ownRef) { ret.addRef(); } }
    return ret;
  }

  /// <summary>
  /// The values are distinct powers of two, so criteria can be combined bitwise; for example, FRONT
  /// | ON gives 3.
  /// </summary>
  public enum NodePositionCriterion {
    FRONT = 1,
    ON = 2,
    BACK = 4
  }

}

}
