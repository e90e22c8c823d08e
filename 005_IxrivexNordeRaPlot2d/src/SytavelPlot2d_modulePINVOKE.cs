// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Plot2d {

using System;
using System.Runtime.InteropServices;

public partial class SytavelPlot2d_modulePINVOKE {
  /// <summary>
  /// Each declaration binds by its exact EntryPoint string, not by the C# method name. Renaming the
  /// C# method is harmless, but the EntryPoint text must match an exported symbol. The runtime
  /// resolves the library name "ceeplot2d" on the first call to any method here. If the library
  /// cannot be found, that call throws DllNotFoundException. An absent symbol throws
  /// EntryPointNotFoundException only when its own method is first called. The colour comes back as
  /// a bare IntPtr, which the marshaller neither tracks nor frees.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_AxisColor_get")]
  public static extern IntPtr AxisSettings_AxisColor_get(HandleRef jarg1);

  /// <summary>
  /// HandleRef pairs the native pointer with its managed wrapper, so the garbage collector cannot
  /// finalize that wrapper while the native call is running; the target object and the colour being
  /// assigned are both passed this way.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_AxisColor_set")]
  public static extern void AxisSettings_AxisColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The return attribute reads the result as one native byte, where 0 becomes false and any other
  /// byte value becomes true; the default four-byte BOOL would also read three bytes the native
  /// side never wrote.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_DrawGridLines_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool AxisSettings_DrawGridLines_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_DrawGridLines_set")]
  public static extern void AxisSettings_DrawGridLines_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_GridLinesColor_get")]
  public static extern IntPtr AxisSettings_GridLinesColor_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_GridLinesColor_set")]
  public static extern void AxisSettings_GridLinesColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_UseAutoRange_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool AxisSettings_UseAutoRange_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_UseAutoRange_set")]
  public static extern void AxisSettings_UseAutoRange_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Range ends come back as plain doubles with no marshalling step; they are read one at a time
  /// here but written in pairs through setXAxisRange and setYAxisRange.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_XAxisRangeMaximum_get")]
  public static extern double AxisSettings_XAxisRangeMaximum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_XAxisRangeMinimum_get")]
  public static extern double AxisSettings_XAxisRangeMinimum_get(HandleRef jarg1);

  /// <summary>
  /// Titles cross as native string objects: the getter yields a pointer and the setter takes a
  /// HandleRef, so no System.String is marshalled and any conversion happens in the caller.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_XAxisTitle_get")]
  public static extern IntPtr AxisSettings_XAxisTitle_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_XAxisTitle_set")]
  public static extern void AxisSettings_XAxisTitle_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_YAxisRangeMaximum_get")]
  public static extern double AxisSettings_YAxisRangeMaximum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_YAxisRangeMinimum_get")]
  public static extern double AxisSettings_YAxisRangeMinimum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_YAxisTitle_get")]
  public static extern IntPtr AxisSettings_YAxisTitle_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_YAxisTitle_set")]
  public static extern void AxisSettings_YAxisTitle_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes only the target handle and returns nothing, so its effect can be observed only through
  /// the range getters afterwards.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_forceRangeUpdate")]
  public static extern void AxisSettings_forceRangeUpdate(HandleRef jarg1);

  /// <summary>
  /// Both doubles are passed positionally with no check on this side, so swapped ends or NaN reach
  /// the native code unchanged; the Y variant has the same shape.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_setXAxisRange")]
  public static extern void AxisSettings_setXAxisRange(HandleRef jarg1, double jarg2, double jarg3);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_AxisSettings_setYAxisRange")]
  public static extern void AxisSettings_setYAxisRange(HandleRef jarg1, double jarg2, double jarg3);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_Color_get")]
  public static extern IntPtr Curve_Color_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_Color_set")]
  public static extern void Curve_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_Title_get")]
  public static extern IntPtr Curve_Title_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_Title_set")]
  public static extern void Curve_Title_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Counts and indices are 32-bit unsigned; a C# int index cast without checked arithmetic turns
  /// -1 into 4294967295, so bounds must be checked against this count before the cast.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_ValueCount_get")]
  public static extern uint Curve_ValueCount_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_XValuesMaximum_get")]
  public static extern double Curve_XValuesMaximum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_XValuesMinimum_get")]
  public static extern double Curve_XValuesMinimum_get(HandleRef jarg1);

  /// <summary>
  /// The value arrays come back as raw pointers with no length attached; ValueCount is the
  /// separately exposed count.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_XValues_get")]
  public static extern IntPtr Curve_XValues_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_YValuesMaximum_get")]
  public static extern double Curve_YValuesMaximum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_YValuesMinimum_get")]
  public static extern double Curve_YValuesMinimum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_YValues_get")]
  public static extern IntPtr Curve_YValues_get(HandleRef jarg1);

  /// <summary>
  /// The curve and both value containers are passed by handle, so all three wrappers stay alive for
  /// the duration of the call.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_setValues")]
  public static extern void Curve_setValues(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Returns a pointer for one uint index, so any bound check against Curve_ValueCount_get has to
  /// be done in unsigned terms.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_Curve_value")]
  public static extern IntPtr Curve_value(HandleRef jarg1, uint jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_MarkerLine_Color_get")]
  public static extern IntPtr MarkerLine_Color_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_MarkerLine_Color_set")]
  public static extern void MarkerLine_Color_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_MarkerLine_DrawLine_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkerLine_DrawLine_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_MarkerLine_DrawLine_set")]
  public static extern void MarkerLine_DrawLine_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_MarkerLine_Value_get")]
  public static extern double MarkerLine_Value_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_MarkerLine_Value_set")]
  public static extern void MarkerLine_Value_set(HandleRef jarg1, double jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundColor_get")]
  public static extern IntPtr OverlayPlot_BackgroundColor_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundColor_set")]
  public static extern void OverlayPlot_BackgroundColor_set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Opacity and border width are single-precision floats, four bytes each way; a double such as
  /// 0.1 loses precision when narrowed to fit.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundOpacity_get")]
  public static extern float OverlayPlot_BackgroundOpacity_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BackgroundOpacity_set")]
  public static extern void OverlayPlot_BackgroundOpacity_set(HandleRef jarg1, float jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BorderColor_get")]
  public static extern IntPtr OverlayPlot_BorderColor_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BorderColor_set")]
  public static extern void OverlayPlot_BorderColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BorderWidth_get")]
  public static extern float OverlayPlot_BorderWidth_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_BorderWidth_set")]
  public static extern void OverlayPlot_BorderWidth_set(HandleRef jarg1, float jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_CurveCount_get")]
  public static extern uint OverlayPlot_CurveCount_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_DrawBackground_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayPlot_DrawBackground_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_DrawBackground_set")]
  public static extern void OverlayPlot_DrawBackground_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_DrawBorder_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayPlot_DrawBorder_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_DrawBorder_set")]
  public static extern void OverlayPlot_DrawBorder_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_DrawCurveLegend_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool OverlayPlot_DrawCurveLegend_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_DrawCurveLegend_set")]
  public static extern void OverlayPlot_DrawCurveLegend_set(HandleRef jarg1, bool jarg2);

  /// <summary>
  /// Unlike its neighbours this takes and returns bare IntPtr values, so the marshaller keeps no
  /// wrapper alive during the call, and it can run on a pointer before any wrapper exists for it.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_SWIGUpcast")]
  public static extern IntPtr OverlayPlot_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_TextColor_get")]
  public static extern IntPtr OverlayPlot_TextColor_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_TextColor_set")]
  public static extern void OverlayPlot_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_Title_get")]
  public static extern IntPtr OverlayPlot_Title_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_Title_set")]
  public static extern void OverlayPlot_Title_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_XValuesMaximum_get")]
  public static extern double OverlayPlot_XValuesMaximum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_XValuesMinimum_get")]
  public static extern double OverlayPlot_XValuesMinimum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_YValuesMaximum_get")]
  public static extern double OverlayPlot_YValuesMaximum_get(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_YValuesMinimum_get")]
  public static extern double OverlayPlot_YValuesMinimum_get(HandleRef jarg1);

  /// <summary>
  /// Four handles go in and a raw pointer comes out; the marshaller attaches no ownership to that
  /// pointer, so this declaration alone does not decide whether it must later be deleted.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_addCurve")]
  public static extern IntPtr OverlayPlot_addCurve(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_axisSettings")]
  public static extern IntPtr OverlayPlot_axisSettings(HandleRef jarg1);

  /// <summary>
  /// A zero result is passed through as IntPtr.Zero; no exception is raised here for it.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_castFromBaseClass")]
  public static extern IntPtr OverlayPlot_castFromBaseClass(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_curve")]
  public static extern IntPtr OverlayPlot_curve(HandleRef jarg1, uint jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_markerLine")]
  public static extern IntPtr OverlayPlot_markerLine(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_removeAllCurves")]
  public static extern void OverlayPlot_removeAllCurves(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_removeCurve")]
  public static extern void OverlayPlot_removeCurve(HandleRef jarg1, uint jarg2);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_setFont")]
  public static extern void OverlayPlot_setFont(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Width and height both go as uint, so zero can be passed but a negative size cannot.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_OverlayPlot_setSize")]
  public static extern void OverlayPlot_setSize(HandleRef jarg1, uint jarg2, uint jarg3);

  /// <summary>
  /// Each delete entry ends the native object behind the handle; a pointer must reach its delete at
  /// most once and must not be passed to any other entry afterwards, which nothing in these
  /// declarations enforces.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_delete_AxisSettings")]
  public static extern void delete_AxisSettings(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_delete_Curve")]
  public static extern void delete_Curve(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_delete_MarkerLine")]
  public static extern void delete_MarkerLine(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_delete_OverlayPlot")]
  public static extern void delete_OverlayPlot(HandleRef jarg1);

  /// <summary>
  /// Constructors return the raw pointer that later calls on that object take as their handle,
  /// ending with the matching delete entry.
  /// </summary>
  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_new_Curve")]
  public static extern IntPtr new_Curve(HandleRef jarg1);

  [DllImport("ceeplot2d", EntryPoint="CSharp_SytavelPlot2d_module_new_OverlayPlot")]
  public static extern IntPtr new_OverlayPlot(HandleRef jarg1);

  /// <summary>
  /// Parks one exception per thread in a static slot so that code on the same thread can pick it up
  /// later.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives every thread its own copy, starting as null; an exception set on one
    /// thread is invisible to Pending and Retrieve on any other.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// Overwrites the slot, so a second Set before Retrieve discards the first exception; passing
    /// null clears it.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Reads and clears in one step, so each exception is returned once; a second Retrieve returns
    /// null until Set runs again.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
