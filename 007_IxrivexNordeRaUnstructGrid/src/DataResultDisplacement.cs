/*
 * Wraps a native displacement result that is made of parts and identified by a result id. Callers
 * can add, fetch and clear parts, and derive scalar or vector results from it against a geometry.
 * Each member forwards to the native object and throws any exception the native call left pending.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataResultDisplacement : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object, and the base class receives the
  /// upcast pointer.
  /// </summary>
  public DataResultDisplacement(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataResultDisplacement obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataResultDisplacement() {
    Dispose();
  }

  /// <summary>
  /// The native result is deleted at most once, because the owning flag is cleared before deletion
  /// and the handle is zeroed after it.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataResultDisplacement(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override string ToString()
  {
  // Reads both properties from native code; for example, result 4 with two parts gives "resultId=4
  // - partCount=2".
  return "resultId=" + ResultId + " - " + "partCount=" + PartCount;
  }


  /// <summary>
  /// Creates and owns a native result for the given id; parts are added afterwards with addPart.
  /// </summary>
  public DataResultDisplacement(int resultId) : this(SytavelUnstructGrid_modulePINVOKE.new_DataResultDisplacement(resultId), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public DataPartDisplacement part(uint partIndex) {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_part(swigCPtr, partIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
// A zero pointer returns null without addRef. Otherwise the wrapper is created as owning, and
// addRef is called on it before it is returned, so it holds a reference of its own.
DataPartDisplacement ret = (cPtr == IntPtr.Zero) ? null : new DataPartDisplacement(cPtr, true);
if (ret != null) ret.addRef();
    return ret;
  }

  public void addPart(DataPartDisplacement part) {
    SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_addPart(swigCPtr, DataPartDisplacement.getCPtr(part));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_removeAllParts(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int ResultId {
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_ResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PartCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_PartCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The enum is passed to native code as its int value. The derived values are written into
  /// derivedScalar, the geometry is supplied alongside, and the bool is the native result.
  /// </summary>
  public bool deriveScalar(DeriveOperation deriveOperation, DataResultScalar derivedScalar, DataGeometry geometry) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_deriveScalar(swigCPtr, (int)deriveOperation, DataResultScalar.getCPtr(derivedScalar), DataGeometry.getCPtr(geometry));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Works like deriveScalar, but fills a vector result.
  /// </summary>
  public bool deriveVector(DeriveOperation deriveOperation, DataResultVector derivedVector, DataGeometry geometry) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataResultDisplacement_deriveVector(swigCPtr, (int)deriveOperation, DataResultVector.getCPtr(derivedVector), DataGeometry.getCPtr(geometry));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
