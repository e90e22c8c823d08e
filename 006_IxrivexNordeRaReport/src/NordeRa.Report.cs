/*
 * Wraps native report objects so .NET code can drive them through the P/Invoke class
 * SytavelReport_modulePINVOKE. Each wrapper holds a HandleRef to its native object and an
 * ownership flag, and forwards every call with that handle. After each native call it checks
 * SWIGPendingException and rethrows anything the native side recorded, so failures surface as .NET
 * exceptions. A typical flow builds a Repository, adds Snapshot objects to it or loads them from a
 * file, then passes it with a template to a PowerPoint, Word or HTML report creator and calls
 * generate. Table and Repository take part in reference counting through RefCountedObject.
 */
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// Holds only a static helper plus disposal plumbing; instances exist only to own or borrow a
/// native pointer passed to the constructor.
/// </summary>
public class FieldValuesGenerator : global::System.IDisposable {
  /// <summary>
  /// The HandleRef ties the native pointer to this wrapper, so the wrapper stays alive for the
  /// length of any native call that uses it.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; Dispose clears it so the native delete
  /// runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer; with cMemoryOwn false, Dispose only forgets the pointer and
  /// leaves the native object alive.
  /// </summary>
  public FieldValuesGenerator(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a HandleRef with IntPtr.Zero, so native functions receive a null
  /// pointer rather than a .NET exception being raised here.
  /// </summary>
  public static global::System.Runtime.InteropServices.HandleRef getCPtr(FieldValuesGenerator obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so a wrapper that is never disposed still frees an owned native
  /// object when collected.
  /// </summary>
  ~FieldValuesGenerator() {
    Dispose();
  }

  /// <summary>
  /// Safe to call more than once: the first call deletes an owned object and zeroes the handle, and
  /// a second call finds Handle equal to IntPtr.Zero and only suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the native delete, so a repeated or concurrent Dispose
          // under the same lock cannot delete the object twice.
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_FieldValuesGenerator(swigCPtr);
        }
        // The handle is reset even when this wrapper did not own the object, so later calls pass a
        // null pointer instead of a stale one.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // Called on every path, so after an explicit Dispose the finalizer does not run again.
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Passes the model's native pointer, or a null pointer when model is null, and returns the
  /// resulting string map.
  /// </summary>
  public static StrStrMap getFieldValuesFromModel(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel model) {
    global::System.IntPtr cPtr = SytavelReport_modulePINVOKE.FieldValuesGenerator_getFieldValuesFromModel(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(model));
    // The map is wrapped with ownership before the pending-exception check, so if an exception is
    // thrown the new wrapper is left for its finalizer to free.
    StrStrMap ret = new StrStrMap(cPtr, true);
    // An error raised in native code is stored as pending rather than thrown across the boundary;
    // it is retrieved and thrown here before the result is returned.
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// Exposes only static members over component-wide native state; the instance constructor and
/// Dispose exist only for wrapping a pointer.
/// </summary>
public class ReportComponent : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReportComponent(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(ReportComponent obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReportComponent() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_ReportComponent(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Forwards the Instance handle, which is null when instance is null, and returns the native
  /// success flag.
  /// </summary>
  public static bool initialize(Instance instance) {
    bool ret = SytavelReport_modulePINVOKE.ReportComponent_initialize(Instance.getCPtr(instance));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isInitialized() {
    bool ret = SytavelReport_modulePINVOKE.ReportComponent_isInitialized();
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native version number unchanged; versionString gives the text form.
  /// </summary>
  public static uint version() {
    uint ret = SytavelReport_modulePINVOKE.ReportComponent_version();
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned Str owns its native string, so disposing it, or letting it be collected, frees
  /// that memory.
  /// </summary>
  public static Str versionString() {
    global::System.IntPtr cPtr = SytavelReport_modulePINVOKE.ReportComponent_versionString();
    Str ret = new Str(cPtr, true);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// Creates a PowerPoint report from a Repository and a template file; configure with the set
/// methods, then call validate or generate.
/// </summary>
public class ReportCreatorPowerPoint : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReportCreatorPowerPoint(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(ReportCreatorPowerPoint obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReportCreatorPowerPoint() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_ReportCreatorPowerPoint(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Builds the native creator and adopts it with ownership true, so Dispose deletes it; the
  /// pending check runs after the this(...) chain has already stored the handle.
  /// </summary>
  public ReportCreatorPowerPoint(Repository repository, Str templateFile) : this(SytavelReport_modulePINVOKE.new_ReportCreatorPowerPoint(Repository.getCPtr(repository), Str.getCPtr(templateFile)), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native success flag for writing the report to reportFile; errors reported as
  /// exceptions are rethrown rather than turned into false.
  /// </summary>
  public bool generate(Str reportFile) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_generate(swigCPtr, Str.getCPtr(reportFile));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Works on this creator's native object; summary is passed by handle, so any text it receives is
  /// written by the native side.
  /// </summary>
  public bool validate(Str summary) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_validate(swigCPtr, Str.getCPtr(summary));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Static, so it needs no creator object and works from the template file alone.
  /// </summary>
  public static bool summarize(Str templateFile, Str summary) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_summarize(Str.getCPtr(templateFile), Str.getCPtr(summary));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the repository's handle is passed; the wrapper keeps no .NET reference to it.
  /// </summary>
  public void setReferenceRepository(Repository repository) {
    SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_setReferenceRepository(swigCPtr, Repository.getCPtr(repository));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the index array by handle; the indices are interpreted entirely on the native side.
  /// </summary>
  public void setGenericSnapshotIndices(UIntArr indices) {
    SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_setGenericSnapshotIndices(swigCPtr, UIntArr.getCPtr(indices));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards the flag as is; the setting is held by the native creator and used when generate
  /// runs.
  /// </summary>
  public void setEmbedVTFx(bool embed) {
    SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_setEmbedVTFx(swigCPtr, embed);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUse3dPlugin(bool use) {
    SytavelReport_modulePINVOKE.ReportCreatorPowerPoint_setUse3dPlugin(swigCPtr, use);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// Same shape as the PowerPoint creator but bound to the Word entry points of the P/Invoke class.
/// </summary>
public class ReportCreatorWord : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReportCreatorWord(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(ReportCreatorWord obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReportCreatorWord() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_ReportCreatorWord(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Adopts the new native creator with ownership true, then rethrows any native construction
  /// error.
  /// </summary>
  public ReportCreatorWord(Repository repository, Str templateFile) : this(SytavelReport_modulePINVOKE.new_ReportCreatorWord(Repository.getCPtr(repository), Str.getCPtr(templateFile)), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool generate(Str reportFile) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorWord_generate(swigCPtr, Str.getCPtr(reportFile));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool validate(Str summary) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorWord_validate(swigCPtr, Str.getCPtr(summary));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool summarize(Str templateFile, Str summary) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorWord_summarize(Str.getCPtr(templateFile), Str.getCPtr(summary));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setReferenceRepository(Repository repository) {
    SytavelReport_modulePINVOKE.ReportCreatorWord_setReferenceRepository(swigCPtr, Repository.getCPtr(repository));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setGenericSnapshotIndices(UIntArr indices) {
    SytavelReport_modulePINVOKE.ReportCreatorWord_setGenericSnapshotIndices(swigCPtr, UIntArr.getCPtr(indices));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setEmbedVTFx(bool embed) {
    SytavelReport_modulePINVOKE.ReportCreatorWord_setEmbedVTFx(swigCPtr, embed);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUse3dPlugin(bool use) {
    SytavelReport_modulePINVOKE.ReportCreatorWord_setUse3dPlugin(swigCPtr, use);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// HTML variant of the report creators; its option setters are setReferenceRepository,
/// setGenericSnapshotIndices and setUse3dPlugin.
/// </summary>
public class ReportCreatorHtml : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReportCreatorHtml(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(ReportCreatorHtml obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReportCreatorHtml() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_ReportCreatorHtml(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Adopts the new native creator with ownership true, then rethrows any native construction
  /// error.
  /// </summary>
  public ReportCreatorHtml(Repository repository, Str templateFile) : this(SytavelReport_modulePINVOKE.new_ReportCreatorHtml(Repository.getCPtr(repository), Str.getCPtr(templateFile)), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool generate(Str reportFile) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorHtml_generate(swigCPtr, Str.getCPtr(reportFile));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool validate(Str summary) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorHtml_validate(swigCPtr, Str.getCPtr(summary));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool summarize(Str templateFile, Str summary) {
    bool ret = SytavelReport_modulePINVOKE.ReportCreatorHtml_summarize(Str.getCPtr(templateFile), Str.getCPtr(summary));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setReferenceRepository(Repository repository) {
    SytavelReport_modulePINVOKE.ReportCreatorHtml_setReferenceRepository(swigCPtr, Repository.getCPtr(repository));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setGenericSnapshotIndices(UIntArr indices) {
    SytavelReport_modulePINVOKE.ReportCreatorHtml_setGenericSnapshotIndices(swigCPtr, UIntArr.getCPtr(indices));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setUse3dPlugin(bool use) {
    SytavelReport_modulePINVOKE.ReportCreatorHtml_setUse3dPlugin(swigCPtr, use);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// A grid of string cells with optional chart axis titles, held natively and reference counted
/// through RefCountedObject.
/// </summary>
public class Table : RefCountedObject {
  /// <summary>
  /// Points at the Table itself, while the base class holds the upcast pointer from
  /// Table_SWIGUpcast; both refer to the same native object.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The pointer is upcast for the base constructor before this class stores the original, so each
  /// level calls native code with the pointer type it expects.
  /// </summary>
  public Table(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelReport_modulePINVOKE.Table_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(Table obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~Table() {
    Dispose();
  }

  /// <summary>
  /// Releases the Table level first, then calls base.Dispose for the RefCountedObject level.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        // This swigCPtr is Table's own, but swigCMemOwn is the field declared in RefCountedObject,
        // so it is already false by the time base.Dispose runs.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_Table(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates an owned native table of the given size; for example new Table(3, 2) gives RowCount 3
  /// and ColumnCount 2 if the native side keeps the requested size.
  /// </summary>
  public Table(uint numRows, uint numCols) : this(SytavelReport_modulePINVOKE.new_Table__SWIG_0(numRows, numCols), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned native table from other's handle; a null other passes a null pointer to the
  /// native constructor.
  /// </summary>
  public Table(Table other) : this(SytavelReport_modulePINVOKE.new_Table__SWIG_1(Table.getCPtr(other)), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owned Str each call, so callers should dispose it when done rather than keep
  /// reading from one shared object.
  /// </summary>
  public Str value(uint row, uint col) {
    global::System.IntPtr cPtr = SytavelReport_modulePINVOKE.Table_value(swigCPtr, row, col);
    Str ret = new Str(cPtr, true);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native result for the cell; row and col are passed unchecked, so range handling
  /// happens in native code.
  /// </summary>
  public bool setValue(uint row, uint col, Str val) {
    bool ret = SytavelReport_modulePINVOKE.Table_setValue(swigCPtr, row, col, Str.getCPtr(val));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read from the native table on every access rather than cached.
  /// </summary>
  public uint RowCount {
    get {
      uint ret = SytavelReport_modulePINVOKE.Table_RowCount_get(swigCPtr);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ColumnCount {
    get {
      uint ret = SytavelReport_modulePINVOKE.Table_ColumnCount_get(swigCPtr);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the Str handle, or a null pointer for null; the getter returns null when the
  /// native pointer is zero.
  /// </summary>
  public Str ChartYAxisTitle {
    set {
      SytavelReport_modulePINVOKE.Table_ChartYAxisTitle_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = SytavelReport_modulePINVOKE.Table_ChartYAxisTitle_get(swigCPtr);
      // A zero pointer becomes null; otherwise the wrapper takes ownership of the returned string.
      Str ret = (cPtr == global::System.IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str ChartXAxisTitle {
    set {
      SytavelReport_modulePINVOKE.Table_ChartXAxisTitle_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = SytavelReport_modulePINVOKE.Table_ChartXAxisTitle_get(swigCPtr);
      // Same null mapping and ownership as ChartYAxisTitle.
      Str ret = (cPtr == global::System.IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
}

}
namespace Ixrivex.NordeRa.Report {

/// <summary>
/// A native collection of Snapshot objects that can be saved to and loaded from a file and handed
/// to the report creators.
/// </summary>
public class Repository : RefCountedObject {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// Like Table, the base receives the pointer upcast by Repository_SWIGUpcast while this class
  /// keeps the Repository pointer.
  /// </summary>
  public Repository(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelReport_modulePINVOKE.Repository_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(Repository obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~Repository() {
    Dispose();
  }

  /// <summary>
  /// Releases the Repository level, then base.Dispose handles the RefCountedObject level, using the
  /// same inherited ownership flag as Table.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_Repository(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates an empty owned native repository.
  /// </summary>
  public Repository() : this(SytavelReport_modulePINVOKE.new_Repository(), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native success flag for reading filename into this repository.
  /// </summary>
  public bool loadRepository(Str filename) {
    bool ret = SytavelReport_modulePINVOKE.Repository_loadRepository(swigCPtr, Str.getCPtr(filename));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native success flag for writing this repository to filename.
  /// </summary>
  public bool saveRepository(Str filename) {
    bool ret = SytavelReport_modulePINVOKE.Repository_saveRepository(swigCPtr, Str.getCPtr(filename));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when the native call gives a zero pointer; otherwise returns an owning Snapshot
  /// wrapper that has added a reference.
  /// </summary>
  public Snapshot snapshot(uint index) {
    global::System.IntPtr cPtr = SytavelReport_modulePINVOKE.Repository_snapshot(swigCPtr, index);
    // Here the pending check runs before any wrapper is built, so a native error leaves no wrapper
    // behind.
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    Snapshot ret = (cPtr == global::System.IntPtr.Zero) ? null : new Snapshot(cPtr, true);
    if (cPtr != global::System.IntPtr.Zero)
    {
    	// objRefRemoved is always false here, so addRef runs for every non-null result, and the
    	// wrapper's own reference is counted on the native side.
    	bool objRefRemoved = false;
    	if (!objRefRemoved) ret.addRef();
    }
    return ret;
  }

  /// <summary>
  /// Passes the snapshot's handle, or a null pointer when snapshot is null; the native repository
  /// decides how it stores it.
  /// </summary>
  public void addSnapshot(Snapshot snapshot) {
    SytavelReport_modulePINVOKE.Repository_addSnapshot(swigCPtr, Snapshot.getCPtr(snapshot));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native result for the given index; index is passed unchecked.
  /// </summary>
  public bool removeSnapshot(uint index) {
    bool ret = SytavelReport_modulePINVOKE.Repository_removeSnapshot(swigCPtr, index);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Clears the native snapshot list; SnapshotCount reads the native value afterwards.
  /// </summary>
  public void removeAllSnapshots() {
    SytavelReport_modulePINVOKE.Repository_removeAllSnapshots(swigCPtr);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read from native code on each access, so it reflects adds and removals made through any
  /// wrapper of this repository.
  /// </summary>
  public uint SnapshotCount {
    get {
      uint ret = SytavelReport_modulePINVOKE.Repository_SnapshotCount_get(swigCPtr);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
}

}
