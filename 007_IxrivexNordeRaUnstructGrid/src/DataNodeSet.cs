/*
 * Wraps a native node set whose items are each identified by a geometry id, a part id and a node
 * index. Every operation goes through the static methods of SytavelUnstructGrid_modulePINVOKE,
 * using the handle held in swigCPtr. After each native call the code checks
 * SWIGPendingException.Pending and rethrows the stored error, so a native failure becomes a
 * managed exception instead of a returned value. Native lifetime is shared with RefCountedObject:
 * the constructor gives the base an upcast pointer, and Dispose deletes the native set only while
 * this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class DataNodeSet : RefCountedObject {
  /// <summary>
  /// Holds the pointer as this class sees it, while the base keeps its own upcast copy. Pairing the
  /// pointer with this in a HandleRef keeps the wrapper reachable for as long as a native call is
  /// using it.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose later deletes the native set. The base receives the pointer
  /// after DataNodeSet_SWIGUpcast converts it, which is why the base handle and swigCPtr can
  /// differ.
  /// </summary>
  public DataNodeSet(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataNodeSet_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so null can be passed to any native method that takes a
  /// DataNodeSet.
  /// </summary>
  public static HandleRef getCPtr(DataNodeSet obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataNodeSet() {
    Dispose();
  }

  /// <summary>
  /// Clearing swigCMemOwn before delete_DataNodeSet and zeroing the handle afterwards means the set
  /// is deleted at most once, even when the finalizer calls Dispose again. base.Dispose runs on
  /// every call, whether or not this wrapper owned the set.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataNodeSet(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

    /// <summary>
    /// Each property read is a separate native call, so a set with Id 5 holding 3 items prints
    /// "id=5 - itemCount=3".
    /// </summary>
    public override string ToString() {
      return "id=" + Id + " - itemCount=" + ItemCount;
    }



  /// <summary>
  /// Creates a new native set with the given id and passes true, so this wrapper owns it and
  /// Dispose deletes it.
  /// </summary>
  public DataNodeSet(int setId) : this(SytavelUnstructGrid_modulePINVOKE.new_DataNodeSet(setId), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool isEqual(DataNodeSet rhs) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSet_isEqual(swigCPtr, DataNodeSet.getCPtr(rhs));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint itemIndex(DataNodeSetItem item) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSet_itemIndex(swigCPtr, DataNodeSetItem.getCPtr(item));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public DataNodeSetItem item(uint index) {
    // The returned item wrapper is built with ownership true, so its own Dispose deletes the
    // native item pointer it received here.
    DataNodeSetItem ret = new DataNodeSetItem(SytavelUnstructGrid_modulePINVOKE.DataNodeSet_item(swigCPtr, index), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addItem(DataNodeSetItem item) {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_addItem(swigCPtr, DataNodeSetItem.getCPtr(item));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes one geometryId and one partId together with the whole nodeIndices array in a single
  /// native call, instead of one addItem call per node.
  /// </summary>
  public void addItems(int geometryId, int partId, SizeTArr nodeIndices) {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_addItems(swigCPtr, geometryId, partId, SizeTArr.getCPtr(nodeIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeItem(DataNodeSetItem item) {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_removeItem(swigCPtr, DataNodeSetItem.getCPtr(item));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllItems() {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_removeAllItems(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// unionWith, intersect and subtract return nothing and take this set's handle first, so their
  /// result stays in this set; other is passed only by handle.
  /// </summary>
  public void unionWith(DataNodeSet other) {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_unionWith(swigCPtr, DataNodeSet.getCPtr(other));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void intersect(DataNodeSet other) {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_intersect(swigCPtr, DataNodeSet.getCPtr(other));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void subtract(DataNodeSet other) {
    SytavelUnstructGrid_modulePINVOKE.DataNodeSet_subtract(swigCPtr, DataNodeSet.getCPtr(other));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int Id { get {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSet_Id_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// Unsigned, matching the uint index that item takes and that itemIndex returns.
  /// </summary>
  public uint ItemCount { get {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataNodeSet_ItemCount_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

}

}
