/*
 * Wraps a reference-counted native in-memory file. A constructor creates an empty file or copies
 * another one, setFromRawData loads bytes into it, and save writes it to a named file and returns
 * the native bool. The object can be handed to VTFxFileBrowser.initialize by handle.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;

public
class VTFxMemoryFile : Ixrivex.SelvaVan.RefCountedObject {
  private new System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by the upcast call. This class keeps the
  /// original pointer in its own swigCPtr, which hides the base field.
  /// </summary>
  public VTFxMemoryFile(System.IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.VTFxMemoryFile_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(VTFxMemoryFile obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes through delete_VTFxMemoryFile only when the object is owned, and clears the inherited
  /// ownership flag first. It then always calls base.Dispose inside the same lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_VTFxMemoryFile(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public VTFxMemoryFile() : this(ugPINVOKE.new_VTFxMemoryFile__SWIG_0(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copies other through the native copy entry point and owns the copy.
  /// </summary>
  public VTFxMemoryFile(VTFxMemoryFile other) : this(ugPINVOKE.new_VTFxMemoryFile__SWIG_1(VTFxMemoryFile.getCPtr(other)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The array and the byte count go to the native call unchanged.
  /// </summary>
  public void setFromRawData(byte[] data, uint dataSizeInBytes) {
    ugPINVOKE.VTFxMemoryFile_setFromRawData(swigCPtr, data, dataSizeInBytes);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool save(Str filename) {
    bool ret = ugPINVOKE.VTFxMemoryFile_save(swigCPtr, Str.getCPtr(filename));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
