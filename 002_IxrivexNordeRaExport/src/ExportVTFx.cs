/*
 * Wraps a native VTFx case exporter created from an unstructured grid model and an export type,
 * optionally forcing an identical database. Callers add property sets, image resources, plot data
 * and user text files, and set case metadata, a snapshot image, a logo and output options. They
 * then save or append a case, either to a file name or to a `VTFxMemoryFile`. Every method
 * forwards its arguments to the native object and rethrows any exception native code left pending,
 * so failures come back either as `false` or as an exception. The managed class holds only the
 * native pointer and an ownership flag, so all export state lives in the native object.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class ExportVTFx : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer. With `cMemoryOwn` set to `false`, `Dispose` only clears the
  /// handle and leaves the native exporter alone.
  /// </summary>
  public ExportVTFx(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero `HandleRef` for null, so native calls receive a null pointer instead of the
  /// managed side throwing.
  /// </summary>
  public static HandleRef getCPtr(ExportVTFx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ExportVTFx() {
    Dispose();
  }

  /// <summary>
  /// If the native delete throws, the handle is not yet zeroed and `SuppressFinalize` is skipped,
  /// so the finalizer runs `Dispose` again. Because `swigCMemOwn` was already cleared, that second
  /// pass only zeroes the handle and does not delete twice.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_ExportVTFx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The enum is cast to int, so the numbers in `ExportType` are exactly what native code receives.
  /// This overload maps to a different native constructor from the one taking
  /// `forceIdenticalDatabase`.
  /// </summary>
  public ExportVTFx(ExportType type, Ixrivex.NordeRa.UnstructGrid.UnstructGridModel model) : this(SytavelExport_modulePINVOKE.new_ExportVTFx__SWIG_0((int)type, Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(model)), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public ExportVTFx(ExportType type, Ixrivex.NordeRa.UnstructGrid.UnstructGridModel model, bool forceIdenticalDatabase) : this(SytavelExport_modulePINVOKE.new_ExportVTFx__SWIG_1((int)type, Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(model), forceIdenticalDatabase), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addProperties(PropertySetCollection properties) {
    SytavelExport_modulePINVOKE.ExportVTFx_addProperties(swigCPtr, PropertySetCollection.getCPtr(properties));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addResources(ImageResources resources) {
    SytavelExport_modulePINVOKE.ExportVTFx_addResources(swigCPtr, ImageResources.getCPtr(resources));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearPropertiesAndResources() {
    SytavelExport_modulePINVOKE.ExportVTFx_clearPropertiesAndResources(swigCPtr);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the `uint` the native call yields. Variable names and value arrays are passed as
  /// separate native collections, and the managed side does not check that their counts match.
  /// </summary>
  public uint addPlotData(Str plotName, StrArr variableNames, ArrDoubleArr variableValues) {
    uint ret = SytavelExport_modulePINVOKE.ExportVTFx_addPlotData(swigCPtr, Str.getCPtr(plotName), StrArr.getCPtr(variableNames), ArrDoubleArr.getCPtr(variableValues));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setVendorNameAndApplication(Str vendorName, Str vendorApplication) {
    SytavelExport_modulePINVOKE.ExportVTFx_setVendorNameAndApplication(swigCPtr, Str.getCPtr(vendorName), Str.getCPtr(vendorApplication));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setSnapshotImage(Image snapshotImage) {
    SytavelExport_modulePINVOKE.ExportVTFx_setSnapshotImage(swigCPtr, Image.getCPtr(snapshotImage));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCaseName(Str name) {
    SytavelExport_modulePINVOKE.ExportVTFx_setCaseName(swigCPtr, Str.getCPtr(name));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCaseDescription(Str description) {
    SytavelExport_modulePINVOKE.ExportVTFx_setCaseDescription(swigCPtr, Str.getCPtr(description));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// `position` is cast to int, so `OverlayPosition` values 0 to 3 are passed as those numbers. An
  /// out-of-range int cast to the enum would also pass through unchecked.
  /// </summary>
  public void setCustomLogo(Image logoImage, OverlayPosition position) {
    SytavelExport_modulePINVOKE.ExportVTFx_setCustomLogo(swigCPtr, Image.getCPtr(logoImage), (int)position);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setVisiblePartsOnly(bool on) {
    SytavelExport_modulePINVOKE.ExportVTFx_setVisiblePartsOnly(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setStartAnimation(bool on) {
    SytavelExport_modulePINVOKE.ExportVTFx_setStartAnimation(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// No range check is made here; the `uint` is forwarded as is.
  /// </summary>
  public void setCompressionLevel(uint compressionLevel) {
    SytavelExport_modulePINVOKE.ExportVTFx_setCompressionLevel(swigCPtr, compressionLevel);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPassword(Str password) {
    SytavelExport_modulePINVOKE.ExportVTFx_setPassword(swigCPtr, Str.getCPtr(password));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCreateSignature(bool on) {
    SytavelExport_modulePINVOKE.ExportVTFx_setCreateSignature(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setExportRelativeValues(bool on) {
    SytavelExport_modulePINVOKE.ExportVTFx_setExportRelativeValues(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setWriteAsciiDataFiles(bool on) {
    SytavelExport_modulePINVOKE.ExportVTFx_setWriteAsciiDataFiles(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setRelativeDisplacements(bool on) {
    SytavelExport_modulePINVOKE.ExportVTFx_setRelativeDisplacements(swigCPtr, on);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The bool comes straight from the native call; a pending native exception is rethrown instead
  /// of returning.
  /// </summary>
  public bool addUserTextFile(Str filename, Str content) {
    bool ret = SytavelExport_modulePINVOKE.ExportVTFx_addUserTextFile(swigCPtr, Str.getCPtr(filename), Str.getCPtr(content));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This is the file-name overload; the `VTFxMemoryFile` overload below uses a separate native
  /// entry point.
  /// </summary>
  public bool saveCase(Str fileName) {
    bool ret = SytavelExport_modulePINVOKE.ExportVTFx_saveCase__SWIG_0(swigCPtr, Str.getCPtr(fileName));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool appendCase(Str fileName) {
    bool ret = SytavelExport_modulePINVOKE.ExportVTFx_appendCase__SWIG_0(swigCPtr, Str.getCPtr(fileName));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Leaves `swigCPtr` and the ownership flag untouched, so `Dispose` still deletes the native
  /// exporter afterwards when it is owned.
  /// </summary>
  public void close() {
    SytavelExport_modulePINVOKE.ExportVTFx_close(swigCPtr);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload targets an in-memory VTFx file instead of a path. A null memory file reaches
  /// native code as a zero pointer.
  /// </summary>
  public bool saveCase(Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile vtfxMemoryFile) {
    bool ret = SytavelExport_modulePINVOKE.ExportVTFx_saveCase__SWIG_1(swigCPtr, Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile.getCPtr(vtfxMemoryFile));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool appendCase(Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile vtfxMemoryFile) {
    bool ret = SytavelExport_modulePINVOKE.ExportVTFx_appendCase__SWIG_1(swigCPtr, Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile.getCPtr(vtfxMemoryFile));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Values are explicit because they are cast to int and passed to the native constructor.
  /// </summary>
  public enum ExportType {
    DISPLAY_MODEL_ONLY = 0,
    FULL_DATA_MODEL = 1
  }

  /// <summary>
  /// `setCustomLogo` passes these explicit values 0 to 3 to native code as ints.
  /// </summary>
  public enum OverlayPosition {
    TOP_LEFT = 0,
    TOP_RIGHT = 1,
    BOTTOM_LEFT = 2,
    BOTTOM_RIGHT = 3
  }
}
}
