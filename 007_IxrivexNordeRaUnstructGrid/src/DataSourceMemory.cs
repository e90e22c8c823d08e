/*
 * Wraps a native data source whose states are supplied from memory rather than read through open.
 * Callers construct it with an id and a geometry count, add DataState objects, and trigger
 * directory and derived-result updates through native calls. Like the other wrappers, it holds its
 * own native pointer beside the base class's upcast one and rethrows exceptions recorded by the
 * native side after each call.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataSourceMemory : DataSource {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the upcast pointer and this class keeps the original; both refer to the
  /// same native object.
  /// </summary>
  public DataSourceMemory(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataSourceMemory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataSourceMemory() {
    Dispose();
  }

  /// <summary>
  /// Clears the ownership flag before delete_DataSourceMemory so that the base Dispose later in the
  /// chain does not delete the same object again; repeated calls only zero handles.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataSourceMemory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Read from the native object on every access; nothing is cached on the managed side.
  /// </summary>
  public uint GeometryCountPerState {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_GeometryCountPerState_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Each call performs a native read through GeometryCountPerState; for example, a count of 3
  /// yields the base text followed by " - geometryCountPerState=3".
  /// </summary>
  public override string ToString() {
    return base.ToString() + " - geometryCountPerState=" + GeometryCountPerState;
  }

  /// <summary>
  /// Creates a new native object owned by this wrapper. The pending-exception check runs after the
  /// chained constructor has already stored the pointer.
  /// </summary>
  public DataSourceMemory(int dataSourceId, uint geometryCountPerState) : this(SytavelUnstructGrid_modulePINVOKE.new_DataSourceMemory(dataSourceId, geometryCountPerState), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum is passed to native code as its int value, together with the result id.
  /// </summary>
  public bool updateDerivedResult(ResultType resultType, int id) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_updateDerivedResult(swigCPtr, (int)resultType, id);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool updateAllDerivedResults() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_updateAllDerivedResults(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the state's native pointer crosses over, and a null state becomes a zero handle.
  /// </summary>
  public void addState(DataState state) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_addState(swigCPtr, DataState.getCPtr(state));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllStates() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_removeAllStates(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateDirectoryFromStates() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_updateDirectoryFromStates(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same cast pattern as the other wrappers: null for a zero pointer, otherwise an owning wrapper
  /// on which addRef is called.
  /// </summary>
  public static DataSourceMemory castFromBaseClass(DataSource baseClass) {
    IntPtr cPtr =  SytavelUnstructGrid_modulePINVOKE.DataSourceMemory_castFromBaseClass(DataSource.getCPtr(baseClass));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataSourceMemory ret = (cPtr == IntPtr.Zero) ? null : new DataSourceMemory(cPtr, true);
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
