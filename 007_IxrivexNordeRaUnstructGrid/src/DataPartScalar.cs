/*
 * Wraps a native array of double values, together with a flag telling whether per-node average
 * values are available. Values are sized with resize, then filled one at a time with setValue or
 * in bulk from a DoubleArr, a double[] or a float[]. They are read back through value, values,
 * valueRange and nodeAverageValue. Every call goes through SytavelUnstructGrid_modulePINVOKE with
 * the stored handle and rethrows any pending native error afterwards. Lifetime is shared with
 * RefCountedObject, and Dispose deletes the native object only while this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class DataPartScalar : RefCountedObject {
  private HandleRef swigCPtr;

  public DataPartScalar(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataPartScalar_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataPartScalar obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataPartScalar() {
    Dispose();
  }

  /// <summary>
  /// swigCMemOwn is cleared before the delete and the handle zeroed after it, so a second call
  /// skips deletion but still reaches base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataPartScalar(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

    /// <summary>
    /// Appends the range only when valueRange returns true. For example, 4 values between 0.5 and 2
    /// with no node averages give "count=4 - hasNodeAverageValues=False - Range: 0.5 -&gt; 2".
    /// </summary>
    public override string ToString() {
      string ret = "count=" + Count + " - hasNodeAverageValues=" + HasNodeAverageValues;

      // valueRange reports through its return value whether min and max are usable, and they are
      // printed only in that case.
      double min, max;
      if (valueRange(out min, out max))
      {
          ret = ret + " - Range: " + min + " -> " + max;
      }
      return ret;
    }

  public DataPartScalar() : this(SytavelUnstructGrid_modulePINVOKE.new_DataPartScalar(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// index is unsigned and goes to the native side as given; the managed code compares it with
  /// neither Count nor any bound.
  /// </summary>
  public double value(uint index) {
    double ret = SytavelUnstructGrid_modulePINVOKE.DataPartScalar_value(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint Count { get {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataPartScalar_Count_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool HasNodeAverageValues { get {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataPartScalar_HasNodeAverageValues_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// Unsigned, so a negative size cannot be requested.
  /// </summary>
  public void resize(uint count) {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_resize(swigCPtr, count);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValue(uint index, double value) {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_setValue(swigCPtr, index, value);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(DoubleArr values) {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_setValues__SWIG_0(swigCPtr, DoubleArr.getCPtr(values));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// count travels separately from the array, and the managed side passes it without comparing it
  /// with values.Length.
  /// </summary>
  public void setValues(double[] values, uint count) {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_setValues__SWIG_1(swigCPtr, values, count);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes single-precision input in place of double[]; the managed code does no conversion and
  /// hands the float[] to the native call as is.
  /// </summary>
  public void setValuesFloat(float[] values, uint count) {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_setValuesFloat(swigCPtr, values, count);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Callers should read min and max only when this returns true, as ToString does.
  /// </summary>
  public bool valueRange(out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataPartScalar_valueRange(swigCPtr, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Indexed by node rather than by value position; HasNodeAverageValues tells whether such
  /// averages are present.
  /// </summary>
  public double nodeAverageValue(uint nodeIndex) {
    double ret = SytavelUnstructGrid_modulePINVOKE.DataPartScalar_nodeAverageValue(swigCPtr, nodeIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void updateMinMax() {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_updateMinMax(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns nothing, so whatever it produces reaches the caller through the DoubleArr passed in.
  /// </summary>
  public void values(DoubleArr val) {
    SytavelUnstructGrid_modulePINVOKE.DataPartScalar_values(swigCPtr, DoubleArr.getCPtr(val));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
