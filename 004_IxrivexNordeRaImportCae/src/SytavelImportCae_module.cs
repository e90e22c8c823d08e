/*
 * Wraps native import-settings objects and a state-combination builder so managed code can drive
 * them. Each class holds a HandleRef to its native object and a flag saying whether this wrapper
 * must delete it. Every method forwards to the matching static entry in
 * SytavelImportCae_modulePINVOKE and then throws any exception that SWIGPendingException reports
 * as pending. ReaderSettings hands out its MARC, PTC, OpenFoam and data-provider sections as
 * non-owning wrappers. Public constructors create owning ones. StateLinearCombination takes a
 * source model, state ids and reference values, accepts weights per source state, and exposes
 * build, write and build-folder operations.
 */
namespace Ixrivex.NordeRa.ImportCae {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds no managed state of its own: every option is read and written on the native object behind
/// swigCPtr.
/// </summary>
public class ReaderSettingsMarc : IDisposable {
  /// <summary>
  /// Ties the native pointer to this wrapper, so the wrapper cannot be collected while a native
  /// call that uses the pointer is still running. It is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object itself. The parameterless
  /// constructor sets it; wrappers returned by ReaderSettings.marc() pass false.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer. With cMemoryOwn false, disposing this wrapper never calls
  /// the native delete.
  /// </summary>
  public ReaderSettingsMarc(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object to native calls. A null argument becomes a zero handle,
  /// so the native side receives a null pointer instead of a managed exception being raised here.
  /// </summary>
  public static HandleRef getCPtr(ReaderSettingsMarc obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reaches Dispose only when it was never called explicitly, because Dispose suppresses
  /// finalization.
  /// </summary>
  ~ReaderSettingsMarc() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps an explicit Dispose and a finalizer call from both reaching the native
    // delete.
    lock(this) {
      // A zero handle means the object was already released, so a second Dispose skips deletion
      // and only repeats the finalizer suppression.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete call, so a repeated Dispose on this wrapper
          // cannot delete the same native object twice.
          swigCMemOwn = false;
          SytavelImportCae_modulePINVOKE.delete_ReaderSettingsMarc(swigCPtr);
        }
        // Reset for non-owning wrappers too, so any method called after Dispose hands a null
        // pointer to the native entry.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Runs the delegated constructor first, so the wrapper already owns the returned pointer before
  /// a pending native exception is checked and thrown.
  /// </summary>
  public ReaderSettingsMarc() : this(SytavelImportCae_modulePINVOKE.new_ReaderSettingsMarc(), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like every forwarding method in this module, it checks the pending-exception flag right after
  /// the native call. Native errors therefore surface as managed exceptions at this call site.
  /// </summary>
  public void setUsesMentatLinearExtrapolation(bool use) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsMarc_setUsesMentatLinearExtrapolation(swigCPtr, use);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads back the value last stored by setUsesMentatLinearExtrapolation on the same native
  /// object.
  /// </summary>
  public bool usesMentatLinearExtrapolation() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettingsMarc_usesMentatLinearExtrapolation(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Follows the same ownership and disposal pattern as ReaderSettingsMarc. It exposes three boolean
/// options, each with its own setter and getter.
/// </summary>
public class ReaderSettingsOpenFoam : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReaderSettingsOpenFoam(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ReaderSettingsOpenFoam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReaderSettingsOpenFoam() {
    Dispose();
  }

  /// <summary>
  /// Same release sequence as ReaderSettingsMarc.Dispose, deleting through
  /// delete_ReaderSettingsOpenFoam.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelImportCae_modulePINVOKE.delete_ReaderSettingsOpenFoam(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates and owns a new native OpenFoam settings object.
  /// </summary>
  public ReaderSettingsOpenFoam() : this(SytavelImportCae_modulePINVOKE.new_ReaderSettingsOpenFoam(), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each setter here forwards only its own flag. Nothing in this class links one option to
  /// another.
  /// </summary>
  public void setLoadsBoundaryParts(bool load) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsOpenFoam_setLoadsBoundaryParts(swigCPtr, load);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setIncludesProcessorBoundaryParts(bool includes) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsOpenFoam_setIncludesProcessorBoundaryParts(swigCPtr, includes);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool loadsBoundaryParts() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettingsOpenFoam_loadsBoundaryParts(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool includesProcessorBoundaryParts() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettingsOpenFoam_includesProcessorBoundaryParts(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stored on the native object like the two boundary-part options; providesNodeAveragedResults
  /// reads it back.
  /// </summary>
  public void setProvidesNodeAveragedResults(bool provide) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsOpenFoam_setProvidesNodeAveragedResults(swigCPtr, provide);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool providesNodeAveragedResults() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettingsOpenFoam_providesNodeAveragedResults(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Presents one provider's settings as an indexed list of entries, each with a key, a DataType, a
/// description and a value. Readers take an index, while keyIndex and the setters take a key.
/// </summary>
public class ReaderSettingsDataProvider : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReaderSettingsDataProvider(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ReaderSettingsDataProvider obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReaderSettingsDataProvider() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelImportCae_modulePINVOKE.delete_ReaderSettingsDataProvider(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The members get 0, 1 and 2 in declaration order, and dataType relies on this when it casts the
  /// native integer.
  /// </summary>
  public enum DataType {
    DOUBLE,
    BOOL,
    STRING
  }

  /// <summary>
  /// Builds an owned native object from the provider id. A null providerIdString reaches native
  /// code as a null pointer through Str.getCPtr.
  /// </summary>
  public ReaderSettingsDataProvider(Str providerIdString) : this(SytavelImportCae_modulePINVOKE.new_ReaderSettingsDataProvider__SWIG_0(Str.getCPtr(providerIdString)), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy constructor: the native side creates a new object from other, and this wrapper owns it,
  /// so it is disposed independently of other.
  /// </summary>
  public ReaderSettingsDataProvider(ReaderSettingsDataProvider other) : this(SytavelImportCae_modulePINVOKE.new_ReaderSettingsDataProvider__SWIG_1(ReaderSettingsDataProvider.getCPtr(other)), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native result is wrapped with ownership false, the same convention the non-owning wrappers
  /// in this module use.
  /// </summary>
  public Str providerIdString() {
    Str ret = new Str(SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_providerIdString(swigCPtr), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Gives the size the index-based readers are meant to be walked against. For example, a count of
  /// 3 pairs with indexes 0, 1 and 2.
  /// </summary>
  public uint count() {
    uint ret = SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_count(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str key(uint index) {
    Str ret = new Str(SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_key(swigCPtr, index), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public DataType dataType(uint index) {
    // The cast does no range check: a native value other than 0, 1 or 2 yields an unnamed DataType
    // value instead of an exception.
    DataType ret = (DataType)SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_dataType(swigCPtr, index);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str description(uint index) {
    Str ret = new Str(SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_description(swigCPtr, index), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This wrapper does not compare dataType(index) before reading, so callers pick doubleValue,
  /// boolValue or stringValue to match it.
  /// </summary>
  public double doubleValue(uint index) {
    double ret = SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_doubleValue(swigCPtr, index);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool boolValue(uint index) {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_boolValue(swigCPtr, index);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str stringValue(uint index) {
    Str ret = new Str(SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_stringValue(swigCPtr, index), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Converts a key to an index usable with the readers above. The native result is returned
  /// unchanged.
  /// </summary>
  public uint keyIndex(Str key) {
    uint ret = SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_keyIndex(swigCPtr, Str.getCPtr(key));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Addresses the entry by key rather than by index. The value goes to native code as is, with no
  /// managed check against the entry's DataType.
  /// </summary>
  public void setDoubleValue(Str key, double value) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_setDoubleValue(swigCPtr, Str.getCPtr(key), value);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setBoolValue(Str key, bool value) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_setBoolValue(swigCPtr, Str.getCPtr(key), value);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setStringValue(Str key, Str value) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_setStringValue(swigCPtr, Str.getCPtr(key), Str.getCPtr(value));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets the text that description(index) later returns for the entry with this key.
  /// </summary>
  public void setDescription(Str key, Str description) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsDataProvider_setDescription(swigCPtr, Str.getCPtr(key), Str.getCPtr(description));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

/// <summary>
/// Same ownership pattern as the other settings classes, carrying the single internal-tets option.
/// </summary>
public class ReaderSettingsPtc : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReaderSettingsPtc(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ReaderSettingsPtc obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReaderSettingsPtc() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelImportCae_modulePINVOKE.delete_ReaderSettingsPtc(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ReaderSettingsPtc() : this(SytavelImportCae_modulePINVOKE.new_ReaderSettingsPtc(), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setCreateInternalTets(bool create) {
    SytavelImportCae_modulePINVOKE.ReaderSettingsPtc_setCreateInternalTets(swigCPtr, create);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the flag stored by setCreateInternalTets.
  /// </summary>
  public bool createsInternalTets() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettingsPtc_createsInternalTets(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Top-level settings object. Its per-format sections and data-provider list are reached only
/// through accessor methods that return non-owning wrappers.
/// </summary>
public class ReaderSettings : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ReaderSettings(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ReaderSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ReaderSettings() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelImportCae_modulePINVOKE.delete_ReaderSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public ReaderSettings() : this(SytavelImportCae_modulePINVOKE.new_ReaderSettings(), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call creates a new managed wrapper with ownership false, so disposing it frees nothing.
  /// Changes made through it reach the native object returned for this ReaderSettings.
  /// </summary>
  public ReaderSettingsMarc marc() {
    ReaderSettingsMarc ret = new ReaderSettingsMarc(SytavelImportCae_modulePINVOKE.ReaderSettings_marc(swigCPtr), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Non-owning, like marc(). Changes made through the result apply to the native PTC section of
  /// this instance.
  /// </summary>
  public ReaderSettingsPtc ptc() {
    ReaderSettingsPtc ret = new ReaderSettingsPtc(SytavelImportCae_modulePINVOKE.ReaderSettings_ptc(swigCPtr), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Non-owning, like marc(). Changes made through the result apply to the native OpenFoam section
  /// of this instance.
  /// </summary>
  public ReaderSettingsOpenFoam openFoam() {
    ReaderSettingsOpenFoam ret = new ReaderSettingsOpenFoam(SytavelImportCae_modulePINVOKE.ReaderSettings_openFoam(swigCPtr), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint dataProviderSettingsCount() {
    uint ret = SytavelImportCae_modulePINVOKE.ReaderSettings_dataProviderSettingsCount(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Also returns a non-owning wrapper. Pair the index with dataProviderSettingsCount().
  /// </summary>
  public ReaderSettingsDataProvider dataProviderSettings(uint index) {
    ReaderSettingsDataProvider ret = new ReaderSettingsDataProvider(SytavelImportCae_modulePINVOKE.ReaderSettings_dataProviderSettings__SWIG_0(swigCPtr, index), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the native pointer of cdpSettings crosses the boundary. The caller's wrapper keeps its
  /// own ownership flag unchanged and still deletes its native object on Dispose if it owns it.
  /// </summary>
  public void addDataProviderSettings(ReaderSettingsDataProvider cdpSettings) {
    SytavelImportCae_modulePINVOKE.ReaderSettings_addDataProviderSettings(swigCPtr, ReaderSettingsDataProvider.getCPtr(cdpSettings));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The matching getter below is named ensuresUniqueResultsNames.
  /// </summary>
  public void setEnsuresUniqueResultNames(bool ensure) {
    SytavelImportCae_modulePINVOKE.ReaderSettings_setEnsuresUniqueResultNames(swigCPtr, ensure);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool ensuresUniqueResultsNames() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettings_ensuresUniqueResultsNames(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUsesUndefinedResults(bool use) {
    SytavelImportCae_modulePINVOKE.ReaderSettings_setUsesUndefinedResults(swigCPtr, use);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool usesUndefinedResults() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettings_usesUndefinedResults(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isGlobalCoordinateTransformationEnabled() {
    bool ret = SytavelImportCae_modulePINVOKE.ReaderSettings_isGlobalCoordinateTransformationEnabled(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void enableGlobalCoordinateTransformation(bool enable) {
    SytavelImportCae_modulePINVOKE.ReaderSettings_enableGlobalCoordinateTransformation(swigCPtr, enable);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The category enum is cast to int, so native code receives its underlying numeric value.
  /// </summary>
  public void excludeElementCategory(Ixrivex.NordeRa.UnstructGrid.Element.Category category) {
    SytavelImportCae_modulePINVOKE.ReaderSettings_excludeElementCategory(swigCPtr, (int)category);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Empties the list built up by calls to excludeElementCategory.
  /// </summary>
  public void clearExcludedElementCategories() {
    SytavelImportCae_modulePINVOKE.ReaderSettings_clearExcludedElementCategories(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The array wrapper is created with ownership false, following the accessor convention of this
  /// class.
  /// </summary>
  public Ixrivex.NordeRa.UnstructGrid.ElementCategoryArr excludedElementCategories() {
    Ixrivex.NordeRa.UnstructGrid.ElementCategoryArr ret = new Ixrivex.NordeRa.UnstructGrid.ElementCategoryArr(SytavelImportCae_modulePINVOKE.ReaderSettings_excludedElementCategories(swigCPtr), false);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Unlike the settings classes it derives from RefCountedObject, so the ownership flag swigCMemOwn
/// used here is inherited rather than declared.
/// </summary>
public class StateLinearCombination : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer after StateLinearCombination_SWIGUpcast converts it, while
  /// swigCPtr keeps the unconverted pointer for this class's own calls.
  /// </summary>
  public StateLinearCombination(IntPtr cPtr, bool cMemoryOwn) : base(SytavelImportCae_modulePINVOKE.StateLinearCombination_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(StateLinearCombination obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StateLinearCombination() {
    Dispose();
  }

  /// <summary>
  /// Deletes through the derived delete entry, clearing the inherited ownership flag first, and
  /// only then hands control to base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelImportCae_modulePINVOKE.delete_StateLinearCombination(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Called inside the same lock after the flag is already false, so the base class sees the
      // object as no longer owned.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates and owns the native combiner. Any null argument reaches native code as a null pointer
  /// through the getCPtr helpers.
  /// </summary>
  public StateLinearCombination(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel sourceModel, IntArr sourceStateIds, DoubleArr combinedStateReferenceValues) : this(SytavelImportCae_modulePINVOKE.new_StateLinearCombination(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(sourceModel), IntArr.getCPtr(sourceStateIds), DoubleArr.getCPtr(combinedStateReferenceValues)), true) {
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Weights are attached per source state id, one call per state.
  /// </summary>
  public void setSourceStateWeights(int sourceStateId, DoubleArr weights) {
    SytavelImportCae_modulePINVOKE.StateLinearCombination_setSourceStateWeights(swigCPtr, sourceStateId, DoubleArr.getCPtr(weights));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Two failure channels exist: a pending native exception is thrown, while an unsuccessful build
  /// that raises none is reported only as false.
  /// </summary>
  public bool build() {
    bool ret = SytavelImportCae_modulePINVOKE.StateLinearCombination_build(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stores the location that deleteBuildFolder later acts on.
  /// </summary>
  public void setBuildFolderLocation(Str location) {
    SytavelImportCae_modulePINVOKE.StateLinearCombination_setBuildFolderLocation(swigCPtr, Str.getCPtr(location));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native success flag; false does not throw.
  /// </summary>
  public bool deleteBuildFolder() {
    bool ret = SytavelImportCae_modulePINVOKE.StateLinearCombination_deleteBuildFolder(swigCPtr);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUseParallelComputation(bool use) {
    SytavelImportCae_modulePINVOKE.StateLinearCombination_setUseParallelComputation(swigCPtr, use);
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like build, reports failure either by throwing a pending exception or by returning false.
  /// </summary>
  public bool write(Str vtfxFile) {
    bool ret = SytavelImportCae_modulePINVOKE.StateLinearCombination_write(swigCPtr, Str.getCPtr(vtfxFile));
    if (SytavelImportCae_modulePINVOKE.SWIGPendingException.Pending) throw SytavelImportCae_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Has no members, so it carries no state or behavior.
/// </summary>
public class SytavelImportCae_module {
}

}
