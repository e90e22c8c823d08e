// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Export {

using System;
using System.Runtime.InteropServices;

public partial class SytavelExport_modulePINVOKE {
  /// <summary>
  /// The runtime loads "ceeexport" when any entry point here is first called, adding the platform's
  /// prefix and extension. A missing library raises DllNotFoundException at that call, and a
  /// missing export raises EntryPointNotFoundException. No CallingConvention is given, so the
  /// platform default applies: stdcall on 32-bit Windows and the C convention elsewhere.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportCgeo_save")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportCgeo_save(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The U1 return attribute makes the runtime read the native result as one byte, with zero
  /// meaning false and anything else true. Without it, a four-byte Win32 BOOL would be read, and
  /// stray upper bytes could turn false into true. The argument is a HandleRef, so its wrapper
  /// stays reachable until the call returns and its finalizer cannot free the native object
  /// mid-call.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportComponent_initialize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportComponent_initialize(HandleRef jarg1);

  /// <summary>
  /// This query and the component queries after it take no handle, so what they report cannot
  /// depend on any managed wrapper instance, and they can be called before any object exists.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportComponent_isEvaluationVersion")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportComponent_isEvaluationVersion();

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportComponent_isInitialized")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportComponent_isInitialized();

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportComponent_licenseNumber")]
  public static extern int ExportComponent_licenseNumber();

  /// <summary>
  /// Comes back as an unsigned 32-bit value. Storing it in an int would turn values from 2^31
  /// upward negative; for example, 0x80000000 would read as -2147483648.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportComponent_version")]
  public static extern uint ExportComponent_version();

  /// <summary>
  /// Declared as IntPtr, so the runtime neither converts the text nor frees the buffer. With a
  /// string return type it would do both, releasing the buffer with CoTaskMemFree. Turning the
  /// pointer into text is left to the caller.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportComponent_versionString")]
  public static extern IntPtr ExportComponent_versionString();

  /// <summary>
  /// Returns a signed int, while version returns uint, so convert both to one type before comparing
  /// them.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportConstantRemoteModel_dataFormatVersion")]
  public static extern int ExportConstantRemoteModel_dataFormatVersion();

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportConstantRemoteModel_save")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportConstantRemoteModel_save(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportConstantRemoteModel_setDefaultCamera")]
  public static extern void ExportConstantRemoteModel_setDefaultCamera(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The step count is unsigned: an int of -1 cast on the way in arrives as 4294967295, and nothing
  /// in this declaration rejects it.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportConstantRemoteModel_setDefaultParticleTraceStepCount")]
  public static extern void ExportConstantRemoteModel_setDefaultParticleTraceStepCount(HandleRef jarg1, uint jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportConstantRemoteModel_setModel")]
  public static extern void ExportConstantRemoteModel_setModel(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The compression level travels as uint with no range check here, so the caller's value reaches
  /// native code exactly as given.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setCompressionLevel")]
  public static extern void ExportDataSourceVTFx_setCompressionLevel(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The bool argument has no MarshalAs, so it is sent with default marshalling as a four-byte
  /// value, 1 for true and 0 for false.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setCreateSignature")]
  public static extern void ExportDataSourceVTFx_setCreateSignature(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setExportSurfaceOnly")]
  public static extern void ExportDataSourceVTFx_setExportSurfaceOnly(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The password goes over as a handle to a native object, not as a managed string, so no text
  /// conversion happens in this declaration.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setPassword")]
  public static extern void ExportDataSourceVTFx_setPassword(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setRelativeDisplacements")]
  public static extern void ExportDataSourceVTFx_setRelativeDisplacements(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setVendorNameAndApplication")]
  public static extern void ExportDataSourceVTFx_setVendorNameAndApplication(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_setWriteAsciiDataFiles")]
  public static extern void ExportDataSourceVTFx_setWriteAsciiDataFiles(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The __SWIG_0 and __SWIG_1 suffixes bind two native overloads of write to separate entry
  /// points: this one takes three handles after the data source, and the next takes only one.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_write__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportDataSourceVTFx_write__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportDataSourceVTFx_write__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportDataSourceVTFx_write__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unlike the other add calls, which return nothing or a one-byte bool, this one returns an
  /// unsigned 32-bit number.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_addPlotData")]
  public static extern uint ExportVTFx_addPlotData(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_addProperties")]
  public static extern void ExportVTFx_addProperties(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_addResources")]
  public static extern void ExportVTFx_addResources(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_addUserTextFile")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportVTFx_addUserTextFile(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// This overload and the next have identical managed signatures of two HandleRefs, so only the
  /// entry point tells them apart. HandleRef carries just an object and an address, so passing a
  /// handle of the wrong native type compiles and is not caught here.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_appendCase__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportVTFx_appendCase__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_appendCase__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportVTFx_appendCase__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_clearPropertiesAndResources")]
  public static extern void ExportVTFx_clearPropertiesAndResources(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_close")]
  public static extern void ExportVTFx_close(HandleRef jarg1);

  /// <summary>
  /// Same pairing as appendCase: two entry points with equal managed parameter lists, so the
  /// overload is chosen by name alone.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_saveCase__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportVTFx_saveCase__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_saveCase__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ExportVTFx_saveCase__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setCaseDescription")]
  public static extern void ExportVTFx_setCaseDescription(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setCaseName")]
  public static extern void ExportVTFx_setCaseName(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setCompressionLevel")]
  public static extern void ExportVTFx_setCompressionLevel(HandleRef jarg1, uint jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setCreateSignature")]
  public static extern void ExportVTFx_setCreateSignature(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setCustomLogo")]
  public static extern void ExportVTFx_setCustomLogo(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setExportRelativeValues")]
  public static extern void ExportVTFx_setExportRelativeValues(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setPassword")]
  public static extern void ExportVTFx_setPassword(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setRelativeDisplacements")]
  public static extern void ExportVTFx_setRelativeDisplacements(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setSnapshotImage")]
  public static extern void ExportVTFx_setSnapshotImage(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setStartAnimation")]
  public static extern void ExportVTFx_setStartAnimation(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setVendorNameAndApplication")]
  public static extern void ExportVTFx_setVendorNameAndApplication(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setVisiblePartsOnly")]
  public static extern void ExportVTFx_setVisiblePartsOnly(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_ExportVTFx_setWriteAsciiDataFiles")]
  public static extern void ExportVTFx_setWriteAsciiDataFiles(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderPlot2d_addFromPlot2d")]
  public static extern void PropertyBuilderPlot2d_addFromPlot2d(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two signed ints and a double follow the builder handle; all three are blittable and pass
  /// unchanged by value, in that order.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addAnimatedCuttingPlane")]
  public static extern void PropertyBuilderVTFx_addAnimatedCuttingPlane(HandleRef jarg1, int jarg2, int jarg3, double jarg4);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addAnimationFirstFrameDelay")]
  public static extern void PropertyBuilderVTFx_addAnimationFirstFrameDelay(HandleRef jarg1, int jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addAnimationLastFrameDelay")]
  public static extern void PropertyBuilderVTFx_addAnimationLastFrameDelay(HandleRef jarg1, int jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addDefaultFramesPerSecond")]
  public static extern void PropertyBuilderVTFx_addDefaultFramesPerSecond(HandleRef jarg1, double jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addFromModel")]
  public static extern void PropertyBuilderVTFx_addFromModel(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addFromView")]
  public static extern void PropertyBuilderVTFx_addFromView(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addNumberOfParticleTraceAnimationSteps")]
  public static extern void PropertyBuilderVTFx_addNumberOfParticleTraceAnimationSteps(HandleRef jarg1, int jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addStartAnimation")]
  public static extern void PropertyBuilderVTFx_addStartAnimation(HandleRef jarg1, bool jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_PropertyBuilderVTFx_addViewTitle")]
  public static extern void PropertyBuilderVTFx_addViewTitle(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Frees the native object behind the handle and must run at most once per object. The wrapper
  /// Dispose methods, such as Data.Dispose, call their delete only while they own the memory and
  /// zero the handle afterwards.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_ExportCgeo")]
  public static extern void delete_ExportCgeo(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_ExportComponent")]
  public static extern void delete_ExportComponent(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_ExportConstantRemoteModel")]
  public static extern void delete_ExportConstantRemoteModel(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_ExportDataSourceVTFx")]
  public static extern void delete_ExportDataSourceVTFx(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_ExportVTFx")]
  public static extern void delete_ExportVTFx(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_PropertyBuilderPlot2d")]
  public static extern void delete_PropertyBuilderPlot2d(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_delete_PropertyBuilderVTFx")]
  public static extern void delete_PropertyBuilderVTFx(HandleRef jarg1);

  /// <summary>
  /// Constructors return a raw pointer to the native object. The wrapping code must mark it as
  /// owned, or its Dispose never calls the matching delete.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_ExportCgeo")]
  public static extern IntPtr new_ExportCgeo(HandleRef jarg1, uint jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_ExportConstantRemoteModel")]
  public static extern IntPtr new_ExportConstantRemoteModel();

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_ExportDataSourceVTFx")]
  public static extern IntPtr new_ExportDataSourceVTFx(HandleRef jarg1);

  /// <summary>
  /// Two constructor overloads: both start with an int and a handle, and the second adds a trailing
  /// bool.
  /// </summary>
  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_ExportVTFx__SWIG_0")]
  public static extern IntPtr new_ExportVTFx__SWIG_0(int jarg1, HandleRef jarg2);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_ExportVTFx__SWIG_1")]
  public static extern IntPtr new_ExportVTFx__SWIG_1(int jarg1, HandleRef jarg2, bool jarg3);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_PropertyBuilderPlot2d")]
  public static extern IntPtr new_PropertyBuilderPlot2d(HandleRef jarg1);

  [DllImport("ceeexport", EntryPoint="CSharp_SytavelExport_module_new_PropertyBuilderVTFx")]
  public static extern IntPtr new_PropertyBuilderVTFx(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Holds at most one pending exception per thread. It is a separate class from the one in the
  /// geometry module, so each module keeps its own slots.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// Give this no initializer: a ThreadStatic initializer runs only on the first thread that
    /// touches the class, and every other thread would still start from null.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// Overwrites whatever is already pending on this thread; the earlier exception is dropped, not
    /// chained.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Reads and clears in one step, so a second call on the same thread returns null, and Pending
    /// stays false until Set is called again.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
