/*
 * Wraps a native data source built around a DataReader supplied at construction, and adds reload
 * to the DataSourceInterface operations. It overrides open, close, loadState, scalarRange and
 * vectorRange to call reader-specific native entry points through its own pointer. Members it does
 * not override, such as discardState and displacementRange, run the DataSourceInterface wrappers
 * through the upcast pointer held there. Disposal deletes the native object here and then lets
 * each base level zero its own handle.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataSourceReader : DataSourceInterface {
  /// <summary>
  /// Separate from the DataSourceInterface field of the same name; this one holds the pointer
  /// before DataSourceReader_SWIGUpcast converts it for the base.
  /// </summary>
  private HandleRef swigCPtr;

  public DataSourceReader(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataSourceReader_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataSourceReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataSourceReader() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is inherited and cleared here first, so DataSourceInterface.Dispose and the
  /// levels below it find it false and do not delete again; they only reset their own handles.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataSourceReader(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Only the reader's native pointer is passed, and a null reader becomes a zero handle. The new
  /// native object is owned by this wrapper.
  /// </summary>
  public DataSourceReader(int dataSourceId, DataReader reader) : this(SytavelUnstructGrid_modulePINVOKE.new_DataSourceReader(dataSourceId, DataReader.getCPtr(reader)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  override public bool open(Str filename, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_open__SWIG_0(swigCPtr, Str.getCPtr(filename), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  override public bool open(Str filename) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_open__SWIG_1(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  override public void close() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceReader_close(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// force is passed through unchanged. This overload also hands an Error object to the native
  /// side, and the one below omits it.
  /// </summary>
  virtual public bool reload(bool force, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_reload__SWIG_0(swigCPtr, force, Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  virtual public bool reload(bool force) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_reload__SWIG_1(swigCPtr, force);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the base so that calls made through a DataSourceInterface reference still reach
  /// DataSourceReader_loadState.
  /// </summary>
  override public bool loadState(int stateId, DataStateSpec stateSpec, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_loadState(swigCPtr, stateId, DataStateSpec.getCPtr(stateSpec), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// As in the base, min and max are meaningful only when the call returns true.
  /// </summary>
  override public bool scalarRange(int stateId, int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_scalarRange(swigCPtr, stateId, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  override public bool vectorRange(int stateId, int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceReader_vectorRange(swigCPtr, stateId, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
