/*
 * Wraps a native generator that builds sets of data elements for one frame of a model. It can
 * select them by a window rectangle or polygon seen through a view, by one or more planes, by
 * part, or by visibility. The wrapper holds the native pointer in swigCPtr and, when swigCMemOwn
 * is true, deletes the native object once, on Dispose or finalization. Each create method passes
 * its arguments through ugPINVOKE and rethrows any exception the native side left pending. It then
 * wraps a non-zero result in an owning DataElementSet and calls addRef on it; a zero pointer
 * yields null.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;
using System.Runtime.InteropServices;

public class DataElementSetGenerator : IDisposable {
  /// <summary>
  /// Native pointer for this wrapper; after disposal it is replaced by a zero handle, so later
  /// Dispose calls find nothing to delete.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; it is cleared before the delete so the
  /// delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer; cMemoryOwn decides whether disposal deletes it.
  /// </summary>
  public DataElementSetGenerator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataElementSetGenerator obj) {
    // A null wrapper maps to a zero handle, so passing null as an argument reaches native code as
    // a null pointer instead of throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer passes false, but Dispose(bool) does not read that flag, so it frees the native
  /// object the same way Dispose() does.
  /// </summary>
  ~DataElementSetGenerator() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes disposal so two callers cannot both pass the handle check and delete the
    // object twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataElementSetGenerator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates and owns a native generator for model and frameIndex; a native failure is rethrown
  /// here as a .NET exception.
  /// </summary>
  public DataElementSetGenerator(UnstructGridModel model, uint frameIndex) : this(ugPINVOKE.new_DataElementSetGenerator(UnstructGridModel.getCPtr(model), frameIndex), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The rectangle starts at x, y and has unsigned width and height, so negative sizes cannot be
  /// passed; the view is sent along with it as a native pointer.
  /// </summary>
  public DataElementSet createFromRegion(int setId, int x, int y, uint width, uint height, Ixrivex.SelvaVan.Visualization.View view, bool includePartiallyContainedElements) {
    IntPtr cPtr = ugPINVOKE.DataElementSetGenerator_createFromRegion(swigCPtr, setId, x, y, width, height, Ixrivex.SelvaVan.Visualization.View.getCPtr(view), includePartiallyContainedElements);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    // Every non-null result gets an addRef, so the caller's wrapper holds its own reference to the
    // returned set.
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// criteria is a plain int; the ElementPositionCriterion values below are distinct bits, so for
  /// example FRONT | ON gives 3.
  /// </summary>
  public DataElementSet createFromPlane(int setId, Plane plane, int criteria) {
    IntPtr cPtr = ugPINVOKE.DataElementSetGenerator_createFromPlane(swigCPtr, setId, Plane.getCPtr(plane), criteria);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public DataElementSet createAllVisibleElements(int setId) {
    IntPtr cPtr = ugPINVOKE.DataElementSetGenerator_createAllVisibleElements(swigCPtr, setId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public DataElementSet createAllElementsInPart(int setId, uint geometryIndex, int partId) {
    IntPtr cPtr = ugPINVOKE.DataElementSetGenerator_createAllElementsInPart(swigCPtr, setId, geometryIndex, partId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The polygon points are window coordinates, so the view is passed alongside them, as in
  /// createFromRegion.
  /// </summary>
  public DataElementSet createFromPolygon(int setId, Vec2fArr polygonInWindowCoordinates, Ixrivex.SelvaVan.Visualization.View view, bool includePartiallyContainedElements) {
    IntPtr cPtr = ugPINVOKE.DataElementSetGenerator_createFromPolygon(swigCPtr, setId, Vec2fArr.getCPtr(polygonInWindowCoordinates), Ixrivex.SelvaVan.Visualization.View.getCPtr(view), includePartiallyContainedElements);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Same flow as createFromPlane, but the whole PlaneArr goes to native code in one call.
  /// </summary>
  public DataElementSet createFromPlanes(int setId, PlaneArr planes, int criteria) {
    IntPtr cPtr = ugPINVOKE.DataElementSetGenerator_createFromPlanes(swigCPtr, setId, PlaneArr.getCPtr(planes), criteria);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Bit flags FRONT = 1, ON = 2, BACK = 4; all three together give 7.
  /// </summary>
  public enum ElementPositionCriterion {
    FRONT = 1,
    ON = 1 << 1,
    BACK = 1 << 2
  }

}

}
