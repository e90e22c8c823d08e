/*
 * Wraps a native isosurface data object. Its export methods pass caller-supplied array wrappers by
 * handle to SytavelUnstructGrid_modulePINVOKE, then rethrow any pending native exception.
 * Isosurface.data takes an instance of this class. Dispose, also run by the finalizer, deletes the
 * native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class IsosurfaceData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This flag is true for objects created by the parameterless constructor. It is cleared once the
  /// native object has been deleted.
  /// </summary>
  protected bool swigCMemOwn;

  public IsosurfaceData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IsosurfaceData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IsosurfaceData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a second Dispose finds it false and skips
          // the delete.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_IsosurfaceData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The finalizer is suppressed on every Dispose call, even when the handle was already zero.
      GC.SuppressFinalize(this);
    }
  }

  public IsosurfaceData() : this(SytavelUnstructGrid_modulePINVOKE.new_IsosurfaceData(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each export method passes its array argument through getCPtr, so a null array reaches native
  /// code as a zero handle.
  /// </summary>
  public void allTriangles(UIntArr triangles) {
    SytavelUnstructGrid_modulePINVOKE.IsosurfaceData_allTriangles(swigCPtr, UIntArr.getCPtr(triangles));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVertices(Vec3dArr vertices) {
    SytavelUnstructGrid_modulePINVOKE.IsosurfaceData_allVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allScalarResults(DoubleArr scalarResult) {
    SytavelUnstructGrid_modulePINVOKE.IsosurfaceData_allScalarResults(swigCPtr, DoubleArr.getCPtr(scalarResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVectorResults(Vec3dArr vectorResult) {
    SytavelUnstructGrid_modulePINVOKE.IsosurfaceData_allVectorResults(swigCPtr, Vec3dArr.getCPtr(vectorResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
