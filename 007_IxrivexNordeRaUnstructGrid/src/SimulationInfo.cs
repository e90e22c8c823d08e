/*
 * Wraps a native simulation-info record that holds a title, description, file name, source file
 * name, simulation type and solution type. Both public constructors create a new native object and
 * own it. Setters send values through SytavelUnstructGrid_modulePINVOKE, and read-only properties
 * or sourceFilename read them back. Every native call is followed by a check that rethrows any
 * exception the native side left pending. The native object is deleted once, by Dispose or by the
 * finalizer.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class SimulationInfo : IDisposable {
  /// <summary>
  /// Handle to the native record, which Dispose sets back to zero. The HandleRef keeps the wrapper
  /// alive during native calls.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native record. Dispose clears it before deleting.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer. cMemoryOwn decides whether Dispose will delete it.
  /// </summary>
  public SimulationInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(SimulationInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was skipped, because Dispose suppresses finalization.
  /// </summary>
  ~SimulationInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    // Serialises Dispose calls so the delete and the handle reset happen together, at most once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_SimulationInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every call so the finalizer is not queued after an explicit Dispose.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a fresh native record and takes ownership through the chained constructor. The
  /// exception check runs only after that chained constructor has finished.
  /// </summary>
  public SimulationInfo() : this(SytavelUnstructGrid_modulePINVOKE.new_SimulationInfo__SWIG_0(), true) {
    // When this throws, the constructor does not complete, even though the chained constructor has
    // already set the handle and ownership flag.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates a new native record from other's handle. A null other is passed as a zero pointer
  /// through getCPtr, and the new record is owned by this wrapper.
  /// </summary>
  public SimulationInfo(SimulationInfo other) : this(SytavelUnstructGrid_modulePINVOKE.new_SimulationInfo__SWIG_1(SimulationInfo.getCPtr(other)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTitle(Str title) {
    // A null Str is sent as a zero pointer. The value is read back through the Title property.
    SytavelUnstructGrid_modulePINVOKE.SimulationInfo_setTitle(swigCPtr, Str.getCPtr(title));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDescription(Str description) {
    SytavelUnstructGrid_modulePINVOKE.SimulationInfo_setDescription(swigCPtr, Str.getCPtr(description));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFilename(Str filename) {
    SytavelUnstructGrid_modulePINVOKE.SimulationInfo_setFilename(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Str sourceFilename() {
    // Always wraps the result as owning, with no zero check. This differs from the Title, FileName
    // and Description getters, which return null for a zero pointer.
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.SimulationInfo_sourceFilename(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSourceFilename(Str filename) {
    SytavelUnstructGrid_modulePINVOKE.SimulationInfo_setSourceFilename(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setType(SimulationType type) {
    // The enum is sent as its int value, and the Type getter casts the int back.
    SytavelUnstructGrid_modulePINVOKE.SimulationInfo_setType(swigCPtr, (int)type);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSolutionType(SolutionType type) {
    SytavelUnstructGrid_modulePINVOKE.SimulationInfo_setSolutionType(swigCPtr, (int)type);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Str Title {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.SimulationInfo_Title_get(swigCPtr);
      // Returns null for a zero pointer. Otherwise each read creates a new wrapper marked as
      // owning.
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str FileName {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.SimulationInfo_FileName_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str Description {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.SimulationInfo_Description_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SimulationType Type {
    get {
      // The int from native code is cast without validation, so an unknown number becomes an
      // unnamed SimulationType value.
      SimulationType ret = (SimulationType)SytavelUnstructGrid_modulePINVOKE.SimulationInfo_Type_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public SolutionType SolutionType {
    get {
      // Like Type, the int is cast back to the enum without any range check.
      SolutionType ret = (SolutionType)SytavelUnstructGrid_modulePINVOKE.SimulationInfo_SolutionType_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
