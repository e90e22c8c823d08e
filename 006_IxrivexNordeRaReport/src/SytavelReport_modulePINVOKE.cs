// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Report {

using System;
using System.Runtime.InteropServices;

public partial class SytavelReport_modulePINVOKE {
  /// <summary>
  /// Binds to "ceereport", a native library separate from the plot module's, loaded on the first
  /// call here with the same DllNotFoundException and EntryPointNotFoundException behaviour. The
  /// model goes in by handle. The field values come back as a raw pointer that the marshaller does
  /// not free.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_FieldValuesGenerator_getFieldValuesFromModel")]
  public static extern IntPtr FieldValuesGenerator_getFieldValuesFromModel(HandleRef jarg1);

  /// <summary>
  /// Initialization reports its outcome as a one-byte native bool, where 0 becomes false and any
  /// nonzero byte true, rather than as a pointer.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportComponent_initialize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportComponent_initialize(HandleRef jarg1);

  /// <summary>
  /// isInitialized, version and versionString take no handle, so they act on no particular object
  /// and can be called before any object from this library exists.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportComponent_isInitialized")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportComponent_isInitialized();

  /// <summary>
  /// The version arrives as a single 32-bit unsigned value, with no separate parts passed.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportComponent_version")]
  public static extern uint ReportComponent_version();

  /// <summary>
  /// Like every text result here, the version string comes back as a raw pointer rather than a
  /// System.String, so the caller converts it.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportComponent_versionString")]
  public static extern IntPtr ReportComponent_versionString();

  /// <summary>
  /// generate, summarize and validate have the same shape for the HTML, PowerPoint and Word
  /// creators: a creator handle, one further handle, and a one-byte bool result.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorHtml_generate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorHtml_generate(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The indices arrive as one native container handle rather than a managed array, so no length
  /// argument travels with them and nothing on this side checks them against
  /// Repository_SnapshotCount_get.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorHtml_setGenericSnapshotIndices")]
  public static extern void ReportCreatorHtml_setGenericSnapshotIndices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// HandleRef keeps the repository wrapper alive only for this call; the declaration says nothing
  /// about whether the creator keeps the pointer afterwards.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorHtml_setReferenceRepository")]
  public static extern void ReportCreatorHtml_setReferenceRepository(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorHtml_setUse3dPlugin")]
  public static extern void ReportCreatorHtml_setUse3dPlugin(HandleRef jarg1, bool jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorHtml_summarize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorHtml_summarize(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorHtml_validate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorHtml_validate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_generate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorPowerPoint_generate(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// setEmbedVTFx exists for the PowerPoint and Word creators with the same handle-plus-bool shape
  /// as setUse3dPlugin.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_setEmbedVTFx")]
  public static extern void ReportCreatorPowerPoint_setEmbedVTFx(HandleRef jarg1, bool jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_setGenericSnapshotIndices")]
  public static extern void ReportCreatorPowerPoint_setGenericSnapshotIndices(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_setReferenceRepository")]
  public static extern void ReportCreatorPowerPoint_setReferenceRepository(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_setUse3dPlugin")]
  public static extern void ReportCreatorPowerPoint_setUse3dPlugin(HandleRef jarg1, bool jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_summarize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorPowerPoint_summarize(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorPowerPoint_validate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorPowerPoint_validate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_generate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorWord_generate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_setEmbedVTFx")]
  public static extern void ReportCreatorWord_setEmbedVTFx(HandleRef jarg1, bool jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_setGenericSnapshotIndices")]
  public static extern void ReportCreatorWord_setGenericSnapshotIndices(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_setReferenceRepository")]
  public static extern void ReportCreatorWord_setReferenceRepository(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_setUse3dPlugin")]
  public static extern void ReportCreatorWord_setUse3dPlugin(HandleRef jarg1, bool jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_summarize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorWord_summarize(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_ReportCreatorWord_validate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ReportCreatorWord_validate(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes and returns bare IntPtr values, so it can run on a pointer before a wrapper holds it,
  /// and the marshaller keeps nothing alive meanwhile.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_SWIGUpcast")]
  public static extern IntPtr Repository_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Snapshot positions are uint; an int index of -1 cast without checking becomes 4294967295, so
  /// bounds must be checked against this count before casting.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_SnapshotCount_get")]
  public static extern uint Repository_SnapshotCount_get(HandleRef jarg1);

  /// <summary>
  /// The snapshot goes in by handle; whether the repository then shares or owns it is decided
  /// natively, not by this declaration.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_addSnapshot")]
  public static extern void Repository_addSnapshot(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Load and save take the repository plus one handle and return success as a one-byte bool, so
  /// their outcome must be read from the result.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_loadRepository")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Repository_loadRepository(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_removeAllSnapshots")]
  public static extern void Repository_removeAllSnapshots(HandleRef jarg1);

  /// <summary>
  /// Removal by uint index returns a one-byte bool, while removeAllSnapshots returns nothing.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_removeSnapshot")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Repository_removeSnapshot(HandleRef jarg1, uint jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_saveRepository")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Repository_saveRepository(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a raw pointer for one uint index; an IntPtr.Zero result is passed through unchanged.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Repository_snapshot")]
  public static extern IntPtr Repository_snapshot(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Every Snapshot text property follows one pattern: the getter returns a native string pointer
  /// and the setter takes a HandleRef to a native string object, so no System.String crosses this
  /// boundary.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_CloudViewerUrl_get")]
  public static extern IntPtr Snapshot_CloudViewerUrl_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_CloudViewerUrl_set")]
  public static extern void Snapshot_CloudViewerUrl_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Description_get")]
  public static extern IntPtr Snapshot_Description_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Description_set")]
  public static extern void Snapshot_Description_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// FieldValues is read as a raw pointer and written by handle, like the text properties.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_FieldValues_get")]
  public static extern IntPtr Snapshot_FieldValues_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_FieldValues_set")]
  public static extern void Snapshot_FieldValues_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Image_get")]
  public static extern IntPtr Snapshot_Image_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Image_set")]
  public static extern void Snapshot_Image_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_ModelVTFx_get")]
  public static extern IntPtr Snapshot_ModelVTFx_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_ModelVTFx_set")]
  public static extern void Snapshot_ModelVTFx_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Name_get")]
  public static extern IntPtr Snapshot_Name_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Name_set")]
  public static extern void Snapshot_Name_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_OriginalModelPath_get")]
  public static extern IntPtr Snapshot_OriginalModelPath_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_OriginalModelPath_set")]
  public static extern void Snapshot_OriginalModelPath_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_SWIGUpcast")]
  public static extern IntPtr Snapshot_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Table_get")]
  public static extern IntPtr Snapshot_Table_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Table_set")]
  public static extern void Snapshot_Table_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Title_get")]
  public static extern IntPtr Snapshot_Title_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Title_set")]
  public static extern void Snapshot_Title_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The type crosses as a plain int, the same width new_Snapshot takes; a value outside the native
  /// range is not rejected on this side.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_Type_get")]
  public static extern int Snapshot_Type_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_expandedDescription")]
  public static extern IntPtr Snapshot_expandedDescription(HandleRef jarg1);

  /// <summary>
  /// The file name goes as a native string handle, and the outcome comes back only as a one-byte
  /// bool.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Snapshot_setModelVTFxFromFile")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Snapshot_setModelVTFxFromFile(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Add and setitem take the same map, key and value handles; the declarations do not distinguish
  /// what each does when the key already exists.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_Add")]
  public static extern void StrStrMap_Add(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_Clear")]
  public static extern void StrStrMap_Clear(HandleRef jarg1);

  /// <summary>
  /// ContainsKey and Remove both take a key handle and return a one-byte bool, so an absent key is
  /// reported through the result.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_ContainsKey")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StrStrMap_ContainsKey(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_Remove")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StrStrMap_Remove(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The iterator is a bare IntPtr with no HandleRef, SafeHandle or finalizer, so it lives until it
  /// is handed to StrStrMap_destroy_iterator together with the same map; get_next_key takes and
  /// returns IntPtr values in the same way.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_create_iterator_begin")]
  public static extern IntPtr StrStrMap_create_iterator_begin(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_destroy_iterator")]
  public static extern void StrStrMap_destroy_iterator(HandleRef jarg1, IntPtr jarg2);

  /// <summary>
  /// empty and size both report the entry count: empty as a one-byte bool, size as a uint.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_empty")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool StrStrMap_empty(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_get_next_key")]
  public static extern IntPtr StrStrMap_get_next_key(HandleRef jarg1, IntPtr jarg2);

  /// <summary>
  /// getitem returns a raw pointer for a key handle with no flag for an absent key; ContainsKey is
  /// the separate check.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_getitem")]
  public static extern IntPtr StrStrMap_getitem(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_setitem")]
  public static extern void StrStrMap_setitem(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_StrStrMap_size")]
  public static extern uint StrStrMap_size(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_ChartXAxisTitle_get")]
  public static extern IntPtr Table_ChartXAxisTitle_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_ChartXAxisTitle_set")]
  public static extern void Table_ChartXAxisTitle_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_ChartYAxisTitle_get")]
  public static extern IntPtr Table_ChartYAxisTitle_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_ChartYAxisTitle_set")]
  public static extern void Table_ChartYAxisTitle_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_ColumnCount_get")]
  public static extern uint Table_ColumnCount_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_RowCount_get")]
  public static extern uint Table_RowCount_get(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_SWIGUpcast")]
  public static extern IntPtr Table_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Row and column are uint and the cell value goes by handle; the bool result is one native byte.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_setValue")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Table_setValue(HandleRef jarg1, uint jarg2, uint jarg3, HandleRef jarg4);

  /// <summary>
  /// Reads one cell by the same two uint coordinates and returns a raw pointer.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_Table_value")]
  public static extern IntPtr Table_value(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Each delete entry ends the native object behind the handle; a pointer must reach its delete at
  /// most once and must not be passed to any other entry afterwards.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_FieldValuesGenerator")]
  public static extern void delete_FieldValuesGenerator(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_ReportComponent")]
  public static extern void delete_ReportComponent(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_ReportCreatorHtml")]
  public static extern void delete_ReportCreatorHtml(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_ReportCreatorPowerPoint")]
  public static extern void delete_ReportCreatorPowerPoint(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_ReportCreatorWord")]
  public static extern void delete_ReportCreatorWord(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_Repository")]
  public static extern void delete_Repository(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_Snapshot")]
  public static extern void delete_Snapshot(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_StrStrMap")]
  public static extern void delete_StrStrMap(HandleRef jarg1);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_delete_Table")]
  public static extern void delete_Table(HandleRef jarg1);

  /// <summary>
  /// Each creator is built from two handles and returns the raw pointer that every later
  /// ReportCreator call takes, ending with the matching delete.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_ReportCreatorHtml")]
  public static extern IntPtr new_ReportCreatorHtml(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_ReportCreatorPowerPoint")]
  public static extern IntPtr new_ReportCreatorPowerPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_ReportCreatorWord")]
  public static extern IntPtr new_ReportCreatorWord(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The repository constructor takes no arguments, so an empty repository needs no other object
  /// first.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_Repository")]
  public static extern IntPtr new_Repository();

  /// <summary>
  /// The snapshot type is fixed at construction as a raw int, the same representation
  /// Snapshot_Type_get returns.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_Snapshot")]
  public static extern IntPtr new_Snapshot(int jarg1);

  /// <summary>
  /// The two map constructors differ in their EntryPoint suffix and argument list: none, or one map
  /// handle.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_StrStrMap__SWIG_0")]
  public static extern IntPtr new_StrStrMap__SWIG_0();

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_StrStrMap__SWIG_1")]
  public static extern IntPtr new_StrStrMap__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Tables are built either from two uints or from one handle; with uint, zero can be passed but a
  /// negative count cannot.
  /// </summary>
  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_Table__SWIG_0")]
  public static extern IntPtr new_Table__SWIG_0(uint jarg1, uint jarg2);

  [DllImport("ceereport", EntryPoint="CSharp_SytavelReport_module_new_Table__SWIG_1")]
  public static extern IntPtr new_Table__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Same per-thread pending-exception slot as the plot module's class, but declared separately, so
  /// an exception set through one class is never seen by the other's Pending or Retrieve.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, starting as null.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    /// <summary>
    /// Pending only inspects the slot without clearing it, so checking it repeatedly does not
    /// consume the exception.
    /// </summary>
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// A second Set before Retrieve replaces the first exception, and passing null clears the slot.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Reading and clearing in one step means each exception is returned once; later calls return
    /// null until Set runs again.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
