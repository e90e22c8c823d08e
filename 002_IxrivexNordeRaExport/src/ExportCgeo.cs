/*
 * Wraps a native exporter that is built from an unstructured grid model and one frame index, and
 * `save` writes it to a file. The wrapper holds the native pointer in a `HandleRef` and deletes
 * the native object in `Dispose` or the finalizer, but only when it owns it.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class ExportCgeo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ExportCgeo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ExportCgeo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ExportCgeo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_ExportCgeo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Passes `true` for ownership, so `Dispose` deletes the native exporter later. A null `model`
  /// reaches native code as a zero pointer through `getCPtr`, and no managed check limits
  /// `frameIndex`.
  /// </summary>
  public ExportCgeo(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel model, uint frameIndex) : this(SytavelExport_modulePINVOKE.new_ExportCgeo(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(model), frameIndex), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool save(Str fileName) {
    bool ret = SytavelExport_modulePINVOKE.ExportCgeo_save(swigCPtr, Str.getCPtr(fileName));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
