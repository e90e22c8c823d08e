/*
 * Holds a native container that Isovolume.data works on, exposing four methods that each pass a
 * caller-owned array by handle. Native memory is released by Dispose or the finalizer, but only if
 * this wrapper owns it.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class IsovolumeData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public IsovolumeData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IsovolumeData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only for instances never disposed, since Dispose calls GC.SuppressFinalize.
  /// </summary>
  ~IsovolumeData() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Under the lock, ownership is dropped before the native delete and the handle is then zeroed,
  /// so any later Dispose or finalizer call finds nothing to free.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_IsovolumeData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The new native object is owned (true), so Dispose deletes it.
  /// </summary>
  public IsovolumeData() : this(ugPINVOKE.new_IsovolumeData(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes the array by handle and returns nothing; whatever is produced stays in the native array.
  /// </summary>
  public void allTriangles(UIntArr triangles) {
    ugPINVOKE.IsovolumeData_allTriangles(swigCPtr, UIntArr.getCPtr(triangles));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVertices(Vec3dArr vertices) {
    ugPINVOKE.IsovolumeData_allVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void allScalarResults(DoubleArr scalarResult) {
    ugPINVOKE.IsovolumeData_allScalarResults(swigCPtr, DoubleArr.getCPtr(scalarResult));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVectorResults(Vec3dArr vectorResult) {
    ugPINVOKE.IsovolumeData_allVectorResults(swigCPtr, Vec3dArr.getCPtr(vectorResult));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
