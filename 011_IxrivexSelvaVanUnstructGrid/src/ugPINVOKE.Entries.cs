// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.SelvaVan.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public partial class ugPINVOKE {
  /// <summary>
  /// Every entry binds by name to an export of the native library SelvaVan-12, resolved on first
  /// call, so a misspelt EntryPoint string still compiles and fails only at that call with
  /// EntryPointNotFoundException. In instance calls the first HandleRef is the native object acted
  /// on, and HandleRef keeps its managed wrapper reachable until the call returns, so the wrapper
  /// cannot be finalized while native code still uses the pointer.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlanePropertyHandler_applyToCuttingPlane")]
  public static extern void CuttingPlanePropertyHandler_applyToCuttingPlane(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Each property handler below repeats this layout: apply and build take the handler plus one
  /// other handle, isValidPropertySet takes the handler alone, and propertyValue and
  /// setPropertyValue address a property by an int key.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlanePropertyHandler_buildProperties")]
  public static extern void CuttingPlanePropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The native result is a one-byte bool, so the return is marshalled as U1; with the default
  /// four-byte BOOL marshalling the call would read three bytes that native code never set. Every
  /// bool-returning entry in this class carries the same attribute.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlanePropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlanePropertyHandler_isValidPropertySet(HandleRef jarg1);

  /// <summary>
  /// Takes no handle, so it can be called before any handler exists; the returned pointer is raw
  /// and must be wrapped by the caller.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlanePropertyHandler_propertySetClassType")]
  public static extern IntPtr CuttingPlanePropertyHandler_propertySetClassType();

  /// <summary>
  /// Returns a raw IntPtr. Ownership is decided by whichever wrapper the caller builds on it,
  /// through that wrapper's cMemoryOwn argument, because a true flag makes its Dispose delete the
  /// object.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlanePropertyHandler_propertyValue")]
  public static extern IntPtr CuttingPlanePropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Takes the same kind of int key as propertyValue; passing a null value wrapper through getCPtr
  /// sends IntPtr.Zero rather than throwing.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlanePropertyHandler_setPropertyValue")]
  public static extern void CuttingPlanePropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Upcast entries take and return bare IntPtr values because wrapper constructors call them
  /// inside the base-constructor argument, before the wrapper's own HandleRef exists; the result is
  /// what RefCountedObject stores, while the wrapper keeps the unconverted pointer.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_CuttingPlane_SWIGUpcast")]
  public static extern IntPtr CuttingPlane_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Every create entry takes the generator handle and then an int, and returns a raw pointer to a
  /// native element set; this one adds a uint and a second int after that.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetGenerator_createAllElementsInPart")]
  public static extern IntPtr DataElementSetGenerator_createAllElementsInPart(HandleRef jarg1, int jarg2, uint jarg3, int jarg4);

  /// <summary>
  /// The shortest create call: only the generator handle and the leading int.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetGenerator_createAllVisibleElements")]
  public static extern IntPtr DataElementSetGenerator_createAllVisibleElements(HandleRef jarg1, int jarg2);

  /// <summary>
  /// createFromPlane and createFromPlanes have identical parameter lists, so the compiler cannot
  /// catch a handle passed to the wrong one; only the entry point name decides how native code
  /// reads the third argument.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetGenerator_createFromPlane")]
  public static extern IntPtr DataElementSetGenerator_createFromPlane(HandleRef jarg1, int jarg2, HandleRef jarg3, int jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetGenerator_createFromPlanes")]
  public static extern IntPtr DataElementSetGenerator_createFromPlanes(HandleRef jarg1, int jarg2, HandleRef jarg3, int jarg4);

  /// <summary>
  /// Takes two handles after the leading int, then a bool; as with every entry here, arguments are
  /// matched purely by position.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetGenerator_createFromPolygon")]
  public static extern IntPtr DataElementSetGenerator_createFromPolygon(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4, bool jarg5);

  /// <summary>
  /// Eight positional arguments with runs of equal types (three ints, then two uints), so swapping
  /// two neighbours compiles cleanly and silently changes the meaning.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetGenerator_createFromRegion")]
  public static extern IntPtr DataElementSetGenerator_createFromRegion(HandleRef jarg1, int jarg2, int jarg3, int jarg4, uint jarg5, uint jarg6, HandleRef jarg7, bool jarg8);

  /// <summary>
  /// ElementIndex crosses as uint while GeometryId and PartId cross as int, so an unchecked cast of
  /// -1 into ElementIndex stores 4294967295.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetItem_ElementIndex_get")]
  public static extern uint DataElementSetItem_ElementIndex_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetItem_ElementIndex_set")]
  public static extern void DataElementSetItem_ElementIndex_set(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetItem_GeometryId_get")]
  public static extern int DataElementSetItem_GeometryId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetItem_GeometryId_set")]
  public static extern void DataElementSetItem_GeometryId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Setting all three fields through these entries costs three native calls per item, whereas
  /// new_DataElementSetItem__SWIG_1 takes three values in one call.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetItem_PartId_get")]
  public static extern int DataElementSetItem_PartId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetItem_PartId_set")]
  public static extern void DataElementSetItem_PartId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The array entries follow List&lt;T&gt; method names, with elements passed as HandleRef;
  /// positions go in as int, while size and capacity come back as uint.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Add")]
  public static extern void DataElementSetPtrArray_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_AddRange")]
  public static extern void DataElementSetPtrArray_AddRange(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Clear")]
  public static extern void DataElementSetPtrArray_Clear(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Contains")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataElementSetPtrArray_Contains(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a raw pointer rather than filling a caller's array, so its result needs its own
  /// wrapper and ownership decision.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_GetRange")]
  public static extern IntPtr DataElementSetPtrArray_GetRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// IndexOf and LastIndexOf return int, matching the int positions accepted by Insert, RemoveAt
  /// and getitem.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_IndexOf")]
  public static extern int DataElementSetPtrArray_IndexOf(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Insert")]
  public static extern void DataElementSetPtrArray_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// InsertRange and SetRange take an int position before the source handle, the same order as
  /// Insert and setitem, so all four put the position second.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_InsertRange")]
  public static extern void DataElementSetPtrArray_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_LastIndexOf")]
  public static extern int DataElementSetPtrArray_LastIndexOf(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Remove returns a one-byte bool; RemoveAt and RemoveRange return void, so nothing comes back
  /// through their return value for any position passed.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Remove")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataElementSetPtrArray_Remove(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_RemoveAt")]
  public static extern void DataElementSetPtrArray_RemoveAt(HandleRef jarg1, int jarg2);

  /// <summary>
  /// RemoveRange takes two ints after the array handle, as GetRange does; both are int, so passing
  /// them in the wrong order compiles.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_RemoveRange")]
  public static extern void DataElementSetPtrArray_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Takes a handle and an int and returns a raw pointer, so its result needs its own wrapper.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Repeat")]
  public static extern IntPtr DataElementSetPtrArray_Repeat(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Reverse is split by suffix into a whole-array form (__SWIG_0) and a form taking two extra ints
  /// (__SWIG_1), because each overload binds to its own native symbol.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Reverse__SWIG_0")]
  public static extern void DataElementSetPtrArray_Reverse__SWIG_0(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_Reverse__SWIG_1")]
  public static extern void DataElementSetPtrArray_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_SetRange")]
  public static extern void DataElementSetPtrArray_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_capacity")]
  public static extern uint DataElementSetPtrArray_capacity(HandleRef jarg1);

  /// <summary>
  /// getitem and getitemcopy have identical signatures and differ only in the native symbol; both
  /// return a raw pointer for an int position, so each result needs a wrapper whose ownership flag
  /// matches what that symbol returns.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_getitem")]
  public static extern IntPtr DataElementSetPtrArray_getitem(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_getitemcopy")]
  public static extern IntPtr DataElementSetPtrArray_getitemcopy(HandleRef jarg1, int jarg2);

  /// <summary>
  /// reserve takes uint, so a negative int cast unchecked becomes a huge request; for example, -1
  /// becomes 4294967295.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_reserve")]
  public static extern void DataElementSetPtrArray_reserve(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_setitem")]
  public static extern void DataElementSetPtrArray_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// size returns uint; converting it to int for index loops is exact only up to int.MaxValue,
  /// 2147483647.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSetPtrArray_size")]
  public static extern uint DataElementSetPtrArray_size(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataElementSet_SWIGUpcast")]
  public static extern IntPtr DataElementSet_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The geometry id crosses as int, while PartCount crosses as uint, the same type
  /// DataGeometry_part takes for its index.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_Id_get")]
  public static extern int DataGeometry_Id_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_PartCount_get")]
  public static extern uint DataGeometry_PartCount_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_SWIGUpcast")]
  public static extern IntPtr DataGeometry_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_addPart")]
  public static extern void DataGeometry_addPart(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_part")]
  public static extern IntPtr DataGeometry_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// partIndex takes an int, the type DataElementSetItem_PartId_get returns, and gives back a uint,
  /// the type DataGeometry_part accepts, so these values pass between the calls without casts.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_partIndex")]
  public static extern uint DataGeometry_partIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// removeAllParts and removeEmptyParts take only the geometry handle and report nothing back.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_removeAllParts")]
  public static extern void DataGeometry_removeAllParts(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataGeometry_removeEmptyParts")]
  public static extern void DataGeometry_removeEmptyParts(HandleRef jarg1);

  /// <summary>
  /// Displacement, vector and visibility parts share Count_get, resize and per-index value/setValue
  /// entries, all indexed by uint.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_Count_get")]
  public static extern uint DataPartDisplacement_Count_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_SWIGUpcast")]
  public static extern IntPtr DataPartDisplacement_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_resize")]
  public static extern void DataPartDisplacement_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// setValue takes each value as a handle, so setting n elements this way costs n native calls and
  /// n value wrappers; the array overloads below take many values in one call.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_setValue")]
  public static extern void DataPartDisplacement_setValue(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// A float[] crosses as a pointer to its first element, pinned only for the duration of the call
  /// and carrying no length, so the uint beside it is the only size native code receives and the
  /// pointer must not be kept after return.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_setValuesFloat")]
  public static extern void DataPartDisplacement_setValuesFloat(HandleRef jarg1, float[] jarg2, uint jarg3);

  /// <summary>
  /// __SWIG_0 takes the values as one handle, __SWIG_1 as a double[] with a uint count, and
  /// setValuesFloat as a float[] with a uint count; the suffixes only separate native symbols.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_setValues__SWIG_0")]
  public static extern void DataPartDisplacement_setValues__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_setValues__SWIG_1")]
  public static extern void DataPartDisplacement_setValues__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  /// <summary>
  /// Returns a raw pointer for the element at a uint index.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_value")]
  public static extern IntPtr DataPartDisplacement_value(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartDisplacement_values")]
  public static extern void DataPartDisplacement_values(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_Count_get")]
  public static extern uint DataPartVector_Count_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_SWIGUpcast")]
  public static extern IntPtr DataPartVector_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a one-byte bool and writes two doubles through out pointers; C# treats both doubles as
  /// assigned after the call whatever the bool says, so the compiler will not flag their use after
  /// a false result.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_magnitudeRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataPartVector_magnitudeRange(HandleRef jarg1, out double jarg2, out double jarg3);

  /// <summary>
  /// resize takes the new count as uint, the same type Count_get returns.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_resize")]
  public static extern void DataPartVector_resize(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_setValue")]
  public static extern void DataPartVector_setValue(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Among the part types declared here, only the vector part has a per-index undefined setter;
  /// displacement and visibility parts have none.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_setValueUndefined")]
  public static extern void DataPartVector_setValueUndefined(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The vector part has the same three bulk setters as the displacement part: a float[] with a
  /// count, a handle, and a double[] with a count.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_setValuesFloat")]
  public static extern void DataPartVector_setValuesFloat(HandleRef jarg1, float[] jarg2, uint jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_setValues__SWIG_0")]
  public static extern void DataPartVector_setValues__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_setValues__SWIG_1")]
  public static extern void DataPartVector_setValues__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_value")]
  public static extern IntPtr DataPartVector_value(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVector_values")]
  public static extern void DataPartVector_values(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVisibility_Count_get")]
  public static extern uint DataPartVisibility_Count_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVisibility_SWIGUpcast")]
  public static extern IntPtr DataPartVisibility_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Visibility has no array overload; its bulk setter takes one handle, and its per-index setter
  /// takes a bool.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVisibility_resize")]
  public static extern void DataPartVisibility_resize(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVisibility_setValue")]
  public static extern void DataPartVisibility_setValue(HandleRef jarg1, uint jarg2, bool jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVisibility_setValues")]
  public static extern void DataPartVisibility_setValues(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPartVisibility_value")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataPartVisibility_value(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataPart_SWIGUpcast")]
  public static extern IntPtr DataPart_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_GeometryCount_get")]
  public static extern uint DataReader_GeometryCount_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_SWIGUpcast")]
  public static extern IntPtr DataReader_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// close takes only the reader handle and returns nothing, so no outcome is reported through this
  /// call, while open returns a one-byte bool.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_close")]
  public static extern void DataReader_close(HandleRef jarg1);

  /// <summary>
  /// Passes eleven delegates whose types are nested in DataReader. The marshaller turns each into a
  /// native function pointer but does not keep the delegate alive, so if native code stores them,
  /// the managed side must hold every delegate for as long as native code may call it; otherwise a
  /// later callback can land in a collected delegate.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_director_connect")]
  public static extern void DataReader_director_connect(HandleRef jarg1, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_0 jarg2, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_1 jarg3, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_2 jarg4, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_3 jarg5, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_4 jarg6, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_5 jarg7, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_6 jarg8, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_7 jarg9, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_8 jarg10, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_9 jarg11, Ixrivex.SelvaVan.UnstructGrid.DataReader.SwigDelegateDataReader_10 jarg12);

  /// <summary>
  /// Each overridable reader call has a twin whose entry point ends in SwigExplicitDataReader, with
  /// an identical signature, so only the name picks which native symbol runs.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_hasNewGeometryForEachState")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_hasNewGeometryForEachState(HandleRef jarg1, uint jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_hasNewGeometryForEachStateSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_hasNewGeometryForEachStateSwigExplicitDataReader(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// initializeDirectory and open both take the reader plus two handles and return a one-byte bool.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_initializeDirectory")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_initializeDirectory(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_isSupportedFileFormat")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_isSupportedFileFormat(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_open")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_open(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Scalar, vector, displacement and symmetric-tensor reads share one layout: reader, int, uint,
  /// int, then two handles; readTransformationResult drops the second int, and readGeometry
  /// likewise takes int, uint and two handles.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readDisplacementResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readDisplacementResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Explicit twins exist for the five result reads and for hasNewGeometryForEachState, but not for
  /// open, close, readGeometry, initializeDirectory or isSupportedFileFormat.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readDisplacementResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readDisplacementResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readGeometry")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readGeometry(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readScalarResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readScalarResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readScalarResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readScalarResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readSymmetricTensorResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readSymmetricTensorResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readSymmetricTensorResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readSymmetricTensorResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Because transformation and geometry reads take one int fewer than the other reads, code that
  /// builds calls for all result kinds cannot pass the same argument list to each.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readTransformationResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readTransformationResult(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readTransformationResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readTransformationResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readVectorResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readVectorResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataReader_readVectorResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readVectorResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// These upcasts are the ones the result-wrapper constructors call, converting the raw pointer
  /// before RefCountedObject receives it.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataResultDisplacement_SWIGUpcast")]
  public static extern IntPtr DataResultDisplacement_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataResultScalar_SWIGUpcast")]
  public static extern IntPtr DataResultScalar_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataResultSymmetricTensor_SWIGUpcast")]
  public static extern IntPtr DataResultSymmetricTensor_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataResultTransformation_SWIGUpcast")]
  public static extern IntPtr DataResultTransformation_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataResultVector_SWIGUpcast")]
  public static extern IntPtr DataResultVector_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_DataSourceDirectory_SWIGUpcast")]
  public static extern IntPtr DataSourceDirectory_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// IsosurfaceData and IsovolumeData expose the same four all* entries, each taking the data
  /// handle and one other handle and returning nothing.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfaceData_allScalarResults")]
  public static extern void IsosurfaceData_allScalarResults(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfaceData_allTriangles")]
  public static extern void IsosurfaceData_allTriangles(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfaceData_allVectorResults")]
  public static extern void IsosurfaceData_allVectorResults(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfaceData_allVertices")]
  public static extern void IsosurfaceData_allVertices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// applyToIsosurface takes two handles, both typed HandleRef, so a reversed pair still compiles.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfacePropertyHandler_applyToIsosurface")]
  public static extern void IsosurfacePropertyHandler_applyToIsosurface(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfacePropertyHandler_buildProperties")]
  public static extern void IsosurfacePropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfacePropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool IsosurfacePropertyHandler_isValidPropertySet(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfacePropertyHandler_propertySetClassType")]
  public static extern IntPtr IsosurfacePropertyHandler_propertySetClassType();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfacePropertyHandler_propertyValue")]
  public static extern IntPtr IsosurfacePropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsosurfacePropertyHandler_setPropertyValue")]
  public static extern void IsosurfacePropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Isosurface settings are field accessors in _get/_set pairs on the native object, and each pair
  /// keeps one type on both sides: bool with bool, int with int, float with float.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_ComputeFromVisibleParts_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_ComputeFromVisibleParts_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_ComputeFromVisibleParts_set")]
  public static extern void Isosurface_ComputeFromVisibleParts_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Highlight_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_Highlight_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Highlight_set")]
  public static extern void Isosurface_Highlight_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// IsPrecomputed has only a getter among these entries, so managed code can read it but not set
  /// it.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_IsPrecomputed_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_IsPrecomputed_get(HandleRef jarg1);

  /// <summary>
  /// Result ids cross as int for the iso, map-scalar, map-vector and contour-line selections.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_IsoScalarResultId_get")]
  public static extern int Isosurface_IsoScalarResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_IsoScalarResultId_set")]
  public static extern void Isosurface_IsoScalarResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// IsoValue crosses as double, while Opacity and SpecularIntensity cross as float; storing a
  /// double through a float setter needs an explicit cast and keeps about seven significant digits,
  /// so 0.123456789 comes back as 0.12345679.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_IsoValue_get")]
  public static extern double Isosurface_IsoValue_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_IsoValue_set")]
  public static extern void Isosurface_IsoValue_set(HandleRef jarg1, double jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_MapContourLinesResultId_get")]
  public static extern int Isosurface_MapContourLinesResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_MapContourLinesResultId_set")]
  public static extern void Isosurface_MapContourLinesResultId_set(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_MapScalarResultId_get")]
  public static extern int Isosurface_MapScalarResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_MapScalarResultId_set")]
  public static extern void Isosurface_MapScalarResultId_set(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_MapVectorResultId_get")]
  public static extern int Isosurface_MapVectorResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_MapVectorResultId_set")]
  public static extern void Isosurface_MapVectorResultId_set(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Opacity_get")]
  public static extern float Isosurface_Opacity_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Opacity_set")]
  public static extern void Isosurface_Opacity_set(HandleRef jarg1, float jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SWIGUpcast")]
  public static extern IntPtr Isosurface_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SpecularIntensity_get")]
  public static extern float Isosurface_SpecularIntensity_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SpecularIntensity_set")]
  public static extern void Isosurface_SpecularIntensity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Style crosses as a plain int, and nothing in this declaration limits which values are
  /// accepted.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Style_get")]
  public static extern int Isosurface_Style_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Style_set")]
  public static extern void Isosurface_Style_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// SurfaceColor_get returns a raw pointer rather than a value, and SurfaceColor_set takes a
  /// handle, so a color read out and written back passes through a wrapper in both directions.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SurfaceColor_get")]
  public static extern IntPtr Isosurface_SurfaceColor_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SurfaceColor_set")]
  public static extern void Isosurface_SurfaceColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Visible and SurfaceGeometryVisible are separate flags, each with its own get/set pair.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SurfaceGeometryVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_SurfaceGeometryVisible_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_SurfaceGeometryVisible_set")]
  public static extern void Isosurface_SurfaceGeometryVisible_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_Visible_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_Visible_set")]
  public static extern void Isosurface_Visible_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_data")]
  public static extern void Isosurface_data(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// sampleScalarValue has two forms: __SWIG_0 takes an extra uint after the handle argument, and
  /// __SWIG_1 stops there; both return the sample directly as a double.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_sampleScalarValue__SWIG_0")]
  public static extern double Isosurface_sampleScalarValue__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_sampleScalarValue__SWIG_1")]
  public static extern double Isosurface_sampleScalarValue__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// sampleVector returns a raw pointer rather than a value, so unlike sampleScalarValue, each
  /// result is a pointer the caller must wrap.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_sampleVector__SWIG_0")]
  public static extern IntPtr Isosurface_sampleVector__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isosurface_sampleVector__SWIG_1")]
  public static extern IntPtr Isosurface_sampleVector__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Isovolume repeats the isosurface entries and adds a minimum and a maximum iso value, texture
  /// settings, and volume color and geometry visibility in place of the surface ones; it has no
  /// contour-line result id.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsovolumeData_allScalarResults")]
  public static extern void IsovolumeData_allScalarResults(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsovolumeData_allTriangles")]
  public static extern void IsovolumeData_allTriangles(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsovolumeData_allVectorResults")]
  public static extern void IsovolumeData_allVectorResults(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_IsovolumeData_allVertices")]
  public static extern void IsovolumeData_allVertices(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_ComputeFromVisibleParts_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_ComputeFromVisibleParts_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_ComputeFromVisibleParts_set")]
  public static extern void Isovolume_ComputeFromVisibleParts_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Highlight_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_Highlight_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Highlight_set")]
  public static extern void Isovolume_Highlight_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_IsPrecomputed_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_IsPrecomputed_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_IsoScalarResultId_get")]
  public static extern int Isovolume_IsoScalarResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_IsoScalarResultId_set")]
  public static extern void Isovolume_IsoScalarResultId_set(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MapScalarResultId_get")]
  public static extern int Isovolume_MapScalarResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MapScalarResultId_set")]
  public static extern void Isovolume_MapScalarResultId_set(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MapVectorResultId_get")]
  public static extern int Isovolume_MapVectorResultId_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MapVectorResultId_set")]
  public static extern void Isovolume_MapVectorResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Minimum and maximum are set by separate calls, so the pair passes through a state where only
  /// one has changed; any ordering between them is left to native code.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MaximumIsoValue_get")]
  public static extern double Isovolume_MaximumIsoValue_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MaximumIsoValue_set")]
  public static extern void Isovolume_MaximumIsoValue_set(HandleRef jarg1, double jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MinimumIsoValue_get")]
  public static extern double Isovolume_MinimumIsoValue_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_MinimumIsoValue_set")]
  public static extern void Isovolume_MinimumIsoValue_set(HandleRef jarg1, double jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Opacity_get")]
  public static extern float Isovolume_Opacity_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Opacity_set")]
  public static extern void Isovolume_Opacity_set(HandleRef jarg1, float jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_SWIGUpcast")]
  public static extern IntPtr Isovolume_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_SpecularIntensity_get")]
  public static extern float Isovolume_SpecularIntensity_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_SpecularIntensity_set")]
  public static extern void Isovolume_SpecularIntensity_set(HandleRef jarg1, float jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Style_get")]
  public static extern int Isovolume_Style_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Style_set")]
  public static extern void Isovolume_Style_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// TextureEnvironmentMapping is a bool pair with no counterpart on Isosurface.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_TextureEnvironmentMapping_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_TextureEnvironmentMapping_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_TextureEnvironmentMapping_set")]
  public static extern void Isovolume_TextureEnvironmentMapping_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// TextureImage_get returns a raw pointer and TextureImage_set takes a handle, like the
  /// VolumeColor accessors below.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_TextureImage_get")]
  public static extern IntPtr Isovolume_TextureImage_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_TextureImage_set")]
  public static extern void Isovolume_TextureImage_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_Visible_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_Visible_set")]
  public static extern void Isovolume_Visible_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_VolumeColor_get")]
  public static extern IntPtr Isovolume_VolumeColor_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_VolumeColor_set")]
  public static extern void Isovolume_VolumeColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_VolumeGeometryVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_VolumeGeometryVisible_get(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_VolumeGeometryVisible_set")]
  public static extern void Isovolume_VolumeGeometryVisible_set(HandleRef jarg1, bool jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_data")]
  public static extern void Isovolume_data(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Isovolume sampling mirrors Isosurface: a double for scalars and a raw pointer for vectors,
  /// each with a form that takes an extra uint.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_sampleScalarValue__SWIG_0")]
  public static extern double Isovolume_sampleScalarValue__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_sampleScalarValue__SWIG_1")]
  public static extern double Isovolume_sampleScalarValue__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_sampleVector__SWIG_0")]
  public static extern IntPtr Isovolume_sampleVector__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_Isovolume_sampleVector__SWIG_1")]
  public static extern IntPtr Isovolume_sampleVector__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Both this handler and ScalarSettingsPropertyHandler have an applyToScalarSettings entry taking
  /// two handles.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_applyToScalarSettings")]
  public static extern void OverlayColorLegendPropertyHandler_applyToScalarSettings(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_buildProperties")]
  public static extern void OverlayColorLegendPropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// decodeContext gives back, through an out int, the same type that encodeContext takes by value,
  /// so the two form a matching pair on one handler.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_decodeContext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayColorLegendPropertyHandler_decodeContext(HandleRef jarg1, out int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_encodeContext")]
  public static extern void OverlayColorLegendPropertyHandler_encodeContext(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayColorLegendPropertyHandler_isValidPropertySet(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_propertySetClassType")]
  public static extern IntPtr OverlayColorLegendPropertyHandler_propertySetClassType();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_propertyValue")]
  public static extern IntPtr OverlayColorLegendPropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_OverlayColorLegendPropertyHandler_setPropertyValue")]
  public static extern void OverlayColorLegendPropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_applyToPartSettings")]
  public static extern void PartSettingsPropertyHandler_applyToPartSettings(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_buildProperties")]
  public static extern void PartSettingsPropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The part-settings context is two values, a uint then an int, in both decodeContext and
  /// encodeContext, whereas the scalar, vector and overlay handlers use a single int.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_decodeContext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsPropertyHandler_decodeContext(HandleRef jarg1, out uint jarg2, out int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_encodeContext")]
  public static extern void PartSettingsPropertyHandler_encodeContext(HandleRef jarg1, uint jarg2, int jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsPropertyHandler_isValidPropertySet(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_propertySetClassType")]
  public static extern IntPtr PartSettingsPropertyHandler_propertySetClassType();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_propertyValue")]
  public static extern IntPtr PartSettingsPropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettingsPropertyHandler_setPropertyValue")]
  public static extern void PartSettingsPropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_PartSettings_SWIGUpcast")]
  public static extern IntPtr PartSettings_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_applyToScalarSettings")]
  public static extern void ScalarSettingsPropertyHandler_applyToScalarSettings(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_buildProperties")]
  public static extern void ScalarSettingsPropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_decodeContext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettingsPropertyHandler_decodeContext(HandleRef jarg1, out int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_encodeContext")]
  public static extern void ScalarSettingsPropertyHandler_encodeContext(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettingsPropertyHandler_isValidPropertySet(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_propertySetClassType")]
  public static extern IntPtr ScalarSettingsPropertyHandler_propertySetClassType();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_propertyValue")]
  public static extern IntPtr ScalarSettingsPropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettingsPropertyHandler_setPropertyValue")]
  public static extern void ScalarSettingsPropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// These two upcasts are called from the ScalarSettings and UnstructGridModel constructors.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_ScalarSettings_SWIGUpcast")]
  public static extern IntPtr ScalarSettings_SWIGUpcast(IntPtr jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_UnstructGridModel_SWIGUpcast")]
  public static extern IntPtr UnstructGridModel_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The vector settings handler has the same shape as the scalar one: apply, build, a one-int
  /// context pair, validity check, class type and keyed property access.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_applyToVectorSettings")]
  public static extern void VectorSettingsPropertyHandler_applyToVectorSettings(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_buildProperties")]
  public static extern void VectorSettingsPropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_decodeContext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VectorSettingsPropertyHandler_decodeContext(HandleRef jarg1, out int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_encodeContext")]
  public static extern void VectorSettingsPropertyHandler_encodeContext(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VectorSettingsPropertyHandler_isValidPropertySet(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_propertySetClassType")]
  public static extern IntPtr VectorSettingsPropertyHandler_propertySetClassType();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_propertyValue")]
  public static extern IntPtr VectorSettingsPropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_VectorSettingsPropertyHandler_setPropertyValue")]
  public static extern void VectorSettingsPropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Each delete takes the object's HandleRef; the Dispose methods in this document call theirs
  /// only for an owned, non-zero handle and zero the handle afterwards, so each native object is
  /// deleted at most once per wrapper.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_CuttingPlane")]
  public static extern void delete_CuttingPlane(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_CuttingPlanePropertyHandler")]
  public static extern void delete_CuttingPlanePropertyHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataElementSet")]
  public static extern void delete_DataElementSet(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataElementSetGenerator")]
  public static extern void delete_DataElementSetGenerator(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataElementSetItem")]
  public static extern void delete_DataElementSetItem(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataElementSetPtrArray")]
  public static extern void delete_DataElementSetPtrArray(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataGeometry")]
  public static extern void delete_DataGeometry(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataPart")]
  public static extern void delete_DataPart(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataPartDisplacement")]
  public static extern void delete_DataPartDisplacement(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataPartVector")]
  public static extern void delete_DataPartVector(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataPartVisibility")]
  public static extern void delete_DataPartVisibility(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataReader")]
  public static extern void delete_DataReader(HandleRef jarg1);

  /// <summary>
  /// These are the delete entries reached from the Dispose methods of the result, directory, error,
  /// settings and model wrappers in this document.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataResultDisplacement")]
  public static extern void delete_DataResultDisplacement(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataResultScalar")]
  public static extern void delete_DataResultScalar(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataResultSymmetricTensor")]
  public static extern void delete_DataResultSymmetricTensor(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataResultTransformation")]
  public static extern void delete_DataResultTransformation(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataResultVector")]
  public static extern void delete_DataResultVector(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_DataSourceDirectory")]
  public static extern void delete_DataSourceDirectory(HandleRef jarg1);

  /// <summary>
  /// Reached from Error.Dispose(bool) by both the explicit Dispose and the finalizer, whichever
  /// runs first on an owned handle.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Error")]
  public static extern void delete_Error(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Isosurface")]
  public static extern void delete_Isosurface(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_IsosurfaceData")]
  public static extern void delete_IsosurfaceData(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_IsosurfacePropertyHandler")]
  public static extern void delete_IsosurfacePropertyHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_Isovolume")]
  public static extern void delete_Isovolume(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_IsovolumeData")]
  public static extern void delete_IsovolumeData(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_OverlayColorLegendPropertyHandler")]
  public static extern void delete_OverlayColorLegendPropertyHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_PartSettings")]
  public static extern void delete_PartSettings(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_PartSettingsPropertyHandler")]
  public static extern void delete_PartSettingsPropertyHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_ScalarSettings")]
  public static extern void delete_ScalarSettings(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_ScalarSettingsPropertyHandler")]
  public static extern void delete_ScalarSettingsPropertyHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_UnstructGridModel")]
  public static extern void delete_UnstructGridModel(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_delete_VectorSettingsPropertyHandler")]
  public static extern void delete_VectorSettingsPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// Constructor entries return a raw IntPtr; a wrapper created over it with cMemoryOwn true hands
  /// it to the matching delete entry on Dispose, and with false it leaves the native object alive.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_CuttingPlanePropertyHandler")]
  public static extern IntPtr new_CuttingPlanePropertyHandler(HandleRef jarg1);

  /// <summary>
  /// The element-set generator is built from one handle and a uint, and its create entries then
  /// take the generator handle first.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetGenerator")]
  public static extern IntPtr new_DataElementSetGenerator(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// DataElementSetItem has three constructors by suffix: none; two ints and a uint, the same types
  /// as GeometryId, PartId and ElementIndex; or one handle. The two ints are positional, so
  /// swapping them compiles.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetItem__SWIG_0")]
  public static extern IntPtr new_DataElementSetItem__SWIG_0();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetItem__SWIG_1")]
  public static extern IntPtr new_DataElementSetItem__SWIG_1(int jarg1, int jarg2, uint jarg3);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetItem__SWIG_2")]
  public static extern IntPtr new_DataElementSetItem__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// The pointer array has three constructors by suffix: empty, from a handle, or from an int.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetPtrArray__SWIG_0")]
  public static extern IntPtr new_DataElementSetPtrArray__SWIG_0();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetPtrArray__SWIG_1")]
  public static extern IntPtr new_DataElementSetPtrArray__SWIG_1(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataElementSetPtrArray__SWIG_2")]
  public static extern IntPtr new_DataElementSetPtrArray__SWIG_2(int jarg1);

  /// <summary>
  /// DataGeometry, the three part kinds, Isosurface and Isovolume are built with no arguments.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataGeometry")]
  public static extern IntPtr new_DataGeometry();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataPartDisplacement")]
  public static extern IntPtr new_DataPartDisplacement();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataPartVector")]
  public static extern IntPtr new_DataPartVector();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataPartVisibility")]
  public static extern IntPtr new_DataPartVisibility();

  /// <summary>
  /// new_DataReader takes no arguments, unlike the handler constructors, which each take at least
  /// one handle.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_DataReader")]
  public static extern IntPtr new_DataReader();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_Isosurface")]
  public static extern IntPtr new_Isosurface();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_IsosurfaceData")]
  public static extern IntPtr new_IsosurfaceData();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_IsosurfacePropertyHandler")]
  public static extern IntPtr new_IsosurfacePropertyHandler(HandleRef jarg1);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_Isovolume")]
  public static extern IntPtr new_Isovolume();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_IsovolumeData")]
  public static extern IntPtr new_IsovolumeData();

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_OverlayColorLegendPropertyHandler")]
  public static extern IntPtr new_OverlayColorLegendPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// The part-settings handler constructor takes two handles, whereas the other property handler
  /// constructors take one.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_PartSettingsPropertyHandler")]
  public static extern IntPtr new_PartSettingsPropertyHandler(HandleRef jarg1, HandleRef jarg2);

  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_ScalarSettingsPropertyHandler")]
  public static extern IntPtr new_ScalarSettingsPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// The vector settings handler is built from one handle, like the scalar and overlay legend
  /// handlers.
  /// </summary>
  [DllImport("SelvaVan-12", EntryPoint="CSharp_new_VectorSettingsPropertyHandler")]
  public static extern IntPtr new_VectorSettingsPropertyHandler(HandleRef jarg1);

}

}
