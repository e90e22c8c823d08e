/*
 * Wraps a native symmetric tensor result shaped like the scalar wrapper: an int result id, a
 * ResultMapping, and indexed parts that are added, fetched and cleared through native calls. On
 * top of that, deriveScalar and deriveVector take a DeriveOperation and a target result object the
 * caller has already created. They pass the target's pointer to native code and return the native
 * bool unchanged. Each native call is followed by the pending-exception check, and Dispose
 * releases the native object once.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
public class DataResultSymmetricTensor : RefCountedObject {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer while this field keeps the tensor's own pointer. cMemoryOwn
  /// decides whether Dispose deletes it.
  /// </summary>
  public DataResultSymmetricTensor(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null becomes a zero handle, so native code sees a null pointer.
  /// </summary>
  public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataResultSymmetricTensor obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataResultSymmetricTensor() {
    Dispose();
  }

  /// <summary>
  /// Clearing ownership before the delete and zeroing the handle afterwards keeps a second Dispose
  /// or the finalizer from deleting again.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataResultSymmetricTensor(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// For example, id 12 with 2 parts gives "resultId=12 - partCount=2".
  /// </summary>
  public override string ToString() {
    return "resultId=" + ResultId + " - partCount=" + PartCount;
  }

  /// <summary>
  /// The mapping enum is cast to int, and the new native object is owned by this wrapper. The
  /// pending check runs after the chained constructor has stored the pointer.
  /// </summary>
  public DataResultSymmetricTensor(int resultId, ResultMapping mappingType) : this(SytavelUnstructGrid_modulePINVOKE.new_DataResultSymmetricTensor(resultId, (int)mappingType), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer yields null. Otherwise a new owning DataPartSymmetricTensor wrapper is built
  /// and addRef takes a reference for it.
  /// </summary>
  public DataPartSymmetricTensor part(uint partIndex) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_part(swigCPtr, partIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataPartSymmetricTensor dataPartSymmetricTensor = (cPtr == global::System.IntPtr.Zero) ? null : new DataPartSymmetricTensor(cPtr, true);
    if (dataPartSymmetricTensor != null) {
      dataPartSymmetricTensor.addRef();
    }
    return dataPartSymmetricTensor;
  }

  public void addPart(DataPartSymmetricTensor part) {
    SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_addPart(swigCPtr, DataPartSymmetricTensor.getCPtr(part));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_removeAllParts(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The caller creates derivedScalar first, for instance with its (resultId, mappingType)
  /// constructor, and keeps ownership of it. A null target is sent as a zero pointer, and the
  /// operation enum is cast to int.
  /// </summary>
  public bool deriveScalar(DeriveOperation deriveOperation, DataResultScalar derivedScalar) {
    bool result = SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_deriveScalar(swigCPtr, (int)deriveOperation, DataResultScalar.getCPtr(derivedScalar));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  /// <summary>
  /// Same contract as deriveScalar, with a caller-created DataResultVector as the target.
  /// </summary>
  public bool deriveVector(DeriveOperation deriveOperation, DataResultVector derivedVector) {
    bool result = SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_deriveVector(swigCPtr, (int)deriveOperation, DataResultVector.getCPtr(derivedVector));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  public int ResultId {
    get {
      int result = SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_ResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  public uint PartCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_PartCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  /// <summary>
  /// The native int is cast back to ResultMapping, mirroring the cast in the constructor.
  /// </summary>
  public ResultMapping ResultMapping {
    get {
      ResultMapping result = (ResultMapping)SytavelUnstructGrid_modulePINVOKE.DataResultSymmetricTensor_ResultMapping_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

}

}
