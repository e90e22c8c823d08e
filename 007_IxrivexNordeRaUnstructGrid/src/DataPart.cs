/*
 * Wraps a native part, identified by an integer id, that holds a node container and an element
 * container. nodes() and elements() each return a fresh owning wrapper with addRef applied, or
 * null for a zero pointer. setNodes and setElements pass a container's handle to the native part.
 * Lifetime follows the RefCountedObject pattern: the base receives an upcast pointer, and Dispose
 * deletes the native part only while this wrapper owns it, then calls base.Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class DataPart : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer converted by DataPart_SWIGUpcast, while swigCPtr keeps the original
  /// for DataPart calls.
  /// </summary>
  public DataPart(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataPart_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataPart obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataPart() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before delete_DataPart and the handle zeroed after it, so later calls,
  /// including the finalizer's, skip the delete but still reach base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataPart(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

    /// <summary>
    /// elements() and nodes() are each called twice, once for the null test and once for the count,
    /// and a missing container counts as 0. For example, a part with id 2 and neither container
    /// prints "partId=2 - elementCount=0 - nodeCount=0".
    /// </summary>
    public override string ToString() {
      return "partId=" + PartId + " - elementCount=" + ((uint)(elements() != null ? (int)elements().ElementCount : 0)) + " - nodeCount=" + ((uint)(nodes() != null ? (int)nodes().NodeCount : 0));
    }

  public DataPart(int id) : this(SytavelUnstructGrid_modulePINVOKE.new_DataPart(id), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int PartId { get {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataPart_PartId_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public DataNodes nodes() {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataPart_nodes(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // Every call builds a new wrapper around the returned pointer, so two calls give two distinct
    // DataNodes objects, each with its own addRef.
    DataNodes ret = (cPtr == IntPtr.Zero) ? null : new DataNodes(cPtr, true);
    if (ret != null) { bool ownRef = false; if (!ownRef) { ret.addRef(); } }
    return ret;
  }

  /// <summary>
  /// Only the handle of nodes is passed; getCPtr turns a null argument into a zero pointer.
  /// </summary>
  public void setNodes(DataNodes nodes) {
    SytavelUnstructGrid_modulePINVOKE.DataPart_setNodes(swigCPtr, DataNodes.getCPtr(nodes));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public DataElements elements() {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataPart_elements(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataElements ret = (cPtr == IntPtr.Zero) ? null : new DataElements(cPtr, true);
    if (ret != null) { bool ownRef = false; if (!ownRef) { ret.addRef(); } }
    return ret;
  }

  public void setElements(DataElements elements) {
    SytavelUnstructGrid_modulePINVOKE.DataPart_setElements(swigCPtr, DataElements.getCPtr(elements));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
