/*
 * Wraps a native container passed to Isosurface.data, with four methods that each hand a
 * caller-supplied array over by handle. Cleanup follows the IDisposable pattern: an explicit
 * Dispose or the finalizer deletes the native object once, and only if this wrapper owns it.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class IsosurfaceData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public IsosurfaceData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IsosurfaceData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~IsosurfaceData() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The ownership flag is cleared and the handle zeroed under a lock, so a second Dispose, or the
  /// finalizer, deletes nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_IsosurfaceData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Owns the new native object (true), so disposing this wrapper deletes it.
  /// </summary>
  public IsosurfaceData() : this(ugPINVOKE.new_IsosurfaceData(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The array is passed by handle and the method returns nothing, so any result can only come back
  /// through the native array itself.
  /// </summary>
  public void allTriangles(UIntArr triangles) {
    ugPINVOKE.IsosurfaceData_allTriangles(swigCPtr, UIntArr.getCPtr(triangles));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVertices(Vec3dArr vertices) {
    ugPINVOKE.IsosurfaceData_allVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void allScalarResults(DoubleArr scalarResult) {
    ugPINVOKE.IsosurfaceData_allScalarResults(swigCPtr, DoubleArr.getCPtr(scalarResult));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVectorResults(Vec3dArr vectorResult) {
    ugPINVOKE.IsosurfaceData_allVectorResults(swigCPtr, Vec3dArr.getCPtr(vectorResult));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
