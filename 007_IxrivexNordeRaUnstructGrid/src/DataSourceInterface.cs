/*
 * Wraps a native data source object for .NET through P/Invoke, exposing file opening and closing,
 * state loading and discarding, and result-range queries. Each wrapper keeps its own native
 * pointer, while the base class receives an upcast pointer to the same object, so one native
 * instance is reached through several handles. After every native call the wrapper checks the
 * module's pending-exception slot and rethrows anything the native side recorded, so failures
 * surface as .NET exceptions and not only through a returned bool. Disposal runs from Dispose or
 * the finalizer, releases the native object once, then chains to the base class.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataSourceInterface : DataSource {
  /// <summary>
  /// Pointer to the native object as this class sees it. HandleRef keeps this wrapper reachable for
  /// the duration of each native call, and the field is zeroed once disposed.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor receives the pointer converted by DataSourceInterface_SWIGUpcast, while
  /// this class keeps the unconverted one; cMemoryOwn decides whether Dispose deletes the native
  /// object.
  /// </summary>
  public DataSourceInterface(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets native calls accept a null wrapper: null maps to a zero handle instead of throwing.
  /// </summary>
  public static HandleRef getCPtr(DataSourceInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataSourceInterface() {
    Dispose();
  }

  /// <summary>
  /// Locked so that a finalizer and an explicit call cannot both delete. The ownership flag is
  /// cleared before delete_DataSourceInterface, so a second Dispose, or a base Dispose reached
  /// through the chain, finds it false and only zeroes its handle. A wrapper built with cMemoryOwn
  /// false never deletes the native object.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataSourceInterface(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// This overload passes an Error object to the native call alongside the file name, and the bool
  /// result reports success. Subclasses override both open overloads.
  /// </summary>
  virtual public bool open(Str filename, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_open__SWIG_0(swigCPtr, Str.getCPtr(filename), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  virtual public bool open(Str filename) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_open__SWIG_1(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  virtual public void close() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_close(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// stateId selects the state. stateSpec and error reach the native side as pointers, and null
  /// wrappers become zero handles through getCPtr.
  /// </summary>
  virtual public bool loadState(int stateId, DataStateSpec stateSpec, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_loadState(swigCPtr, stateId, DataStateSpec.getCPtr(stateSpec), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  virtual public void discardState(int stateId) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_discardState(swigCPtr, stateId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  virtual public bool loadCustomResultBaseDependencies(int stateId, DataStateSpec stateSpec) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_loadCustomResultBaseDependencies(swigCPtr, stateId, DataStateSpec.getCPtr(stateSpec));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static, so no instance or pointer is involved and it can be called before any data source
  /// exists.
  /// </summary>
  public static bool supportsResultCalculatorPlugins() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_supportsResultCalculatorPlugins();
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool loadResultCalculatorPlugin(Str baseFileName) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_loadResultCalculatorPlugin(Str.getCPtr(baseFileName));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned Str is built with ownership true, so disposing it deletes the native string it
  /// wraps; description behaves the same way.
  /// </summary>
  public Str primaryFilename() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_primaryFilename(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str description() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_description(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// min and max are filled by the native call through out parameters. The bool says whether a
  /// range was produced, so check it before using them; vectorRange and displacementRange follow
  /// the same pattern.
  /// </summary>
  virtual public bool scalarRange(int stateId, int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_scalarRange(swigCPtr, stateId, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  virtual public bool vectorRange(int stateId, int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_vectorRange(swigCPtr, stateId, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  virtual public bool displacementRange(int stateId, int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_displacementRange(swigCPtr, stateId, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Asks the native side to cast the base object to this type, and a zero pointer from that cast
  /// gives null. A non-null result is a new wrapper that owns its pointer and has addRef called on
  /// it before it is returned; SkipRefCounting is fixed at false, so that call always runs.
  /// </summary>
  public static DataSourceInterface castFromBaseClass(DataSource baseClass) {
    IntPtr cPtr =  SytavelUnstructGrid_modulePINVOKE.DataSourceInterface_castFromBaseClass(DataSource.getCPtr(baseClass));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataSourceInterface ret = (cPtr == IntPtr.Zero) ? null : new DataSourceInterface(cPtr, true);
    if (ret != null) {
      bool SkipRefCounting = false;
      if (!SkipRefCounting) {
        ret.addRef();
      }
    }
    return ret;
  }

}

}
