// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public partial class SytavelUnstructGrid_modulePINVOKE {
  /// <summary>
  /// Each entry ties a C# name to one exported symbol through EntryPoint, so a method can be
  /// renamed freely but the string must match the export exactly. The runtime resolves the library
  /// name ceeunstructgrid by adding the platform's usual prefix and extension while probing. A
  /// HandleRef argument keeps its managed wrapper reachable until the native call returns, the same
  /// way Dispose hands swigCPtr to delete_SymmetricTensor, so the finalizer cannot free the object
  /// in the middle of a call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_applyToBackground")]
  public static extern void BackgroundPropertyHandler_applyToBackground(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Nothing is returned, so the only possible output is a change to the objects behind the two
  /// handles; a disposed wrapper passes a zero handle, which reaches native code unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_buildProperties")]
  public static extern void BackgroundPropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The native result is a one-byte bool; MarshalAs U1 makes the marshaller read one byte where
  /// the default would read four, and any nonzero byte becomes true.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool BackgroundPropertyHandler_isValidPropertySet(HandleRef jarg1);

  /// <summary>
  /// There is no receiver handle, so this reaches native code without any object, and the result is
  /// a raw pointer with no managed owner attached.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_propertySetClassType")]
  public static extern IntPtr BackgroundPropertyHandler_propertySetClassType();

  /// <summary>
  /// jarg2 is a signed 32-bit selector; the IntPtr result is not wrapped here, so nothing on the
  /// managed side keeps the data it points to alive.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_propertyValue")]
  public static extern IntPtr BackgroundPropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The value travels as a second handle, kept reachable only for the duration of this call, not
  /// afterwards.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_BackgroundPropertyHandler_setPropertyValue")]
  public static extern void BackgroundPropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// The result is a bare IntPtr with no owner, so the ColorMapper behind jarg1 is kept alive only
  /// until this call returns, not while the pointer is in use.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeColor_get")]
  public static extern IntPtr ColorMapper_AboveRangeColor_get(HandleRef jarg1);

  /// <summary>
  /// The colour goes by handle, not by value; a colour wrapper that was already disposed carries a
  /// zero handle and would pass a null pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeColor_set")]
  public static extern void ColorMapper_AboveRangeColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// float is 32 bits on both sides and passes by value, so no conversion, copying or pinning is
  /// involved.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeOpacity_get")]
  public static extern float ColorMapper_AboveRangeOpacity_get(HandleRef jarg1);

  /// <summary>
  /// No range check happens on the managed side; whatever float the caller supplies, including NaN,
  /// is passed through unchanged.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_AboveRangeOpacity_set")]
  public static extern void ColorMapper_AboveRangeOpacity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Same shape as AboveRangeColor_get: a raw pointer that does not keep jarg1's object alive after
  /// the call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeColor_get")]
  public static extern IntPtr ColorMapper_BelowRangeColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour argument by handle; the marshaller only extracts the pointer from the HandleRef and
  /// never copies the colour itself.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeColor_set")]
  public static extern void ColorMapper_BelowRangeColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns the 32-bit float by value, so the caller gets a copy that later changes to the mapper
  /// do not affect.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeOpacity_get")]
  public static extern float ColorMapper_BelowRangeOpacity_get(HandleRef jarg1);

  /// <summary>
  /// Passed as a plain float with no managed validation, so out-of-range values reach native code
  /// as given.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_BelowRangeOpacity_set")]
  public static extern void ColorMapper_BelowRangeOpacity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Only the receiver is passed, with no index or count, so the whole collection comes back behind
  /// a single pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_CustomContinuousColors_get")]
  public static extern IntPtr ColorMapper_CustomContinuousColors_get(HandleRef jarg1);

  /// <summary>
  /// Same calling shape as CustomContinuousColors_get; the managed side learns nothing about the
  /// collection's length from this call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_CustomContinuousValues_get")]
  public static extern IntPtr ColorMapper_CustomContinuousValues_get(HandleRef jarg1);

  /// <summary>
  /// Returns one pointer for the whole colour collection; its element count has to be obtained
  /// separately.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_FilledContoursColors_get")]
  public static extern IntPtr ColorMapper_FilledContoursColors_get(HandleRef jarg1);

  /// <summary>
  /// Same shape as FilledContoursColors_get, with one pointer returned and no length information on
  /// the managed side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_FilledContoursLevelValues_get")]
  public static extern IntPtr ColorMapper_FilledContoursLevelValues_get(HandleRef jarg1);

  /// <summary>
  /// The count is unsigned 32-bit; cast to int, values above int.MaxValue turn negative, for
  /// example 3000000000 becomes -1294967296.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_NumberOfFilledContoursColors_get")]
  public static extern uint ColorMapper_NumberOfFilledContoursColors_get(HandleRef jarg1);

  /// <summary>
  /// Takes a bare IntPtr rather than a HandleRef, so no wrapper is kept alive, and the pointer
  /// returned is a separate value that need not equal jarg1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_SWIGUpcast")]
  public static extern IntPtr ColorMapper_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns an int code; any managed enum used with it has to keep the same numbering as the
  /// native side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_Scheme_get")]
  public static extern int ColorMapper_Scheme_get(HandleRef jarg1);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_Scheme_set")]
  public static extern IntPtr ColorMapper_Scheme_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The type comes back as a signed int code, read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_Type_get")]
  public static extern int ColorMapper_Type_get(HandleRef jarg1);

  /// <summary>
  /// Raw pointer result with no owner; the ColorMapper handle is released for collection as soon as
  /// the call returns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedColor_get")]
  public static extern IntPtr ColorMapper_UndefinedColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour passed as a handle; only its pointer crosses, while the managed colour object stays
  /// where it is.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedColor_set")]
  public static extern void ColorMapper_UndefinedColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a 32-bit float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedOpacity_get")]
  public static extern float ColorMapper_UndefinedOpacity_get(HandleRef jarg1);

  /// <summary>
  /// The float is sent by value without any managed clamping.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_UndefinedOpacity_set")]
  public static extern void ColorMapper_UndefinedOpacity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Returns the tick mark collection as a bare pointer; nothing here ties its lifetime to a
  /// managed object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_customContinuousTickMarks")]
  public static extern IntPtr ColorMapper_customContinuousTickMarks(HandleRef jarg1);

  /// <summary>
  /// Three handles: the receiver, then two collections passed in that order; swapping jarg2 and
  /// jarg3 still compiles, because both are HandleRef, so order is not checked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setCustomContinuousColorsAtValues")]
  public static extern void ColorMapper_setCustomContinuousColorsAtValues(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The tick marks arrive as a handle, so the collection object must not be disposed before this
  /// call returns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setCustomContinuousTickMarks")]
  public static extern void ColorMapper_setCustomContinuousTickMarks(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// A single collection handle follows the receiver; no count is passed, so the collection itself
  /// must carry its own size.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setCustomFilledContoursColors")]
  public static extern void ColorMapper_setCustomFilledContoursColors(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The size is unsigned 32-bit; an int of -1 cast to uint arrives as 4294967295 rather than being
  /// rejected here.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setTextureSize")]
  public static extern void ColorMapper_setTextureSize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Takes only the receiver; the switch is carried out entirely in native code and nothing is
  /// returned.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setTypeContinuous")]
  public static extern void ColorMapper_setTypeContinuous(HandleRef jarg1);

  /// <summary>
  /// The collection handle is the only extra input, while the uniform variant below takes a uint
  /// count instead.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setTypeFilledContours")]
  public static extern void ColorMapper_setTypeFilledContours(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes a plain unsigned count in place of a collection, so no second object has to be kept
  /// alive for the call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ColorMapper_setTypeFilledContoursUniform")]
  public static extern void ColorMapper_setTypeFilledContoursUniform(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unsigned 32-bit count read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_LevelCount_get")]
  public static extern uint ContourLines_LevelCount_get(HandleRef jarg1);

  /// <summary>
  /// A negative int cast to uint wraps, so -1 would arrive as 4294967295.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_LevelCount_set")]
  public static extern void ContourLines_LevelCount_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The mode comes back as a signed int code, so any managed enum for it has to match the native
  /// numbering.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_LineColorMode_get")]
  public static extern int ContourLines_LineColorMode_get(HandleRef jarg1);

  /// <summary>
  /// The mode is sent as a raw int, with no managed check that it names a defined value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_LineColorMode_set")]
  public static extern void ContourLines_LineColorMode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Width is returned as an unsigned 32-bit value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_LineWidth_get")]
  public static extern uint ContourLines_LineWidth_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned width by value; there is no managed-side lower or upper limit.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_LineWidth_set")]
  public static extern void ContourLines_LineWidth_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Pointer conversion on a bare IntPtr; the result need not equal jarg1, and no wrapper is kept
  /// alive by it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_SWIGUpcast")]
  public static extern IntPtr ContourLines_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns a raw pointer to the colour without tying it to the ContourLines wrapper's lifetime.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_SingleColor_get")]
  public static extern IntPtr ContourLines_SingleColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour goes by handle, so a disposed colour wrapper would send a null pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ContourLines_SingleColor_set")]
  public static extern void ContourLines_SingleColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Converts a bare pointer, with no HandleRef, so the source wrapper may be collected during the
  /// call if nothing else holds it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultFunction_SWIGUpcast")]
  public static extern IntPtr CustomResultFunction_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Count of inputs as unsigned 32-bit; the valid indexes for inputDimension below run from 0 to
  /// this count minus 1 when read as positions.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultFunction_inputCount")]
  public static extern uint CustomResultFunction_inputCount(HandleRef jarg1);

  /// <summary>
  /// jarg2 is an unsigned position; an int index of -1 cast in arrives as 4294967295, since the
  /// managed side performs no range check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultFunction_inputDimension")]
  public static extern uint CustomResultFunction_inputDimension(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Returns a single unsigned dimension, read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultFunction_outputDimension")]
  public static extern uint CustomResultFunction_outputDimension(HandleRef jarg1);

  /// <summary>
  /// Dimensions go in as one collection handle rather than an array, so the marshaller does no
  /// copying or pinning of elements.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultFunction_setInputDimensions")]
  public static extern void CustomResultFunction_setInputDimensions(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned value; a negative int cast to uint wraps, for example -1 to 4294967295.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultFunction_setOutputDimension")]
  public static extern void CustomResultFunction_setOutputDimension(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Raw pointer to the displacement input; nothing on the managed side keeps the InputDataResults
  /// object alive once the call returns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_displacements_get")]
  public static extern IntPtr CustomResultGenerator_InputDataResults_displacements_get(HandleRef jarg1);

  /// <summary>
  /// The new value is passed by handle, kept reachable only until the native call completes.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_displacements_set")]
  public static extern void CustomResultGenerator_InputDataResults_displacements_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same pattern as displacements_get: a raw pointer, not a copy, and unowned on the managed side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_scalars_get")]
  public static extern IntPtr CustomResultGenerator_InputDataResults_scalars_get(HandleRef jarg1);

  /// <summary>
  /// The scalars are passed as a handle, so the managed object is neither copied nor pinned, only
  /// kept alive.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_scalars_set")]
  public static extern void CustomResultGenerator_InputDataResults_scalars_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer result; treat it as valid only as long as the receiving object is.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_symmetricTensors_get")]
  public static extern IntPtr CustomResultGenerator_InputDataResults_symmetricTensors_get(HandleRef jarg1);

  /// <summary>
  /// The tensor input is passed as a handle paired with the receiver in jarg1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_symmetricTensors_set")]
  public static extern void CustomResultGenerator_InputDataResults_symmetricTensors_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a bare pointer to the vector input.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_vectors_get")]
  public static extern IntPtr CustomResultGenerator_InputDataResults_vectors_get(HandleRef jarg1);

  /// <summary>
  /// Vector input passed by handle; nothing is returned, so failure cannot be signalled through
  /// this entry.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_InputDataResults_vectors_set")]
  public static extern void CustomResultGenerator_InputDataResults_vectors_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer to the output displacement, unowned on the managed side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_displacement_get")]
  public static extern IntPtr CustomResultGenerator_OutputDataResult_displacement_get(HandleRef jarg1);

  /// <summary>
  /// The output value travels as a handle; the receiving OutputDataResult comes first.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_displacement_set")]
  public static extern void CustomResultGenerator_OutputDataResult_displacement_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns a bare pointer; the OutputDataResult wrapper may be finalized once this returns unless
  /// the caller still holds it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_scalar_get")]
  public static extern IntPtr CustomResultGenerator_OutputDataResult_scalar_get(HandleRef jarg1);

  /// <summary>
  /// Scalar output passed as a handle, not as a double, so it is whatever object the handle points
  /// to.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_scalar_set")]
  public static extern void CustomResultGenerator_OutputDataResult_scalar_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer to the tensor output.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_symmetricTensor_get")]
  public static extern IntPtr CustomResultGenerator_OutputDataResult_symmetricTensor_get(HandleRef jarg1);

  /// <summary>
  /// Tensor output by handle; a zero handle from a disposed wrapper reaches native code unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_symmetricTensor_set")]
  public static extern void CustomResultGenerator_OutputDataResult_symmetricTensor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns the vector output as an unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_vector_get")]
  public static extern IntPtr CustomResultGenerator_OutputDataResult_vector_get(HandleRef jarg1);

  /// <summary>
  /// Vector output by handle, reachable for the duration of the call only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_OutputDataResult_vector_set")]
  public static extern void CustomResultGenerator_OutputDataResult_vector_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bare-pointer conversion; the IntPtr input keeps nothing alive.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_SWIGUpcast")]
  public static extern IntPtr CustomResultGenerator_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Count of arguments as unsigned 32-bit; argumentType and setArgumentType take positions as uint
  /// too.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_argumentCount")]
  public static extern uint CustomResultGenerator_argumentCount(HandleRef jarg1);

  /// <summary>
  /// jarg2 is an unsigned position and the result an int code; a position of -1 cast from int
  /// arrives as 4294967295.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_argumentType")]
  public static extern int CustomResultGenerator_argumentType(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Returns the stored function as a raw pointer; hasFunction below gives a one-byte bool that can
  /// be checked first.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_function")]
  public static extern IntPtr CustomResultGenerator_function(HandleRef jarg1);

  /// <summary>
  /// All five arguments are handles kept alive only during the call; the one-byte bool is the only
  /// direct result, and any output must come through the objects behind jarg2 to jarg5.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_generate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CustomResultGenerator_generate(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// One-byte bool read with MarshalAs U1, so a native value of 2 still reads as true.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_hasFunction")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CustomResultGenerator_hasFunction(HandleRef jarg1);

  /// <summary>
  /// Position as uint and type as int, in that order; the type code uses the same int form that
  /// argumentType returns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_setArgumentType")]
  public static extern void CustomResultGenerator_setArgumentType(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// The function object is handed over by handle; the HandleRef keeps it reachable only until this
  /// call returns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CustomResultGenerator_setFunction")]
  public static extern void CustomResultGenerator_setFunction(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes only the animation handle and returns nothing, so success or failure is not visible from
  /// this entry.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneAnimation_generateAnimation")]
  public static extern void CuttingPlaneAnimation_generateAnimation(HandleRef jarg1);

  /// <summary>
  /// Frame count as unsigned 32-bit; a negative int cast in wraps around rather than failing.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneAnimation_setFrameCount")]
  public static extern void CuttingPlaneAnimation_setFrameCount(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Distance passed as a 64-bit double by value; sign and magnitude are not checked on the managed
  /// side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneAnimation_setPerFrameDistance")]
  public static extern void CuttingPlaneAnimation_setPerFrameDistance(HandleRef jarg1, double jarg2);

  /// <summary>
  /// The result object goes in as jarg2 and nothing comes back, so any lines produced must be read
  /// from that object afterwards.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allLines")]
  public static extern void CuttingPlaneData_allLines(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same two-handle shape as allLines; jarg2 is the object that can receive the indices.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allLinesSourceElementIndices")]
  public static extern void CuttingPlaneData_allLinesSourceElementIndices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same shape again, with one receiver and one collection handle, and no count or return value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allLinesSourcePartIndices")]
  public static extern void CuttingPlaneData_allLinesSourcePartIndices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Fills nothing visible on the managed side except through the objects behind the two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allScalarResults")]
  public static extern void CuttingPlaneData_allScalarResults(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Void two-handle call; the triangles can only come back through the object behind jarg2 or
  /// jarg1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allTriangles")]
  public static extern void CuttingPlaneData_allTriangles(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same pattern as allTrianglesSourcePartIndices below, with receiver first and collection
  /// second.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allTrianglesSourceElementIndices")]
  public static extern void CuttingPlaneData_allTrianglesSourceElementIndices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles, no return; the collection's lifetime is guaranteed only until the call ends.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allTrianglesSourcePartIndices")]
  public static extern void CuttingPlaneData_allTrianglesSourcePartIndices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Void result with two handles, the vector counterpart of allScalarResults.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allVectorResults")]
  public static extern void CuttingPlaneData_allVectorResults(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles in, nothing out; vertices can only be delivered through the objects the handles
  /// point to.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlaneData_allVertices")]
  public static extern void CuttingPlaneData_allVertices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool result read with U1; the setter below passes its bool without MarshalAs.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Clipping_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_Clipping_get(HandleRef jarg1);

  /// <summary>
  /// The bool parameter carries no MarshalAs, so it travels as a four-byte value, 1 for true and 0
  /// for false, while the getter above reads one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Clipping_set")]
  public static extern void CuttingPlane_Clipping_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool read back from native code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_ComputeFromVisibleParts_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_ComputeFromVisibleParts_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool by default marshalling, as with Clipping_set.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_ComputeFromVisibleParts_set")]
  public static extern void CuttingPlane_ComputeFromVisibleParts_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Read as a single byte; any nonzero byte is true.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_GridLinesVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_GridLinesVisible_get(HandleRef jarg1);

  /// <summary>
  /// Default bool marshalling: four bytes, 1 for true.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_GridLinesVisible_set")]
  public static extern void CuttingPlane_GridLinesVisible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Highlight_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_Highlight_get(HandleRef jarg1);

  /// <summary>
  /// Bool argument without MarshalAs, sent as a four-byte integer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Highlight_set")]
  public static extern void CuttingPlane_Highlight_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Read-only flag with no matching setter among these entries, returned as a one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_IsPrecomputed_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_IsPrecomputed_get(HandleRef jarg1);

  /// <summary>
  /// Result id as a signed 32-bit int, so negative ids can come back as they are.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_MapScalarResultId_get")]
  public static extern int CuttingPlane_MapScalarResultId_get(HandleRef jarg1);

  /// <summary>
  /// Signed id by value; no managed check that the id exists.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_MapScalarResultId_set")]
  public static extern void CuttingPlane_MapScalarResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int id read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_MapVectorResultId_get")]
  public static extern int CuttingPlane_MapVectorResultId_get(HandleRef jarg1);

  /// <summary>
  /// The id is sent as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_MapVectorResultId_set")]
  public static extern void CuttingPlane_MapVectorResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns the normal as a raw pointer with no managed owner.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Normal_get")]
  public static extern IntPtr CuttingPlane_Normal_get(HandleRef jarg1);

  /// <summary>
  /// The normal goes by handle, so it is whatever object the handle points to, not a copied value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Normal_set")]
  public static extern void CuttingPlane_Normal_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// 32-bit float by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Opacity_get")]
  public static extern float CuttingPlane_Opacity_get(HandleRef jarg1);

  /// <summary>
  /// Opacity is passed through unchecked, as a float.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Opacity_set")]
  public static extern void CuttingPlane_Opacity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// One-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_PlaneSurfaceVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_PlaneSurfaceVisible_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool argument under default marshalling.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_PlaneSurfaceVisible_set")]
  public static extern void CuttingPlane_PlaneSurfaceVisible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Raw pointer to the point; the CuttingPlane wrapper is not kept alive by it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Point_get")]
  public static extern IntPtr CuttingPlane_Point_get(HandleRef jarg1);

  /// <summary>
  /// Point passed by handle, reachable only during the call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Point_set")]
  public static extern void CuttingPlane_Point_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bare-pointer conversion that keeps nothing alive.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_SWIGUpcast")]
  public static extern IntPtr CuttingPlane_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Style as an int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Style_get")]
  public static extern int CuttingPlane_Style_get(HandleRef jarg1);

  /// <summary>
  /// Style sent as a raw int with no validation on the managed side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Style_set")]
  public static extern void CuttingPlane_Style_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Raw pointer to the surface colour.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_SurfaceColor_get")]
  public static extern IntPtr CuttingPlane_SurfaceColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle; a disposed colour wrapper sends a null pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_SurfaceColor_set")]
  public static extern void CuttingPlane_SurfaceColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count; frameTransformationMatrix below takes a uint frame index, which matches the
  /// width of this count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_TransformationMatrixFrameCount_get")]
  public static extern uint CuttingPlane_TransformationMatrixFrameCount_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool read with U1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_UseSourcePartColor_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_UseSourcePartColor_get(HandleRef jarg1);

  /// <summary>
  /// The bool travels as four bytes.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_UseSourcePartColor_set")]
  public static extern void CuttingPlane_UseSourcePartColor_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Mode returned as an int code; the spacing value itself comes from VectorGridSpacing_get below.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_VectorGridSpacingMode_get")]
  public static extern int CuttingPlane_VectorGridSpacingMode_get(HandleRef jarg1);

  /// <summary>
  /// 64-bit double read by value, the spacing paired with the mode above; setVectorGridSpacing sets
  /// both in one call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_VectorGridSpacing_get")]
  public static extern double CuttingPlane_VectorGridSpacing_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_Visible_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_Visible_set")]
  public static extern void CuttingPlane_Visible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Getter in method form, returning a one-byte bool; the matching setter is
  /// setAlsoComputeFromUndeformedModel.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_alsoComputeFromUndeformedModel")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_alsoComputeFromUndeformedModel(HandleRef jarg1);

  /// <summary>
  /// One-byte bool read back; setCrinkleCutSurface below writes it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_crinkleCutSurface")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_crinkleCutSurface(HandleRef jarg1);

  /// <summary>
  /// An int selector between the receiver and a result handle; no value is returned, so output
  /// comes through jarg3.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_data")]
  public static extern void CuttingPlane_data(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// jarg2 is an unsigned frame index; an out-of-range value is not caught here, and the result is
  /// a raw pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_frameTransformationMatrix")]
  public static extern IntPtr CuttingPlane_frameTransformationMatrix(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Returns a signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_mapContourLinesResultId")]
  public static extern int CuttingPlane_mapContourLinesResultId(HandleRef jarg1);

  /// <summary>
  /// Argument order is receiver, int, uint, int, then a result handle; the two ints surround the
  /// uint, so mixing them up still compiles with no warning.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_partData")]
  public static extern void CuttingPlane_partData(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5);

  /// <summary>
  /// One-byte bool getter; setProjectVectorsOnPlane is the writer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_projectVectorsOnPlane")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool CuttingPlane_projectVectorsOnPlane(HandleRef jarg1);

  /// <summary>
  /// This overload adds a trailing uint after the coordinate handle that __SWIG_1 lacks, and each
  /// suffix is a separate export, so the argument list decides which native function runs.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleScalarValue__SWIG_0")]
  public static extern double CuttingPlane_sampleScalarValue__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  /// <summary>
  /// Three-argument form of sampleScalarValue, without the trailing uint; it returns a 64-bit
  /// double.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleScalarValue__SWIG_1")]
  public static extern double CuttingPlane_sampleScalarValue__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Like sampleScalarValue__SWIG_0 but returns a raw pointer instead of a double.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleVector__SWIG_0")]
  public static extern IntPtr CuttingPlane_sampleVector__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  /// <summary>
  /// Three-argument overload with no uint, returning an unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_sampleVector__SWIG_1")]
  public static extern IntPtr CuttingPlane_sampleVector__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Bool without MarshalAs, sent as four bytes, while its getter reads one.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setAlsoComputeFromUndeformedModel")]
  public static extern void CuttingPlane_setAlsoComputeFromUndeformedModel(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Four-byte bool argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setCrinkleCutSurface")]
  public static extern void CuttingPlane_setCrinkleCutSurface(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Signed int id by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setMapContourLinesResultId")]
  public static extern void CuttingPlane_setMapContourLinesResultId(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The matrices go in as one collection handle, with no count, so the collection carries its own
  /// size.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setPerFrameTransformationMatrices")]
  public static extern void CuttingPlane_setPerFrameTransformationMatrices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bool sent as a four-byte integer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setProjectVectorsOnPlane")]
  public static extern void CuttingPlane_setProjectVectorsOnPlane(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Float by value, with no managed clamping.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setSpecularIntensity")]
  public static extern void CuttingPlane_setSpecularIntensity(HandleRef jarg1, float jarg2);

  /// <summary>
  /// The mode int and the spacing double are sent together, so one call sets both values read by
  /// the two getters above.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_setVectorGridSpacing")]
  public static extern void CuttingPlane_setVectorGridSpacing(HandleRef jarg1, int jarg2, double jarg3);

  /// <summary>
  /// Returns a 32-bit float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_CuttingPlane_specularIntensity")]
  public static extern float CuttingPlane_specularIntensity(HandleRef jarg1);

  /// <summary>
  /// Arguments are receiver, int, uint, int; the uint sits between two signed ints, so order is not
  /// checked beyond types.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createAllElementsInPart")]
  public static extern IntPtr DataElementSetGenerator_createAllElementsInPart(HandleRef jarg1, int jarg2, uint jarg3, int jarg4);

  /// <summary>
  /// Receiver plus a single signed int; the result is a raw pointer with no managed owner.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createAllVisibleElements")]
  public static extern IntPtr DataElementSetGenerator_createAllVisibleElements(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Plane by handle between two ints; the handle keeps the plane object alive only during the
  /// call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromPlane")]
  public static extern IntPtr DataElementSetGenerator_createFromPlane(HandleRef jarg1, int jarg2, HandleRef jarg3, int jarg4);

  /// <summary>
  /// Same signature as createFromPlane but a separate export; the handle argument carries the plane
  /// collection.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromPlanes")]
  public static extern IntPtr DataElementSetGenerator_createFromPlanes(HandleRef jarg1, int jarg2, HandleRef jarg3, int jarg4);

  /// <summary>
  /// The bool jarg5 has no MarshalAs and goes as four bytes; the two handles come before it in a
  /// fixed order.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromPolygon")]
  public static extern IntPtr DataElementSetGenerator_createFromPolygon(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4, bool jarg5);

  /// <summary>
  /// Eight arguments: receiver, three ints, two uints, a handle, then a four-byte bool; the types
  /// alone distinguish groups, not the meaning within each group.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetGenerator_createFromRegion")]
  public static extern IntPtr DataElementSetGenerator_createFromRegion(HandleRef jarg1, int jarg2, int jarg3, int jarg4, uint jarg5, uint jarg6, HandleRef jarg7, bool jarg8);

  /// <summary>
  /// Unsigned 32-bit index read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetItem_ElementIndex_get")]
  public static extern uint DataElementSetItem_ElementIndex_get(HandleRef jarg1);

  /// <summary>
  /// Index as uint; a negative int cast in wraps around, for example -1 becomes 4294967295.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetItem_ElementIndex_set")]
  public static extern void DataElementSetItem_ElementIndex_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetItem_GeometryId_get")]
  public static extern int DataElementSetItem_GeometryId_get(HandleRef jarg1);

  /// <summary>
  /// Signed id sent as it is.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetItem_GeometryId_set")]
  public static extern void DataElementSetItem_GeometryId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int part id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetItem_PartId_get")]
  public static extern int DataElementSetItem_PartId_get(HandleRef jarg1);

  /// <summary>
  /// Part id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSetItem_PartId_set")]
  public static extern void DataElementSetItem_PartId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int id of the set.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_Id_get")]
  public static extern int DataElementSet_Id_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count; item below takes a uint position within this count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_ItemCount_get")]
  public static extern uint DataElementSet_ItemCount_get(HandleRef jarg1);

  /// <summary>
  /// Bare pointer conversion with no keep-alive.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_SWIGUpcast")]
  public static extern IntPtr DataElementSet_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The item goes by handle; the value is read from the object behind it, not copied by the
  /// marshaller.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_addItem")]
  public static extern void DataElementSet_addItem(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two ints, then a collection handle; the ints precede the handle, so the order here differs
  /// from signatures that put the handle first.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_addItems")]
  public static extern void DataElementSet_addItems(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4);

  /// <summary>
  /// Two sets by handle with no return, so the change can only show up in the objects behind them.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_intersect")]
  public static extern void DataElementSet_intersect(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Compares two handles, returning a one-byte bool; two wrappers for the same pointer pass
  /// identical handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_isEqual")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataElementSet_isEqual(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// uint position in, raw pointer out; a position past ItemCount is not caught on the managed
  /// side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_item")]
  public static extern IntPtr DataElementSet_item(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Looks up by item handle and returns an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_itemIndex")]
  public static extern uint DataElementSet_itemIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Receiver only, with nothing returned.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_removeAllItems")]
  public static extern void DataElementSet_removeAllItems(HandleRef jarg1);

  /// <summary>
  /// The item to remove goes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_removeItem")]
  public static extern void DataElementSet_removeItem(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same two-handle, no-return shape as intersect.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_subtract")]
  public static extern void DataElementSet_subtract(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles and no return; the result can only be observed through ItemCount and item
  /// afterwards.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElementSet_unionWith")]
  public static extern void DataElementSet_unionWith(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_ElementCount_get")]
  public static extern uint DataElements_ElementCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_ElementNodeCount_get")]
  public static extern uint DataElements_ElementNodeCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count of surfaces.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_ElementSurfaceCount_get")]
  public static extern uint DataElements_ElementSurfaceCount_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_HasElementIds_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataElements_HasElementIds_get(HandleRef jarg1);

  /// <summary>
  /// Pointer conversion on a bare IntPtr.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_SWIGUpcast")]
  public static extern IntPtr DataElements_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Unsigned count; userProperty and setUserProperty take a uint position in the same range.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_UserPropertyCount_get")]
  public static extern uint DataElements_UserPropertyCount_get(HandleRef jarg1);

  /// <summary>
  /// The int[] reaches native code as a pointer to its first element, pinned for the call, so jarg4
  /// is the only bound native code has and should not exceed the array length.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_addElementInt")]
  public static extern uint DataElements_addElementInt(HandleRef jarg1, int jarg2, int[] jarg3, uint jarg4);

  /// <summary>
  /// This overload passes its node list as a handle instead of an array plus count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_addElement__SWIG_0")]
  public static extern uint DataElements_addElement__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Like addElementInt but with uint[]; the array is pinned for the call and jarg4 gives its
  /// usable length.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_addElement__SWIG_1")]
  public static extern uint DataElements_addElement__SWIG_1(HandleRef jarg1, int jarg2, uint[] jarg3, uint jarg4);

  /// <summary>
  /// The int[] arrives as a bare pointer, so the trailing uint is its only bound; the uint in the
  /// middle is a separate value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_addElementsInt")]
  public static extern void DataElements_addElementsInt(HandleRef jarg1, int jarg2, uint jarg3, int[] jarg4, uint jarg5);

  /// <summary>
  /// Handle form of addElements; no array or count crosses the boundary.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_addElements__SWIG_0")]
  public static extern void DataElements_addElements__SWIG_0(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4);

  /// <summary>
  /// uint[] plus a count, with the array pinned only for the duration of the call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_addElements__SWIG_1")]
  public static extern void DataElements_addElements__SWIG_1(HandleRef jarg1, int jarg2, uint jarg3, uint[] jarg4, uint jarg5);

  /// <summary>
  /// Element position as uint in, unsigned count out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_edgesPerElement")]
  public static extern uint DataElements_edgesPerElement(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id for the element at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_elementId")]
  public static extern int DataElements_elementId(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The reverse lookup: a signed id goes in and an unsigned position comes out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_elementIndex")]
  public static extern uint DataElements_elementIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns a raw pointer for the element's nodes; nothing here tells its length.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_elementNodes")]
  public static extern IntPtr DataElements_elementNodes(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Element type as an int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_elementType")]
  public static extern int DataElements_elementType(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Per-element node count as unsigned 32-bit.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_nodesPerElement")]
  public static extern uint DataElements_nodesPerElement(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only, with no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_removeAllElements")]
  public static extern void DataElements_removeAllElements(HandleRef jarg1);

  /// <summary>
  /// Two unsigned values after the receiver, in a fixed order the compiler cannot check because
  /// both are uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_reserve")]
  public static extern void DataElements_reserve(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Position as uint, id as int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_setElementId")]
  public static extern void DataElements_setElementId(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// Two uints then an int; the two uints are interchangeable to the compiler.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_setUserProperty")]
  public static extern void DataElements_setUserProperty(HandleRef jarg1, uint jarg2, uint jarg3, int jarg4);

  /// <summary>
  /// Returns a single int code for the whole collection.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_singleElementType")]
  public static extern int DataElements_singleElementType(HandleRef jarg1);

  /// <summary>
  /// Unsigned count for one element.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_surfacesPerElement")]
  public static extern uint DataElements_surfacesPerElement(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two uint positions in, signed int value out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataElements_userProperty")]
  public static extern int DataElements_userProperty(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Unsigned count; part below takes a uint position in this range.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_PartCount_get")]
  public static extern uint DataGeometry_PartCount_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_SWIGUpcast")]
  public static extern IntPtr DataGeometry_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The part is added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_addPart")]
  public static extern void DataGeometry_addPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_id")]
  public static extern int DataGeometry_id(HandleRef jarg1);

  /// <summary>
  /// Raw pointer to the part at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_part")]
  public static extern IntPtr DataGeometry_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_partIndex")]
  public static extern uint DataGeometry_partIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Receiver only, no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_removeAllParts")]
  public static extern void DataGeometry_removeAllParts(HandleRef jarg1);

  /// <summary>
  /// Receiver only; PartCount can be read afterwards to see the effect.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataGeometry_removeEmptyParts")]
  public static extern void DataGeometry_removeEmptyParts(HandleRef jarg1);

  /// <summary>
  /// Receiver and one signed int in, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetGenerator_createAllNodes")]
  public static extern IntPtr DataNodeSetGenerator_createAllNodes(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Receiver, int, then two handles; the pointer result has no managed owner.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetGenerator_createFromPolygon")]
  public static extern IntPtr DataNodeSetGenerator_createFromPolygon(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Seven arguments: receiver, three ints, two uints, one handle; unlike the element version there
  /// is no trailing bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetGenerator_createFromRegion")]
  public static extern IntPtr DataNodeSetGenerator_createFromRegion(HandleRef jarg1, int jarg2, int jarg3, int jarg4, uint jarg5, uint jarg6, HandleRef jarg7);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetItem_GeometryId_get")]
  public static extern int DataNodeSetItem_GeometryId_get(HandleRef jarg1);

  /// <summary>
  /// Id sent as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetItem_GeometryId_set")]
  public static extern void DataNodeSetItem_GeometryId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unsigned position read by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetItem_NodeIndex_get")]
  public static extern uint DataNodeSetItem_NodeIndex_get(HandleRef jarg1);

  /// <summary>
  /// Position as uint, so a negative int cast in wraps.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetItem_NodeIndex_set")]
  public static extern void DataNodeSetItem_NodeIndex_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed int part id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetItem_PartId_get")]
  public static extern int DataNodeSetItem_PartId_get(HandleRef jarg1);

  /// <summary>
  /// Part id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSetItem_PartId_set")]
  public static extern void DataNodeSetItem_PartId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed id of the set.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_Id_get")]
  public static extern int DataNodeSet_Id_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_ItemCount_get")]
  public static extern uint DataNodeSet_ItemCount_get(HandleRef jarg1);

  /// <summary>
  /// Pointer conversion on a bare IntPtr.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_SWIGUpcast")]
  public static extern IntPtr DataNodeSet_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Item added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_addItem")]
  public static extern void DataNodeSet_addItem(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two ints before the collection handle, the same order as DataElementSet_addItems.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_addItems")]
  public static extern void DataNodeSet_addItems(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4);

  /// <summary>
  /// Two sets by handle with no return value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_intersect")]
  public static extern void DataNodeSet_intersect(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool comparing the objects behind two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_isEqual")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataNodeSet_isEqual(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_item")]
  public static extern IntPtr DataNodeSet_item(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Item handle in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_itemIndex")]
  public static extern uint DataNodeSet_itemIndex(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_removeAllItems")]
  public static extern void DataNodeSet_removeAllItems(HandleRef jarg1);

  /// <summary>
  /// Removes by item handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_removeItem")]
  public static extern void DataNodeSet_removeItem(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles, no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_subtract")]
  public static extern void DataNodeSet_subtract(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles, no return; the result shows up through ItemCount and item.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodeSet_unionWith")]
  public static extern void DataNodeSet_unionWith(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_HasNodeIds_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataNodes_HasNodeIds_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count; node, nodeId and setNode all take a uint position in this range.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_NodeCount_get")]
  public static extern uint DataNodes_NodeCount_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_SWIGUpcast")]
  public static extern IntPtr DataNodes_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// The ids come back only through the object behind jarg2, since nothing is returned.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_ids")]
  public static extern void DataNodes_ids(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer for the node at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_node")]
  public static extern IntPtr DataNodes_node(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_nodeId")]
  public static extern int DataNodes_nodeId(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_nodeIndex")]
  public static extern uint DataNodes_nodeIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// New size as unsigned 32-bit; -1 cast from int would ask for 4294967295.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_resize")]
  public static extern void DataNodes_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Position as uint and the value by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNode")]
  public static extern void DataNodes_setNode(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Position as uint, id as signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNodeId")]
  public static extern void DataNodes_setNodeId(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// Handle form of setNodeIds, with no array or count crossing.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNodeIds__SWIG_0")]
  public static extern void DataNodes_setNodeIds__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The int[] is pinned and passed as a pointer, so jarg3 must describe how much of it native code
  /// may read.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNodeIds__SWIG_1")]
  public static extern void DataNodes_setNodeIds__SWIG_1(HandleRef jarg1, int[] jarg2, uint jarg3);

  /// <summary>
  /// float[] version of setNodes; the array becomes a bare pointer and jarg3 is its only bound.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNodesFloat")]
  public static extern void DataNodes_setNodesFloat(HandleRef jarg1, float[] jarg2, uint jarg3);

  /// <summary>
  /// Handle form of setNodes.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNodes__SWIG_0")]
  public static extern void DataNodes_setNodes__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// double[] pinned for the call; jarg3 is the only length information native code receives.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_setNodes__SWIG_1")]
  public static extern void DataNodes_setNodes__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  /// <summary>
  /// Values come back through the object behind jarg2.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataNodes_values")]
  public static extern void DataNodes_values(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count of values.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_Count_get")]
  public static extern uint DataPartDisplacement_Count_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_SWIGUpcast")]
  public static extern IntPtr DataPartDisplacement_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// New count as uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_resize")]
  public static extern void DataPartDisplacement_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Position as uint, value by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValue")]
  public static extern void DataPartDisplacement_setValue(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// float[] plus count; the array is pinned, not copied, for blittable floats.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValuesFloat")]
  public static extern void DataPartDisplacement_setValuesFloat(HandleRef jarg1, float[] jarg2, uint jarg3);

  /// <summary>
  /// Handle form of setValues.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValues__SWIG_0")]
  public static extern void DataPartDisplacement_setValues__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// double[] plus count, pinned only during the call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_setValues__SWIG_1")]
  public static extern void DataPartDisplacement_setValues__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  /// <summary>
  /// Raw pointer to the value at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_value")]
  public static extern IntPtr DataPartDisplacement_value(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Values delivered through the object behind jarg2.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartDisplacement_values")]
  public static extern void DataPartDisplacement_values(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_Count_get")]
  public static extern uint DataPartScalar_Count_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool; nodeAverageValue below reads the averaged values this flag refers to.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_HasNodeAverageValues_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataPartScalar_HasNodeAverageValues_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_SWIGUpcast")]
  public static extern IntPtr DataPartScalar_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Position as uint, double result by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_nodeAverageValue")]
  public static extern double DataPartScalar_nodeAverageValue(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// New count as uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_resize")]
  public static extern void DataPartScalar_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The value is a plain double by value, unlike the vector and tensor setters that take a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_setValue")]
  public static extern void DataPartScalar_setValue(HandleRef jarg1, uint jarg2, double jarg3);

  /// <summary>
  /// float[] plus count, passed as a pinned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_setValuesFloat")]
  public static extern void DataPartScalar_setValuesFloat(HandleRef jarg1, float[] jarg2, uint jarg3);

  /// <summary>
  /// Handle form of setValues.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_setValues__SWIG_0")]
  public static extern void DataPartScalar_setValues__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// double[] plus count; the count is the only bound the native side gets.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_setValues__SWIG_1")]
  public static extern void DataPartScalar_setValues__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  /// <summary>
  /// Receiver only; valueRange below returns the two bounds through out parameters.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_updateMinMax")]
  public static extern void DataPartScalar_updateMinMax(HandleRef jarg1);

  /// <summary>
  /// Double by value for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_value")]
  public static extern double DataPartScalar_value(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The two out doubles are written through pointers the marshaller supplies; the bool is read as
  /// one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_valueRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataPartScalar_valueRange(HandleRef jarg1, out double jarg2, out double jarg3);

  /// <summary>
  /// Values come back through the object behind jarg2.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartScalar_values")]
  public static extern void DataPartScalar_values(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_Count_get")]
  public static extern uint DataPartSymmetricTensor_Count_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_SWIGUpcast")]
  public static extern IntPtr DataPartSymmetricTensor_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// New count as uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_resize")]
  public static extern void DataPartSymmetricTensor_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Position as uint, tensor by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValue")]
  public static extern void DataPartSymmetricTensor_setValue(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Takes only a position, with no value argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValueUndefined")]
  public static extern void DataPartSymmetricTensor_setValueUndefined(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Handle form of setValues.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValues__SWIG_0")]
  public static extern void DataPartSymmetricTensor_setValues__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// double[] pinned for the call, with jarg3 its only bound; there is no float[] variant for
  /// tensors among these entries.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_setValues__SWIG_1")]
  public static extern void DataPartSymmetricTensor_setValues__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  /// <summary>
  /// Raw pointer to the value at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartSymmetricTensor_value")]
  public static extern IntPtr DataPartSymmetricTensor_value(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_Count_get")]
  public static extern uint DataPartVector_Count_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_SWIGUpcast")]
  public static extern IntPtr DataPartVector_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Two out doubles filled through pointers, with a one-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_magnitudeRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataPartVector_magnitudeRange(HandleRef jarg1, out double jarg2, out double jarg3);

  /// <summary>
  /// New count as uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_resize")]
  public static extern void DataPartVector_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Position as uint, vector by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_setValue")]
  public static extern void DataPartVector_setValue(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Position only, like the tensor version.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_setValueUndefined")]
  public static extern void DataPartVector_setValueUndefined(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// float[] plus count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_setValuesFloat")]
  public static extern void DataPartVector_setValuesFloat(HandleRef jarg1, float[] jarg2, uint jarg3);

  /// <summary>
  /// Handle form of setValues.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_setValues__SWIG_0")]
  public static extern void DataPartVector_setValues__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// double[] plus count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_setValues__SWIG_1")]
  public static extern void DataPartVector_setValues__SWIG_1(HandleRef jarg1, double[] jarg2, uint jarg3);

  /// <summary>
  /// Raw pointer for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_value")]
  public static extern IntPtr DataPartVector_value(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Values come back through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVector_values")]
  public static extern void DataPartVector_values(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVisibility_Count_get")]
  public static extern uint DataPartVisibility_Count_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVisibility_SWIGUpcast")]
  public static extern IntPtr DataPartVisibility_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// New count as uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVisibility_resize")]
  public static extern void DataPartVisibility_resize(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// The bool jarg3 carries no MarshalAs, so it is sent as four bytes, while value below reads one
  /// byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVisibility_setValue")]
  public static extern void DataPartVisibility_setValue(HandleRef jarg1, uint jarg2, bool jarg3);

  /// <summary>
  /// All values at once by handle; there is no array form for visibility.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVisibility_setValues")]
  public static extern void DataPartVisibility_setValues(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPartVisibility_value")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataPartVisibility_value(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPart_PartId_get")]
  public static extern int DataPart_PartId_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPart_SWIGUpcast")]
  public static extern IntPtr DataPart_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Returns an unowned pointer; setElements below is the writer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPart_elements")]
  public static extern IntPtr DataPart_elements(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer result; setNodes below is the writer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPart_nodes")]
  public static extern IntPtr DataPart_nodes(HandleRef jarg1);

  /// <summary>
  /// The elements object goes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPart_setElements")]
  public static extern void DataPart_setElements(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The nodes object goes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataPart_setNodes")]
  public static extern void DataPart_setNodes(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_SWIGUpcast")]
  public static extern IntPtr DataReader_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Receiver only, no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_close")]
  public static extern void DataReader_close(HandleRef jarg1);

  /// <summary>
  /// Twelve delegates are marshalled as native function pointers; marshalling does not keep them
  /// alive, so each delegate must stay referenced from managed code for as long as native code may
  /// call it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_director_connect")]
  public static extern void DataReader_director_connect(HandleRef jarg1, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_0 jarg2, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_1 jarg3, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_2 jarg4, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_3 jarg5, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_4 jarg6, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_5 jarg7, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_6 jarg8, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_7 jarg9, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_8 jarg10, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_9 jarg11, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_10 jarg12, Ixrivex.NordeRa.UnstructGrid.DataReader.SwigDelegateDataReader_11 jarg13);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_geometryCount")]
  public static extern uint DataReader_geometryCount(HandleRef jarg1);

  /// <summary>
  /// uint argument in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_hasNewGeometryForEachState")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_hasNewGeometryForEachState(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Same signature as the entry above but bound to a different export, so choosing between them
  /// decides which native function runs.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_hasNewGeometryForEachStateSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_hasNewGeometryForEachStateSwigExplicitDataReader(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two handles after the receiver, one-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_initializeDirectory")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_initializeDirectory(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The file name goes by handle, not as a .NET string, so the marshaller does no character
  /// conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_isSupportedFileFormat")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_isSupportedFileFormat(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles in, one-byte bool out; string-like arguments cross as handles here too.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_open")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_open(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// int, uint, int, then two handles; a one-byte bool reports the outcome.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readDisplacementResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readDisplacementResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Same signature as readDisplacementResult, bound to a separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readDisplacementResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readDisplacementResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// int and uint before two handles; the result is a one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readGeometry")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readGeometry(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Same argument shape as readDisplacementResult.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readScalarResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readScalarResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Separate export with the same signature as readScalarResult.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readScalarResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readScalarResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Same argument pattern: int, uint, int, two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readSymmetricTensorResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readSymmetricTensorResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Separate export with the readSymmetricTensorResult signature.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readSymmetricTensorResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readSymmetricTensorResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Only int and uint before the two handles; there is no second int here.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readTransformationResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readTransformationResult(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Separate export with the readTransformationResult signature.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readTransformationResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readTransformationResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Same argument shape as the other read entries that take int, uint, int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readVectorResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readVectorResult(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Separate export with the readVectorResult signature.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataReader_readVectorResultSwigExplicitDataReader")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataReader_readVectorResultSwigExplicitDataReader(HandleRef jarg1, int jarg2, uint jarg3, int jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Unsigned count; part below takes a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_PartCount_get")]
  public static extern uint DataResultDisplacement_PartCount_get(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_ResultId_get")]
  public static extern int DataResultDisplacement_ResultId_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_SWIGUpcast")]
  public static extern IntPtr DataResultDisplacement_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Part added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_addPart")]
  public static extern void DataResultDisplacement_addPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// int selector then two handles; the one-byte bool is the only direct result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_deriveScalar")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataResultDisplacement_deriveScalar(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Same shape as deriveScalar, bound to its own export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_deriveVector")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataResultDisplacement_deriveVector(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Raw pointer for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_part")]
  public static extern IntPtr DataResultDisplacement_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultDisplacement_removeAllParts")]
  public static extern void DataResultDisplacement_removeAllParts(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_DisplacementCount_get")]
  public static extern uint DataResultGroup_DisplacementCount_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_SWIGUpcast")]
  public static extern IntPtr DataResultGroup_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_ScalarCount_get")]
  public static extern uint DataResultGroup_ScalarCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_SymmetricTensorCount_get")]
  public static extern uint DataResultGroup_SymmetricTensorCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_VectorCount_get")]
  public static extern uint DataResultGroup_VectorCount_get(HandleRef jarg1);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_addDisplacement")]
  public static extern void DataResultGroup_addDisplacement(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_addScalar")]
  public static extern void DataResultGroup_addScalar(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_addSymmetricTensor")]
  public static extern void DataResultGroup_addSymmetricTensor(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_addVector")]
  public static extern void DataResultGroup_addVector(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer at an unsigned position within DisplacementCount.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_displacement")]
  public static extern IntPtr DataResultGroup_displacement(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_displacementIndex")]
  public static extern uint DataResultGroup_displacementIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_geometry")]
  public static extern IntPtr DataResultGroup_geometry(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllDisplacements")]
  public static extern void DataResultGroup_removeAllDisplacements(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllScalars")]
  public static extern void DataResultGroup_removeAllScalars(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllSymmetricTensors")]
  public static extern void DataResultGroup_removeAllSymmetricTensors(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_removeAllVectors")]
  public static extern void DataResultGroup_removeAllVectors(HandleRef jarg1);

  /// <summary>
  /// Receiver only; setTransformation below installs one by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_removeTransformation")]
  public static extern void DataResultGroup_removeTransformation(HandleRef jarg1);

  /// <summary>
  /// Receiver only; setVisibility below installs one by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_removeVisibility")]
  public static extern void DataResultGroup_removeVisibility(HandleRef jarg1);

  /// <summary>
  /// Raw pointer at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_scalar")]
  public static extern IntPtr DataResultGroup_scalar(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_scalarIndex")]
  public static extern uint DataResultGroup_scalarIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Transformation by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_setTransformation")]
  public static extern void DataResultGroup_setTransformation(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Visibility by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_setVisibility")]
  public static extern void DataResultGroup_setVisibility(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_symmetricTensor")]
  public static extern IntPtr DataResultGroup_symmetricTensor(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_symmetricTensorIndex")]
  public static extern uint DataResultGroup_symmetricTensorIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_transformation")]
  public static extern IntPtr DataResultGroup_transformation(HandleRef jarg1);

  /// <summary>
  /// Raw pointer at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_vector")]
  public static extern IntPtr DataResultGroup_vector(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_vectorIndex")]
  public static extern uint DataResultGroup_vectorIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultGroup_visibility")]
  public static extern IntPtr DataResultGroup_visibility(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_PartCount_get")]
  public static extern uint DataResultScalar_PartCount_get(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_ResultId_get")]
  public static extern int DataResultScalar_ResultId_get(HandleRef jarg1);

  /// <summary>
  /// Mapping as an int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_ResultMapping_get")]
  public static extern int DataResultScalar_ResultMapping_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_SWIGUpcast")]
  public static extern IntPtr DataResultScalar_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Part added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_addPart")]
  public static extern void DataResultScalar_addPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// A second handle goes in and nothing is returned; the averaged values become visible through
  /// DataPartScalar_nodeAverageValue.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_computeNodeAverage")]
  public static extern void DataResultScalar_computeNodeAverage(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_part")]
  public static extern IntPtr DataResultScalar_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultScalar_removeAllParts")]
  public static extern void DataResultScalar_removeAllParts(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_PartCount_get")]
  public static extern uint DataResultSymmetricTensor_PartCount_get(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_ResultId_get")]
  public static extern int DataResultSymmetricTensor_ResultId_get(HandleRef jarg1);

  /// <summary>
  /// Mapping as an int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_ResultMapping_get")]
  public static extern int DataResultSymmetricTensor_ResultMapping_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_SWIGUpcast")]
  public static extern IntPtr DataResultSymmetricTensor_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Part added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_addPart")]
  public static extern void DataResultSymmetricTensor_addPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// int then one handle, one fewer than DataResultDisplacement_deriveScalar; the result is a
  /// one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_deriveScalar")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataResultSymmetricTensor_deriveScalar(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Same shape as deriveScalar here.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_deriveVector")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataResultSymmetricTensor_deriveVector(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Raw pointer at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_part")]
  public static extern IntPtr DataResultSymmetricTensor_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultSymmetricTensor_removeAllParts")]
  public static extern void DataResultSymmetricTensor_removeAllParts(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultTransformation_PartCount_get")]
  public static extern uint DataResultTransformation_PartCount_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultTransformation_SWIGUpcast")]
  public static extern IntPtr DataResultTransformation_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Part added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultTransformation_addPart")]
  public static extern void DataResultTransformation_addPart(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Raw pointer at an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultTransformation_part")]
  public static extern IntPtr DataResultTransformation_part(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultTransformation_removeAllParts")]
  public static extern void DataResultTransformation_removeAllParts(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion; no other DataResultVector entry appears among these declarations.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultVector_SWIGUpcast")]
  public static extern IntPtr DataResultVector_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Bare-pointer conversion for the visibility result type.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataResultVisibility_SWIGUpcast")]
  public static extern IntPtr DataResultVisibility_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_GeometryCountPerState_get")]
  public static extern uint DataSourceDirectory_GeometryCountPerState_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_SWIGUpcast")]
  public static extern IntPtr DataSourceDirectory_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Receiver only, no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_clear")]
  public static extern void DataSourceDirectory_clear(HandleRef jarg1);

  /// <summary>
  /// Lookup keyed by a handle; the result is an unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_customResultBaseDependencies")]
  public static extern IntPtr DataSourceDirectory_customResultBaseDependencies(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Whole collection behind one raw pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_customResultInfos")]
  public static extern IntPtr DataSourceDirectory_customResultInfos(HandleRef jarg1);

  /// <summary>
  /// int selector in, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_derivedScalarResultInfos")]
  public static extern IntPtr DataSourceDirectory_derivedScalarResultInfos(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Same shape as derivedScalarResultInfos.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_derivedVectorResultInfos")]
  public static extern IntPtr DataSourceDirectory_derivedVectorResultInfos(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_displacementResultInfos")]
  public static extern IntPtr DataSourceDirectory_displacementResultInfos(HandleRef jarg1);

  /// <summary>
  /// Lookup by signed int; the __SWIG_1 form below takes a handle instead.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findDisplacementResultInfo__SWIG_0")]
  public static extern IntPtr DataSourceDirectory_findDisplacementResultInfo__SWIG_0(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by handle, the second overload; a different export from __SWIG_0.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findDisplacementResultInfo__SWIG_1")]
  public static extern IntPtr DataSourceDirectory_findDisplacementResultInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// uint then int, both by value; the pointer result may be whatever native code returns for a
  /// miss, unchecked here.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findPartInfo")]
  public static extern IntPtr DataSourceDirectory_findPartInfo(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// Two ints, in an order the compiler cannot check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findResultInfo__SWIG_0")]
  public static extern IntPtr DataSourceDirectory_findResultInfo__SWIG_0(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// int then handle, the other overload of findResultInfo.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findResultInfo__SWIG_1")]
  public static extern IntPtr DataSourceDirectory_findResultInfo__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Lookup by signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findScalarResultInfo__SWIG_0")]
  public static extern IntPtr DataSourceDirectory_findScalarResultInfo__SWIG_0(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findScalarResultInfo__SWIG_1")]
  public static extern IntPtr DataSourceDirectory_findScalarResultInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Lookup by signed int, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSectionInfo")]
  public static extern IntPtr DataSourceDirectory_findSectionInfo(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSetInfo")]
  public static extern IntPtr DataSourceDirectory_findSetInfo(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findStateGroupInfo")]
  public static extern IntPtr DataSourceDirectory_findStateGroupInfo(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findStateInfo")]
  public static extern IntPtr DataSourceDirectory_findStateInfo(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_0")]
  public static extern IntPtr DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_0(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_1")]
  public static extern IntPtr DataSourceDirectory_findSymmetricTensorResultInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Lookup by signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findVectorResultInfo__SWIG_0")]
  public static extern IntPtr DataSourceDirectory_findVectorResultInfo__SWIG_0(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Lookup by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_findVectorResultInfo__SWIG_1")]
  public static extern IntPtr DataSourceDirectory_findVectorResultInfo__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two ints in, one-byte bool out; the ints are interchangeable to the compiler.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasDisplacementResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_hasDisplacementResult(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// int then handle, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_hasResult(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Same two-int shape as hasDisplacementResult.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasScalarResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_hasScalarResult(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Same two-int shape.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasSymmetricTensorResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_hasSymmetricTensorResult(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Same two-int shape.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_hasVectorResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_hasVectorResult(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Takes a uint selector, unlike the other collection getters that take only the receiver.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_partInfos")]
  public static extern IntPtr DataSourceDirectory_partInfos(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllDisplacementResultInfos")]
  public static extern void DataSourceDirectory_removeAllDisplacementResultInfos(HandleRef jarg1);

  /// <summary>
  /// Takes the same uint selector as partInfos.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllPartInfos")]
  public static extern void DataSourceDirectory_removeAllPartInfos(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Takes an int selector.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllResultInfos")]
  public static extern void DataSourceDirectory_removeAllResultInfos(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllScalarResultInfos")]
  public static extern void DataSourceDirectory_removeAllScalarResultInfos(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllSetInfos")]
  public static extern void DataSourceDirectory_removeAllSetInfos(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllStateGroupInfos")]
  public static extern void DataSourceDirectory_removeAllStateGroupInfos(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllStateInfos")]
  public static extern void DataSourceDirectory_removeAllStateInfos(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllSymmetricTensorResultInfos")]
  public static extern void DataSourceDirectory_removeAllSymmetricTensorResultInfos(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeAllVectorResultInfos")]
  public static extern void DataSourceDirectory_removeAllVectorResultInfos(HandleRef jarg1);

  /// <summary>
  /// Removes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeCustomResultInfo")]
  public static extern void DataSourceDirectory_removeCustomResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Removes by signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_removeSetInfo")]
  public static extern void DataSourceDirectory_removeSetInfo(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int selector in, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_resultInfos")]
  public static extern IntPtr DataSourceDirectory_resultInfos(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int selector in, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_resultNatures")]
  public static extern IntPtr DataSourceDirectory_resultNatures(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_scalarResultInfos")]
  public static extern IntPtr DataSourceDirectory_scalarResultInfos(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_sectionInfos")]
  public static extern IntPtr DataSourceDirectory_sectionInfos(HandleRef jarg1);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setCustomResultInfo")]
  public static extern void DataSourceDirectory_setCustomResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setDisplacementResultInfo")]
  public static extern void DataSourceDirectory_setDisplacementResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setInfos")]
  public static extern IntPtr DataSourceDirectory_setInfos(HandleRef jarg1);

  /// <summary>
  /// uint selector then handle, matching the selector partInfos takes.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setPartInfo")]
  public static extern void DataSourceDirectory_setPartInfo(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setResultInfo")]
  public static extern void DataSourceDirectory_setResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setScalarResultInfo")]
  public static extern void DataSourceDirectory_setScalarResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setSetInfo")]
  public static extern void DataSourceDirectory_setSetInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setStateGroupInfo")]
  public static extern void DataSourceDirectory_setStateGroupInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setStateInfo")]
  public static extern void DataSourceDirectory_setStateInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setSymmetricTensorResultInfo")]
  public static extern void DataSourceDirectory_setSymmetricTensorResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bool sent as four bytes; transformationResult below reads one byte back.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setTransformationResult")]
  public static extern void DataSourceDirectory_setTransformationResult(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Stores by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setVectorResultInfo")]
  public static extern void DataSourceDirectory_setVectorResultInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bool sent as four bytes; visibilityResult below reads one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_setVisibilityResult")]
  public static extern void DataSourceDirectory_setVisibilityResult(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unowned pointer result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_simulationInfo")]
  public static extern IntPtr DataSourceDirectory_simulationInfo(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_stateGroupInfos")]
  public static extern IntPtr DataSourceDirectory_stateGroupInfos(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_stateInfos")]
  public static extern IntPtr DataSourceDirectory_stateInfos(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_symmetricTensorResultInfos")]
  public static extern IntPtr DataSourceDirectory_symmetricTensorResultInfos(HandleRef jarg1);

  /// <summary>
  /// One-byte bool read with U1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_transformationResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_transformationResult(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_ungroupedStateInfos")]
  public static extern IntPtr DataSourceDirectory_ungroupedStateInfos(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_vectorResultInfos")]
  public static extern IntPtr DataSourceDirectory_vectorResultInfos(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceDirectory_visibilityResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceDirectory_visibilityResult(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_SWIGUpcast")]
  public static extern IntPtr DataSourceInterface_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Takes a HandleRef, unlike SWIGUpcast, so the source wrapper stays alive during the call; the
  /// result is an unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_castFromBaseClass")]
  public static extern IntPtr DataSourceInterface_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_close")]
  public static extern void DataSourceInterface_close(HandleRef jarg1);

  /// <summary>
  /// Returns an IntPtr rather than string, so the marshaller neither converts nor frees any text.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_description")]
  public static extern IntPtr DataSourceInterface_description(HandleRef jarg1);

  /// <summary>
  /// Signed int id in, nothing out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_discardState")]
  public static extern void DataSourceInterface_discardState(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Two ints, then two out doubles written through pointers; the one-byte bool is the direct
  /// result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_displacementRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_displacementRange(HandleRef jarg1, int jarg2, int jarg3, out double jarg4, out double jarg5);

  /// <summary>
  /// int then handle in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_loadCustomResultBaseDependencies")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_loadCustomResultBaseDependencies(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Receiver only, with a one-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_loadResultCalculatorPlugin")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_loadResultCalculatorPlugin(HandleRef jarg1);

  /// <summary>
  /// int then two handles; the bool is read as one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_loadState")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_loadState(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Two handles after the receiver; __SWIG_1 below drops the last one.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_open__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_open__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Two-argument overload, a separate export from __SWIG_0.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_open__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_open__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// IntPtr rather than string, so no text conversion happens in marshalling.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_primaryFilename")]
  public static extern IntPtr DataSourceInterface_primaryFilename(HandleRef jarg1);

  /// <summary>
  /// Two ints then two out doubles; bool read as one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_scalarRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_scalarRange(HandleRef jarg1, int jarg2, int jarg3, out double jarg4, out double jarg5);

  /// <summary>
  /// Static entry with no handle, returning a one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_supportsResultCalculatorPlugins")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_supportsResultCalculatorPlugins();

  /// <summary>
  /// Same shape as scalarRange.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceInterface_vectorRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceInterface_vectorRange(HandleRef jarg1, int jarg2, int jarg3, out double jarg4, out double jarg5);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_GeometryCountPerState_get")]
  public static extern uint DataSourceMemory_GeometryCountPerState_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_SWIGUpcast")]
  public static extern IntPtr DataSourceMemory_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// State added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_addState")]
  public static extern void DataSourceMemory_addState(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// HandleRef in, so the source wrapper stays reachable during the call; the result is an unowned
  /// pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_castFromBaseClass")]
  public static extern IntPtr DataSourceMemory_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_removeAllStates")]
  public static extern void DataSourceMemory_removeAllStates(HandleRef jarg1);

  /// <summary>
  /// Receiver only, one-byte bool result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_updateAllDerivedResults")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceMemory_updateAllDerivedResults(HandleRef jarg1);

  /// <summary>
  /// Two ints in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_updateDerivedResult")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceMemory_updateDerivedResult(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Receiver only, no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceMemory_updateDirectoryFromStates")]
  public static extern void DataSourceMemory_updateDirectoryFromStates(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_SWIGUpcast")]
  public static extern IntPtr DataSourceReader_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_close")]
  public static extern void DataSourceReader_close(HandleRef jarg1);

  /// <summary>
  /// Same signature as DataSourceInterface_loadState, bound to its own export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_loadState")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_loadState(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Three handles; __SWIG_1 drops the last.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_open__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_open__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Two-handle overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_open__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_open__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The bool jarg2 goes as four bytes, followed by a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_reload__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_reload__SWIG_0(HandleRef jarg1, bool jarg2, HandleRef jarg3);

  /// <summary>
  /// Same four-byte bool without the trailing handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_reload__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_reload__SWIG_1(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Two ints then two out doubles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_scalarRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_scalarRange(HandleRef jarg1, int jarg2, int jarg3, out double jarg4, out double jarg5);

  /// <summary>
  /// Same shape as scalarRange.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceReader_vectorRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceReader_vectorRange(HandleRef jarg1, int jarg2, int jarg3, out double jarg4, out double jarg5);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_IsDisplayModelOnly_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_IsDisplayModelOnly_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_IsOpen_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_IsOpen_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count; the plotData entries below take uint positions in this range.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_PlotDataCount_get")]
  public static extern uint DataSourceVTFx_PlotDataCount_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_SWIGUpcast")]
  public static extern IntPtr DataSourceVTFx_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// IntPtr result, so no text marshalling happens.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseDescription")]
  public static extern IntPtr DataSourceVTFx_caseDescription(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseId")]
  public static extern int DataSourceVTFx_caseId(HandleRef jarg1);

  /// <summary>
  /// IntPtr result with no conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseName")]
  public static extern IntPtr DataSourceVTFx_caseName(HandleRef jarg1);

  /// <summary>
  /// Two handles after the receiver; the one-byte bool is the only direct result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_caseProperties")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_caseProperties(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// HandleRef in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_castFromBaseClass")]
  public static extern IntPtr DataSourceVTFx_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_close")]
  public static extern void DataSourceVTFx_close(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_isVTFxFile")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_isVTFxFile(HandleRef jarg1);

  /// <summary>
  /// Handle, signed int id, handle; __SWIG_1 below drops the last handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCaseById__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_openCaseById__SWIG_0(HandleRef jarg1, HandleRef jarg2, int jarg3, HandleRef jarg4);

  /// <summary>
  /// Three-argument overload of openCaseById.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCaseById__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_openCaseById__SWIG_1(HandleRef jarg1, HandleRef jarg2, int jarg3);

  /// <summary>
  /// Handle, uint, handle; unlike openCaseById the case is chosen by an unsigned value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_openCase__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3, HandleRef jarg4);

  /// <summary>
  /// Three-argument form with the uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_openCase__SWIG_1(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  /// <summary>
  /// Same signature as __SWIG_0 but a different export, so only the suffix tells the two apart.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_2")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_openCase__SWIG_2(HandleRef jarg1, HandleRef jarg2, uint jarg3, HandleRef jarg4);

  /// <summary>
  /// Same signature as __SWIG_1, separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_openCase__SWIG_3")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_openCase__SWIG_3(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  /// <summary>
  /// Two handles after the receiver.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_open__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_open__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// One handle after the receiver.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_open__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool DataSourceVTFx_open__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// IntPtr result for an unsigned position below PlotDataCount.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataName")]
  public static extern IntPtr DataSourceVTFx_plotDataName(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unsigned count for one plot entry.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataVariableCount")]
  public static extern uint DataSourceVTFx_plotDataVariableCount(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two uint positions, plot first then variable, both unchecked on the managed side.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataVariableName")]
  public static extern IntPtr DataSourceVTFx_plotDataVariableName(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Same two positions as plotDataVariableName, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_plotDataVariableValues")]
  public static extern IntPtr DataSourceVTFx_plotDataVariableValues(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Passed as a handle, so no managed string is marshalled.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_setPassword")]
  public static extern void DataSourceVTFx_setPassword(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Bool sent as four bytes.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSourceVTFx_setReadShellsOnly")]
  public static extern void DataSourceVTFx_setReadShellsOnly(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_DataSource_SWIGUpcast")]
  public static extern IntPtr DataSource_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Results come back only through the object behind jarg2.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_allElementCentroids")]
  public static extern void ElementsQuery_allElementCentroids(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Both outs are written through marshaller pointers; with a void return there is no failure
  /// signal here.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementAndSurfaceIndexFromElementSurfaceIndex")]
  public static extern void ElementsQuery_elementAndSurfaceIndexFromElementSurfaceIndex(HandleRef jarg1, uint jarg2, out uint jarg3, out uint jarg4);

  /// <summary>
  /// Unsigned position in, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementCentroid")]
  public static extern IntPtr ElementsQuery_elementCentroid(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Coordinate by handle, position by out uint; the bool is read as one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementContainingCoordinate")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ElementsQuery_elementContainingCoordinate(HandleRef jarg1, HandleRef jarg2, out uint jarg3);

  /// <summary>
  /// Unsigned position in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementCoordinates")]
  public static extern IntPtr ElementsQuery_elementCoordinates(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unsigned position in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementEdges")]
  public static extern IntPtr ElementsQuery_elementEdges(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two uints in, two out uints, one-byte bool; __SWIG_1 and __SWIG_2 below drop the outs one by
  /// one.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementNeighbor__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ElementsQuery_elementNeighbor__SWIG_0(HandleRef jarg1, uint jarg2, uint jarg3, out uint jarg4, out uint jarg5);

  /// <summary>
  /// One out uint instead of two.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementNeighbor__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ElementsQuery_elementNeighbor__SWIG_1(HandleRef jarg1, uint jarg2, uint jarg3, out uint jarg4);

  /// <summary>
  /// No outs at all, only the one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementNeighbor__SWIG_2")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ElementsQuery_elementNeighbor__SWIG_2(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Unsigned position in, unsigned value out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementStartIndex")]
  public static extern uint ElementsQuery_elementStartIndex(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two uint positions, element then surface, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceCentroid")]
  public static extern IntPtr ElementsQuery_elementSurfaceCentroid(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Same two positions, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceCoordinates")]
  public static extern IntPtr ElementsQuery_elementSurfaceCoordinates(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Two uints in, one uint out; elementAndSurfaceIndexFromElementSurfaceIndex above maps it back
  /// to a pair.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceIndex")]
  public static extern uint ElementsQuery_elementSurfaceIndex(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Two uint positions in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceTriangles")]
  public static extern IntPtr ElementsQuery_elementSurfaceTriangles(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Two uint positions in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementSurfaceVertices")]
  public static extern IntPtr ElementsQuery_elementSurfaceVertices(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// One uint position in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementVertices")]
  public static extern IntPtr ElementsQuery_elementVertices(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// 64-bit double result for an unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementVolume")]
  public static extern double ElementsQuery_elementVolume(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two uints, then a result handle; the bool is one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementsContainingEdge")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ElementsQuery_elementsContainingEdge(HandleRef jarg1, uint jarg2, uint jarg3, HandleRef jarg4);

  /// <summary>
  /// One uint, then a result handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_elementsContainingNode")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ElementsQuery_elementsContainingNode(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Element position, two handles, then an int, with a double result.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_mapScalarResult")]
  public static extern double ElementsQuery_mapScalarResult(HandleRef jarg1, uint jarg2, HandleRef jarg3, HandleRef jarg4, int jarg5);

  /// <summary>
  /// Two handles, an int, then a result handle; nothing is returned.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_mapScalarResults")]
  public static extern void ElementsQuery_mapScalarResults(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4, HandleRef jarg5);

  /// <summary>
  /// Unsigned position in, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_nodeCoordinate")]
  public static extern IntPtr ElementsQuery_nodeCoordinate(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unsigned value in, unsigned value out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_nodeIndexFromElementNodeIndex")]
  public static extern uint ElementsQuery_nodeIndexFromElementNodeIndex(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Displacements by handle, kept alive only for the call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ElementsQuery_setDisplacements")]
  public static extern void ElementsQuery_setDisplacements(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Error code as a signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Error_ErrorCode_get")]
  public static extern int Error_ErrorCode_get(HandleRef jarg1);

  /// <summary>
  /// Code sent as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Error_ErrorCode_set")]
  public static extern void Error_ErrorCode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Same signature as ErrorCode_set but bound to its own export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Error_safeSetErrorCode")]
  public static extern void Error_safeSetErrorCode(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsosurfaceData_allScalarResults")]
  public static extern void IsosurfaceData_allScalarResults(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsosurfaceData_allTriangles")]
  public static extern void IsosurfaceData_allTriangles(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsosurfaceData_allVectorResults")]
  public static extern void IsosurfaceData_allVectorResults(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsosurfaceData_allVertices")]
  public static extern void IsosurfaceData_allVertices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_ComputeFromVisibleParts_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_ComputeFromVisibleParts_get(HandleRef jarg1);

  /// <summary>
  /// Bool sent as four bytes.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_ComputeFromVisibleParts_set")]
  public static extern void Isosurface_ComputeFromVisibleParts_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Highlight_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_Highlight_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Highlight_set")]
  public static extern void Isosurface_Highlight_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Read-only one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_IsPrecomputed_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_IsPrecomputed_get(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_IsoScalarResultId_get")]
  public static extern int Isosurface_IsoScalarResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_IsoScalarResultId_set")]
  public static extern void Isosurface_IsoScalarResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_IsoValue_get")]
  public static extern double Isosurface_IsoValue_get(HandleRef jarg1);

  /// <summary>
  /// Double by value, unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_IsoValue_set")]
  public static extern void Isosurface_IsoValue_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_MapScalarResultId_get")]
  public static extern int Isosurface_MapScalarResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_MapScalarResultId_set")]
  public static extern void Isosurface_MapScalarResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_MapVectorResultId_get")]
  public static extern int Isosurface_MapVectorResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_MapVectorResultId_set")]
  public static extern void Isosurface_MapVectorResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Opacity_get")]
  public static extern float Isosurface_Opacity_get(HandleRef jarg1);

  /// <summary>
  /// Float by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Opacity_set")]
  public static extern void Isosurface_Opacity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_SWIGUpcast")]
  public static extern IntPtr Isosurface_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Style_get")]
  public static extern int Isosurface_Style_get(HandleRef jarg1);

  /// <summary>
  /// Int code, unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Style_set")]
  public static extern void Isosurface_Style_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceColor_get")]
  public static extern IntPtr Isosurface_SurfaceColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceColor_set")]
  public static extern void Isosurface_SurfaceColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceGeometryVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_SurfaceGeometryVisible_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_SurfaceGeometryVisible_set")]
  public static extern void Isosurface_SurfaceGeometryVisible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isosurface_Visible_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_Visible_set")]
  public static extern void Isosurface_Visible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// int selector, then a result handle; nothing returned.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_data")]
  public static extern void Isosurface_data(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_mapContourLinesResultId")]
  public static extern int Isosurface_mapContourLinesResultId(HandleRef jarg1);

  /// <summary>
  /// Extra trailing uint compared with __SWIG_1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_sampleScalarValue__SWIG_0")]
  public static extern double Isosurface_sampleScalarValue__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  /// <summary>
  /// Three-argument form.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_sampleScalarValue__SWIG_1")]
  public static extern double Isosurface_sampleScalarValue__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Pointer-returning counterpart of sampleScalarValue__SWIG_0.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_sampleVector__SWIG_0")]
  public static extern IntPtr Isosurface_sampleVector__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  /// <summary>
  /// Three-argument form.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_sampleVector__SWIG_1")]
  public static extern IntPtr Isosurface_sampleVector__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_setMapContourLinesResultId")]
  public static extern void Isosurface_setMapContourLinesResultId(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Float by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_setSpecularIntensity")]
  public static extern void Isosurface_setSpecularIntensity(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isosurface_specularIntensity")]
  public static extern float Isosurface_specularIntensity(HandleRef jarg1);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsovolumeData_allScalarResults")]
  public static extern void IsovolumeData_allScalarResults(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsovolumeData_allTriangles")]
  public static extern void IsovolumeData_allTriangles(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsovolumeData_allVectorResults")]
  public static extern void IsovolumeData_allVectorResults(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_IsovolumeData_allVertices")]
  public static extern void IsovolumeData_allVertices(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_ComputeFromVisibleParts_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_ComputeFromVisibleParts_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_ComputeFromVisibleParts_set")]
  public static extern void Isovolume_ComputeFromVisibleParts_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Highlight_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_Highlight_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Highlight_set")]
  public static extern void Isovolume_Highlight_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Read-only one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_IsPrecomputed_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_IsPrecomputed_get(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_IsoScalarResultId_get")]
  public static extern int Isovolume_IsoScalarResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_IsoScalarResultId_set")]
  public static extern void Isovolume_IsoScalarResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MapScalarResultId_get")]
  public static extern int Isovolume_MapScalarResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MapScalarResultId_set")]
  public static extern void Isovolume_MapScalarResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MapVectorResultId_get")]
  public static extern int Isovolume_MapVectorResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MapVectorResultId_set")]
  public static extern void Isovolume_MapVectorResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Double by value; MinimumIsoValue below is a separate field, so no ordering between the two is
  /// enforced here.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MaximumIsoValue_get")]
  public static extern double Isovolume_MaximumIsoValue_get(HandleRef jarg1);

  /// <summary>
  /// Double sent unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MaximumIsoValue_set")]
  public static extern void Isovolume_MaximumIsoValue_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MinimumIsoValue_get")]
  public static extern double Isovolume_MinimumIsoValue_get(HandleRef jarg1);

  /// <summary>
  /// Double sent unchecked, independently of MaximumIsoValue.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_MinimumIsoValue_set")]
  public static extern void Isovolume_MinimumIsoValue_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Opacity_get")]
  public static extern float Isovolume_Opacity_get(HandleRef jarg1);

  /// <summary>
  /// Float by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Opacity_set")]
  public static extern void Isovolume_Opacity_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_SWIGUpcast")]
  public static extern IntPtr Isovolume_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Style_get")]
  public static extern int Isovolume_Style_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Style_set")]
  public static extern void Isovolume_Style_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_TextureEnvironmentMapping_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_TextureEnvironmentMapping_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_TextureEnvironmentMapping_set")]
  public static extern void Isovolume_TextureEnvironmentMapping_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_TextureImage_get")]
  public static extern IntPtr Isovolume_TextureImage_get(HandleRef jarg1);

  /// <summary>
  /// Image by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_TextureImage_set")]
  public static extern void Isovolume_TextureImage_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Visible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_Visible_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_Visible_set")]
  public static extern void Isovolume_Visible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_VolumeColor_get")]
  public static extern IntPtr Isovolume_VolumeColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_VolumeColor_set")]
  public static extern void Isovolume_VolumeColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_VolumeGeometryVisible_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Isovolume_VolumeGeometryVisible_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_VolumeGeometryVisible_set")]
  public static extern void Isovolume_VolumeGeometryVisible_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// int selector then a result handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_data")]
  public static extern void Isovolume_data(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Extra trailing uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_sampleScalarValue__SWIG_0")]
  public static extern double Isovolume_sampleScalarValue__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  /// <summary>
  /// Three-argument form.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_sampleScalarValue__SWIG_1")]
  public static extern double Isovolume_sampleScalarValue__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Pointer-returning form with the extra uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_sampleVector__SWIG_0")]
  public static extern IntPtr Isovolume_sampleVector__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, uint jarg4);

  /// <summary>
  /// Three-argument pointer form.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_sampleVector__SWIG_1")]
  public static extern IntPtr Isovolume_sampleVector__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Float by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_setSpecularIntensity")]
  public static extern void Isovolume_setSpecularIntensity(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Isovolume_specularIntensity")]
  public static extern float Isovolume_specularIntensity(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_FirstPlane_get")]
  public static extern IntPtr MirrorSettings_FirstPlane_get(HandleRef jarg1);

  /// <summary>
  /// Plane by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_FirstPlane_set")]
  public static extern void MirrorSettings_FirstPlane_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_MasterPlane_get")]
  public static extern IntPtr MirrorSettings_MasterPlane_get(HandleRef jarg1);

  /// <summary>
  /// Plane by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_MasterPlane_set")]
  public static extern void MirrorSettings_MasterPlane_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_MaximumNumberOfMirrorPasses_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MirrorSettings_MaximumNumberOfMirrorPasses_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_MirrorEnabled_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MirrorSettings_MirrorEnabled_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_MirrorEnabled_set")]
  public static extern void MirrorSettings_MirrorEnabled_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_NumberOfMirrorPasses_get")]
  public static extern uint MirrorSettings_NumberOfMirrorPasses_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count; -1 cast from int arrives as 4294967295.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_NumberOfMirrorPasses_set")]
  public static extern void MirrorSettings_NumberOfMirrorPasses_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_SecondPlane_get")]
  public static extern IntPtr MirrorSettings_SecondPlane_get(HandleRef jarg1);

  /// <summary>
  /// Plane by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_SecondPlane_set")]
  public static extern void MirrorSettings_SecondPlane_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_isReflective")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MirrorSettings_isReflective(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_MirrorSettings_setReflective")]
  public static extern void MirrorSettings_setReflective(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_AnimationMode_get")]
  public static extern int ModeShapeAnimation_AnimationMode_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_AnimationMode_set")]
  public static extern void ModeShapeAnimation_AnimationMode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_FrameCount_get")]
  public static extern uint ModeShapeAnimation_FrameCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_FrameCount_set")]
  public static extern void ModeShapeAnimation_FrameCount_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolateScalars_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModeShapeAnimation_InterpolateScalars_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolateScalars_set")]
  public static extern void ModeShapeAnimation_InterpolateScalars_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolationMode_get")]
  public static extern int ModeShapeAnimation_InterpolationMode_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_InterpolationMode_set")]
  public static extern void ModeShapeAnimation_InterpolationMode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModeShapeAnimation_clear")]
  public static extern void ModeShapeAnimation_clear(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer; text is not converted by the marshaller.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_ColorLegendNoResultsOverrideTickMarksText_get")]
  public static extern IntPtr ModelSettings_ColorLegendNoResultsOverrideTickMarksText_get(HandleRef jarg1);

  /// <summary>
  /// Text passed by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_ColorLegendNoResultsOverrideTickMarksText_set")]
  public static extern void ModelSettings_ColorLegendNoResultsOverrideTickMarksText_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_HighlightColor_get")]
  public static extern IntPtr ModelSettings_HighlightColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_HighlightColor_set")]
  public static extern void ModelSettings_HighlightColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_MeshColor_get")]
  public static extern IntPtr ModelSettings_MeshColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_MeshColor_set")]
  public static extern void ModelSettings_MeshColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_MustBeBehindAllCuttingPlanesToClip_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_MustBeBehindAllCuttingPlanesToClip_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_MustBeBehindAllCuttingPlanesToClip_set")]
  public static extern void ModelSettings_MustBeBehindAllCuttingPlanesToClip_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_OptimizePartRendering_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_OptimizePartRendering_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_OptimizePartRendering_set")]
  public static extern void ModelSettings_OptimizePartRendering_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Angle as a double in degrees, as the name states.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_OutlineMeshCreaseAngleDegrees_get")]
  public static extern double ModelSettings_OutlineMeshCreaseAngleDegrees_get(HandleRef jarg1);

  /// <summary>
  /// Double sent unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_OutlineMeshCreaseAngleDegrees_set")]
  public static extern void ModelSettings_OutlineMeshCreaseAngleDegrees_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_RemoveInternalSurfaces_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_RemoveInternalSurfaces_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_RemoveInternalSurfaces_set")]
  public static extern void ModelSettings_RemoveInternalSurfaces_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_get")]
  public static extern double ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_get(HandleRef jarg1);

  /// <summary>
  /// Double sent unchecked.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_set")]
  public static extern void ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderComputedFlatNormals_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_UseShaderComputedFlatNormals_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderComputedFlatNormals_set")]
  public static extern void ModelSettings_UseShaderComputedFlatNormals_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderPrograms_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_UseShaderPrograms_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_UseShaderPrograms_set")]
  public static extern void ModelSettings_UseShaderPrograms_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_UseVertexBufferObjects_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_UseVertexBufferObjects_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_UseVertexBufferObjects_set")]
  public static extern void ModelSettings_UseVertexBufferObjects_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_colorLegendDetailsFont")]
  public static extern IntPtr ModelSettings_colorLegendDetailsFont(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_colorLegendTitleFont")]
  public static extern IntPtr ModelSettings_colorLegendTitleFont(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_isViewClippingIgnored")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_isViewClippingIgnored(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_maximumOutlineMeshCreaseAngleDegrees")]
  public static extern double ModelSettings_maximumOutlineMeshCreaseAngleDegrees(HandleRef jarg1);

  /// <summary>
  /// Font by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setColorLegendDetailsFont")]
  public static extern void ModelSettings_setColorLegendDetailsFont(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Font by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setColorLegendTitleFont")]
  public static extern void ModelSettings_setColorLegendTitleFont(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setIgnoreViewClipping")]
  public static extern void ModelSettings_setIgnoreViewClipping(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setMaximumOutlineMeshCreaseAngleDegrees")]
  public static extern void ModelSettings_setMaximumOutlineMeshCreaseAngleDegrees(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setShowUndeformedModel")]
  public static extern void ModelSettings_setShowUndeformedModel(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setUndeformedModelColor")]
  public static extern void ModelSettings_setUndeformedModelColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setUndeformedModelDrawStyle")]
  public static extern IntPtr ModelSettings_setUndeformedModelDrawStyle(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setUndeformedModelUsePartColor")]
  public static extern void ModelSettings_setUndeformedModelUsePartColor(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setUseFirstOrderElementNodesOnly")]
  public static extern void ModelSettings_setUseFirstOrderElementNodesOnly(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_setUseShaderBasedModeShapeAnimation")]
  public static extern void ModelSettings_setUseShaderBasedModeShapeAnimation(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_showUndeformedModel")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_showUndeformedModel(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_undeformedModelColor")]
  public static extern IntPtr ModelSettings_undeformedModelColor(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_undeformedModelDrawStyle")]
  public static extern int ModelSettings_undeformedModelDrawStyle(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_undeformedModelUsePartColor")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_undeformedModelUsePartColor(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_useFirstOrderElementNodesOnly")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_useFirstOrderElementNodesOnly(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSettings_useShaderBasedModeShapeAnimation")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSettings_useShaderBasedModeShapeAnimation(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_DisplacementResultId_get")]
  public static extern int ModelSpec_DisplacementResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_DisplacementResultId_set")]
  public static extern void ModelSpec_DisplacementResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_FringesResultId_get")]
  public static extern int ModelSpec_FringesResultId_get(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_FringesResultId_set")]
  public static extern void ModelSpec_FringesResultId_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_ModeShapeAnimation_get")]
  public static extern IntPtr ModelSpec_ModeShapeAnimation_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_ShowComplementOfVisibleSets_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSpec_ShowComplementOfVisibleSets_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_ShowComplementOfVisibleSets_set")]
  public static extern void ModelSpec_ShowComplementOfVisibleSets_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Whole collection behind one pointer; setStateIds below writes it by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_StateIds_get")]
  public static extern IntPtr ModelSpec_StateIds_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_TransformationResult_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSpec_TransformationResult_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_TransformationResult_set")]
  public static extern void ModelSpec_TransformationResult_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Collection pointer; setVectorResultIds writes it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_VectorResultIds_get")]
  public static extern IntPtr ModelSpec_VectorResultIds_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_VisibilityResult_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ModelSpec_VisibilityResult_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_VisibilityResult_set")]
  public static extern void ModelSpec_VisibilityResult_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Collection pointer; setVisibleSetIds writes it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_VisibleSetIds_get")]
  public static extern IntPtr ModelSpec_VisibleSetIds_get(HandleRef jarg1);

  /// <summary>
  /// Whole collection behind one pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_allFringesResultIds")]
  public static extern IntPtr ModelSpec_allFringesResultIds(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_clear")]
  public static extern void ModelSpec_clear(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_contourLinesResultId")]
  public static extern int ModelSpec_contourLinesResultId(HandleRef jarg1);

  /// <summary>
  /// uint then int in, signed id out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_effectiveFringesResultId")]
  public static extern int ModelSpec_effectiveFringesResultId(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_modelColorSource")]
  public static extern int ModelSpec_modelColorSource(HandleRef jarg1);

  /// <summary>
  /// Same uint-then-int shape as effectiveFringesResultId, bound to its own export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_overridePartFringesResultId")]
  public static extern int ModelSpec_overridePartFringesResultId(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_removeAllOverridePartFringesResultIds")]
  public static extern void ModelSpec_removeAllOverridePartFringesResultIds(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_removeInvalidSpecifications")]
  public static extern void ModelSpec_removeInvalidSpecifications(HandleRef jarg1);

  /// <summary>
  /// Id as a raw int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setContourLinesResultId")]
  public static extern void ModelSpec_setContourLinesResultId(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setDefaultResults")]
  public static extern void ModelSpec_setDefaultResults(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setModelColorSource")]
  public static extern void ModelSpec_setModelColorSource(HandleRef jarg1, int jarg2);

  /// <summary>
  /// uint, int, int; the last two are interchangeable to the compiler.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setOverridePartFringesResultId")]
  public static extern void ModelSpec_setOverridePartFringesResultId(HandleRef jarg1, uint jarg2, int jarg3, int jarg4);

  /// <summary>
  /// Single signed id, the one-value counterpart of setStateIds.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setStateId")]
  public static extern void ModelSpec_setStateId(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Collection by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setStateIds")]
  public static extern void ModelSpec_setStateIds(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Single signed id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setVectorResultId")]
  public static extern void ModelSpec_setVectorResultId(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Collection by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setVectorResultIds")]
  public static extern void ModelSpec_setVectorResultIds(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Single signed id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setVisibleSetId")]
  public static extern void ModelSpec_setVisibleSetId(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Collection by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ModelSpec_setVisibleSetIds")]
  public static extern void ModelSpec_setVisibleSetIds(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayColorLegend_ResultId_get")]
  public static extern int OverlayColorLegend_ResultId_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayColorLegend_SWIGUpcast")]
  public static extern IntPtr OverlayColorLegend_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// HandleRef in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayColorLegend_castFromBaseClass")]
  public static extern IntPtr OverlayColorLegend_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Two uints whose order the compiler cannot check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayColorLegend_setSize")]
  public static extern void OverlayColorLegend_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Two handles in and two uints written back through out pointers; there is no return value to
  /// signal failure.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_applyToOverlayImage")]
  public static extern void OverlayImagePropertyHandler_applyToOverlayImage(HandleRef jarg1, HandleRef jarg2, out uint jarg3, out uint jarg4);

  /// <summary>
  /// Two handles then two ints, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_buildProperties")]
  public static extern IntPtr OverlayImagePropertyHandler_buildProperties(HandleRef jarg1, HandleRef jarg2, int jarg3, int jarg4);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayImagePropertyHandler_isValidPropertySet(HandleRef jarg1);

  /// <summary>
  /// Static, with no receiver.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_propertySetClassType")]
  public static extern IntPtr OverlayImagePropertyHandler_propertySetClassType();

  /// <summary>
  /// int selector in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_propertyValue")]
  public static extern IntPtr OverlayImagePropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int selector then value by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_OverlayImagePropertyHandler_setPropertyValue")]
  public static extern void OverlayImagePropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartInfoArr_size")]
  public static extern uint PartInfoArr_size(HandleRef jarg1);

  /// <summary>
  /// One-byte bool read with U1 from the iterator behind jarg1.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsIterator_hasNext")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsIterator_hasNext(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer from the iterator.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsIterator_next")]
  public static extern IntPtr PartSettingsIterator_next(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_AutoScaling_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsTexture_AutoScaling_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_AutoScaling_set")]
  public static extern void PartSettingsTexture_AutoScaling_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_EnvironmentMapping_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsTexture_EnvironmentMapping_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_EnvironmentMapping_set")]
  public static extern void PartSettingsTexture_EnvironmentMapping_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_FilterNearest_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsTexture_FilterNearest_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_FilterNearest_set")]
  public static extern void PartSettingsTexture_FilterNearest_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Image_get")]
  public static extern IntPtr PartSettingsTexture_Image_get(HandleRef jarg1);

  /// <summary>
  /// Image by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Image_set")]
  public static extern void PartSettingsTexture_Image_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Modulate_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PartSettingsTexture_Modulate_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_Modulate_set")]
  public static extern void PartSettingsTexture_Modulate_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Float copy.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_RepeatFactor_get")]
  public static extern float PartSettingsTexture_RepeatFactor_get(HandleRef jarg1);

  /// <summary>
  /// Float by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_RepeatFactor_set")]
  public static extern void PartSettingsTexture_RepeatFactor_set(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettingsTexture_SWIGUpcast")]
  public static extern IntPtr PartSettingsTexture_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PartSettings_SWIGUpcast")]
  public static extern IntPtr PartSettings_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceData_positions")]
  public static extern IntPtr ParticleTraceData_positions(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceData_scalarValues")]
  public static extern IntPtr ParticleTraceData_scalarValues(HandleRef jarg1);

  /// <summary>
  /// Collection by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceData_setPositions")]
  public static extern void ParticleTraceData_setPositions(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Collection by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceData_setScalarValues")]
  public static extern void ParticleTraceData_setScalarValues(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Collection by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceData_setTimeStamps")]
  public static extern void ParticleTraceData_setTimeStamps(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceData_timeStamps")]
  public static extern IntPtr ParticleTraceData_timeStamps(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ParticleTraceGroup_SWIGUpcast")]
  public static extern IntPtr ParticleTraceGroup_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Progress_aborted")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool Progress_aborted(HandleRef jarg1);

  /// <summary>
  /// Two delegates become native function pointers; they stay callable only while managed code
  /// keeps references to them, since the marshaller does not.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Progress_director_connect")]
  public static extern IntPtr Progress_director_connect(HandleRef jarg1, Ixrivex.NordeRa.UnstructGrid.Progress.SwigDelegateProgress_0 jarg2, Ixrivex.NordeRa.UnstructGrid.Progress.SwigDelegateProgress_1 jarg3);

  /// <summary>
  /// Signed int by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_Progress_update")]
  public static extern void Progress_update(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierPlot2d_PlotCount_get")]
  public static extern uint PropertyApplierPlot2d_PlotCount_get(HandleRef jarg1);

  /// <summary>
  /// uint position and a handle in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierPlot2d_createOverlayPlot")]
  public static extern IntPtr PropertyApplierPlot2d_createOverlayPlot(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_AnimatedCuttingPlaneDistancePerFrame_get")]
  public static extern double PropertyApplierVTFx_AnimatedCuttingPlaneDistancePerFrame_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_AnimatedCuttingPlaneFrameCount_get")]
  public static extern int PropertyApplierVTFx_AnimatedCuttingPlaneFrameCount_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_AnimatedCuttingPlaneIndex_get")]
  public static extern int PropertyApplierVTFx_AnimatedCuttingPlaneIndex_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_DefaultFramesPerSecond_get")]
  public static extern double PropertyApplierVTFx_DefaultFramesPerSecond_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_FirstFrameDelay_get")]
  public static extern int PropertyApplierVTFx_FirstFrameDelay_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_HasStartAnimation_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool PropertyApplierVTFx_HasStartAnimation_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_LastFrameDelay_get")]
  public static extern int PropertyApplierVTFx_LastFrameDelay_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_NumberOfParticleTraceAnimationSteps_get")]
  public static extern int PropertyApplierVTFx_NumberOfParticleTraceAnimationSteps_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer, with no text conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_ViewTitle_get")]
  public static extern IntPtr PropertyApplierVTFx_ViewTitle_get(HandleRef jarg1);

  /// <summary>
  /// Model by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_applyToModel")]
  public static extern void PropertyApplierVTFx_applyToModel(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// View by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_PropertyApplierVTFx_applyToView")]
  public static extern void PropertyApplierVTFx_applyToView(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ResultInfoArr_size")]
  public static extern uint ResultInfoArr_size(HandleRef jarg1);

  /// <summary>
  /// Unsigned value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ResultsQueryItem_index")]
  public static extern uint ResultsQueryItem_index(HandleRef jarg1);

  /// <summary>
  /// Unsigned value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ResultsQueryItem_partIndex")]
  public static extern uint ResultsQueryItem_partIndex(HandleRef jarg1);

  /// <summary>
  /// Two ints, a uint, then two handles; the bool is one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ResultsQuery_scalars")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ResultsQuery_scalars(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Same argument shape as scalars.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ResultsQuery_tensors")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ResultsQuery_tensors(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Same argument shape as scalars.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ResultsQuery_vectors")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ResultsQuery_vectors(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, HandleRef jarg5, HandleRef jarg6);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_AutoScalarRangeMode_get")]
  public static extern int ScalarSettings_AutoScalarRangeMode_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_AutoScalarRangeMode_set")]
  public static extern void ScalarSettings_AutoScalarRangeMode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ColorMapper_get")]
  public static extern IntPtr ScalarSettings_ColorMapper_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count; the colorMarker entries take a uint position below it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ColorMarkerCount_get")]
  public static extern uint ScalarSettings_ColorMarkerCount_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ContourLines_get")]
  public static extern IntPtr ScalarSettings_ContourLines_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer, with no text conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_CustomLegendTitle_get")]
  public static extern IntPtr ScalarSettings_CustomLegendTitle_get(HandleRef jarg1);

  /// <summary>
  /// Text by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_CustomLegendTitle_set")]
  public static extern void ScalarSettings_CustomLegendTitle_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_FilterUndefinedElements_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_FilterUndefinedElements_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_FilterUndefinedElements_set")]
  public static extern void ScalarSettings_FilterUndefinedElements_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceTickMarkLinesToCoverLegend_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_ForceTickMarkLinesToCoverLegend_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceTickMarkLinesToCoverLegend_set")]
  public static extern void ScalarSettings_ForceTickMarkLinesToCoverLegend_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceUniformTickMarkSpacing_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_ForceUniformTickMarkSpacing_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_ForceUniformTickMarkSpacing_set")]
  public static extern void ScalarSettings_ForceUniformTickMarkSpacing_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Double by value; setFringesElementFilteringVisibleRange writes it together with the minimum.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_FringesElementFilteringVisibleRangeMaximum_get")]
  public static extern double ScalarSettings_FringesElementFilteringVisibleRangeMaximum_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_FringesElementFilteringVisibleRangeMinimum_get")]
  public static extern double ScalarSettings_FringesElementFilteringVisibleRangeMinimum_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool; disableFringesElementFiltering clears it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_IsFringesElementFilteringEnabled_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_IsFringesElementFilteringEnabled_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned width.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendBarWidth_get")]
  public static extern uint ScalarSettings_LegendBarWidth_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned width by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendBarWidth_set")]
  public static extern void ScalarSettings_LegendBarWidth_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineColor_get")]
  public static extern IntPtr ScalarSettings_LegendLineColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineColor_set")]
  public static extern void ScalarSettings_LegendLineColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unsigned width.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineWidth_get")]
  public static extern uint ScalarSettings_LegendLineWidth_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned width by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendLineWidth_set")]
  public static extern void ScalarSettings_LegendLineWidth_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendTextColor_get")]
  public static extern IntPtr ScalarSettings_LegendTextColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendTextColor_set")]
  public static extern void ScalarSettings_LegendTextColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendVisibility_get")]
  public static extern int ScalarSettings_LegendVisibility_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LegendVisibility_set")]
  public static extern void ScalarSettings_LegendVisibility_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LogarithmicMapping_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_LogarithmicMapping_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_LogarithmicMapping_set")]
  public static extern void ScalarSettings_LogarithmicMapping_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NodeAveragedValues_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_NodeAveragedValues_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NodeAveragedValues_set")]
  public static extern void ScalarSettings_NodeAveragedValues_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// char under the default character set travels as one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericFormat_get")]
  public static extern char ScalarSettings_NumericFormat_get(HandleRef jarg1);

  /// <summary>
  /// char sent as one byte under the default character set.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericFormat_set")]
  public static extern void ScalarSettings_NumericFormat_set(HandleRef jarg1, char jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericPrecision_get")]
  public static extern int ScalarSettings_NumericPrecision_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericPrecision_set")]
  public static extern void ScalarSettings_NumericPrecision_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Double by value; setNumericScaling below writes it together with the factor.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericScalingConstant_get")]
  public static extern double ScalarSettings_NumericScalingConstant_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_NumericScalingFirstDegreeFactor_get")]
  public static extern double ScalarSettings_NumericScalingFirstDegreeFactor_get(HandleRef jarg1);

  /// <summary>
  /// Double by value; setRange writes both bounds in one call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_RangeMaximum_get")]
  public static extern double ScalarSettings_RangeMaximum_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_RangeMinimum_get")]
  public static extern double ScalarSettings_RangeMinimum_get(HandleRef jarg1);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_SWIGUpcast")]
  public static extern IntPtr ScalarSettings_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_aboveBelowRangeColorMarkerVisibilityMode")]
  public static extern int ScalarSettings_aboveBelowRangeColorMarkerVisibilityMode(HandleRef jarg1);

  /// <summary>
  /// int, then two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_addColorMarker")]
  public static extern void ScalarSettings_addColorMarker(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_clearColorMarkers")]
  public static extern void ScalarSettings_clearColorMarkers(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_colorMarkerColor")]
  public static extern IntPtr ScalarSettings_colorMarkerColor(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_colorMarkerDescription")]
  public static extern IntPtr ScalarSettings_colorMarkerDescription(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Int code for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_colorMarkerPosition")]
  public static extern int ScalarSettings_colorMarkerPosition(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_disableFringesElementFiltering")]
  public static extern void ScalarSettings_disableFringesElementFiltering(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_disableSingleColorZeroRangeMode")]
  public static extern void ScalarSettings_disableSingleColorZeroRangeMode(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_drawLegendWithMinimumValueOnTop")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_drawLegendWithMinimumValueOnTop(HandleRef jarg1);

  /// <summary>
  /// Takes a handle that __SWIG_1 lacks.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Receiver-only overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setAboveBelowRangeColorMarkerVisibilityMode")]
  public static extern void ScalarSettings_setAboveBelowRangeColorMarkerVisibilityMode(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setDrawLegendWithMinimumValueOnTop")]
  public static extern void ScalarSettings_setDrawLegendWithMinimumValueOnTop(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Two doubles whose order the compiler cannot check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setFringesElementFilteringVisibleRange")]
  public static extern void ScalarSettings_setFringesElementFilteringVisibleRange(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Two doubles, constant first by name and then factor, in an order the compiler does not check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setNumericScaling")]
  public static extern void ScalarSettings_setNumericScaling(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Two doubles; nothing on the managed side checks that the first is below the second.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setRange")]
  public static extern void ScalarSettings_setRange(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setSingleColorZeroRangeMode")]
  public static extern void ScalarSettings_setSingleColorZeroRangeMode(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_setSkipOverlappingTickMarkLabels")]
  public static extern void ScalarSettings_setSkipOverlappingTickMarkLabels(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ScalarSettings_skipOverlappingTickMarkLabels")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ScalarSettings_skipOverlappingTickMarkLabels(HandleRef jarg1);

  /// <summary>
  /// Signed int id.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SectionInfo_Id_get")]
  public static extern int SectionInfo_Id_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer, with no text conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SectionInfo_Name_get")]
  public static extern IntPtr SectionInfo_Name_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_Description_get")]
  public static extern IntPtr SimulationInfo_Description_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_FileName_get")]
  public static extern IntPtr SimulationInfo_FileName_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_SolutionType_get")]
  public static extern int SimulationInfo_SolutionType_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_Title_get")]
  public static extern IntPtr SimulationInfo_Title_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_Type_get")]
  public static extern int SimulationInfo_Type_get(HandleRef jarg1);

  /// <summary>
  /// Text by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_setDescription")]
  public static extern void SimulationInfo_setDescription(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Text by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_setFilename")]
  public static extern void SimulationInfo_setFilename(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_setSolutionType")]
  public static extern void SimulationInfo_setSolutionType(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Text by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_setSourceFilename")]
  public static extern void SimulationInfo_setSourceFilename(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_setTitle")]
  public static extern void SimulationInfo_setTitle(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_setType")]
  public static extern IntPtr SimulationInfo_setType(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_SimulationInfo_sourceFilename")]
  public static extern IntPtr SimulationInfo_sourceFilename(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_StateGroupInfoArr_size")]
  public static extern uint StateGroupInfoArr_size(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_StateInfoArr_size")]
  public static extern uint StateInfoArr_size(HandleRef jarg1);

  /// <summary>
  /// Handle in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridComponent_initialize")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridComponent_initialize(HandleRef jarg1);

  /// <summary>
  /// Static one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridComponent_isInitialized")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridComponent_isInitialized();

  /// <summary>
  /// Static unsigned value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridComponent_version")]
  public static extern uint UnstructGridComponent_version();

  /// <summary>
  /// Static unowned pointer, with no text conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridComponent_versionString")]
  public static extern IntPtr UnstructGridComponent_versionString();

  /// <summary>
  /// Unsigned position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_CurrentFrameIndex_get")]
  public static extern uint UnstructGridModel_CurrentFrameIndex_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned position by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_CurrentFrameIndex_set")]
  public static extern void UnstructGridModel_CurrentFrameIndex_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unsigned value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_CurrentStateId_get")]
  public static extern uint UnstructGridModel_CurrentStateId_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count; cuttingPlane takes a uint position below it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_CuttingPlaneCount_get")]
  public static extern uint UnstructGridModel_CuttingPlaneCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_FrameCount_get")]
  public static extern uint UnstructGridModel_FrameCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_IsosurfaceCount_get")]
  public static extern uint UnstructGridModel_IsosurfaceCount_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_IsovolumeCount_get")]
  public static extern uint UnstructGridModel_IsovolumeCount_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_MirrorSettings_get")]
  public static extern IntPtr UnstructGridModel_MirrorSettings_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_ModelSettings_get")]
  public static extern IntPtr UnstructGridModel_ModelSettings_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_ModelSpec_get")]
  public static extern IntPtr UnstructGridModel_ModelSpec_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_ParticleTraceGroupCount_get")]
  public static extern uint UnstructGridModel_ParticleTraceGroupCount_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_ParticleTraceTime_get")]
  public static extern double UnstructGridModel_ParticleTraceTime_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_ParticleTraceTime_set")]
  public static extern void UnstructGridModel_ParticleTraceTime_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_SWIGUpcast")]
  public static extern IntPtr UnstructGridModel_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_addCuttingPlane")]
  public static extern void UnstructGridModel_addCuttingPlane(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_addIsosurface")]
  public static extern void UnstructGridModel_addIsosurface(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_addIsovolume")]
  public static extern void UnstructGridModel_addIsovolume(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_addParticleTraceGroup")]
  public static extern void UnstructGridModel_addParticleTraceGroup(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// HandleRef in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_castFromBaseClass")]
  public static extern IntPtr UnstructGridModel_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_clearVisualization")]
  public static extern void UnstructGridModel_clearVisualization(HandleRef jarg1);

  /// <summary>
  /// Raw pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_cuttingPlane")]
  public static extern IntPtr UnstructGridModel_cuttingPlane(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer; setDataSource writes it by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_dataSource")]
  public static extern IntPtr UnstructGridModel_dataSource(HandleRef jarg1);

  /// <summary>
  /// Two out doubles and a one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_displacementRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_displacementRange(HandleRef jarg1, out double jarg2, out double jarg3);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_displacementSettings")]
  public static extern IntPtr UnstructGridModel_displacementSettings(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_elementSetColor")]
  public static extern IntPtr UnstructGridModel_elementSetColor(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingDisplacementSettings")]
  public static extern IntPtr UnstructGridModel_existingDisplacementSettings(HandleRef jarg1, int jarg2);

  /// <summary>
  /// uint then int, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingPartSettings")]
  public static extern IntPtr UnstructGridModel_existingPartSettings(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingScalarSettings")]
  public static extern IntPtr UnstructGridModel_existingScalarSettings(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_existingVectorSettings")]
  public static extern IntPtr UnstructGridModel_existingVectorSettings(HandleRef jarg1, int jarg2);

  /// <summary>
  /// uint frame position in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_frameBoundingBox")]
  public static extern IntPtr UnstructGridModel_frameBoundingBox(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// int argument, with no return.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_internal_debug")]
  public static extern void UnstructGridModel_internal_debug(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Raw pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_isosurface")]
  public static extern IntPtr UnstructGridModel_isosurface(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Raw pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_isovolume")]
  public static extern IntPtr UnstructGridModel_isovolume(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_modelInfo")]
  public static extern IntPtr UnstructGridModel_modelInfo(HandleRef jarg1);

  /// <summary>
  /// uint, uint, int in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_partBoundingBox")]
  public static extern IntPtr UnstructGridModel_partBoundingBox(HandleRef jarg1, uint jarg2, uint jarg3, int jarg4);

  /// <summary>
  /// uint then int, the same shape as existingPartSettings.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_partSettings")]
  public static extern IntPtr UnstructGridModel_partSettings(HandleRef jarg1, uint jarg2, int jarg3);

  /// <summary>
  /// Raw pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_particleTraceGroup")]
  public static extern IntPtr UnstructGridModel_particleTraceGroup(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// uint position in, two out doubles and a one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_particleTraceTimeRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_particleTraceTimeRange(HandleRef jarg1, uint jarg2, out double jarg3, out double jarg4);

  /// <summary>
  /// Two handles, two four-byte bools, then a result handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_polygonIntersect")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_polygonIntersect(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4, bool jarg5, HandleRef jarg6);

  /// <summary>
  /// Two ints then two handles; __SWIG_1 takes only two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersectAllHits__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_rayIntersectAllHits__SWIG_0(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Two-handle overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersectAllHits__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_rayIntersectAllHits__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Same shape as rayIntersectAllHits__SWIG_0, separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersect__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_rayIntersect__SWIG_0(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Two-handle overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_rayIntersect__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_rayIntersect__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Receiver, two ints, two uints, a handle, two four-byte bools, and a result handle, in that
  /// fixed order.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_regionIntersect")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_regionIntersect(HandleRef jarg1, int jarg2, int jarg3, uint jarg4, uint jarg5, HandleRef jarg6, bool jarg7, bool jarg8, HandleRef jarg9);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllCuttingPlanes")]
  public static extern void UnstructGridModel_removeAllCuttingPlanes(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllIsosurfaces")]
  public static extern void UnstructGridModel_removeAllIsosurfaces(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllIsovolumes")]
  public static extern void UnstructGridModel_removeAllIsovolumes(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeAllParticleTraceGroups")]
  public static extern void UnstructGridModel_removeAllParticleTraceGroups(HandleRef jarg1);

  /// <summary>
  /// Removes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeCuttingPlane")]
  public static extern void UnstructGridModel_removeCuttingPlane(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Removes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeIsosurface")]
  public static extern void UnstructGridModel_removeIsosurface(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Removes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeIsovolume")]
  public static extern void UnstructGridModel_removeIsovolume(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Removes by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_removeParticleTraceGroup")]
  public static extern void UnstructGridModel_removeParticleTraceGroup(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// int id, two out doubles, one-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_scalarRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_scalarRange(HandleRef jarg1, int jarg2, out double jarg3, out double jarg4);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_scalarSettings")]
  public static extern IntPtr UnstructGridModel_scalarSettings(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Source by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_setDataSource")]
  public static extern void UnstructGridModel_setDataSource(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// int id then colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_setElementSetColor")]
  public static extern void UnstructGridModel_setElementSetColor(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Handle in, unsigned value out; __SWIG_1 drops the handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_0")]
  public static extern uint UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Receiver-only overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_1")]
  public static extern uint UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// uint frame position and a handle; the bool is one byte.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualizationForFrame__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_updateVisualizationForFrame__SWIG_0(HandleRef jarg1, uint jarg2, HandleRef jarg3);

  /// <summary>
  /// uint frame position only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualizationForFrame__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_updateVisualizationForFrame__SWIG_1(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// int then two handles; the later overloads drop arguments from the end.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_updateVisualization__SWIG_0(HandleRef jarg1, int jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// int then one handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_updateVisualization__SWIG_1(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// int only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_2")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_updateVisualization__SWIG_2(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_updateVisualization__SWIG_3")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_updateVisualization__SWIG_3(HandleRef jarg1);

  /// <summary>
  /// Same shape as scalarRange.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_vectorRange")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool UnstructGridModel_vectorRange(HandleRef jarg1, int jarg2, out double jarg3, out double jarg4);

  /// <summary>
  /// int id in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_UnstructGridModel_vectorSettings")]
  public static extern IntPtr UnstructGridModel_vectorSettings(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed count; caseId and caseName take uint positions.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_CaseCount_get")]
  public static extern int VTFxFileBrowser_CaseCount_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_IsLegacyFile_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_IsLegacyFile_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_IsPasswordValid_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_IsPasswordValid_get(HandleRef jarg1);

  /// <summary>
  /// Unsigned count.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_UserTextFileCount_get")]
  public static extern uint VTFxFileBrowser_UserTextFileCount_get(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_VendorId_get")]
  public static extern int VTFxFileBrowser_VendorId_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseDescriptionHtml")]
  public static extern IntPtr VTFxFileBrowser_caseDescriptionHtml(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseId")]
  public static extern int VTFxFileBrowser_caseId(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Signed id in, unsigned position out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseIndex")]
  public static extern uint VTFxFileBrowser_caseIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseName")]
  public static extern IntPtr VTFxFileBrowser_caseName(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_caseSnapshot")]
  public static extern IntPtr VTFxFileBrowser_caseSnapshot(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Result handle in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_fileInfo")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_fileInfo(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Handle in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_hasValidExpressSignature")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_hasValidExpressSignature(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same signature as __SWIG_1 but a separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_initialize__SWIG_0")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_initialize__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same signature as __SWIG_0, separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_initialize__SWIG_1")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_initialize__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_isEncrypted")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_isEncrypted(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_isVTFxFile")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxFileBrowser_isVTFxFile(HandleRef jarg1);

  /// <summary>
  /// Handle in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_readTextFile")]
  public static extern IntPtr VTFxFileBrowser_readTextFile(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Passed by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_setPassword")]
  public static extern void VTFxFileBrowser_setPassword(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_userTextFileContent")]
  public static extern IntPtr VTFxFileBrowser_userTextFileContent(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unowned pointer for a uint position.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxFileBrowser_userTextFileName")]
  public static extern IntPtr VTFxFileBrowser_userTextFileName(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxMemoryFile_SWIGUpcast")]
  public static extern IntPtr VTFxMemoryFile_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Handle in, one-byte bool out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxMemoryFile_save")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VTFxMemoryFile_save(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// byte[] is pinned and passed as a bare pointer, so jarg3 is the only length native code
  /// receives.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VTFxMemoryFile_setFromRawData")]
  public static extern void VTFxMemoryFile_setFromRawData(HandleRef jarg1, byte[] jarg2, uint jarg3);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeLength_get")]
  public static extern double VectorSettings_ArrowHeadRelativeLength_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeLength_set")]
  public static extern void VectorSettings_ArrowHeadRelativeLength_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeRadius_get")]
  public static extern double VectorSettings_ArrowHeadRelativeRadius_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowHeadRelativeRadius_set")]
  public static extern void VectorSettings_ArrowHeadRelativeRadius_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowShaftRelativeRadius_get")]
  public static extern double VectorSettings_ArrowShaftRelativeRadius_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ArrowShaftRelativeRadius_set")]
  public static extern void VectorSettings_ArrowShaftRelativeRadius_set(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Double; setClampingRange writes both bounds.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ClampingRangeMaximum_get")]
  public static extern double VectorSettings_ClampingRangeMaximum_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ClampingRangeMinimum_get")]
  public static extern double VectorSettings_ClampingRangeMinimum_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool; disableClamping clears it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_IsClampingEnabled_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VectorSettings_IsClampingEnabled_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool; disableLengthFiltering clears it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_IsLengthFilteringEnabled_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VectorSettings_IsLengthFilteringEnabled_get(HandleRef jarg1);

  /// <summary>
  /// Double; setLengthFilteringRange writes both bounds.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_LengthFilteringMaximum_get")]
  public static extern double VectorSettings_LengthFilteringMaximum_get(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_LengthFilteringMinimum_get")]
  public static extern double VectorSettings_LengthFilteringMinimum_get(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ResultInLocalCoordinates_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VectorSettings_ResultInLocalCoordinates_get(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ResultInLocalCoordinates_set")]
  public static extern void VectorSettings_ResultInLocalCoordinates_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Bare-pointer conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_SWIGUpcast")]
  public static extern IntPtr VectorSettings_SWIGUpcast(IntPtr jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_ScaleFactor_get")]
  public static extern double VectorSettings_ScaleFactor_get(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_SingleVectorColor_get")]
  public static extern IntPtr VectorSettings_SingleVectorColor_get(HandleRef jarg1);

  /// <summary>
  /// Colour by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_SingleVectorColor_set")]
  public static extern void VectorSettings_SingleVectorColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_VectorColorMode_get")]
  public static extern int VectorSettings_VectorColorMode_get(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_VectorColorMode_set")]
  public static extern void VectorSettings_VectorColorMode_set(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_VectorScaleMode_get")]
  public static extern int VectorSettings_VectorScaleMode_get(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_disableClamping")]
  public static extern void VectorSettings_disableClamping(HandleRef jarg1);

  /// <summary>
  /// Receiver only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_disableLengthFiltering")]
  public static extern void VectorSettings_disableLengthFiltering(HandleRef jarg1);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_drawMode")]
  public static extern int VectorSettings_drawMode(HandleRef jarg1);

  /// <summary>
  /// Unsigned value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_drawSkipBy")]
  public static extern uint VectorSettings_drawSkipBy(HandleRef jarg1);

  /// <summary>
  /// Two doubles, with no managed ordering check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setClampingRange")]
  public static extern void VectorSettings_setClampingRange(HandleRef jarg1, double jarg2, double jarg3);

  /// <summary>
  /// Int code.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setDrawMode")]
  public static extern void VectorSettings_setDrawMode(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Unsigned value by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setDrawSkipBy")]
  public static extern void VectorSettings_setDrawSkipBy(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Two doubles, with no managed ordering check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setLengthFilteringRange")]
  public static extern void VectorSettings_setLengthFilteringRange(HandleRef jarg1, double jarg2, double jarg3);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setScaleFactor")]
  public static extern IntPtr VectorSettings_setScaleFactor(HandleRef jarg1, int jarg2, double jarg3);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setShowInteriorVectors")]
  public static extern void VectorSettings_setShowInteriorVectors(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_setSimpleVectorLineWidth")]
  public static extern void VectorSettings_setSimpleVectorLineWidth(HandleRef jarg1, int jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_showInteriorVectors")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VectorSettings_showInteriorVectors(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VectorSettings_simpleVectorLineWidth")]
  public static extern int VectorSettings_simpleVectorLineWidth(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_animatedCuttingPlaneDistancePerFrame")]
  public static extern double ViewerPropertyHandler_animatedCuttingPlaneDistancePerFrame(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_animatedCuttingPlaneIndex")]
  public static extern int ViewerPropertyHandler_animatedCuttingPlaneIndex(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_animatedCuttingPlaneNumberOfFrames")]
  public static extern int ViewerPropertyHandler_animatedCuttingPlaneNumberOfFrames(HandleRef jarg1);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_defaultFramesPerSecond")]
  public static extern double ViewerPropertyHandler_defaultFramesPerSecond(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_firstFrameDelay")]
  public static extern int ViewerPropertyHandler_firstFrameDelay(HandleRef jarg1);

  /// <summary>
  /// Unowned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_haloColor")]
  public static extern IntPtr ViewerPropertyHandler_haloColor(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_hasStartAnimation")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerPropertyHandler_hasStartAnimation(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_isValidPropertySet")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool ViewerPropertyHandler_isValidPropertySet(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_lastFrameDelay")]
  public static extern int ViewerPropertyHandler_lastFrameDelay(HandleRef jarg1);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_numberOfParticleTraceAnimationSteps")]
  public static extern int ViewerPropertyHandler_numberOfParticleTraceAnimationSteps(HandleRef jarg1);

  /// <summary>
  /// Static, with no receiver.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_propertySetClassType")]
  public static extern IntPtr ViewerPropertyHandler_propertySetClassType();

  /// <summary>
  /// int selector in, unowned pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_propertyValue")]
  public static extern IntPtr ViewerPropertyHandler_propertyValue(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setAnimatedCuttingPlaneDistancePerFrame")]
  public static extern void ViewerPropertyHandler_setAnimatedCuttingPlaneDistancePerFrame(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setAnimatedCuttingPlaneIndex")]
  public static extern void ViewerPropertyHandler_setAnimatedCuttingPlaneIndex(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setAnimatedCuttingPlaneNumberOfFrames")]
  public static extern void ViewerPropertyHandler_setAnimatedCuttingPlaneNumberOfFrames(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Double by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setDefaultFramesPerSecond")]
  public static extern void ViewerPropertyHandler_setDefaultFramesPerSecond(HandleRef jarg1, double jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setFirstFrameDelay")]
  public static extern void ViewerPropertyHandler_setFirstFrameDelay(HandleRef jarg1, int jarg2);

  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setHaloColor")]
  public static extern IntPtr ViewerPropertyHandler_setHaloColor(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setLastFrameDelay")]
  public static extern void ViewerPropertyHandler_setLastFrameDelay(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Signed int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setNumberOfParticleTraceAnimationSteps")]
  public static extern void ViewerPropertyHandler_setNumberOfParticleTraceAnimationSteps(HandleRef jarg1, int jarg2);

  /// <summary>
  /// int selector then value by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setPropertyValue")]
  public static extern void ViewerPropertyHandler_setPropertyValue(HandleRef jarg1, int jarg2, HandleRef jarg3);

  /// <summary>
  /// Four-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setStartAnimation")]
  public static extern void ViewerPropertyHandler_setStartAnimation(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Title by handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_setViewTitle")]
  public static extern void ViewerPropertyHandler_setViewTitle(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Unowned pointer, with no text conversion.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_ViewerPropertyHandler_viewTitle")]
  public static extern IntPtr ViewerPropertyHandler_viewTitle(HandleRef jarg1);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_fringesLegendTextureImage")]
  public static extern void VisualizationPartQuery_fringesLegendTextureImage(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_hasLines")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VisualizationPartQuery_hasLines(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_hasPoints")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VisualizationPartQuery_hasPoints(HandleRef jarg1);

  /// <summary>
  /// One-byte bool.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_hasTriangles")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool VisualizationPartQuery_hasTriangles(HandleRef jarg1);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_outlineEdges")]
  public static extern void VisualizationPartQuery_outlineEdges(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two result handles after the receiver.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleElementSurfaces")]
  public static extern void VisualizationPartQuery_visibleElementSurfaces(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleElements")]
  public static extern void VisualizationPartQuery_visibleElements(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two result handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleIndexedLines")]
  public static extern void VisualizationPartQuery_visibleIndexedLines(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Two result handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleIndexedTriangles")]
  public static extern void VisualizationPartQuery_visibleIndexedTriangles(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleNodes")]
  public static extern void VisualizationPartQuery_visibleNodes(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleNodesTextureCoordinates")]
  public static extern void VisualizationPartQuery_visibleNodesTextureCoordinates(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visiblePoints")]
  public static extern void VisualizationPartQuery_visiblePoints(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Output through jarg2's object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_VisualizationPartQuery_visibleTriangles")]
  public static extern void VisualizationPartQuery_visibleTriangles(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Frees the native object; like delete_SymmetricTensor in Dispose it should run once, and only
  /// for a pointer the caller owns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_BackgroundPropertyHandler")]
  public static extern void delete_BackgroundPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// Frees once, and only for a pointer the caller owns.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ColorMapper")]
  public static extern void delete_ColorMapper(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ContourLines")]
  public static extern void delete_ContourLines(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CustomResultFunction")]
  public static extern void delete_CustomResultFunction(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CustomResultGenerator")]
  public static extern void delete_CustomResultGenerator(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CustomResultGenerator_InputDataResults")]
  public static extern void delete_CustomResultGenerator_InputDataResults(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CustomResultGenerator_OutputDataResult")]
  public static extern void delete_CustomResultGenerator_OutputDataResult(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CuttingPlane")]
  public static extern void delete_CuttingPlane(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CuttingPlaneAnimation")]
  public static extern void delete_CuttingPlaneAnimation(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_CuttingPlaneData")]
  public static extern void delete_CuttingPlaneData(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataElementSet")]
  public static extern void delete_DataElementSet(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataElementSetGenerator")]
  public static extern void delete_DataElementSetGenerator(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataElementSetItem")]
  public static extern void delete_DataElementSetItem(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataElements")]
  public static extern void delete_DataElements(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataGeometry")]
  public static extern void delete_DataGeometry(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataNodeSet")]
  public static extern void delete_DataNodeSet(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataNodeSetGenerator")]
  public static extern void delete_DataNodeSetGenerator(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataNodeSetItem")]
  public static extern void delete_DataNodeSetItem(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataNodes")]
  public static extern void delete_DataNodes(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataPart")]
  public static extern void delete_DataPart(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataPartDisplacement")]
  public static extern void delete_DataPartDisplacement(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataPartScalar")]
  public static extern void delete_DataPartScalar(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataPartSymmetricTensor")]
  public static extern void delete_DataPartSymmetricTensor(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataPartVector")]
  public static extern void delete_DataPartVector(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataPartVisibility")]
  public static extern void delete_DataPartVisibility(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataReader")]
  public static extern void delete_DataReader(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultDisplacement")]
  public static extern void delete_DataResultDisplacement(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultDisplacementPtrArr")]
  public static extern void delete_DataResultDisplacementPtrArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultGroup")]
  public static extern void delete_DataResultGroup(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultScalar")]
  public static extern void delete_DataResultScalar(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultScalarPtrArr")]
  public static extern void delete_DataResultScalarPtrArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultSymmetricTensor")]
  public static extern void delete_DataResultSymmetricTensor(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultSymmetricTensorPtrArr")]
  public static extern void delete_DataResultSymmetricTensorPtrArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultTransformation")]
  public static extern void delete_DataResultTransformation(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultVector")]
  public static extern void delete_DataResultVector(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultVectorPtrArr")]
  public static extern void delete_DataResultVectorPtrArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataResultVisibility")]
  public static extern void delete_DataResultVisibility(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSource")]
  public static extern void delete_DataSource(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSourceDirectory")]
  public static extern void delete_DataSourceDirectory(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSourceInterface")]
  public static extern void delete_DataSourceInterface(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSourceMemory")]
  public static extern void delete_DataSourceMemory(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSourceReader")]
  public static extern void delete_DataSourceReader(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_DataSourceVTFx")]
  public static extern void delete_DataSourceVTFx(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ElementCategoryArr")]
  public static extern void delete_ElementCategoryArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ElementsQuery")]
  public static extern void delete_ElementsQuery(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_Error")]
  public static extern void delete_Error(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_HitItem")]
  public static extern void delete_HitItem(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_HitItemCollection")]
  public static extern void delete_HitItemCollection(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_Isosurface")]
  public static extern void delete_Isosurface(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_IsosurfaceData")]
  public static extern void delete_IsosurfaceData(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_Isovolume")]
  public static extern void delete_Isovolume(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_IsovolumeData")]
  public static extern void delete_IsovolumeData(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_MirrorSettings")]
  public static extern void delete_MirrorSettings(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ModeShapeAnimation")]
  public static extern void delete_ModeShapeAnimation(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ModelSettings")]
  public static extern void delete_ModelSettings(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ModelSpec")]
  public static extern void delete_ModelSpec(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_OverlayColorLegend")]
  public static extern void delete_OverlayColorLegend(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_OverlayImagePropertyHandler")]
  public static extern void delete_OverlayImagePropertyHandler(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PartHitItemsArr")]
  public static extern void delete_PartHitItemsArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PartInfo")]
  public static extern void delete_PartInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PartInfoArr")]
  public static extern void delete_PartInfoArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PartSettings")]
  public static extern void delete_PartSettings(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PartSettingsIterator")]
  public static extern void delete_PartSettingsIterator(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PartSettingsTexture")]
  public static extern void delete_PartSettingsTexture(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ParticleTraceData")]
  public static extern void delete_ParticleTraceData(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ParticleTraceGroup")]
  public static extern void delete_ParticleTraceGroup(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_Progress")]
  public static extern void delete_Progress(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PropertyApplierPlot2d")]
  public static extern void delete_PropertyApplierPlot2d(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_PropertyApplierVTFx")]
  public static extern void delete_PropertyApplierVTFx(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ResultInfo")]
  public static extern void delete_ResultInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ResultInfoArr")]
  public static extern void delete_ResultInfoArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ResultsQuery")]
  public static extern void delete_ResultsQuery(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ResultsQueryItem")]
  public static extern void delete_ResultsQueryItem(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ResultsQueryItemArr")]
  public static extern void delete_ResultsQueryItemArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ResultsQueryResultArr")]
  public static extern void delete_ResultsQueryResultArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ScalarSettings")]
  public static extern void delete_ScalarSettings(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SectionInfo")]
  public static extern void delete_SectionInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SectionInfoArr")]
  public static extern void delete_SectionInfoArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SetInfo")]
  public static extern void delete_SetInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SetInfoArr")]
  public static extern void delete_SetInfoArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SimulationInfo")]
  public static extern void delete_SimulationInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_StateGroupInfo")]
  public static extern void delete_StateGroupInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_StateGroupInfoArr")]
  public static extern void delete_StateGroupInfoArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_StateInfo")]
  public static extern void delete_StateInfo(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_StateInfoArr")]
  public static extern void delete_StateInfoArr(HandleRef jarg1);

  /// <summary>
  /// Called from SymmetricTensor.Dispose only while swigCMemOwn is true, and that flag is cleared
  /// first so the pointer is freed once.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SymmetricTensor")]
  public static extern void delete_SymmetricTensor(HandleRef jarg1);

  /// <summary>
  /// Called from SymmetricTensorArr.Dispose under the same once-only ownership check.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_SymmetricTensorArr")]
  public static extern void delete_SymmetricTensorArr(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_UnstructGridComponent")]
  public static extern void delete_UnstructGridComponent(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_UnstructGridModel")]
  public static extern void delete_UnstructGridModel(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_VTFxFileBrowser")]
  public static extern void delete_VTFxFileBrowser(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_VTFxMemoryFile")]
  public static extern void delete_VTFxMemoryFile(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_VectorSettings")]
  public static extern void delete_VectorSettings(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_ViewerPropertyHandler")]
  public static extern void delete_ViewerPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// Frees once, for an owned pointer.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_delete_VisualizationPartQuery")]
  public static extern void delete_VisualizationPartQuery(HandleRef jarg1);

  /// <summary>
  /// Creates a native object from one handle and returns a raw pointer; a wrapper built on it with
  /// ownership becomes responsible for the matching delete_ call.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_BackgroundPropertyHandler")]
  public static extern IntPtr new_BackgroundPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// No arguments; the raw pointer has no owner until a wrapper takes it.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CustomResultFunction")]
  public static extern IntPtr new_CustomResultFunction();

  /// <summary>
  /// No arguments, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator_InputDataResults")]
  public static extern IntPtr new_CustomResultGenerator_InputDataResults();

  /// <summary>
  /// No arguments, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator_OutputDataResult")]
  public static extern IntPtr new_CustomResultGenerator_OutputDataResult();

  /// <summary>
  /// No-argument overload; __SWIG_1 takes a uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator__SWIG_0")]
  public static extern IntPtr new_CustomResultGenerator__SWIG_0();

  /// <summary>
  /// uint argument by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CustomResultGenerator__SWIG_1")]
  public static extern IntPtr new_CustomResultGenerator__SWIG_1(uint jarg1);

  /// <summary>
  /// No arguments, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CuttingPlane")]
  public static extern IntPtr new_CuttingPlane();

  /// <summary>
  /// Handle then uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CuttingPlaneAnimation")]
  public static extern IntPtr new_CuttingPlaneAnimation(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// No arguments, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_CuttingPlaneData")]
  public static extern IntPtr new_CuttingPlaneData();

  /// <summary>
  /// Handle then uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElementSetGenerator")]
  public static extern IntPtr new_DataElementSetGenerator(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElementSetItem__SWIG_0")]
  public static extern IntPtr new_DataElementSetItem__SWIG_0();

  /// <summary>
  /// int, int, uint by value.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElementSetItem__SWIG_1")]
  public static extern IntPtr new_DataElementSetItem__SWIG_1(int jarg1, int jarg2, uint jarg3);

  /// <summary>
  /// Built from another object's handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElementSetItem__SWIG_2")]
  public static extern IntPtr new_DataElementSetItem__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// Signed int argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElementSet__SWIG_0")]
  public static extern IntPtr new_DataElementSet__SWIG_0(int jarg1);

  /// <summary>
  /// Handle then int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElementSet__SWIG_1")]
  public static extern IntPtr new_DataElementSet__SWIG_1(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The bool goes as four bytes, followed by a uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataElements")]
  public static extern IntPtr new_DataElements(bool jarg1, uint jarg2);

  /// <summary>
  /// No arguments, raw pointer out.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataGeometry")]
  public static extern IntPtr new_DataGeometry();

  /// <summary>
  /// Signed int argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataNodeSet")]
  public static extern IntPtr new_DataNodeSet(int jarg1);

  /// <summary>
  /// Handle then uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataNodeSetGenerator")]
  public static extern IntPtr new_DataNodeSetGenerator(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataNodeSetItem__SWIG_0")]
  public static extern IntPtr new_DataNodeSetItem__SWIG_0();

  /// <summary>
  /// int, int, uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataNodeSetItem__SWIG_1")]
  public static extern IntPtr new_DataNodeSetItem__SWIG_1(int jarg1, int jarg2, uint jarg3);

  /// <summary>
  /// Built from a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataNodeSetItem__SWIG_2")]
  public static extern IntPtr new_DataNodeSetItem__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// Four-byte bool argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataNodes")]
  public static extern IntPtr new_DataNodes(bool jarg1);

  /// <summary>
  /// Signed int argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataPart")]
  public static extern IntPtr new_DataPart(int jarg1);

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataPartDisplacement")]
  public static extern IntPtr new_DataPartDisplacement();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataPartScalar")]
  public static extern IntPtr new_DataPartScalar();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataPartSymmetricTensor")]
  public static extern IntPtr new_DataPartSymmetricTensor();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataPartVector")]
  public static extern IntPtr new_DataPartVector();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataPartVisibility")]
  public static extern IntPtr new_DataPartVisibility();

  /// <summary>
  /// No arguments; director_connect can then attach managed callbacks to the new object.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataReader")]
  public static extern IntPtr new_DataReader();

  /// <summary>
  /// Signed int argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataResultDisplacement")]
  public static extern IntPtr new_DataResultDisplacement(int jarg1);

  /// <summary>
  /// Two ints.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataResultScalar")]
  public static extern IntPtr new_DataResultScalar(int jarg1, int jarg2);

  /// <summary>
  /// Two ints.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataResultSymmetricTensor")]
  public static extern IntPtr new_DataResultSymmetricTensor(int jarg1, int jarg2);

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataResultTransformation")]
  public static extern IntPtr new_DataResultTransformation();

  /// <summary>
  /// int then uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataSourceMemory")]
  public static extern IntPtr new_DataSourceMemory(int jarg1, uint jarg2);

  /// <summary>
  /// int then handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataSourceReader")]
  public static extern IntPtr new_DataSourceReader(int jarg1, HandleRef jarg2);

  /// <summary>
  /// Signed int argument.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_DataSourceVTFx")]
  public static extern IntPtr new_DataSourceVTFx(int jarg1);

  /// <summary>
  /// Same signature as __SWIG_1 but a separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ElementsQuery__SWIG_0")]
  public static extern IntPtr new_ElementsQuery__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same signature as __SWIG_0, separate export.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ElementsQuery__SWIG_1")]
  public static extern IntPtr new_ElementsQuery__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Handle, two uints, then int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ElementsQuery__SWIG_2")]
  public static extern IntPtr new_ElementsQuery__SWIG_2(HandleRef jarg1, uint jarg2, uint jarg3, int jarg4);

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_Error")]
  public static extern IntPtr new_Error();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_Isosurface")]
  public static extern IntPtr new_Isosurface();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_IsosurfaceData")]
  public static extern IntPtr new_IsosurfaceData();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_Isovolume")]
  public static extern IntPtr new_Isovolume();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_IsovolumeData")]
  public static extern IntPtr new_IsovolumeData();

  /// <summary>
  /// Two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_OverlayImagePropertyHandler")]
  public static extern IntPtr new_OverlayImagePropertyHandler(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Handle only; __SWIG_1 adds a uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_PartSettingsIterator__SWIG_0")]
  public static extern IntPtr new_PartSettingsIterator__SWIG_0(HandleRef jarg1);

  /// <summary>
  /// Handle then uint.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_PartSettingsIterator__SWIG_1")]
  public static extern IntPtr new_PartSettingsIterator__SWIG_1(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ParticleTraceData__SWIG_0")]
  public static extern IntPtr new_ParticleTraceData__SWIG_0();

  /// <summary>
  /// Built from a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ParticleTraceData__SWIG_1")]
  public static extern IntPtr new_ParticleTraceData__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// No arguments; director_connect attaches the callbacks.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_Progress")]
  public static extern IntPtr new_Progress();

  /// <summary>
  /// Two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_PropertyApplierPlot2d")]
  public static extern IntPtr new_PropertyApplierPlot2d(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Two handles.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_PropertyApplierVTFx")]
  public static extern IntPtr new_PropertyApplierVTFx(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Handle only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ResultsQuery")]
  public static extern IntPtr new_ResultsQuery(HandleRef jarg1);

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ResultsQueryItem__SWIG_0")]
  public static extern IntPtr new_ResultsQueryItem__SWIG_0();

  /// <summary>
  /// Two uints.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ResultsQueryItem__SWIG_1")]
  public static extern IntPtr new_ResultsQueryItem__SWIG_1(uint jarg1, uint jarg2);

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_SectionInfo__SWIG_0")]
  public static extern IntPtr new_SectionInfo__SWIG_0();

  /// <summary>
  /// int then handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_SectionInfo__SWIG_1")]
  public static extern IntPtr new_SectionInfo__SWIG_1(int jarg1, HandleRef jarg2);

  /// <summary>
  /// Built from a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_SectionInfo__SWIG_2")]
  public static extern IntPtr new_SectionInfo__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_SimulationInfo__SWIG_0")]
  public static extern IntPtr new_SimulationInfo__SWIG_0();

  /// <summary>
  /// Built from a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_SimulationInfo__SWIG_1")]
  public static extern IntPtr new_SimulationInfo__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_UnstructGridModel")]
  public static extern IntPtr new_UnstructGridModel();

  /// <summary>
  /// No arguments.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_VTFxFileBrowser")]
  public static extern IntPtr new_VTFxFileBrowser();

  /// <summary>
  /// No-argument overload.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_VTFxMemoryFile__SWIG_0")]
  public static extern IntPtr new_VTFxMemoryFile__SWIG_0();

  /// <summary>
  /// Built from a handle.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_VTFxMemoryFile__SWIG_1")]
  public static extern IntPtr new_VTFxMemoryFile__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Handle only.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_ViewerPropertyHandler")]
  public static extern IntPtr new_ViewerPropertyHandler(HandleRef jarg1);

  /// <summary>
  /// Handle, two uints, then int.
  /// </summary>
  [DllImport("ceeunstructgrid", EntryPoint="CSharp_SytavelUnstructGrid_module_new_VisualizationPartQuery")]
  public static extern IntPtr new_VisualizationPartQuery(HandleRef jarg1, uint jarg2, uint jarg3, int jarg4);

  /// <summary>
  /// Keeps at most one stored exception per thread: Set stores it, Pending tests for it, and
  /// Retrieve hands it back and empties the slot.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives every thread its own slot, so an exception stored on one thread is
    /// invisible to Retrieve on another; the slot starts null on each thread.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    /// <summary>
    /// Only forwards the message to Exception; creating an instance never touches the stored slot.
    /// </summary>
    public SWIGPendingException(string message) : base(message) {}
    /// <summary>
    /// True while a stored exception waits; reading it does not clear the slot, so asking twice
    /// gives the same answer.
    /// </summary>
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// Overwrites whatever is stored, so an earlier exception not yet retrieved is lost, and
    /// Set(null) empties the slot just as Retrieve does.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Reads and then clears in one step: after Set(e), the first Retrieve returns e and a second
    /// returns null.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
