/*
 * Wraps a native browser object that is opened either from a file name or from a VTFxMemoryFile,
 * and then answers queries about the cases and user text files it holds. The parameterless
 * constructor creates and owns a native object. Every member passes this handle and its arguments
 * to one native entry point, then throws any exception the native side left pending. Cases are
 * addressed either by uint index or by int id, and caseId and caseIndex convert between the two.
 * Str and Image results are new wrappers that own their native data.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {
public class VTFxFileBrowser : IDisposable {
  /// <summary>
  /// Native pointer; HandleRef keeps this wrapper from being collected while a native call that
  /// uses it is running. It is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object. It is cleared before deletion, so
  /// a repeated Dispose cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer. Pass cMemoryOwn false when the native object belongs to someone
  /// else, or Dispose will delete it.
  /// </summary>
  public VTFxFileBrowser(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(VTFxFileBrowser obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs the same Dispose, so an owning wrapper that was never disposed still frees its native
  /// object when it is collected.
  /// </summary>
  ~VTFxFileBrowser() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock stops a Dispose on another thread from deleting the native object twice. After the
    // first call the handle is zero, and later calls only suppress finalization.
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_VTFxFileBrowser(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native browser that this wrapper owns. A pending exception is thrown only after
  /// the handle has been stored in the wrapper.
  /// </summary>
  public VTFxFileBrowser() : this(SytavelUnstructGrid_modulePINVOKE.new_VTFxFileBrowser(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static, so no open browser is needed, only the name; a null Str is passed as a null pointer.
  /// </summary>
  public static bool isVTFxFile(Str fileName) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_isVTFxFile(Str.getCPtr(fileName));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isEncrypted(Str fileName) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_isEncrypted(Str.getCPtr(fileName));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// One of two ways to open this browser; the other overload takes a VTFxMemoryFile. The native
  /// bool result is returned unchanged.
  /// </summary>
  public bool initialize(Str fileName) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_initialize__SWIG_0(swigCPtr, Str.getCPtr(fileName));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool initialize(VTFxMemoryFile vtfxMemFile) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_initialize__SWIG_1(swigCPtr, VTFxMemoryFile.getCPtr(vtfxMemFile));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int CaseCount {
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_CaseCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int VendorId {
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_VendorId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool IsLegacyFile {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_IsLegacyFile_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool IsPasswordValid {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_IsPasswordValid_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The password goes to native code as a Str handle, and a null Str arrives there as a null
  /// pointer.
  /// </summary>
  public void setPassword(Str password) {
    SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_setPassword(swigCPtr, Str.getCPtr(password));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned Str owns its native string; dispose it, or leave it to the finalizer.
  /// </summary>
  public Str caseName(uint caseIndex) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_caseName(swigCPtr, caseIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str caseDescriptionHtml(uint caseIndex) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_caseDescriptionHtml(swigCPtr, caseIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Image caseSnapshot(uint caseIndex) {
    // The pending check runs before wrapping, so no Image wrapper is built when the native call
    // fails.
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_caseSnapshot(swigCPtr, caseIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer gives null. Otherwise the Image is wrapped as owning, and because
    // returnLocalCopy is fixed to false, addRef is called on it before it is returned.
    Image ret = (cPtr == global::System.IntPtr.Zero) ? null : new Image(cPtr, true);
    if(ret!=null) { bool returnLocalCopy = false; if(!returnLocalCopy) ret.addRef(); }
    return ret;
  }

  public int caseId(uint caseIndex) {
    int ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_caseId(swigCPtr, caseIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes an int id and gives back a uint index, the opposite types of caseId.
  /// </summary>
  public uint caseIndex(int caseId) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_caseIndex(swigCPtr, caseId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str readTextFile(Str filename) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_readTextFile(swigCPtr, Str.getCPtr(filename)), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Number of user text files; userTextFileName and userTextFileContent each take an index
  /// alongside this count.
  /// </summary>
  public uint UserTextFileCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_UserTextFileCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str userTextFileName(uint userTextFileIndex) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_userTextFileName(swigCPtr, userTextFileIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str userTextFileContent(uint userTextFileIndex) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_userTextFileContent(swigCPtr, userTextFileIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasValidExpressSignature(Str vendorCode) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_hasValidExpressSignature(swigCPtr, Str.getCPtr(vendorCode));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Hands the caller's PropertySet to the native call by handle rather than by value, and returns
  /// the native bool.
  /// </summary>
  public bool fileInfo(PropertySet properties) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VTFxFileBrowser_fileInfo(swigCPtr, PropertySet.getCPtr(properties));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
