/*
 * Wraps a native clipping object that holds an indexed list of planes and forwards every call
 * through SytavelVisualization_modulePINVOKE using the stored handle. After each native call the
 * wrapper checks for a pending native exception and rethrows it in .NET. This class keeps its own
 * handle, while the RefCountedObject base gets an upcast handle to the same native object. Dispose
 * frees the native object only when this wrapper owns it, then lets the base release its part.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class Clipping : RefCountedObject {
  /// <summary>
  /// Dispose sets this handle to zero, which makes any later Dispose skip the native delete.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer converted by Clipping_SWIGUpcast, while this class keeps cPtr
  /// unchanged; the two values may differ but refer to the same native object.
  /// </summary>
  public Clipping(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.Clipping_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Clipping obj) {
    // A null wrapper maps to a zero handle, so the native side receives a null pointer instead of
    // .NET throwing NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Clipping() {
    Dispose();
  }

  public override void Dispose() {
    // Locking on the instance stops the finalizer and an explicit Dispose from both deleting.
    // swigCMemOwn is cleared before the delete, so a second pass finds nothing to free.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Clipping(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public Plane plane(uint index) {
    // The Plane is wrapped with ownership false, so disposing it never deletes the native plane it
    // refers to.
    Plane ret = new Plane(SytavelVisualization_modulePINVOKE.Clipping_plane(swigCPtr, index), false);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void addPlane(Plane plane) {
    SytavelVisualization_modulePINVOKE.Clipping_addPlane(swigCPtr, Plane.getCPtr(plane));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPlane(uint index, Plane plane) {
    SytavelVisualization_modulePINVOKE.Clipping_setPlane(swigCPtr, index, Plane.getCPtr(plane));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removePlane(uint index) {
    SytavelVisualization_modulePINVOKE.Clipping_removePlane(swigCPtr, index);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllPlanes() {
    SytavelVisualization_modulePINVOKE.Clipping_removeAllPlanes(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setupRayDistancesFilters(Ray ray) {
    SytavelVisualization_modulePINVOKE.Clipping_setupRayDistancesFilters(swigCPtr, Ray.getCPtr(ray));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint PlaneCount {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.Clipping_PlaneCount_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool MustBeBehindAllPlanesToClip {
    set {
      SytavelVisualization_modulePINVOKE.Clipping_MustBeBehindAllPlanesToClip_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.Clipping_MustBeBehindAllPlanesToClip_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
