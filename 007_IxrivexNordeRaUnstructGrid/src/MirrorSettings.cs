/*
 * Wraps a native mirror-settings object in a managed class that holds a handle to it and a flag
 * saying whether this wrapper must delete it. Each method and property forwards one call through
 * SytavelUnstructGrid_modulePINVOKE. It then checks whether the native side left a pending
 * exception and, if so, rethrows it as a managed exception before returning. The native object is
 * released either by an explicit Dispose or by the finalizer, and both take the same Dispose path.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class MirrorSettings : IDisposable {
  /// <summary>
  /// Handle to the native object, which Dispose sets back to zero. The HandleRef also keeps this
  /// wrapper reachable for the length of each native call that receives it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper is responsible for deleting the native object. Dispose clears it
  /// before deleting, so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer. Pass cMemoryOwn as true only when this wrapper alone should
  /// delete the native object in Dispose.
  /// </summary>
  public MirrorSettings(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null maps to a zero handle, so a null argument reaches native code as a zero pointer rather
  /// than throwing here.
  /// </summary>
  public static HandleRef getCPtr(MirrorSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~MirrorSettings() {
    Dispose();
  }

  public virtual void Dispose() {
    // Serialises Dispose calls on the same instance so the check, the native delete and the handle
    // reset happen as one step.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_MirrorSettings(swigCPtr);
        }
        // With the handle zeroed, any later Dispose skips the native delete entirely.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every call, including repeats, so the finalizer does not run again after an
      // explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }

  public bool isReflective() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_isReflective(swigCPtr);
    // Native errors come back through a pending-exception slot rather than the return value. This
    // check turns them into a managed throw, and every member here repeats it after its native
    // call.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setReflective(bool reflective) {
    SytavelUnstructGrid_modulePINVOKE.MirrorSettings_setReflective(swigCPtr, reflective);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool MirrorEnabled {
    set {
      SytavelUnstructGrid_modulePINVOKE.MirrorSettings_MirrorEnabled_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_MirrorEnabled_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint NumberOfMirrorPasses {
    set {
      SytavelUnstructGrid_modulePINVOKE.MirrorSettings_NumberOfMirrorPasses_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_NumberOfMirrorPasses_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool MaximumNumberOfMirrorPasses {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_MaximumNumberOfMirrorPasses_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Plane FirstPlane {
    set {
      // The new plane's handle is read through Plane.getCPtr, so a null Plane is sent as a zero
      // pointer. This setter does not change the ownership flag of the Plane wrapper passed in.
      SytavelUnstructGrid_modulePINVOKE.MirrorSettings_FirstPlane_set(swigCPtr, Plane.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_FirstPlane_get(swigCPtr);
      // A zero pointer yields null. Otherwise the returned Plane refers to the plane held by these
      // settings and does not delete it when disposed. SecondPlane and MasterPlane behave the same way.
      Plane ret = (cPtr == IntPtr.Zero) ? null : new Plane(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Plane SecondPlane {
    set {
      SytavelUnstructGrid_modulePINVOKE.MirrorSettings_SecondPlane_set(swigCPtr, Plane.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_SecondPlane_get(swigCPtr);
      Plane ret = (cPtr == IntPtr.Zero) ? null : new Plane(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Plane MasterPlane {
    set {
      SytavelUnstructGrid_modulePINVOKE.MirrorSettings_MasterPlane_set(swigCPtr, Plane.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.MirrorSettings_MasterPlane_get(swigCPtr);
      Plane ret = (cPtr == IntPtr.Zero) ? null : new Plane(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
