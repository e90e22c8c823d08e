/*
 * Declares the raw native entry points that the wrapper classes call, all bound to the
 * ceeunstructgrid library through DllImport with an explicit EntryPoint string. Object arguments
 * are HandleRef, so the owning wrapper stays reachable until the call returns, and object results
 * are nint pointers that callers wrap or turn into null. The new_ and delete_ functions create and
 * destroy native objects, and each _SWIGUpcast function converts a derived pointer for a base
 * wrapper's constructor. The class is partial, so these declarations join others of the same
 * class.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public partial class SytavelUnstructGrid_modulePINVOKE {

    /// <summary>
    /// The managed name has an Element_ prefix that the entry point lacks; only the EntryPoint
    /// string selects the native symbol, so renaming the method is harmless while editing the
    /// string is not.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_nodesPerElement")]
    public static extern uint Element_nodesPerElement(int jarg1);

    /// <summary>
    /// With no MarshalAs attribute, the bool result uses the default marshalling of a four-byte
    /// integer in which any non-zero value means true.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_isVolumeElement")]
    public static extern bool Element_isVolumeElement(int jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_surfacesPerElement")]
    public static extern uint Element_surfacesPerElement(int jarg1);

    /// <summary>
    /// Returns a pointer that Element.elementSurface wraps in a UIntArr with cMemoryOwn true.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_elementSurface")]
    public static extern nint Element_elementSurface(int jarg1, uint jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_edgesPerElement")]
    public static extern uint Element_edgesPerElement(int jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_elementEdge")]
    public static extern nint Element_elementEdge(int jarg1, uint jarg2);

    /// <summary>
    /// Pairs with delete_Element, which Element.Dispose calls only while the wrapper owns the
    /// object.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_Element")]
    public static extern nint new_Element();

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_Element")]
    public static extern void delete_Element(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DisplacementSettings")]
    public static extern nint new_DisplacementSettings();

    /// <summary>
    /// The double passes by value; the setter returns nothing, so native errors surface only
    /// through the wrapper's pending-exception check.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DisplacementSettings_ScaleFactor_set")]
    public static extern void DisplacementSettings_ScaleFactor_set(HandleRef jarg1, double jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DisplacementSettings_ScaleFactor_get")]
    public static extern double DisplacementSettings_ScaleFactor_get(HandleRef jarg1);

    /// <summary>
    /// Takes and returns a raw nint rather than a HandleRef because it runs inside the base(...)
    /// argument, before the wrapper has stored any HandleRef.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DisplacementSettings_SWIGUpcast")]
    public static extern nint DisplacementSettings_SWIGUpcast(nint jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DisplacementSettings")]
    public static extern void delete_DisplacementSettings(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataStateSpec")]
    public static extern nint new_DataStateSpec();

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setScalarResultIds")]
    public static extern void DataStateSpec_setScalarResultIds(HandleRef jarg1, HandleRef jarg2);

    /// <summary>
    /// Returns a pointer that the ScalarResultIds property wraps without ownership.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_ScalarResultIds_get")]
    public static extern nint DataStateSpec_ScalarResultIds_get(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setVectorResultIds")]
    public static extern void DataStateSpec_setVectorResultIds(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_VectorResultIds_get")]
    public static extern nint DataStateSpec_VectorResultIds_get(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setDisplacementResultIds")]
    public static extern void DataStateSpec_setDisplacementResultIds(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_DisplacementResultIds_get")]
    public static extern nint DataStateSpec_DisplacementResultIds_get(HandleRef jarg1);

    /// <summary>
    /// Unlike the property getters, this result is wrapped as an owning IntArr by
    /// DataStateSpec.symmetricTensorResultIds.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_symmetricTensorResultIds")]
    public static extern nint DataStateSpec_symmetricTensorResultIds(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setSymmetricTensorResultIds")]
    public static extern void DataStateSpec_setSymmetricTensorResultIds(HandleRef jarg1, HandleRef jarg2);

    /// <summary>
    /// Receives a ResultInfoArr handle as its second argument rather than an IntArr handle.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setResultIds")]
    public static extern void DataStateSpec_setResultIds(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_loadTransformationResult")]
    public static extern bool DataStateSpec_loadTransformationResult(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setLoadTransformationResult")]
    public static extern void DataStateSpec_setLoadTransformationResult(HandleRef jarg1, bool jarg2);

    /// <summary>
    /// A getter despite its name; DataStateSpec.setIds wraps the returned pointer with ownership.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setIds")]
    public static extern nint DataStateSpec_setIds(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataStateSpec_setSetIds")]
    public static extern void DataStateSpec_setSetIds(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataStateSpec")]
    public static extern void delete_DataStateSpec(HandleRef jarg1);

    /// <summary>
    /// The managed name new_DataState maps to the entry point with the __SWIG_0 suffix, the
    /// overload that takes an id and a geometry count.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataState__SWIG_0")]
    public static extern nint new_DataState(int jarg1, uint jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_Id_get")]
    public static extern int DataState_Id_get(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_GeometryCount_get")]
    public static extern uint DataState_GeometryCount_get(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_geometry")]
    public static extern nint DataState_geometry(HandleRef jarg1, uint jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_firstGeometry")]
    public static extern nint DataState_firstGeometry(HandleRef jarg1);

    /// <summary>
    /// The geometry goes over as a handle, so a null DataGeometry reaches the native side as a null
    /// pointer.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_setGeometry")]
    public static extern void DataState_setGeometry(HandleRef jarg1, uint jarg2, HandleRef jarg3);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_results")]
    public static extern nint DataState_results(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_resultsFirstGeometry")]
    public static extern nint DataState_resultsFirstGeometry(HandleRef jarg1);

    /// <summary>
    /// The argument order is the state handle, an unsigned geometry index and a signed part id,
    /// matching DataState.findPart.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_findPart")]
    public static extern nint DataState_findPart(HandleRef jarg1, uint jarg2, int jarg3);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataState_SWIGUpcast")]
    public static extern nint DataState_SWIGUpcast(nint jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataState")]
    public static extern void delete_DataState(HandleRef jarg1);

    /// <summary>
    /// Receives a handle to a DataSource wrapper, not to a DataSourceVTF one, and returns either
    /// zero or a pointer that the caller wraps as owner.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_castFromBaseClass")]
    public static extern nint DataSourceVTF_castFromBaseClass(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataSourceVTF")]
    public static extern nint new_DataSourceVTF(int jarg1);

    /// <summary>
    /// The entry point omits the DataSourceVTF prefix, so the same unprefixed symbol name would
    /// clash with any other binding that used it.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VendorId_get")]
    public static extern int DataSourceVTF_VendorId_get(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTF_isVTFFile")]
    public static extern bool DataSourceVTF_isVTFFile(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_snapshotImage")]
    public static extern bool DataSourceVTF_snapshotImage(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTF_isExpressFile")]
    public static extern bool DataSourceVTF_isExpressFile(HandleRef jarg1);

    /// <summary>
    /// The two open overloads are told apart only by the __SWIG_0 and __SWIG_1 suffixes; this one
    /// also takes an Error handle as its third argument.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_open__SWIG_0")]
    public static extern bool DataSourceVTF_open__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_open__SWIG_1")]
    public static extern bool DataSourceVTF_open__SWIG_1(HandleRef jarg1, HandleRef jarg2);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_close")]
    public static extern void DataSourceVTF_close(HandleRef jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsOpen_get")]
    public static extern bool DataSourceVTF_IsOpen_get(HandleRef jarg1);

    /// <summary>
    /// Takes three handles: the data source, then the property-set collection, then the image
    /// resources.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_fileProperties")]
    public static extern bool DataSourceVTF_fileProperties(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_plotDataCount")]
    public static extern uint DataSourceVTF_plotDataCount(HandleRef jarg1);

    /// <summary>
    /// The argument order is filename, index, names, units and data, matching
    /// DataSourceVTF.read2dPlotData; the index is a uint passed by value.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_read2dPlotData")]
    public static extern bool DataSourceVTF_read2dPlotData(HandleRef jarg1, uint jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

    /// <summary>
    /// Called in the DataSourceVTF constructor to give its base wrapper the converted pointer.
    /// </summary>
    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTF_SWIGUpcast")]
    public static extern nint DataSourceVTF_SWIGUpcast(nint jarg1);

    [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSourceVTF")]
    public static extern void delete_DataSourceVTF(HandleRef jarg1);
}
}
