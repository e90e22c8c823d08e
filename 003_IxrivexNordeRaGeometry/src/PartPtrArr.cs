/*
 * Holds one native part array and frees it in Dispose only when it was constructed with ownership;
 * getCPtr turns a null wrapper into a zero handle for native calls.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native array of parts that the model's region and polygon picks fill.
/// </summary>
public class PartPtrArr : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PartPtrArr(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PartPtrArr obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PartPtrArr() {
    Dispose();
  }

  /// <summary>
  /// The lock, the flag clear and the handle reset make a second Dispose do nothing native, and
  /// SuppressFinalize stops the finalizer from repeating it.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_PartPtrArr(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
