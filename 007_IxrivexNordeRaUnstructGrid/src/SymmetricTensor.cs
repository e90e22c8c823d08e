/*
 * Holds one native symmetric tensor pointer and frees it through delete_SymmetricTensor exactly
 * once, and only when this wrapper was created as its owner.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A symmetric tensor value (six components).
/// </summary>
public class SymmetricTensor : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public SymmetricTensor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(SymmetricTensor obj) {
    // A null wrapper becomes a zero handle, so native calls get a null pointer instead of
    // throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SymmetricTensor() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete so a repeated Dispose cannot free twice.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_SymmetricTensor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
