/*
 * Wraps a native particle trace record that holds three sequences: 3D positions, time stamps and
 * scalar values. Each getter returns a new owning array wrapper, and each setter hands a
 * replacement array to native code. A record is created either by the native default constructor
 * or as a native copy of another record, and both constructors take ownership, so disposal deletes
 * it. Each native call rethrows any pending native exception.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class ParticleTraceData : IDisposable {
  /// <summary>
  /// Native handle kept in a HandleRef so the wrapper stays reachable during each call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag. It is set to true by both public constructors and cleared by Dispose before
  /// deletion.
  /// </summary>
  protected bool swigCMemOwn;

  public ParticleTraceData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ParticleTraceData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ParticleTraceData() {
    Dispose();
  }

  /// <summary>
  /// Locked and idempotent: the first call deletes the owned object and zeroes the handle, and
  /// later calls find a zero handle and do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ParticleTraceData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The wrapper is built with ownership before the pending-exception check runs.
  /// </summary>
  public ParticleTraceData() : this(SytavelUnstructGrid_modulePINVOKE.new_ParticleTraceData__SWIG_0(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the other record's pointer to the native copy constructor, and a null other is sent as
  /// a zero pointer. The result is owned by this wrapper.
  /// </summary>
  public ParticleTraceData(ParticleTraceData other) : this(SytavelUnstructGrid_modulePINVOKE.new_ParticleTraceData__SWIG_1(ParticleTraceData.getCPtr(other)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// There is no zero-pointer check, so a wrapper is always returned. It is created with ownership
  /// true, making its disposal the caller's job.
  /// </summary>
  public Vec3dArr positions() {
    Vec3dArr ret = new Vec3dArr(SytavelUnstructGrid_modulePINVOKE.ParticleTraceData_positions(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sends the array's native pointer, and a null Vec3dArr arrives as a zero pointer.
  /// </summary>
  public void setPositions(Vec3dArr positions) {
    SytavelUnstructGrid_modulePINVOKE.ParticleTraceData_setPositions(swigCPtr, Vec3dArr.getCPtr(positions));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The time stamps come back as a new owning DoubleArr on every call.
  /// </summary>
  public DoubleArr timeStamps() {
    DoubleArr ret = new DoubleArr(SytavelUnstructGrid_modulePINVOKE.ParticleTraceData_timeStamps(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setTimeStamps(DoubleArr timeStamps) {
    SytavelUnstructGrid_modulePINVOKE.ParticleTraceData_setTimeStamps(swigCPtr, DoubleArr.getCPtr(timeStamps));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same handling as timeStamps: a new owning DoubleArr is created on each call.
  /// </summary>
  public DoubleArr scalarValues() {
    DoubleArr ret = new DoubleArr(SytavelUnstructGrid_modulePINVOKE.ParticleTraceData_scalarValues(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null DoubleArr is passed to native code as a zero pointer through getCPtr.
  /// </summary>
  public void setScalarValues(DoubleArr scalarValues) {
    SytavelUnstructGrid_modulePINVOKE.ParticleTraceData_setScalarValues(swigCPtr, DoubleArr.getCPtr(scalarValues));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
