/*
 * Declares the native entry points behind the wrapper classes, and the per-thread channel that
 * turns native errors into managed exceptions. Every import binds by EntryPoint to the library
 * named in CEENVISION_DLL_NAME. Object arguments travel as HandleRef, returned objects as nint,
 * and enums as int. Native code can call the delegates registered by SWIGExceptionHelper and
 * SWIGStringHelper, which store an exception for the current thread in SWIGPendingException. Each
 * wrapper checks Pending right after its native call and throws what Retrieve returns. Retrieve
 * also empties the slot, so the error surfaces once, on the thread that made the call.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {

partial class ugPINVOKE {

  /// <summary>
  /// Holds at most one exception per thread between a native call and the wrapper's check. A later
  /// Set before Retrieve replaces the earlier exception.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadLocal gives each thread its own slot, so an error raised on one thread is never thrown
    /// on another. A new thread starts with null.
    /// </summary>
    private static System.Threading.ThreadLocal<Exception> swigPendingException = new System.Threading.ThreadLocal<Exception>();

    public SWIGPendingException(string message) : base(message) {
    }

    /// <summary>
    /// True when the current thread's slot is non-null. Reading it does not clear the slot.
    /// </summary>
    public static bool Pending {
      get {
        bool pending = false;
        if (swigPendingException.Value != null)
          pending = true;
        return pending;
      } 
    }

    /// <summary>
    /// Overwrites any exception still pending on this thread, so only the latest one survives until
    /// Retrieve.
    /// </summary>
    public static void Set(Exception e) {
      swigPendingException.Value = e;
    }

    /// <summary>
    /// Returns the current thread's exception, or null when none is pending.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      if (swigPendingException.Value != null) {
        e = swigPendingException.Value;
        // Clearing the slot keeps the same error from being thrown again after the next native
        // call.
        swigPendingException.Value = null;
      } 
      return e;
    }
  }

  /// <summary>
  /// Registers two callbacks with the native library so it can report out-of-memory and
  /// index-out-of-range errors. These become pending OutOfMemoryException and
  /// IndexOutOfRangeException objects.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Signatures that native code calls with a message string.
    /// </summary>
    public delegate void SWIGDelegateOutOfMemoryException(string message);
    public delegate void SWIGDelegateIndexOutOfRangeException(string message);

    /// <summary>
    /// Static fields keep the delegates reachable for the life of the process. Otherwise the
    /// garbage collector could collect a delegate whose function pointer native code still holds.
    /// </summary>
    static SWIGDelegateOutOfMemoryException outOfMemoryDelegate = new SWIGDelegateOutOfMemoryException(SetPendingOutOfMemoryException);
    static SWIGDelegateIndexOutOfRangeException indexOutOfRangeDelegate = new SWIGDelegateIndexOutOfRangeException(SetPendingIndexOutOfRangeException);

    /// <summary>
    /// These two imports state StdCall explicitly, while the later entry points use the platform
    /// default calling convention.
    /// </summary>
    [DllImport(CEENVISION_DLL_NAME, CallingConvention = CallingConvention.StdCall)]
    public static extern void SWIGRegisterOutOfMemoryException(SWIGDelegateOutOfMemoryException outOfMemoryDelegate);
    [DllImport(CEENVISION_DLL_NAME, CallingConvention = CallingConvention.StdCall)]
    public static extern void SWIGRegisterIndexOutOfRangeException(SWIGDelegateIndexOutOfRangeException indexOutOfRangeDelegate);

    /// <summary>
    /// Only stores the exception. The throw happens later, in the wrapper, after the native call
    /// has returned.
    /// </summary>
    static void SetPendingOutOfMemoryException(string message) {
      SWIGPendingException.Set(new System.OutOfMemoryException(message));
    }

    /// <summary>
    /// Same deferral as above, for index errors.
    /// </summary>
    static void SetPendingIndexOutOfRangeException(string message) {
      SWIGPendingException.Set(new System.IndexOutOfRangeException(message));
    }

    /// <summary>
    /// Runs once, before the class is first used, and hands both delegates to native code.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterOutOfMemoryException(outOfMemoryDelegate);
      SWIGRegisterIndexOutOfRangeException(indexOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating this instance runs the static constructor above, so the callbacks are registered when
  /// ugPINVOKE initializes its static fields.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// Lets native code report a general error with a message, which becomes a pending
  /// ApplicationException.
  /// </summary>
  public class SWIGStringHelper {

    public delegate void SWIGStringDelegate(string message);
    /// <summary>
    /// Kept in a static field for the same reason as the exception delegates.
    /// </summary>
    static SWIGStringDelegate stringDelegate = new SWIGStringDelegate(SetPendingApplicationException);

    [DllImport(CEENVISION_DLL_NAME, CallingConvention = CallingConvention.StdCall)]
    public static extern void SWIGRegisterStringCallback(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// Wraps the message in an ApplicationException and stores it for the current thread.
    /// </summary>
    static void SetPendingApplicationException (string message) {
      SWIGPendingException.Set(new System.ApplicationException(message));
    }

    /// <summary>
    /// Registers the string callback once, when the class is first used.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback(stringDelegate);
    }
  }

  /// <summary>
  /// Same pattern as swigExceptionHelper: the instance exists to trigger the registration.
  /// </summary>
  protected static SWIGStringHelper swigStringHelper = new SWIGStringHelper();
  /// <summary>
  /// Library name for every DllImport here. The runtime resolves it to a platform library file, so
  /// changing it changes which binary every call loads.
  /// </summary>
  const string CEENVISION_DLL_NAME = "SelvaVan-12";

  /// <summary>
  /// Converts a VectorSettings pointer to the pointer form used by the base class. The constructor
  /// passes the result to RefCountedObject.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_SWIGUpcast")]
  public static extern nint VectorSettings_SWIGUpcast(nint jarg1);
  /// <summary>
  /// Called only from VectorSettings.Dispose while the wrapper owns the object. HandleRef keeps the
  /// wrapper alive until the call returns.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_delete_VectorSettings")]
  public static extern void delete_VectorSettings(global::System.Runtime.InteropServices.HandleRef jarg1);
  /// <summary>
  /// The ScaleMode travels as an int, matching the enum cast in setScaleFactor.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setScaleFactor")]
  public static extern void VectorSettings_setScaleFactor(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2, double jarg3);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_simpleVectorNullVectorPointSize")]
  public static extern int VectorSettings_simpleVectorNullVectorPointSize(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setSimpleVectorNullVectorPointSize")]
  public static extern void VectorSettings_setSimpleVectorNullVectorPointSize(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_vectorType")]
  public static extern int VectorSettings_vectorType(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setVectorType")]
  public static extern void VectorSettings_setVectorType(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);
  /// <summary>
  /// A bool without MarshalAs uses the default 4-byte Win32 BOOL marshalling, for both returns and
  /// arguments in these imports.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_drawNullVectors")]
  public static extern bool VectorSettings_drawNullVectors(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setDrawNullVectors")]
  public static extern void VectorSettings_setDrawNullVectors(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setClampingRange")]
  public static extern void VectorSettings_setClampingRange(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2, double jarg3);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_disableClamping")]
  public static extern void VectorSettings_disableClamping(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setLengthFilteringRange")]
  public static extern void VectorSettings_setLengthFilteringRange(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2, double jarg3);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_disableLengthFiltering")]
  public static extern void VectorSettings_disableLengthFiltering(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_drawSkipBy")]
  public static extern uint VectorSettings_drawSkipBy(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setDrawSkipBy")]
  public static extern void VectorSettings_setDrawSkipBy(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_drawMaximumCount")]
  public static extern uint VectorSettings_drawMaximumCount(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setDrawMaximumCount")]
  public static extern void VectorSettings_setDrawMaximumCount(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_projectVectorsOnSurface")]
  public static extern bool VectorSettings_projectVectorsOnSurface(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_setProjectVectorsOnSurface")]
  public static extern void VectorSettings_setProjectVectorsOnSurface(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);
  /// <summary>
  /// Returned as an int and cast to ScaleMode by the wrapper.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_VectorScaleMode_get")]
  public static extern int VectorSettings_VectorScaleMode_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ScaleFactor_get")]
  public static extern double VectorSettings_ScaleFactor_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_VectorColorMode_get")]
  public static extern int VectorSettings_VectorColorMode_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_VectorColorMode_set")]
  public static extern void VectorSettings_VectorColorMode_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);
  /// <summary>
  /// Returns a pointer to the colour, which the getter wraps without ownership.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_SingleVectorColor_get")]
  public static extern nint VectorSettings_SingleVectorColor_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_SingleVectorColor_set")]
  public static extern void VectorSettings_SingleVectorColor_set(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ArrowShaftRelativeRadius_get")]
  public static extern double VectorSettings_ArrowShaftRelativeRadius_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ArrowShaftRelativeRadius_set")]
  public static extern void VectorSettings_ArrowShaftRelativeRadius_set(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ArrowHeadRelativeRadius_get")]
  public static extern double VectorSettings_ArrowHeadRelativeRadius_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ArrowHeadRelativeRadius_set")]
  public static extern void VectorSettings_ArrowHeadRelativeRadius_set(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ArrowHeadRelativeLength_get")]
  public static extern double VectorSettings_ArrowHeadRelativeLength_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ArrowHeadRelativeLength_set")]
  public static extern void VectorSettings_ArrowHeadRelativeLength_set(global::System.Runtime.InteropServices.HandleRef jarg1, double jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_IsClampingEnabled_get")]
  public static extern bool VectorSettings_IsClampingEnabled_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ClampingRangeMinimum_get")]
  public static extern double VectorSettings_ClampingRangeMinimum_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ClampingRangeMaximum_get")]
  public static extern double VectorSettings_ClampingRangeMaximum_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_IsLengthFilteringEnabled_get")]
  public static extern bool VectorSettings_IsLengthFilteringEnabled_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_LengthFilteringMinimum_get")]
  public static extern double VectorSettings_LengthFilteringMinimum_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_LengthFilteringMaximum_get")]
  public static extern double VectorSettings_LengthFilteringMaximum_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ResultInLocalCoordinates_get")]
  public static extern bool VectorSettings_ResultInLocalCoordinates_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ResultInLocalCoordinates_set")]
  public static extern void VectorSettings_ResultInLocalCoordinates_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_SimpleVectorLineWidth_get")]
  public static extern int VectorSettings_SimpleVectorLineWidth_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_SimpleVectorLineWidth_set")]
  public static extern void VectorSettings_SimpleVectorLineWidth_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_VectorDrawMode_get")]
  public static extern int VectorSettings_VectorDrawMode_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_VectorDrawMode_set")]
  public static extern void VectorSettings_VectorDrawMode_set(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ShowInteriorVectors_get")]
  public static extern bool VectorSettings_ShowInteriorVectors_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VectorSettings_ShowInteriorVectors_set")]
  public static extern void VectorSettings_ShowInteriorVectors_set(global::System.Runtime.InteropServices.HandleRef jarg1, bool jarg2);
  /// <summary>
  /// Creates an empty memory file and returns its pointer; the wrapper takes ownership.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_new_VTFxMemoryFile__SWIG_0")]
  public static extern nint new_VTFxMemoryFile__SWIG_0();
  /// <summary>
  /// Copy-constructor entry point; the source is passed by handle.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_new_VTFxMemoryFile__SWIG_1")]
  public static extern nint new_VTFxMemoryFile__SWIG_1(global::System.Runtime.InteropServices.HandleRef jarg1);
  /// <summary>
  /// Same role as VectorSettings_SWIGUpcast, for VTFxMemoryFile.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxMemoryFile_SWIGUpcast")]
  public static extern nint VTFxMemoryFile_SWIGUpcast(nint jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_delete_VTFxMemoryFile")]
  public static extern void delete_VTFxMemoryFile(global::System.Runtime.InteropServices.HandleRef jarg1);
  /// <summary>
  /// The byte array is marshalled in one direction only, as a pointer to 1-byte elements. The byte
  /// count travels in the uint argument.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxMemoryFile_setFromRawData")]
  public static extern void VTFxMemoryFile_setFromRawData(global::System.Runtime.InteropServices.HandleRef jarg1, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType=global::System.Runtime.InteropServices.UnmanagedType.I1, SizeParamIndex=1)]byte[] jarg2, uint jarg3);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxMemoryFile_save")]
  public static extern bool VTFxMemoryFile_save(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  /// <summary>
  /// Returns a new native browser, which the parameterless VTFxFileBrowser constructor owns.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_new_VTFxFileBrowser")]
  public static extern nint new_VTFxFileBrowser();
  /// <summary>
  /// The static members take only the file-name handle, with no object handle.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_isVTFxFile")]
  public static extern bool VTFxFileBrowser_isVTFxFile(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_isEncrypted")]
  public static extern bool VTFxFileBrowser_isEncrypted(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_initialize__SWIG_0")]
  public static extern bool VTFxFileBrowser_initialize__SWIG_0(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  /// <summary>
  /// Memory-file overload; the VTFxMemoryFile is passed by its handle.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_initialize__SWIG_1")]
  public static extern bool VTFxFileBrowser_initialize__SWIG_1(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_setPassword")]
  public static extern void VTFxFileBrowser_setPassword(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  /// <summary>
  /// The browser methods wrap these returned Str pointers with ownership.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_caseName")]
  public static extern nint VTFxFileBrowser_caseName(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_caseDescriptionHtml")]
  public static extern nint VTFxFileBrowser_caseDescriptionHtml(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  /// <summary>
  /// May return zero, which caseSnapshot maps to null.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_caseSnapshot")]
  public static extern nint VTFxFileBrowser_caseSnapshot(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_caseId")]
  public static extern int VTFxFileBrowser_caseId(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_caseIndex")]
  public static extern uint VTFxFileBrowser_caseIndex(global::System.Runtime.InteropServices.HandleRef jarg1, int jarg2);
  /// <summary>
  /// The count comes back as an int, while the index entry points take uint.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_CaseCount_get")]
  public static extern int VTFxFileBrowser_CaseCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_VendorId_get")]
  public static extern int VTFxFileBrowser_VendorId_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_IsLegacyFile_get")]
  public static extern bool VTFxFileBrowser_IsLegacyFile_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_IsPasswordValid_get")]
  public static extern bool VTFxFileBrowser_IsPasswordValid_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  /// <summary>
  /// The file name goes in and the content comes back, both as Str pointers.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_readTextFile")]
  public static extern nint VTFxFileBrowser_readTextFile(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_userTextFileName")]
  public static extern nint VTFxFileBrowser_userTextFileName(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_userTextFileContent")]
  public static extern nint VTFxFileBrowser_userTextFileContent(global::System.Runtime.InteropServices.HandleRef jarg1, uint jarg2);
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_UserTextFileCount_get")]
  public static extern uint VTFxFileBrowser_UserTextFileCount_get(global::System.Runtime.InteropServices.HandleRef jarg1);
  /// <summary>
  /// The vendor code goes in as a Str handle, and the answer is a bool.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_hasValidExpressSignature")]
  public static extern bool VTFxFileBrowser_hasValidExpressSignature(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  /// <summary>
  /// The PropertySet crosses by handle, so native code receives the caller's object itself.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_VTFxFileBrowser_fileInfo")]
  public static extern bool VTFxFileBrowser_fileInfo(global::System.Runtime.InteropServices.HandleRef jarg1, global::System.Runtime.InteropServices.HandleRef jarg2);
  /// <summary>
  /// Called from VTFxFileBrowser.Dispose only while that wrapper owns the object.
  /// </summary>
  [DllImport(CEENVISION_DLL_NAME, EntryPoint="CSharp_delete_VTFxFileBrowser")]
  public static extern void delete_VTFxFileBrowser(global::System.Runtime.InteropServices.HandleRef jarg1);
}

}
