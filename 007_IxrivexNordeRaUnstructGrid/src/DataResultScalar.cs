/*
 * Wraps a native scalar result made of indexed parts, identified by an int result id and a
 * ResultMapping. Callers either create one here from an id and mapping, which makes this wrapper
 * the owner of the new native object, or receive one from another call such as
 * DataResultGroup.scalar. Parts are added, fetched by index and cleared through native calls, and
 * computeNodeAverage passes a geometry to a native routine. The pending-exception check follows
 * every native call, and Dispose releases the native object once.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
public class DataResultScalar : RefCountedObject {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer while this field keeps the scalar's own pointer. cMemoryOwn
  /// set to true makes Dispose call the native delete.
  /// </summary>
  public DataResultScalar(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataResultScalar_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used by DataResultGroup.addScalar and by the derive methods of DataResultSymmetricTensor. Null
  /// becomes a zero handle.
  /// </summary>
  public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataResultScalar obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataResultScalar() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle is zeroed after it, so repeated calls or
  /// a later finalizer skip the delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataResultScalar(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Two native reads; for example, id 7 with 3 parts gives "resultId=7 - partCount=3".
  /// </summary>
  public override string ToString() {
    return "resultId=" + ResultId + " - partCount=" + PartCount;
  }

  /// <summary>
  /// The enum is cast to int for the native constructor, and the wrapper is created as owner. The
  /// pending-exception check runs only after the chained constructor has stored the pointer.
  /// </summary>
  public DataResultScalar(int resultId, ResultMapping mappingType) : this(SytavelUnstructGrid_modulePINVOKE.new_DataResultScalar(resultId, (int)mappingType), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer yields null. Any other pointer gets a new owning DataPartScalar wrapper plus an
  /// addRef for that wrapper.
  /// </summary>
  public DataPartScalar part(uint partIndex) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataResultScalar_part(swigCPtr, partIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DataPartScalar dataPartScalar = (cPtr == global::System.IntPtr.Zero) ? null : new DataPartScalar(cPtr, true);
    if (dataPartScalar != null) {
      dataPartScalar.addRef();
    }
    return dataPartScalar;
  }

  /// <summary>
  /// The part is passed via DataPartScalar.getCPtr, so null is sent as a zero pointer.
  /// </summary>
  public void addPart(DataPartScalar part) {
    SytavelUnstructGrid_modulePINVOKE.DataResultScalar_addPart(swigCPtr, DataPartScalar.getCPtr(part));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    SytavelUnstructGrid_modulePINVOKE.DataResultScalar_removeAllParts(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The geometry is passed via DataGeometry.getCPtr, so null is sent as a zero pointer. Nothing is
  /// returned to managed code.
  /// </summary>
  public void computeNodeAverage(DataGeometry geometry) {
    SytavelUnstructGrid_modulePINVOKE.DataResultScalar_computeNodeAverage(swigCPtr, DataGeometry.getCPtr(geometry));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int ResultId {
    get {
      int result = SytavelUnstructGrid_modulePINVOKE.DataResultScalar_ResultId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  public uint PartCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultScalar_PartCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

  /// <summary>
  /// The native int is cast back to ResultMapping, the reverse of the cast in the constructor.
  /// </summary>
  public ResultMapping ResultMapping {
    get {
      ResultMapping result = (ResultMapping)SytavelUnstructGrid_modulePINVOKE.DataResultScalar_ResultMapping_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

}

}
