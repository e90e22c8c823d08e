/*
 * Wraps a native file-browser object behind a handle. The parameterless constructor creates the
 * native object and takes ownership, and every instance method passes swigCPtr with its arguments
 * to a ugPINVOKE entry point. After each native call the wrapper checks SWIGPendingException and
 * rethrows any exception stored during that call, before it returns the result. Two static queries
 * need only a file name. An instance works on a file name or a VTFxMemoryFile given to an
 * initialize overload, then answers questions about cases, user text files, signatures and file
 * info. Dispose, or the finalizer, deletes the native object once if this wrapper owns it.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;

public
class VTFxFileBrowser : global::System.IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. Passing the HandleRef keeps this object reachable
  /// until each native call returns. It is reset to a zero pointer once disposed.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. It is cleared before the delete, so the
  /// object is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer, and cMemoryOwn says whether Dispose deletes it. Pass false for
  /// objects owned elsewhere, or they will be deleted while their owner still uses them.
  /// </summary>
  public VTFxFileBrowser(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument gives a HandleRef with a zero pointer, so native code receives a null pointer
  /// instead of a managed exception being thrown here.
  /// </summary>
  public static System.Runtime.InteropServices.HandleRef getCPtr(VTFxFileBrowser obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path: disposing is false, but an owned native object is still deleted.
  /// </summary>
  ~VTFxFileBrowser() {
    Dispose(false);
  }

  /// <summary>
  /// SuppressFinalize after the release stops the finalizer from running Dispose a second time.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The body runs under lock(this), so concurrent Dispose calls and the finalizer cannot both
  /// delete. A zero handle means the object is already disposed and is skipped. A non-owning
  /// wrapper only drops its pointer. The disposing flag is not read here.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_VTFxFileBrowser(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates the native object and owns it. A pending native error becomes an exception thrown out
  /// of the constructor.
  /// </summary>
  public VTFxFileBrowser() : this(ugPINVOKE.new_VTFxFileBrowser(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static, so it works from the file name alone and needs no initialized instance.
  /// </summary>
  public static bool isVTFxFile(Str fileName) {
    bool ret = ugPINVOKE.VTFxFileBrowser_isVTFxFile(Str.getCPtr(fileName));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isEncrypted(Str fileName) {
    bool ret = ugPINVOKE.VTFxFileBrowser_isEncrypted(Str.getCPtr(fileName));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool initialize(Str fileName) {
    bool ret = ugPINVOKE.VTFxFileBrowser_initialize__SWIG_0(swigCPtr, Str.getCPtr(fileName));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool initialize(VTFxMemoryFile vtfxMemFile) {
    bool ret = ugPINVOKE.VTFxFileBrowser_initialize__SWIG_1(swigCPtr, VTFxMemoryFile.getCPtr(vtfxMemFile));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPassword(Str password) {
    ugPINVOKE.VTFxFileBrowser_setPassword(swigCPtr, Str.getCPtr(password));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned pointer is wrapped with ownership set, so the string is released with that Str
  /// wrapper. The same holds for the other methods that return Str.
  /// </summary>
  public Str caseName(uint caseIndex) {
    Str ret = new Str(ugPINVOKE.VTFxFileBrowser_caseName(swigCPtr, caseIndex), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str caseDescriptionHtml(uint caseIndex) {
    Str ret = new Str(ugPINVOKE.VTFxFileBrowser_caseDescriptionHtml(swigCPtr, caseIndex), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the Str methods, a zero pointer gives null rather than a wrapper, and the pending check
  /// runs before any wrapper exists. A non-null pointer is wrapped with ownership, and addRef is
  /// called on the new wrapper.
  /// </summary>
  public Image caseSnapshot(uint caseIndex) {
    IntPtr cPtr = ugPINVOKE.VTFxFileBrowser_caseSnapshot(swigCPtr, caseIndex);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    Image ret = null;
    if (cPtr != System.IntPtr.Zero) {
      ret = new Image(cPtr, true);
      ret.addRef();
    }
    return ret;
  }

  public int caseId(uint caseIndex) {
    int ret = ugPINVOKE.VTFxFileBrowser_caseId(swigCPtr, caseIndex);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes an int id and returns a uint index, the opposite direction of caseId.
  /// </summary>
  public uint caseIndex(int caseId) {
    uint ret = ugPINVOKE.VTFxFileBrowser_caseIndex(swigCPtr, caseId);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This is an int, while the per-case methods take uint. For example, CaseCount 3 means indices
  /// 0u, 1u and 2u, and the loop variable needs a cast.
  /// </summary>
  public int CaseCount { get {
    int ret = ugPINVOKE.VTFxFileBrowser_CaseCount_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public int VendorId { get {
    int ret = ugPINVOKE.VTFxFileBrowser_VendorId_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool IsLegacyFile { get {
    bool ret = ugPINVOKE.VTFxFileBrowser_IsLegacyFile_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool IsPasswordValid { get {
    bool ret = ugPINVOKE.VTFxFileBrowser_IsPasswordValid_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public Str readTextFile(Str filename) {
    Str ret = new Str(ugPINVOKE.VTFxFileBrowser_readTextFile(swigCPtr, Str.getCPtr(filename)), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str userTextFileName(uint userTextFileIndex) {
    Str ret = new Str(ugPINVOKE.VTFxFileBrowser_userTextFileName(swigCPtr, userTextFileIndex), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str userTextFileContent(uint userTextFileIndex) {
    Str ret = new Str(ugPINVOKE.VTFxFileBrowser_userTextFileContent(swigCPtr, userTextFileIndex), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint UserTextFileCount { get {
    uint ret = ugPINVOKE.VTFxFileBrowser_UserTextFileCount_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool hasValidExpressSignature(Str vendorCode) {
    bool ret = ugPINVOKE.VTFxFileBrowser_hasValidExpressSignature(swigCPtr, Str.getCPtr(vendorCode));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool fileInfo(PropertySet properties) {
    bool ret = ugPINVOKE.VTFxFileBrowser_fileInfo(swigCPtr, PropertySet.getCPtr(properties));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
