/*
 * Wraps a native result-function object so managed code can set and read its input and output
 * dimensions. Every call passes the stored native handle into the PINVOKE module and then rethrows
 * any exception the native side left pending, so a native failure surfaces as a managed exception
 * right after the call that caused it.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class CustomResultFunction : RefCountedObject {
  /// <summary>
  /// Pointer to the native object as this type; the base class was given a separately upcast
  /// pointer, so disposal clears this one and then calls base.Dispose.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Handle to pass into native calls; a null wrapper maps to a zero handle instead of throwing.
  /// </summary>
  public static HandleRef getCPtr(CustomResultFunction obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public CustomResultFunction(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.CustomResultFunction_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~CustomResultFunction() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the native delete, so a repeated call, such as the
  /// finalizer after an explicit Dispose, never frees the object twice; a non-owning wrapper only
  /// zeroes its handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_CustomResultFunction(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Allocates a new native object and takes ownership of it, so Dispose will delete it.
  /// </summary>
  public CustomResultFunction() : this(SytavelUnstructGrid_modulePINVOKE.new_CustomResultFunction(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setInputDimensions(SizeTArr inputDimensions) {
    SytavelUnstructGrid_modulePINVOKE.CustomResultFunction_setInputDimensions(swigCPtr, SizeTArr.getCPtr(inputDimensions));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setOutputDimension(uint outputDimension) {
    SytavelUnstructGrid_modulePINVOKE.CustomResultFunction_setOutputDimension(swigCPtr, outputDimension);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint inputCount() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.CustomResultFunction_inputCount(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint inputDimension(uint argumentIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.CustomResultFunction_inputDimension(swigCPtr, argumentIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint outputDimension() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.CustomResultFunction_outputDimension(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
