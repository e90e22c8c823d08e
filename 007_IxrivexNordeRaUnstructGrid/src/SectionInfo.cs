/*
 * Wraps a native section record that holds an integer id and a Str name, both read-only once
 * constructed. Each public constructor creates a native object the wrapper owns, and Dispose or
 * the finalizer deletes it at most once. There is no base class to release.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
using System;
using System.Runtime.InteropServices;

public class SectionInfo : IDisposable {
  /// <summary>
  /// Adopts an existing native pointer. With cMemoryOwn false, Dispose only clears the handle and
  /// leaves the native object alive.
  /// </summary>
  public SectionInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(SectionInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SectionInfo() {
    Dispose();
  }

  /// <summary>
  /// Virtual so subclasses can extend it. Ownership is cleared before delete_SectionInfo runs, so a
  /// repeated call, including the finalizer's, never deletes twice.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_SectionInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public SectionInfo() : this(SytavelUnstructGrid_modulePINVOKE.new_SectionInfo__SWIG_0(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public SectionInfo(int id, Str name) : this(SytavelUnstructGrid_modulePINVOKE.new_SectionInfo__SWIG_1(id, Str.getCPtr(name)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copying is done by native code. A null other sends a zero handle through getCPtr.
  /// </summary>
  public SectionInfo(SectionInfo other) : this(SytavelUnstructGrid_modulePINVOKE.new_SectionInfo__SWIG_2(SectionInfo.getCPtr(other)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int Id {
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.SectionInfo_Id_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str Name {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.SectionInfo_Name_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Name.ToString() is called without a null check, so a zero native name pointer makes this throw
  /// NullReferenceException. Example: id 7 gives a string starting "id=7 - name=".
  /// </summary>
  public override string ToString() {
    return "id=" + Id + " - name=" + Name.ToString();
  }
}

}
