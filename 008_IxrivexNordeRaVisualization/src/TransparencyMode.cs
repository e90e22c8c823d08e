/*
 * Holds a native transparency setting behind a disposable managed wrapper. Each static factory
 * method creates a new owning object for one mode, mode() reports which mode an object holds, and
 * the depth-peeling pass count can be read back. Every native call is followed by a check that
 * rethrows any exception the native side left pending.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class TransparencyMode : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object; it is protected so derived wrappers can
  /// read or change it.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Takes the pointer as given; pass false when the native object belongs elsewhere, so disposing
  /// this wrapper leaves it alive.
  /// </summary>
  public TransparencyMode(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(TransparencyMode obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TransparencyMode() {
    Dispose();
  }

  /// <summary>
  /// Virtual so derived wrappers can release their own part first. The handle is zeroed, so any
  /// later call only suppresses finalisation.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_TransparencyMode(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public TransparencyMode() : this(SytavelVisualization_modulePINVOKE.new_TransparencyMode__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// mode() casts the native integer to this enum, so the implicit values, AUTO = 0 through SIMPLE
  /// = 4, must match native order; reordering or inserting members changes the mapping.
  /// </summary>
  public enum Mode {
    AUTO,
    DEPTH_PEELING,
    DEPTH_PEELING_FRONT,
    WEIGHTED_AVERAGE,
    SIMPLE
  }

  /// <summary>
  /// Copy made by native code; a null other is sent as a zero pointer.
  /// </summary>
  public TransparencyMode(TransparencyMode other) : this(SytavelVisualization_modulePINVOKE.new_TransparencyMode__SWIG_1(TransparencyMode.getCPtr(other)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Mode mode() {
    Mode ret = (Mode)SytavelVisualization_modulePINVOKE.TransparencyMode_mode(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// numPasses is passed unchanged and can be read back through DepthPeelingNumberOfPasses.
  /// </summary>
  public static TransparencyMode createDepthPeeling(uint numPasses) {
    TransparencyMode ret = new TransparencyMode(SytavelVisualization_modulePINVOKE.TransparencyMode_createDepthPeeling(numPasses), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static TransparencyMode createDepthPeelingFront(uint numPasses) {
    TransparencyMode ret = new TransparencyMode(SytavelVisualization_modulePINVOKE.TransparencyMode_createDepthPeelingFront(numPasses), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static TransparencyMode createWeightedAverage() {
    TransparencyMode ret = new TransparencyMode(SytavelVisualization_modulePINVOKE.TransparencyMode_createWeightedAverage(), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static TransparencyMode createSimple() {
    TransparencyMode ret = new TransparencyMode(SytavelVisualization_modulePINVOKE.TransparencyMode_createSimple(), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static TransparencyMode createAuto() {
    TransparencyMode ret = new TransparencyMode(SytavelVisualization_modulePINVOKE.TransparencyMode_createAuto(), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read-only here; this wrapper offers no setter, so the count comes from the factory method
  /// used.
  /// </summary>
  public uint DepthPeelingNumberOfPasses {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.TransparencyMode_DepthPeelingNumberOfPasses_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
