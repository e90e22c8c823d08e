/*
 * Wraps a native isovolume data object that can be handed to Isovolume.data, and whose methods
 * pass caller-supplied arrays to native code. When it is built with the default constructor it
 * owns its native object. Unlike Isovolume, it manages its own lifetime directly through
 * IDisposable instead of a reference-counted base. Each native call is followed by the same
 * pending-exception check, which rethrows a native error in managed code.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class IsovolumeData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag that Dispose checks and clears; it is protected, so derived classes can read
  /// it.
  /// </summary>
  protected bool swigCMemOwn;

  public IsovolumeData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(IsovolumeData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IsovolumeData() {
    Dispose();
  }

  /// <summary>
  /// Follows the same pattern as Isovolume.Dispose but has no base to call. The flag is cleared
  /// before the delete, so repeated calls, or the finalizer after an explicit call, delete the
  /// native object only once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_IsovolumeData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public IsovolumeData() : this(SytavelUnstructGrid_modulePINVOKE.new_IsovolumeData(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each of these methods passes only the array's handle and returns nothing, so any output goes
  /// through the caller's array. A null array becomes a null pointer.
  /// </summary>
  public void allTriangles(UIntArr triangles) {
    SytavelUnstructGrid_modulePINVOKE.IsovolumeData_allTriangles(swigCPtr, UIntArr.getCPtr(triangles));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVertices(Vec3dArr vertices) {
    SytavelUnstructGrid_modulePINVOKE.IsovolumeData_allVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allScalarResults(DoubleArr scalarResult) {
    SytavelUnstructGrid_modulePINVOKE.IsovolumeData_allScalarResults(swigCPtr, DoubleArr.getCPtr(scalarResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVectorResults(Vec3dArr vectorResult) {
    SytavelUnstructGrid_modulePINVOKE.IsovolumeData_allVectorResults(swigCPtr, Vec3dArr.getCPtr(vectorResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
