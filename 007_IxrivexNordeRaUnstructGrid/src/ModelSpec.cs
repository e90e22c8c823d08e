/*
 * Wraps a native model specification that holds the ids of states, fringe, vector, displacement
 * and contour-line results, visible sets, several flags, a color source and a nested
 * ModeShapeAnimation. Scalar settings are exposed as properties, while list settings are read
 * through properties that return IntArr wrappers and written through set methods that take either
 * an IntArr or a single id. Per-part fringe overrides are addressed by geometry index and part id,
 * and a single call removes all of them. Each native call is followed by a pending-exception check
 * that rethrows native errors. The native object is deleted on dispose only when this wrapper owns
 * it.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class ModelSpec : IDisposable {
  /// <summary>
  /// Native handle. A HandleRef keeps this wrapper alive across each P/Invoke call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag. Dispose deletes the native object only while this is true and clears it first,
  /// so the deletion happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  public ModelSpec(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null, which is how a null ModelSpec reaches native functions.
  /// </summary>
  public static HandleRef getCPtr(ModelSpec obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ModelSpec() {
    Dispose();
  }

  /// <summary>
  /// Serialized by the lock, so the first pass deletes the object if owned and zeroes the handle,
  /// and any later call skips both steps; SuppressFinalize stops the finalizer from repeating the
  /// work.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ModelSpec(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Builds a one-line summary. Each StateIds and VectorResultIds access calls the native getter
  /// again and wraps a new array. For example, one state 3, fringes 5, one vector 7, displacement 2
  /// and no transformation give "state=3 - fringesId=5 - vectorId=7 - dispId=2 - trans=No".
  /// </summary>
  public override string ToString() {
    string str = "";
    
    // A single id is printed as itself; zero or several ids are shown as a count, so two states
    // give "stateCount=2".
    if (StateIds.Count == 1)
    {
      str = "state=" + StateIds[0];
    }
    else
    {
      str = "stateCount=" + StateIds.Count;
    }
    
    str += " - fringesId=" + FringesResultId;

    // Vectors follow the same rule, so three vector ids append "vectorCount=3".
    if (VectorResultIds.Count == 1)
    {
      str += " - vectorId=" + VectorResultIds[0];
    }
    else
    {
      str += "vectorCount=" + VectorResultIds.Count;
    }

    str += " - dispId=" + DisplacementResultId;

    // The bool is rendered as Yes or No.
    str += " - trans=" + ((TransformationResult) ? "Yes" : "No");
    return str;
  }

  /// <summary>
  /// The array is passed by its native pointer, and a null IntArr arrives as a zero pointer through
  /// getCPtr.
  /// </summary>
  public void setStateIds(IntArr stateIds) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setStateIds(swigCPtr, IntArr.getCPtr(stateIds));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes one id where setStateIds passes an array.
  /// </summary>
  public void setStateId(int stateId) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setStateId(swigCPtr, stateId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Computed natively from this specification for the given geometry index and part id. How
  /// per-part overrides factor in is decided on the native side.
  /// </summary>
  public int effectiveFringesResultId(uint globalGeometryIndex, int partId) {
    int ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_effectiveFringesResultId(swigCPtr, globalGeometryIndex, partId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the pointer-returning properties below, this has no zero check and always returns a
  /// wrapper. The wrapper is created with ownership true, so disposing it is the caller's
  /// responsibility.
  /// </summary>
  public IntArr allFringesResultIds() {
    IntArr ret = new IntArr(SytavelUnstructGrid_modulePINVOKE.ModelSpec_allFringesResultIds(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int overridePartFringesResultId(uint globalGeometryIndex, int partId) {
    int ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_overridePartFringesResultId(swigCPtr, globalGeometryIndex, partId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// An override is addressed by the pair of geometry index and part id, and
  /// removeAllOverridePartFringesResultIds drops every such override at once.
  /// </summary>
  public void setOverridePartFringesResultId(uint globalGeometryIndex, int partId, int fringesId) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setOverridePartFringesResultId(swigCPtr, globalGeometryIndex, partId, fringesId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllOverridePartFringesResultIds() {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_removeAllOverridePartFringesResultIds(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int contourLinesResultId() {
    int ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_contourLinesResultId(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setContourLinesResultId(int contourLinesId) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setContourLinesResultId(swigCPtr, contourLinesId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Array form; setVectorResultId passes a single id instead. A null IntArr is sent as a zero
  /// pointer.
  /// </summary>
  public void setVectorResultIds(IntArr vectorIds) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setVectorResultIds(swigCPtr, IntArr.getCPtr(vectorIds));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setVectorResultId(int vectorId) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setVectorResultId(swigCPtr, vectorId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Array form of the visible-set setter. A null IntArr becomes a zero pointer.
  /// </summary>
  public void setVisibleSetIds(IntArr setIds) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setVisibleSetIds(swigCPtr, IntArr.getCPtr(setIds));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setVisibleSetId(int setId) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setVisibleSetId(swigCPtr, setId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native int is cast back without a range check, with PART as 0, SET as 1 and ELEMENT_TYPE
  /// as 2.
  /// </summary>
  public ModelSpec.ModelColorSource modelColorSource() {
    ModelSpec.ModelColorSource ret = (ModelSpec.ModelColorSource)SytavelUnstructGrid_modulePINVOKE.ModelSpec_modelColorSource(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sent as an int by declaration position, so reordering ModelColorSource changes the value
  /// stored natively.
  /// </summary>
  public void setModelColorSource(ModelSpec.ModelColorSource colorSource) {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setModelColorSource(swigCPtr, (int)colorSource);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_clear(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultResults() {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_setDefaultResults(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeInvalidSpecifications() {
    SytavelUnstructGrid_modulePINVOKE.ModelSpec_removeInvalidSpecifications(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native getter yields a zero pointer. Otherwise each call builds a new
  /// owning IntArr, so two reads give two distinct wrapper objects that must each be disposed.
  /// </summary>
  public IntArr StateIds {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSpec_StateIds_get(swigCPtr);
      IntArr ret = (cPtr == IntPtr.Zero) ? null : new IntArr(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int FringesResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSpec_FringesResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_FringesResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same null and ownership handling as StateIds.
  /// </summary>
  public IntArr VectorResultIds {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSpec_VectorResultIds_get(swigCPtr);
      IntArr ret = (cPtr == IntPtr.Zero) ? null : new IntArr(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int DisplacementResultId {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSpec_DisplacementResultId_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_DisplacementResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool TransformationResult {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSpec_TransformationResult_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_TransformationResult_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same null and ownership handling as StateIds. It is written through setVisibleSetIds or
  /// setVisibleSetId.
  /// </summary>
  public IntArr VisibleSetIds {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSpec_VisibleSetIds_get(swigCPtr);
      IntArr ret = (cPtr == IntPtr.Zero) ? null : new IntArr(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool VisibilityResult {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSpec_VisibilityResult_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_VisibilityResult_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Wrapped without ownership, so disposing or finalizing the returned ModeShapeAnimation never
  /// deletes the native object. Each call creates a new wrapper around the pointer the native
  /// getter returned, and property changes made through it act on that native object.
  /// </summary>
  public ModeShapeAnimation ModeShapeAnimation {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSpec_ModeShapeAnimation_get(swigCPtr);
      ModeShapeAnimation ret = (cPtr == IntPtr.Zero) ? null : new ModeShapeAnimation(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ShowComplementOfVisibleSets {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSpec_ShowComplementOfVisibleSets_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSpec_ShowComplementOfVisibleSets_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// These values cross the native boundary as ints in declaration order.
  /// </summary>
  public enum ModelColorSource {
    PART,
    SET,
    ELEMENT_TYPE
  }

}

}
