/*
 * Wraps one native node-set item, a triple of geometry id, part id and node index that can be read
 * and written through properties. Each accessor calls SytavelUnstructGrid_modulePINVOKE with the
 * stored handle and rethrows any pending native error right after. The three public constructors
 * each create a native object that this wrapper owns, so Dispose deletes it. A wrapper built from
 * a raw pointer owns that pointer only when cMemoryOwn is true, as in DataNodeSet.item.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class DataNodeSetItem : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// The caller's cMemoryOwn flag alone decides whether Dispose later calls delete_DataNodeSetItem
  /// on this pointer.
  /// </summary>
  public DataNodeSetItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataNodeSetItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataNodeSetItem() {
    Dispose();
  }

  /// <summary>
  /// swigCMemOwn is cleared before the delete and the handle is zeroed after it. As a result, the
  /// finalizer's call or any second call deletes nothing more, and the lock keeps two threads from
  /// both passing the check.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataNodeSetItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

    /// <summary>
    /// Makes one native call per field; for geometry 1, part 2 and node 7 the result is
    /// "geometryId=1 - partId=2 - nodeIndex=7".
    /// </summary>
    public override string ToString() {
      return "geometryId=" + GeometryId + " - partId=" + PartId + " - nodeIndex=" + NodeIndex;
    }


  public DataNodeSetItem() : this(SytavelUnstructGrid_modulePINVOKE.new_DataNodeSetItem__SWIG_0(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Owns the created native item, so Dispose deletes it.
  /// </summary>
  public DataNodeSetItem(int geometryId, int partId, uint nodeIndex) : this(SytavelUnstructGrid_modulePINVOKE.new_DataNodeSetItem__SWIG_1(geometryId, partId, nodeIndex), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// other is passed only by handle, and this wrapper takes ownership of the pointer that the
  /// native copy creation returns.
  /// </summary>
  public DataNodeSetItem(DataNodeSetItem other) : this(SytavelUnstructGrid_modulePINVOKE.new_DataNodeSetItem__SWIG_2(DataNodeSetItem.getCPtr(other)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each set is a native write followed by the pending-error check, so a rejected value throws at
  /// the assignment.
  /// </summary>
  public int GeometryId { set {
      SytavelUnstructGrid_modulePINVOKE.DataNodeSetItem_GeometryId_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } get {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSetItem_GeometryId_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public int PartId { set {
      SytavelUnstructGrid_modulePINVOKE.DataNodeSetItem_PartId_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } get {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSetItem_PartId_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// Unsigned, unlike GeometryId and PartId, which are signed ints.
  /// </summary>
  public uint NodeIndex { set {
      SytavelUnstructGrid_modulePINVOKE.DataNodeSetItem_NodeIndex_set(swigCPtr, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  } get {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSetItem_NodeIndex_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

}

}
