/*
 * Wraps a native error object whose code is read and written through the ErrorCode property; each
 * access forwards to the P/Invoke module and rethrows any pending native exception. The default
 * constructor creates an owned native object, Dispose or the finalizer deletes it at most once,
 * and the static safeSetErrorCode accepts a possibly null Error.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class Error : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native error; Dispose clears it first so deletion
  /// happens once.
  /// </summary>
  protected bool swigCMemOwn;

  public Error(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Error obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Error() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_Error(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Values cross to native code as int, so the numbering must stay in step with the native side;
  /// ERR_NOT_SET is 0.
  /// </summary>
  public enum Code {
    ERR_NOT_SET = 0,
    ERR_ABORTED_BY_USER = 1,
    ERR_INCONSISTENT_DATA = 2,
    ERR_FILE_NOT_FOUND = 3,
    ERR_FILE_OPEN = 4,
    ERR_FILE_READ = 5,
    ERR_FILE_UNSUPPORTED_FILE_TYPE = 6,
    ERR_FILE_INVALID_FORMAT = 7,
    ERR_VTFX_WRONG_PASSWORD = 8
  }

  public Error() : this(SytavelUnstructGrid_modulePINVOKE.new_Error(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static so that errorObj may be null: getCPtr turns null into a zero handle instead of
  /// dereferencing it.
  /// </summary>
  public static void safeSetErrorCode(Error errorObj, Error.Code errorCode) {
    SytavelUnstructGrid_modulePINVOKE.Error_safeSetErrorCode(Error.getCPtr(errorObj), (int)errorCode);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Error.Code ErrorCode {
    set {
      SytavelUnstructGrid_modulePINVOKE.Error_ErrorCode_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The int is cast without range checking, so an unknown native value yields an unnamed Code
      // value rather than an exception.
      Error.Code ret = (Error.Code)SytavelUnstructGrid_modulePINVOKE.Error_ErrorCode_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
