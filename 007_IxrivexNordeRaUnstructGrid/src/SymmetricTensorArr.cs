/*
 * Holds one native symmetric tensor array pointer and frees it through delete_SymmetricTensorArr
 * exactly once, and only when this wrapper was created as its owner.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Array of symmetric tensors.
/// </summary>
public class SymmetricTensorArr : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public SymmetricTensorArr(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(SymmetricTensorArr obj) {
    // A null wrapper becomes a zero handle, so native calls get a null pointer instead of
    // throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SymmetricTensorArr() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_SymmetricTensorArr(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls and getCPtr see an empty wrapper.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
