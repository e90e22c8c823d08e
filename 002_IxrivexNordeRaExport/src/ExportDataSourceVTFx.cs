/*
 * Writes a data source to a VTFx file through a native exporter. The constructor wraps a new
 * native object for the given data source. The setters forward vendor details, compression level,
 * password, signature, ASCII data files, surface-only output and relative displacements to that
 * object, and one of the two `write` overloads then produces the file. Each call checks for a
 * pending native exception and rethrows it in managed code, so errors surface as exceptions while
 * `write` still reports success as a bool.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class ExportDataSourceVTFx : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer, and `cMemoryOwn` decides whether `Dispose` deletes it. Pass
  /// `false` for a pointer whose lifetime is managed elsewhere.
  /// </summary>
  public ExportDataSourceVTFx(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ExportDataSourceVTFx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ExportDataSourceVTFx() {
    Dispose();
  }

  /// <summary>
  /// The lock serializes concurrent `Dispose` calls, and the zeroed handle turns later calls into
  /// no-ops. `SuppressFinalize` keeps the finalizer from repeating the work.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_ExportDataSourceVTFx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ExportDataSourceVTFx(Ixrivex.NordeRa.UnstructGrid.DataSource dataSource) : this(SytavelExport_modulePINVOKE.new_ExportDataSourceVTFx(Ixrivex.NordeRa.UnstructGrid.DataSource.getCPtr(dataSource)), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setVendorNameAndApplication(Str vendorName, Str vendorApplication) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setVendorNameAndApplication(swigCPtr, Str.getCPtr(vendorName), Str.getCPtr(vendorApplication));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The managed side applies no range check; the `uint` is forwarded as is.
  /// </summary>
  public void setCompressionLevel(uint compressionLevel) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setCompressionLevel(swigCPtr, compressionLevel);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPassword(Str password) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setPassword(swigCPtr, Str.getCPtr(password));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCreateSignature(bool on) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setCreateSignature(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setWriteAsciiDataFiles(bool on) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setWriteAsciiDataFiles(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setExportSurfaceOnly(bool on) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setExportSurfaceOnly(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setRelativeDisplacements(bool on) {
    SytavelExport_modulePINVOKE.ExportDataSourceVTFx_setRelativeDisplacements(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload passes a list of state ids and a `DataStateSpec` along with the file name. Null
  /// arguments become zero pointers via `getCPtr`.
  /// </summary>
  public bool write(IntArr stateIds, Ixrivex.NordeRa.UnstructGrid.DataStateSpec spec, Str fileName) {
    bool ret = SytavelExport_modulePINVOKE.ExportDataSourceVTFx_write__SWIG_0(swigCPtr, IntArr.getCPtr(stateIds), Ixrivex.NordeRa.UnstructGrid.DataStateSpec.getCPtr(spec), Str.getCPtr(fileName));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload takes only the file name and maps to a separate native entry point from the
  /// three-argument form.
  /// </summary>
  public bool write(Str fileName) {
    bool ret = SytavelExport_modulePINVOKE.ExportDataSourceVTFx_write__SWIG_1(swigCPtr, Str.getCPtr(fileName));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}
}
