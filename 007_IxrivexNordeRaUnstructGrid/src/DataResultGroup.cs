/*
 * Wraps a native result group and forwards every call through the P/Invoke module. Scalar, vector,
 * displacement and symmetric tensor results are kept as indexed lists, each with add,
 * fetch-by-index, index-from-id, remove-all and count members. Transformation and visibility are
 * single optional slots with get, set and remove. After every native call the module's
 * pending-exception flag is checked, so an error recorded on the native side becomes a managed
 * exception before any returned value is used. Each object handed out is a new wrapper holding its
 * own native reference, and Dispose releases this group's native object once.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
public class DataResultGroup : RefCountedObject {
  /// <summary>
  /// Native pointer of this object, held as a HandleRef so the wrapper stays reachable for the
  /// whole of each native call. Dispose resets it to a zero handle, which marks the object as
  /// released.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by the upcast call to its own native type, while
  /// this field keeps the original pointer for the calls made here. cMemoryOwn decides whether
  /// Dispose deletes the native object.
  /// </summary>
  public DataResultGroup(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataResultGroup_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used when a group is passed to native code. A null argument becomes a zero handle, so native
  /// code receives a null pointer instead of the call throwing a NullReferenceException.
  /// </summary>
  public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataResultGroup obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~DataResultGroup() {
    Dispose();
  }

  /// <summary>
  /// The lock makes explicit Dispose calls and the finalizer run one at a time. Ownership is
  /// cleared before the native delete so a repeated call cannot delete twice. The handle is then
  /// zeroed so later calls skip the whole block, while SuppressFinalize and base.Dispose still run
  /// each time.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataResultGroup(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Each count and each slot test is a separate native call. For example, 2 scalars, 0 vectors, 1
  /// displacement, a transformation and no visibility gives "ScalarCount=2 - VectorCount=0 -
  /// DisplacementCount=1 - Transformation=Yes - Visibility=No".
  /// </summary>
  public override string ToString() {
    string text = "ScalarCount=" + ScalarCount;
    text = text + " - VectorCount=" + VectorCount;
    text = text + " - DisplacementCount=" + DisplacementCount;
    // transformation() returns null only when native code returns a zero pointer, and this Yes/No
    // test depends on that.
    text += ((transformation() != null) ? " - Transformation=Yes" : " - Transformation=No");
    return text + ((visibility() != null) ? " - Visibility=Yes" : " - Visibility=No");
  }

  /// <summary>
  /// A zero pointer maps to null. Otherwise a new wrapper is built as owner, and addRef takes a
  /// reference for it that pairs with the native delete its Dispose issues. Each call builds a new
  /// wrapper object.
  /// </summary>
  public DataGeometry geometry() {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_geometry(swigCPtr);
    // Checked before the pointer is wrapped, so a native error never leaves a wrapper holding a
    // reference.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataGeometry dataGeometry = (cPtr == global::System.IntPtr.Zero) ? null : new DataGeometry(cPtr, true);
    if (dataGeometry != null) {
      dataGeometry.addRef();
    }
    return dataGeometry;
  }

  /// <summary>
  /// Same null-on-zero and addRef handling as geometry(). resultIndex is passed to native code
  /// unchanged.
  /// </summary>
  public DataResultScalar scalar(uint resultIndex) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_scalar(swigCPtr, resultIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataResultScalar dataResultScalar = (cPtr == global::System.IntPtr.Zero) ? null : new DataResultScalar(cPtr, true);
    if (dataResultScalar != null) {
      dataResultScalar.addRef();
    }
    return dataResultScalar;
  }

  /// <summary>
  /// The native lookup turns resultId into a uint, the same type scalar(uint) takes as its index.
  /// What comes back for an id that is not present is decided by native code.
  /// </summary>
  public uint scalarIndex(int resultId) {
    uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_scalarIndex(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  /// <summary>
  /// The argument goes through DataResultScalar.getCPtr, so null reaches native code as a zero
  /// pointer. The managed wrapper passed in keeps its own ownership flag and reference.
  /// </summary>
  public void addScalar(DataResultScalar scalarResult) {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_addScalar(swigCPtr, DataResultScalar.getCPtr(scalarResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Clears the scalar list on the native side. Wrappers obtained earlier from scalar() are not
  /// disposed by this call.
  /// </summary>
  public void removeAllScalars() {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_removeAllScalars(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Vector counterpart of scalar(), with the same null-on-zero and addRef handling.
  /// </summary>
  public DataResultVector vector(uint resultIndex) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_vector(swigCPtr, resultIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataResultVector dataResultVector = (cPtr == global::System.IntPtr.Zero) ? null : new DataResultVector(cPtr, true);
    if (dataResultVector != null) {
      dataResultVector.addRef();
    }
    return dataResultVector;
  }

  /// <summary>
  /// Vector counterpart of scalarIndex. The uint result has the type that vector(uint) takes.
  /// </summary>
  public uint vectorIndex(int resultId) {
    uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_vectorIndex(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  /// <summary>
  /// As with addScalar, a null vector reaches native code as a zero pointer.
  /// </summary>
  public void addVector(DataResultVector vectorResult) {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_addVector(swigCPtr, DataResultVector.getCPtr(vectorResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllVectors() {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_removeAllVectors(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Displacement counterpart of scalar(): a zero pointer yields null, and any other pointer gets
  /// an owning wrapper with its own reference.
  /// </summary>
  public DataResultDisplacement displacement(uint resultIndex) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_displacement(swigCPtr, resultIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataResultDisplacement dataResultDisplacement = (cPtr == global::System.IntPtr.Zero) ? null : new DataResultDisplacement(cPtr, true);
    if (dataResultDisplacement != null) {
      dataResultDisplacement.addRef();
    }
    return dataResultDisplacement;
  }

  /// <summary>
  /// Its uint result has the type that displacement(uint) takes.
  /// </summary>
  public uint displacementIndex(int resultId) {
    uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_displacementIndex(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  public void addDisplacement(DataResultDisplacement displacementResult) {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_addDisplacement(swigCPtr, DataResultDisplacement.getCPtr(displacementResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllDisplacements() {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_removeAllDisplacements(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Symmetric tensor counterpart of scalar(), with the same null-on-zero and addRef handling.
  /// </summary>
  public DataResultSymmetricTensor symmetricTensor(uint resultIndex) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_symmetricTensor(swigCPtr, resultIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataResultSymmetricTensor dataResultSymmetricTensor = (cPtr == global::System.IntPtr.Zero) ? null : new DataResultSymmetricTensor(cPtr, true);
    if (dataResultSymmetricTensor != null) {
      dataResultSymmetricTensor.addRef();
    }
    return dataResultSymmetricTensor;
  }

  /// <summary>
  /// Its uint result has the type that symmetricTensor(uint) takes.
  /// </summary>
  public uint symmetricTensorIndex(int resultId) {
    uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_symmetricTensorIndex(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  public void addSymmetricTensor(DataResultSymmetricTensor symmetricTensorResult) {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_addSymmetricTensor(swigCPtr, DataResultSymmetricTensor.getCPtr(symmetricTensorResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllSymmetricTensors() {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_removeAllSymmetricTensors(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A single slot rather than a list. The result is null when native code returns a zero pointer,
  /// which ToString reports as "No".
  /// </summary>
  public DataResultTransformation transformation() {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_transformation(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataResultTransformation dataResultTransformation = (cPtr == global::System.IntPtr.Zero) ? null : new DataResultTransformation(cPtr, true);
    if (dataResultTransformation != null) {
      dataResultTransformation.addRef();
    }
    return dataResultTransformation;
  }

  /// <summary>
  /// Replaces the single slot through native code. A null argument is sent as a zero pointer.
  /// </summary>
  public void setTransformation(DataResultTransformation transformationResult) {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_setTransformation(swigCPtr, DataResultTransformation.getCPtr(transformationResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeTransformation() {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_removeTransformation(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same single-slot handling as transformation(); ToString reads a null result as "No".
  /// </summary>
  public DataResultVisibility visibility() {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_visibility(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataResultVisibility dataResultVisibility = (cPtr == global::System.IntPtr.Zero) ? null : new DataResultVisibility(cPtr, true);
    if (dataResultVisibility != null) {
      dataResultVisibility.addRef();
    }
    return dataResultVisibility;
  }

  /// <summary>
  /// A null argument is sent as a zero pointer via DataResultVisibility.getCPtr.
  /// </summary>
  public void setVisibility(DataResultVisibility visibilityResult) {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_setVisibility(swigCPtr, DataResultVisibility.getCPtr(visibilityResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeVisibility() {
    SytavelUnstructGrid_modulePINVOKE.DataResultGroup_removeVisibility(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Not cached: every read is a native call followed by the pending-exception check.
  /// </summary>
  public uint ScalarCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_ScalarCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  public uint VectorCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_VectorCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  public uint DisplacementCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_DisplacementCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  /// <summary>
  /// Read natively like the other counts. ToString leaves it out.
  /// </summary>
  public uint SymmetricTensorCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultGroup_SymmetricTensorCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

}

}
