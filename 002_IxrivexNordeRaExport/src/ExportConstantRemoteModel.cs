/*
 * Builds a native remote-model exporter. It is created with the parameterless constructor, given a
 * model, a default camera and a particle trace step count through the setters, and written by
 * `save` with an output folder. The managed class keeps only the pointer and the ownership flag,
 * so every value set lives in the native object. The managed code enforces no call order.
 * `dataFormatVersion` is static and needs no instance.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class ExportConstantRemoteModel : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ExportConstantRemoteModel(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ExportConstantRemoteModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ExportConstantRemoteModel() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_ExportConstantRemoteModel(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The native object is created with ownership set to `true`, so `Dispose` or the finalizer
  /// deletes it.
  /// </summary>
  public ExportConstantRemoteModel() : this(SytavelExport_modulePINVOKE.new_ExportConstantRemoteModel(), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static int dataFormatVersion() {
    int ret = SytavelExport_modulePINVOKE.ExportConstantRemoteModel_dataFormatVersion();
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null model is forwarded as a zero pointer by `getCPtr`; no managed check rejects it.
  /// </summary>
  public void setModel(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel model) {
    SytavelExport_modulePINVOKE.ExportConstantRemoteModel_setModel(swigCPtr, Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(model));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDefaultCamera(Ixrivex.NordeRa.Visualization.Camera camera) {
    SytavelExport_modulePINVOKE.ExportConstantRemoteModel_setDefaultCamera(swigCPtr, Ixrivex.NordeRa.Visualization.Camera.getCPtr(camera));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The unsigned count is forwarded unchanged, so zero reaches native code as zero.
  /// </summary>
  public void setDefaultParticleTraceStepCount(uint stepCount) {
    SytavelExport_modulePINVOKE.ExportConstantRemoteModel_setDefaultParticleTraceStepCount(swigCPtr, stepCount);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native result as a bool, and throws instead if the native side left a pending
  /// exception.
  /// </summary>
  public bool save(Str outputFolder) {
    bool ret = SytavelExport_modulePINVOKE.ExportConstantRemoteModel_save(swigCPtr, Str.getCPtr(outputFolder));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
