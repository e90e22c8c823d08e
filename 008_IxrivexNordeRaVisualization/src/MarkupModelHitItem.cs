/*
 * Holds one ray hit on a markup model inside a native object: a distance along the ray, a part
 * index, a sub-index within that part and an intersection point. It is not reference counted; the
 * wrapper tracks ownership itself through swigCMemOwn. Dispose deletes the native item once, when
 * owned, before zeroing the handle. Every get and set is a native call, so no value is cached on
 * the .NET side.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class MarkupModelHitItem : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native item. The parameterless constructor sets it; a
  /// wrapper built from a bare pointer takes whatever the caller passes.
  /// </summary>
  protected bool swigCMemOwn;

  public MarkupModelHitItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupModelHitItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupModelHitItem() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // A zero handle means the wrapper is already disposed or was never bound, so the native
      // delete is skipped, but GC.SuppressFinalize still runs.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupModelHitItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public MarkupModelHitItem() : this(SytavelVisualization_modulePINVOKE.new_MarkupModelHitItem(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The distance uses a getter and setter method pair, while the other fields are properties; both
  /// forms go straight to the native object.
  /// </summary>
  public double distanceAlongRay() {
    double ret = SytavelVisualization_modulePINVOKE.MarkupModelHitItem_distanceAlongRay(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDistanceAlongRay(double distance) {
    SytavelVisualization_modulePINVOKE.MarkupModelHitItem_setDistanceAlongRay(swigCPtr, distance);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint PartIndex {
    set {
      SytavelVisualization_modulePINVOKE.MarkupModelHitItem_PartIndex_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupModelHitItem_PartIndex_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vec3d IntersectionPoint {
    set {
      // A null value reaches the native setter as a zero handle.
      SytavelVisualization_modulePINVOKE.MarkupModelHitItem_IntersectionPoint_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupModelHitItem_IntersectionPoint_get(swigCPtr);
      // Each read builds a new Vec3d wrapper marked as owner, so disposing one returned point
      // leaves this hit item's handle untouched.
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PartSubIndex {
    set {
      SytavelVisualization_modulePINVOKE.MarkupModelHitItem_PartSubIndex_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupModelHitItem_PartSubIndex_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
