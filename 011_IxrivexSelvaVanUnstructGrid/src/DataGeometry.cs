/*
 * Wraps a reference-counted native geometry that groups data parts. It can fetch a part by index,
 * map a part id to an index, add parts, and remove all parts or only the empty ones. The wrapper
 * keeps its own pointer to the native DataGeometry, while the base RefCountedObject receives the
 * upcast pointer and holds the ownership flag. Disposal clears this level first and then hands on
 * to the base. Every call rethrows any pending native exception.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;
using System.Runtime.InteropServices;

public class DataGeometry : RefCountedObject {
  /// <summary>
  /// Pointer to the native DataGeometry itself, kept apart from the upcast pointer held by the
  /// base.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// DataGeometry_SWIGUpcast converts cPtr for the base class, and cMemoryOwn is passed to the
  /// base, which owns swigCMemOwn.
  /// </summary>
  public DataGeometry(IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataGeometry_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataGeometry obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataGeometry(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs inside the lock after this level's pointer is cleared, so base cleanup happens even
      // when this wrapper did not own the object.
      base.Dispose(disposing);
    }
  }

  public override string ToString() 
  {
    // PartCount is a native call.
    return "partCount=" + PartCount;
  }

  public DataGeometry() : this(ugPINVOKE.new_DataGeometry(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public DataPart part(uint partIndex) {
    IntPtr cPtr = ugPINVOKE.DataGeometry_part(swigCPtr, partIndex);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    // A non-null part gets an owning wrapper plus addRef, the same pattern the create methods use.
    DataPart ret = (cPtr == IntPtr.Zero) ? null : new DataPart(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Returns an unsigned index, the same type that part takes.
  /// </summary>
  public uint partIndex(int partId) {
    uint ret = ugPINVOKE.DataGeometry_partIndex(swigCPtr, partId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addPart(DataPart part) {
    ugPINVOKE.DataGeometry_addPart(swigCPtr, DataPart.getCPtr(part));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    ugPINVOKE.DataGeometry_removeAllParts(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeEmptyParts() {
    ugPINVOKE.DataGeometry_removeEmptyParts(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public int Id {
    get {
      int ret = ugPINVOKE.DataGeometry_Id_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PartCount {
    get {
      uint ret = ugPINVOKE.DataGeometry_PartCount_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
