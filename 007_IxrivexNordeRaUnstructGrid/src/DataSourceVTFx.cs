/*
 * Wraps a native data source for VTFx content. The source is either a file or a VTFxMemoryFile
 * held in memory, and it is opened at a chosen case, selected by position or by case id.
 * Afterwards, case metadata and plot data can be queried, while setPassword and setReadShellsOnly
 * pass settings to the native object. It inherits the state and range operations of
 * DataSourceInterface and overrides open and close with VTFx-specific native calls. Plot data is
 * addressed by a plot index and a variable index within that plot, and PlotDataCount and
 * plotDataVariableCount report how many exist. Every call rethrows exceptions recorded natively,
 * and disposal deletes the native object once before chaining to the base.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataSourceVTFx : DataSourceInterface {
  /// <summary>
  /// This class's own pointer, distinct from the upcast one that the base classes keep.
  /// </summary>
  private HandleRef swigCPtr;

  public DataSourceVTFx(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataSourceVTFx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataSourceVTFx() {
    Dispose();
  }

  /// <summary>
  /// Clears the inherited ownership flag before delete_DataSourceVTFx, so
  /// DataSourceInterface.Dispose and the lower levels that run afterward skip deletion and only
  /// zero their handles.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataSourceVTFx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a native object under the given id, owned by this wrapper.
  /// </summary>
  public DataSourceVTFx(int dataSourceId) : this(SytavelUnstructGrid_modulePINVOKE.new_DataSourceVTFx(dataSourceId), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// caseIndex is unsigned and selects a case by position, whereas openCaseById takes a signed case
  /// id. This overload gives the native side an Error object, and the next one drops it.
  /// </summary>
  public bool openCase(Str fileName, uint caseIndex, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_openCase__SWIG_0(swigCPtr, Str.getCPtr(fileName), caseIndex, Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool openCase(Str fileName, uint caseIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_openCase__SWIG_1(swigCPtr, Str.getCPtr(fileName), caseIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the file-name variant, except that the source is a VTFxMemoryFile passed by its native
  /// pointer.
  /// </summary>
  public bool openCase(VTFxMemoryFile vtfxMemFile, uint caseIndex, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_openCase__SWIG_2(swigCPtr, VTFxMemoryFile.getCPtr(vtfxMemFile), caseIndex, Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool openCase(VTFxMemoryFile vtfxMemFile, uint caseIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_openCase__SWIG_3(swigCPtr, VTFxMemoryFile.getCPtr(vtfxMemFile), caseIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Selects the case by its id rather than by position; the Error overloads pair up as in
  /// openCase.
  /// </summary>
  public bool openCaseById(Str fileName, int caseId, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_openCaseById__SWIG_0(swigCPtr, Str.getCPtr(fileName), caseId, Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool openCaseById(Str fileName, int caseId) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_openCaseById__SWIG_1(swigCPtr, Str.getCPtr(fileName), caseId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both objects are passed by native pointer to the native call, and the bool reports the
  /// outcome.
  /// </summary>
  public bool caseProperties(PropertySetCollection propSetCollection, ImageResources resources) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_caseProperties(swigCPtr, PropertySetCollection.getCPtr(propSetCollection), ImageResources.getCPtr(resources));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// caseId, caseName and caseDescription each query the native object on every call.
  /// </summary>
  public int caseId() {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_caseId(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned Str owns its native string, so disposing it frees that string; caseDescription
  /// and plotDataName behave the same way.
  /// </summary>
  public Str caseName() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_caseName(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str caseDescription() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_caseDescription(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setReadShellsOnly(bool readSurfaceElementOnly) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_setReadShellsOnly(swigCPtr, readSurfaceElementOnly);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The password travels as a native Str pointer, and a null Str becomes a zero handle.
  /// </summary>
  public void setPassword(Str password) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_setPassword(swigCPtr, Str.getCPtr(password));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// plotIndex picks one plot. plotDataVariableCount, plotDataVariableName and
  /// plotDataVariableValues use the same plotIndex, and the latter two add plotVariableIndex to
  /// pick a variable within it.
  /// </summary>
  public Str plotDataName(uint plotIndex) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_plotDataName(swigCPtr, plotIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint plotDataVariableCount(uint plotIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_plotDataVariableCount(swigCPtr, plotIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str plotDataVariableName(uint plotIndex, uint plotVariableIndex) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_plotDataVariableName(swigCPtr, plotIndex, plotVariableIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a DoubleArr that owns its native array, so disposing it releases the values.
  /// </summary>
  public DoubleArr plotDataVariableValues(uint plotIndex, uint plotVariableIndex) {
    DoubleArr ret = new DoubleArr(SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_plotDataVariableValues(swigCPtr, plotIndex, plotVariableIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overridden so that a DataSourceVTFx held as a DataSourceInterface still opens through
  /// DataSourceVTFx_open and not through the base entry point.
  /// </summary>
  override public bool open(Str filename, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_open__SWIG_0(swigCPtr, Str.getCPtr(filename), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  override public bool open(Str filename) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_open__SWIG_1(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// close likewise routes to the VTFx entry point when called through a base reference.
  /// </summary>
  override public void close() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_close(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static and instance-free, so a file can be checked before a data source is constructed.
  /// </summary>
  public static bool isVTFxFile(Str filename) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_isVTFxFile(Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// IsOpen, IsDisplayModelOnly and PlotDataCount are read-only, and each access performs a fresh
  /// native read.
  /// </summary>
  public bool IsOpen {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_IsOpen_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool IsDisplayModelOnly {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_IsDisplayModelOnly_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PlotDataCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_PlotDataCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Casts a DataSource to this type: a zero result gives null, and otherwise the new owning
  /// wrapper has addRef called on it before it is returned.
  /// </summary>
  public static DataSourceVTFx castFromBaseClass(DataSource baseClass) {
    IntPtr cPtr =  SytavelUnstructGrid_modulePINVOKE.DataSourceVTFx_castFromBaseClass(DataSource.getCPtr(baseClass));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataSourceVTFx ret = (cPtr == IntPtr.Zero) ? null : new DataSourceVTFx(cPtr, true);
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
