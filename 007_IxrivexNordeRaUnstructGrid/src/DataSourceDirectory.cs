/*
 * Wraps a native directory object so managed code can read and edit its catalogue of states, state
 * groups, typed results, parts per geometry index, sets, sections, custom results and two boolean
 * flags. The wrapper holds a handle to the native object. Each query or edit method forwards to a
 * matching entry point in SytavelUnstructGrid_modulePINVOKE and passes that handle as the first
 * argument. After every native call it checks the module's pending-exception slot and rethrows any
 * recorded error before returning. Query results come back as new owning wrappers, and Dispose or
 * the finalizer deletes the native directory when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed front for one native directory instance; it adds no state of its own beyond the handle,
/// so all data lives on the native side and is read fresh on every call.
/// </summary>
public class DataSourceDirectory : RefCountedObject {
  /// <summary>
  /// Raw native pointer for this type, paired with this wrapper so the wrapper stays reachable
  /// while a P/Invoke call that uses it is running; zeroed by Dispose.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer after DataSourceDirectory_SWIGUpcast converts it to the
  /// base type, together with the ownership flag, while this class keeps the unconverted pointer
  /// for its own calls. cMemoryOwn decides whether Dispose deletes the native object, so pass true
  /// only when this wrapper is the sole owner.
  /// </summary>
  public DataSourceDirectory(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_SWIGUpcast(cPtr), cMemoryOwn) {
    // Stored after the base constructor has run, so the base and derived handles both refer to the
    // same native object from the start.
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives other wrappers the native handle to pass into P/Invoke calls; a null argument yields a
  /// zero handle instead of throwing.
  /// </summary>
  public static HandleRef getCPtr(DataSourceDirectory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same release path as an explicit Dispose, so a wrapper that is never
  /// disposed still frees its native object when it is collected.
  /// </summary>
  ~DataSourceDirectory() {
    Dispose();
  }

  /// <summary>
  /// Locks on the instance so a Dispose call and the finalizer cannot release the same native
  /// object twice at once. A second call finds a zero handle and skips the delete, but still runs
  /// SuppressFinalize and the base Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes the native directory; a non-owning wrapper just drops its
        // handle and leaves the native object alive.
        if (swigCMemOwn) {
          // The flag is cleared before the delete call so no later path can try to delete the same
          // pointer a second time.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataSourceDirectory(swigCPtr);
        }
        // Zeroing the handle marks the wrapper as released; any method called after this passes a
        // zero handle to the native side.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Once the native object is released, the finalizer has nothing left to do, so it is
      // suppressed.
      GC.SuppressFinalize(this);
      // The base release runs last, after this class has dealt with its own pointer.
      base.Dispose();
    }
  }
  /// <summary>
  /// Builds a one-line summary from seven native queries. Each list query creates an owning wrapper
  /// that is only used to read Count. Parts are counted for geometry index 0 only. Symmetric
  /// tensor, set, section and custom lists are left out. For example, a directory with 1 geometry
  /// per state, 12 states, 2 groups, 5 scalar, 3 vector, 1 displacement result and 4 parts prints
  /// "geoCount=1 - stateCount=12 - stateGroupCount=2 - scalarCount=5 - vectorCount=3 - displCount=1
  /// - partCount=4". Any native error during these calls surfaces as an exception from ToString.
  /// </summary>
  public override string ToString() {
    return "geoCount=" + GeometryCountPerState + " - stateCount=" + stateInfos().Count + 
      " - stateGroupCount=" + stateGroupInfos().Count +
      " - scalarCount=" + scalarResultInfos().Count + " - vectorCount=" + vectorResultInfos().Count + 
      " - displCount=" + displacementResultInfos().Count +
      " - partCount=" + partInfos(0).Count;
  }
  
  /// <summary>
  /// Forwards to the native clear on the whole directory; what it resets is decided natively.
  /// </summary>
  public void clear() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_clear(swigCPtr);
// Native errors are stored in a pending slot and not thrown across the interop boundary. This
// check turns them into a managed exception, and the same two-step pattern follows every call
// below.
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read-only and unsigned; each read calls into native code, so cache the value rather than
  /// reading it in a tight loop.
  /// </summary>
  public uint GeometryCountPerState { get {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_GeometryCountPerState_get(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  /// <summary>
  /// The native pointer is wrapped with ownership set to true, so disposing or finalizing the
  /// returned SimulationInfo releases that native object.
  /// </summary>
  public SimulationInfo simulationInfo() {
    // The wrapper is built before the pending-error check, so on a native error the new wrapper
    // becomes unreachable and is left for its finalizer.
    SimulationInfo ret = new SimulationInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_simulationInfo(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call returns a new owning array wrapper, so callers that use the list repeatedly should
  /// keep one result and dispose it, not call again for every element.
  /// </summary>
  public StateInfoArr stateInfos() {
    StateInfoArr ret = new StateInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_stateInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same owning-wrapper rule as stateInfos, applied to the state group list.
  /// </summary>
  public StateGroupInfoArr stateGroupInfos() {
    StateGroupInfoArr ret = new StateGroupInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_stateGroupInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native ungroupedStateInfos list in the same owning StateInfoArr form as
  /// stateInfos, so both lists can be handled by the same code.
  /// </summary>
  public StateInfoArr ungroupedStateInfos() {
    StateInfoArr ret = new StateInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_ungroupedStateInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The scalar, vector, displacement and symmetric tensor list methods that follow differ only in
  /// the native entry point they call. resultInfos(ResultType) reaches a list of any type through
  /// one generic call.
  /// </summary>
  public ResultInfoArr scalarResultInfos() {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_scalarResultInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfoArr vectorResultInfos() {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_vectorResultInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfoArr displacementResultInfos() {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_displacementResultInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfoArr symmetricTensorResultInfos() {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_symmetricTensorResultInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Part lists are kept per geometry index; the index is unsigned, so a negative value cannot be
  /// passed from managed code.
  /// </summary>
  public PartInfoArr partInfos(uint globalGeometryIndex) {
    PartInfoArr ret = new PartInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_partInfos(swigCPtr, globalGeometryIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native flag that setTransformationResult writes.
  /// </summary>
  public bool transformationResult() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_transformationResult(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native flag that setVisibilityResult writes.
  /// </summary>
  public bool visibilityResult() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_visibilityResult(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sets and sections are single directory-wide lists, unlike parts, which take a geometry index.
  /// </summary>
  public SetInfoArr setInfos() {
    SetInfoArr ret = new SetInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SectionInfoArr sectionInfos() {
    SectionInfoArr ret = new SectionInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_sectionInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The enum is cast to int for the native call, so the numeric values of ResultType must match
  /// the native enumeration.
  /// </summary>
  public ResultInfoArr resultInfos(ResultType resultType) {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_resultInfos(swigCPtr, (int)resultType), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native string list for one result type as an owning StrArr, using the same
  /// enum-to-int conversion as resultInfos.
  /// </summary>
  public StrArr resultNatures(ResultType resultType) {
    StrArr ret = new StrArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_resultNatures(swigCPtr, (int)resultType), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A lookup always returns a new owning wrapper around whatever pointer the native side hands
  /// back; this method adds no managed null check for an unknown id.
  /// </summary>
  public StateInfo findStateInfo(int stateId) {
    StateInfo ret = new StateInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findStateInfo(swigCPtr, stateId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StateGroupInfo findStateGroupInfo(int stateGroupId) {
    StateGroupInfo ret = new StateGroupInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findStateGroupInfo(swigCPtr, stateGroupId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload taking a numeric id; the Str overloads below look results up by string id through
  /// separate native entry points.
  /// </summary>
  public ResultInfo findResultInfo(ResultType resultType, int resultId) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findResultInfo__SWIG_0(swigCPtr, (int)resultType, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The typed lookups by numeric id call their own native entry points and take no ResultType
  /// argument.
  /// </summary>
  public ResultInfo findScalarResultInfo(int resultId) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findScalarResultInfo__SWIG_0(swigCPtr, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfo findVectorResultInfo(int resultId) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findVectorResultInfo__SWIG_0(swigCPtr, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfo findDisplacementResultInfo(int resultId) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findDisplacementResultInfo__SWIG_0(swigCPtr, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfo findSymmetricTensorResultInfo(int resultId) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_0(swigCPtr, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The string id is passed as the Str wrapper's native handle, so the Str object must not be
  /// disposed before this call returns.
  /// </summary>
  public ResultInfo findResultInfo(ResultType resultType, Str resultIdString) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findResultInfo__SWIG_1(swigCPtr, (int)resultType, Str.getCPtr(resultIdString)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The typed string lookups follow the same pattern as findResultInfo with a Str, each with its
  /// own native entry point.
  /// </summary>
  public ResultInfo findScalarResultInfo(Str resultIdString) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findScalarResultInfo__SWIG_1(swigCPtr, Str.getCPtr(resultIdString)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfo findVectorResultInfo(Str resultIdString) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findVectorResultInfo__SWIG_1(swigCPtr, Str.getCPtr(resultIdString)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfo findDisplacementResultInfo(Str resultIdString) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findDisplacementResultInfo__SWIG_1(swigCPtr, Str.getCPtr(resultIdString)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ResultInfo findSymmetricTensorResultInfo(Str resultIdString) {
    ResultInfo ret = new ResultInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_1(swigCPtr, Str.getCPtr(resultIdString)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Needs both the geometry index and the part id, because parts are looked up per geometry, as in
  /// partInfos.
  /// </summary>
  public PartInfo findPartInfo(uint globalGeometryIndex, int partId) {
    PartInfo ret = new PartInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findPartInfo(swigCPtr, globalGeometryIndex, partId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sets are looked up by a single id, with no geometry index.
  /// </summary>
  public SetInfo findSetInfo(int setId) {
    SetInfo ret = new SetInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findSetInfo(swigCPtr, setId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The parameter is passed to the native lookup unchanged as the section id.
  /// </summary>
  public SectionInfo findSectionInfo(int sectiondId) {
    SectionInfo ret = new SectionInfo(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_findSectionInfo(swigCPtr, sectiondId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a result id and returns the native list for it as a new owning array.
  /// </summary>
  public ResultInfoArr derivedScalarResultInfos(int resultId) {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_derivedScalarResultInfos(swigCPtr, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Vector counterpart of derivedScalarResultInfos, with the same id argument and owning array
  /// result.
  /// </summary>
  public ResultInfoArr derivedVectorResultInfos(int resultId) {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_derivedVectorResultInfos(swigCPtr, resultId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a whole ResultInfo, while the typed checks below take a state id and a numeric result
  /// id.
  /// </summary>
  public bool hasResult(int stateId, ResultInfo info) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_hasResult(swigCPtr, stateId, ResultInfo.getCPtr(info));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The scalar, vector, symmetric tensor and displacement checks each take a state id and a result
  /// id and return the native answer without changing the directory.
  /// </summary>
  public bool hasScalarResult(int stateId, int resultId) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_hasScalarResult(swigCPtr, stateId, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasVectorResult(int stateId, int resultId) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_hasVectorResult(swigCPtr, stateId, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasSymmetricTensorResult(int stateId, int resultId) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_hasSymmetricTensorResult(swigCPtr, stateId, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasDisplacementResult(int stateId, int resultId) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_hasDisplacementResult(swigCPtr, stateId, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The info is passed by handle, and whatever the native side stores from it is decided there;
  /// this wrapper keeps no managed reference to the argument.
  /// </summary>
  public void setStateGroupInfo(StateGroupInfo info) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setStateGroupInfo(swigCPtr, StateGroupInfo.getCPtr(info));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Empties the state group list natively; state entries themselves are cleared with
  /// removeAllStateInfos.
  /// </summary>
  public void removeAllStateGroupInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllStateGroupInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the StateInfo handle to the native setStateInfo; the wrapper keeps no copy of its own.
  /// </summary>
  public void setStateInfo(StateInfo info) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setStateInfo(swigCPtr, StateInfo.getCPtr(info));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards to native removeAllStateInfos; group entries are removed with
  /// removeAllStateGroupInfos.
  /// </summary>
  public void removeAllStateInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllStateInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Generic setter; the native side reads the result type from the info itself, since no
  /// ResultType is passed.
  /// </summary>
  public void setResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Generic clear for one result type, with the enum cast to int as in resultInfos.
  /// </summary>
  public void removeAllResultInfos(ResultType resultType) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllResultInfos(swigCPtr, (int)resultType);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The typed set and removeAll pairs for scalar, vector, displacement and symmetric tensor
  /// results each map to their own native entry point.
  /// </summary>
  public void setScalarResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setScalarResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllScalarResultInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllScalarResultInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setVectorResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setVectorResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllVectorResultInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllVectorResultInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDisplacementResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setDisplacementResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllDisplacementResultInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllDisplacementResultInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSymmetricTensorResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setSymmetricTensorResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllSymmetricTensorResultInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllSymmetricTensorResultInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Parts are written per geometry index, matching partInfos and findPartInfo.
  /// </summary>
  public void setPartInfo(uint globalGeometryIndex, PartInfo partInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setPartInfo(swigCPtr, globalGeometryIndex, PartInfo.getCPtr(partInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears parts for one geometry index only; calling it with each index clears parts for every
  /// geometry.
  /// </summary>
  public void removeAllPartInfos(uint globalGeometryIndex) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllPartInfos(swigCPtr, globalGeometryIndex);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets, unlike the other lists here, can be removed one at a time by id through removeSetInfo.
  /// </summary>
  public void setSetInfo(SetInfo setInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setSetInfo(swigCPtr, SetInfo.getCPtr(setInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeSetInfo(int setId) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeSetInfo(swigCPtr, setId);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears every set entry in one native call, as opposed to removeSetInfo, which takes a single
  /// id.
  /// </summary>
  public void removeAllSetInfos() {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeAllSetInfos(swigCPtr);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Writes the flag read back by transformationResult.
  /// </summary>
  public void setTransformationResult(bool hasTransformationResult) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setTransformationResult(swigCPtr, hasTransformationResult);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Writes the flag read back by visibilityResult.
  /// </summary>
  public void setVisibilityResult(bool hasVisibilityResult) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setVisibilityResult(swigCPtr, hasVisibilityResult);
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the custom result list as a new owning array, like the other list queries.
  /// </summary>
  public ResultInfoArr customResultInfos() {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_customResultInfos(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Custom results are added and removed by passing the ResultInfo handle, not by id.
  /// </summary>
  public void setCustomResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_setCustomResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removal is keyed on the ResultInfo passed in; how the native side matches it to a stored entry
  /// is decided there.
  /// </summary>
  public void removeCustomResultInfo(ResultInfo resultInfo) {
    SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_removeCustomResultInfo(swigCPtr, ResultInfo.getCPtr(resultInfo));
if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native dependency list for the given custom result as a new owning array.
  /// </summary>
  public ResultInfoArr customResultBaseDependencies(ResultInfo resultInfo) {
    ResultInfoArr ret = new ResultInfoArr(SytavelUnstructGrid_modulePINVOKE.DataSourceDirectory_customResultBaseDependencies(swigCPtr, ResultInfo.getCPtr(resultInfo)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
