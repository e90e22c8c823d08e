/*
 * Wraps a native transformation result that holds one Mat4d per part. It is either created empty
 * by the default constructor, which owns the new native object, or obtained from
 * DataResultGroup.transformation. Parts are appended with addPart, read by index and cleared, with
 * the pending-exception check after each native call.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
public class DataResultTransformation : RefCountedObject {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer while this field keeps the transformation's own pointer.
  /// </summary>
  public DataResultTransformation(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataResultTransformation_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataResultTransformation obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataResultTransformation() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle is zeroed after it, so repeated calls
  /// skip the delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataResultTransformation(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// For example, 4 parts gives "partCount=4".
  /// </summary>
  public override string ToString() {
    return "partCount=" + PartCount;
  }

  /// <summary>
  /// Creates an empty native transformation owned by this wrapper.
  /// </summary>
  public DataResultTransformation() : this(SytavelUnstructGrid_modulePINVOKE.new_DataResultTransformation(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned pointer is wrapped in a Mat4d created as its owner, before the pending-exception
  /// check. There is no zero-to-null step and no addRef, unlike the part accessors of the result
  /// classes.
  /// </summary>
  public Mat4d part(uint partIndex) {
    Mat4d result = new Mat4d(SytavelUnstructGrid_modulePINVOKE.DataResultTransformation_part(swigCPtr, partIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return result;
  }

  /// <summary>
  /// The matrix is passed via Mat4d.getCPtr.
  /// </summary>
  public void addPart(Mat4d part) {
    SytavelUnstructGrid_modulePINVOKE.DataResultTransformation_addPart(swigCPtr, Mat4d.getCPtr(part));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    SytavelUnstructGrid_modulePINVOKE.DataResultTransformation_removeAllParts(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint PartCount {
    get {
      uint result = SytavelUnstructGrid_modulePINVOKE.DataResultTransformation_PartCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return result;
    } 
  }

}

}
