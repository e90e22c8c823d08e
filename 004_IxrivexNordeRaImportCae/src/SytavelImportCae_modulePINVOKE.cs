// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.ImportCae {

using System;
using System.Runtime.InteropServices;

public partial class SytavelImportCae_modulePINVOKE {
  /// <summary>
  /// Every entry point lives in the native library named "ceeimportcae", which the runtime loads on
  /// the first call. Each one takes the native object as a HandleRef, so the managed wrapper cannot
  /// be collected while the call runs. Bool results are marked U1 because the native side returns a
  /// one-byte bool; the default marshaling reads a four-byte BOOL, and stray upper bytes could then
  /// turn into true. This getter finds an entry by its unsigned position, while the matching setter
  /// below takes a key object instead.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_boolValue")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettingsDataProvider_boolValue(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Returns the number of entries as an unsigned value, so an empty provider gives 0 and no
  /// negative count can come back.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_count")]
  public static extern uint ReaderSettingsDataProvider_count(HandleRef jarg1);

  /// <summary>
  /// The type comes back as a plain int, and the native side decides which type each value stands
  /// for.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_dataType")]
  public static extern int ReaderSettingsDataProvider_dataType(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Strings come back as a raw IntPtr rather than a managed string, so the marshaler neither
  /// copies nor frees the native memory, and the caller has to turn the pointer into a value
  /// itself. The same holds for key, providerIdString and stringValue below.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_description")]
  public static extern IntPtr ReaderSettingsDataProvider_description(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Like the other index getters, this reads the entry at the given unsigned position in the
  /// provider passed as jarg1.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_doubleValue")]
  public static extern double ReaderSettingsDataProvider_doubleValue(HandleRef jarg1, uint jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_key")]
  public static extern IntPtr ReaderSettingsDataProvider_key(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// This is the reverse of key: the key arrives as a wrapped native object (HandleRef), not as a
  /// C# string, and its unsigned position is returned.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_keyIndex")]
  public static extern uint ReaderSettingsDataProvider_keyIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// It takes only the provider handle, so the id belongs to the provider as a whole rather than to
  /// one entry.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_providerIdString")]
  public static extern IntPtr ReaderSettingsDataProvider_providerIdString(HandleRef jarg1);

  /// <summary>
  /// Setters find an entry by a key object (jarg2) rather than by position, while the getters above
  /// take an unsigned index; the new value is passed by value.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setBoolValue")]
  public static extern void ReaderSettingsDataProvider_setBoolValue(HandleRef jarg1, HandleRef jarg2, bool jarg3);

  /// <summary>
  /// Both the key and the description are passed as wrapped native objects, so a caller must build
  /// native strings for them first and keep their wrappers alive for the call.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setDescription")]
  public static extern void ReaderSettingsDataProvider_setDescription(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setDoubleValue")]
  public static extern void ReaderSettingsDataProvider_setDoubleValue(HandleRef jarg1, HandleRef jarg2, double jarg3);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_setStringValue")]
  public static extern void ReaderSettingsDataProvider_setStringValue(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsDataProvider_stringValue")]
  public static extern IntPtr ReaderSettingsDataProvider_stringValue(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Marc, OpenFoam and Ptc each have their own settings object with plain bool flags. Each setter
  /// and getter takes the handle of that object, not of the ReaderSettings that holds it.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsMarc_setUsesMentatLinearExtrapolation")]
  public static extern void ReaderSettingsMarc_setUsesMentatLinearExtrapolation(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsMarc_usesMentatLinearExtrapolation")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettingsMarc_usesMentatLinearExtrapolation(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_includesProcessorBoundaryParts")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettingsOpenFoam_includesProcessorBoundaryParts(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_loadsBoundaryParts")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettingsOpenFoam_loadsBoundaryParts(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_providesNodeAveragedResults")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettingsOpenFoam_providesNodeAveragedResults(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_setIncludesProcessorBoundaryParts")]
  public static extern void ReaderSettingsOpenFoam_setIncludesProcessorBoundaryParts(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_setLoadsBoundaryParts")]
  public static extern void ReaderSettingsOpenFoam_setLoadsBoundaryParts(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsOpenFoam_setProvidesNodeAveragedResults")]
  public static extern void ReaderSettingsOpenFoam_setProvidesNodeAveragedResults(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsPtc_createsInternalTets")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettingsPtc_createsInternalTets(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettingsPtc_setCreateInternalTets")]
  public static extern void ReaderSettingsPtc_setCreateInternalTets(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Adds a data-provider settings object, passed by handle, to the reader settings.
  /// dataProviderSettingsCount and dataProviderSettings__SWIG_0 read those objects back by unsigned
  /// position.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_addDataProviderSettings")]
  public static extern void ReaderSettings_addDataProviderSettings(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Removes every excluded category in one call, while excludeElementCategory adds a single
  /// category given as an int.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_clearExcludedElementCategories")]
  public static extern void ReaderSettings_clearExcludedElementCategories(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_dataProviderSettingsCount")]
  public static extern uint ReaderSettings_dataProviderSettingsCount(HandleRef jarg1);

  /// <summary>
  /// Returns a raw pointer to the stored entry at the given unsigned position. The __SWIG_0 suffix
  /// names one of the native overloads of dataProviderSettings.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_dataProviderSettings__SWIG_0")]
  public static extern IntPtr ReaderSettings_dataProviderSettings__SWIG_0(HandleRef jarg1, uint jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_enableGlobalCoordinateTransformation")]
  public static extern void ReaderSettings_enableGlobalCoordinateTransformation(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_ensuresUniqueResultsNames")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettings_ensuresUniqueResultsNames(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_excludeElementCategory")]
  public static extern void ReaderSettings_excludeElementCategory(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The category list comes back as a raw pointer to a native object, not as a managed array.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_excludedElementCategories")]
  public static extern IntPtr ReaderSettings_excludedElementCategories(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_isGlobalCoordinateTransformationEnabled")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettings_isGlobalCoordinateTransformationEnabled(HandleRef jarg1);

  /// <summary>
  /// marc, openFoam and ptc return raw pointers to the format-specific settings objects, whose
  /// flags are read and set through the functions above.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_marc")]
  public static extern IntPtr ReaderSettings_marc(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_openFoam")]
  public static extern IntPtr ReaderSettings_openFoam(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_ptc")]
  public static extern IntPtr ReaderSettings_ptc(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_setEnsuresUniqueResultNames")]
  public static extern void ReaderSettings_setEnsuresUniqueResultNames(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_setUsesUndefinedResults")]
  public static extern void ReaderSettings_setUsesUndefinedResults(HandleRef jarg1, bool jarg2);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_ReaderSettings_usesUndefinedResults")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReaderSettings_usesUndefinedResults(HandleRef jarg1);

  /// <summary>
  /// It takes and returns a raw IntPtr instead of a HandleRef, so it can map a
  /// StateLinearCombination pointer to its base-class pointer even when no managed wrapper exists
  /// for it yet.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_SWIGUpcast")]
  public static extern IntPtr StateLinearCombination_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// build, deleteBuildFolder and write report their outcome as a one-byte bool, so the caller has
  /// to check for a false result.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_build")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StateLinearCombination_build(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_deleteBuildFolder")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StateLinearCombination_deleteBuildFolder(HandleRef jarg1);

  /// <summary>
  /// The location is passed as a wrapped native object rather than as a C# string.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_setBuildFolderLocation")]
  public static extern void StateLinearCombination_setBuildFolderLocation(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes the combination handle, an int, and a wrapped native object that holds the weights.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_setSourceStateWeights")]
  public static extern void StateLinearCombination_setSourceStateWeights(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_setUseParallelComputation")]
  public static extern void StateLinearCombination_setUseParallelComputation(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// The target of the write is passed as a wrapped native object, and the result is a one-byte
  /// bool.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_StateLinearCombination_write")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StateLinearCombination_write(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each delete_ function frees a native object of its type, such as one made by the matching new_
  /// function below. A pointer must be freed only once, and its wrapper's handle must not be used
  /// afterwards.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_delete_ReaderSettings")]
  public static extern void delete_ReaderSettings(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_delete_ReaderSettingsDataProvider")]
  public static extern void delete_ReaderSettingsDataProvider(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_delete_ReaderSettingsMarc")]
  public static extern void delete_ReaderSettingsMarc(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_delete_ReaderSettingsOpenFoam")]
  public static extern void delete_ReaderSettingsOpenFoam(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_delete_ReaderSettingsPtc")]
  public static extern void delete_ReaderSettingsPtc(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_delete_StateLinearCombination")]
  public static extern void delete_StateLinearCombination(HandleRef jarg1);

  /// <summary>
  /// Each new_ function returns a raw pointer to a newly made native object, and the matching
  /// delete_ above releases it.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_ReaderSettings")]
  public static extern IntPtr new_ReaderSettings();

  /// <summary>
  /// Two native constructors have the same C# signature here, one HandleRef in and one pointer out,
  /// so the suffixes __SWIG_0 and __SWIG_1 keep the entry points apart.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_ReaderSettingsDataProvider__SWIG_0")]
  public static extern IntPtr new_ReaderSettingsDataProvider__SWIG_0(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_ReaderSettingsDataProvider__SWIG_1")]
  public static extern IntPtr new_ReaderSettingsDataProvider__SWIG_1(HandleRef jarg1);

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_ReaderSettingsMarc")]
  public static extern IntPtr new_ReaderSettingsMarc();

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_ReaderSettingsOpenFoam")]
  public static extern IntPtr new_ReaderSettingsOpenFoam();

  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_ReaderSettingsPtc")]
  public static extern IntPtr new_ReaderSettingsPtc();

  /// <summary>
  /// Builds the combination from three wrapped native objects, and all three must stay alive for
  /// the length of the call.
  /// </summary>
  [DllImport("ceeimportcae", EntryPoint="CSharp_SytavelImportCae_module_new_StateLinearCombination")]
  public static extern IntPtr new_StateLinearCombination(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Holds one pending exception per thread: Set stores it, Pending tells whether one is stored,
  /// and Retrieve hands it back and empties the slot.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives every thread its own slot, so an exception set on one thread is never
    /// seen or cleared by another. The field starts as null on each thread.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    /// <summary>
    /// True only while a non-null exception is stored.
    /// </summary>
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// Overwrites any exception already stored. Passing null empties the slot, so Pending becomes
    /// false.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Reads and clears in one step, so a second call returns null until Set runs again. With
    /// nothing pending it returns null.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
