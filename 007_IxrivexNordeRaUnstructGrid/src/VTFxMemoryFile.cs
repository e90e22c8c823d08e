/*
 * Wraps a native in-memory file that derives from RefCountedObject. It can be created empty or as
 * a copy of another, loaded from a byte array and saved under a file name. The constructor gives
 * the base an upcast pointer and keeps its own pointer for native calls. Dispose deletes through
 * this class's entry point before calling base.Dispose.
 */
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {
public class VTFxMemoryFile : RefCountedObject {
  private HandleRef swigCPtr;

  public VTFxMemoryFile(global::System.IntPtr cPtr, bool cMemoryOwn) :
    base(SytavelUnstructGrid_modulePINVOKE.VTFxMemoryFile_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(VTFxMemoryFile obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~VTFxMemoryFile() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before deletion and before base.Dispose runs, so the inherited
          // flag reads false when the base runs.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_VTFxMemoryFile(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public VTFxMemoryFile() : this(SytavelUnstructGrid_modulePINVOKE.new_VTFxMemoryFile__SWIG_0(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null other is passed to the native copy constructor as a zero pointer.
  /// </summary>
  public VTFxMemoryFile(VTFxMemoryFile other) : this(SytavelUnstructGrid_modulePINVOKE.new_VTFxMemoryFile__SWIG_1(VTFxMemoryFile.getCPtr(other)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The array and the byte count are passed to the native call exactly as given; this code does
  /// not compare them.
  /// </summary>
  public void setFromRawData(byte[] data, uint dataSizeInBytes) {
    SytavelUnstructGrid_modulePINVOKE.VTFxMemoryFile_setFromRawData(swigCPtr, data, dataSizeInBytes);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool save(Str filename) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxMemoryFile_save(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
