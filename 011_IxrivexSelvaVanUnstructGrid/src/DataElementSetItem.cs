/*
 * Wraps a native record that names one element by geometry id, part id and element index. The
 * values live only on the native side: each property get or set is one native call followed by a
 * pending-exception check. The public constructors create the native record and own it, so
 * disposal deletes it.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;
using System.Runtime.InteropServices;

public class DataElementSetItem : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True for every instance built through the public constructors below, since each of them passes
  /// true.
  /// </summary>
  protected bool swigCMemOwn;

  public DataElementSetItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataElementSetItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was not called, because Dispose suppresses finalization.
  /// </summary>
  ~DataElementSetItem() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataElementSetItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public override string ToString() 
  {
    // Each property read is a separate native call, so this makes three calls; ids 2 and 5 with
    // index 17 give "geometryId=2 - partId=5 - elementIndex=17".
    return "geometryId=" + GeometryId + " - partId=" + PartId + " - elementIndex=" + ElementIndex;
  }

  /// <summary>
  /// Field values come from the native default constructor.
  /// </summary>
  public DataElementSetItem() : this(ugPINVOKE.new_DataElementSetItem__SWIG_0(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public DataElementSetItem(int geometryId, int partId, uint elementIndex) : this(ugPINVOKE.new_DataElementSetItem__SWIG_1(geometryId, partId, elementIndex), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned native record from other through a native constructor; a null other is sent
  /// as a zero pointer.
  /// </summary>
  public DataElementSetItem(DataElementSetItem other) : this(ugPINVOKE.new_DataElementSetItem__SWIG_2(DataElementSetItem.getCPtr(other)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public int GeometryId {
    set {
      ugPINVOKE.DataElementSetItem_GeometryId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.DataElementSetItem_GeometryId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int PartId {
    set {
      ugPINVOKE.DataElementSetItem_PartId_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ugPINVOKE.DataElementSetItem_PartId_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Unlike the two ids, ElementIndex is unsigned, so it cannot hold negative values.
  /// </summary>
  public uint ElementIndex {
    set {
      ugPINVOKE.DataElementSetItem_ElementIndex_set(swigCPtr, value);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = ugPINVOKE.DataElementSetItem_ElementIndex_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
