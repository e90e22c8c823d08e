/*
 * Wraps a native array of SymmetricTensor values. It is filled by resize plus setValue or
 * setValueUndefined per index, or in bulk from a SymmetricTensorArr or a flat double array. Reads
 * go through value(index), which wraps the returned pointer without taking ownership. Each method
 * forwards to SytavelUnstructGrid_modulePINVOKE with the stored handle and rethrows any pending
 * native error. Dispose deletes the native object only while owned and calls base.Dispose on every
 * call.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class DataPartSymmetricTensor : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer converted by DataPartSymmetricTensor_SWIGUpcast, while swigCPtr
  /// keeps the original for this class's calls.
  /// </summary>
  public DataPartSymmetricTensor(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataPartSymmetricTensor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataPartSymmetricTensor() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the delete and the handle zeroed after it, so the
  /// finalizer's later call deletes nothing twice.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataPartSymmetricTensor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

    /// <summary>
    /// Reports only the count, with one native call; an array of 3 tensors gives "count=3".
    /// </summary>
    public override string ToString() {
      string ret = "count=" + Count;

      return ret;
    }

  public DataPartSymmetricTensor() : this(SytavelUnstructGrid_modulePINVOKE.new_DataPartSymmetricTensor(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public SymmetricTensor value(uint index) {
    // Unlike DataNodeSet.item, the wrapper is built with ownership false, telling SymmetricTensor
    // that it does not own the returned pointer.
    SymmetricTensor ret = new SymmetricTensor(SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_value(swigCPtr, index), false);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint Count { get {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_Count_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public void resize(uint count) {
    SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_resize(swigCPtr, count);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the handle of value is passed to the native setter.
  /// </summary>
  public void setValue(uint index, SymmetricTensor value) {
    SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_setValue(swigCPtr, index, SymmetricTensor.getCPtr(value));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Marks one entry as having no defined tensor instead of storing one; index has the same
  /// unsigned type as Count.
  /// </summary>
  public void setValueUndefined(uint index) {
    SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_setValueUndefined(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(SymmetricTensorArr values) {
    SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_setValues__SWIG_0(swigCPtr, SymmetricTensorArr.getCPtr(values));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// symmetricTensorCount counts tensors, not doubles, and the managed side passes it without
  /// checking it against values.Length.
  /// </summary>
  public void setValues(double[] values, uint symmetricTensorCount) {
    SytavelUnstructGrid_modulePINVOKE.DataPartSymmetricTensor_setValues__SWIG_1(swigCPtr, values, symmetricTensorCount);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
