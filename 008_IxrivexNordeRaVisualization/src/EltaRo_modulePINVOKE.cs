// Entry points of the native library, declared from the calls the wrappers make.
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public partial class EltaRo_modulePINVOKE {
  /// <summary>
  /// Every entry point here binds to the native library by its explicit EntryPoint string, so the
  /// C# name may differ from the exported symbol. A missing or renamed export fails only the
  /// matching declaration, and only on its first call, with EntryPointNotFoundException. The
  /// HandleRef first argument pairs the native pointer with its managed owner, so the collector
  /// cannot finalize that owner while the call is still running.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_BackgroundColor_get")]
  public static extern IntPtr MarkupPartLabels_BackgroundColor_get(HandleRef jarg1);

  /// <summary>
  /// jarg2 carries the handle of the value to store; HandleRef keeps its managed owner reachable
  /// until this call returns, and no longer than that.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_BackgroundColor_set")]
  public static extern void MarkupPartLabels_BackgroundColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_BorderColor_get")]
  public static extern IntPtr MarkupPartLabels_BorderColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_BorderColor_set")]
  public static extern void MarkupPartLabels_BorderColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_BorderWidth_get")]
  public static extern float MarkupPartLabels_BorderWidth_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_BorderWidth_set")]
  public static extern void MarkupPartLabels_BorderWidth_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_Count_get")]
  public static extern uint MarkupPartLabels_Count_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_DrawBackground_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartLabels_DrawBackground_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_DrawBackground_set")]
  public static extern void MarkupPartLabels_DrawBackground_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_DrawBorder_get")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartLabels_DrawBorder_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_DrawBorder_set")]
  public static extern void MarkupPartLabels_DrawBorder_set(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_DrawMode_get")]
  public static extern int MarkupPartLabels_DrawMode_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_DrawMode_set")]
  public static extern void MarkupPartLabels_DrawMode_set(HandleRef jarg1, int jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_EyeLiftFactor_get")]
  public static extern float MarkupPartLabels_EyeLiftFactor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_EyeLiftFactor_set")]
  public static extern void MarkupPartLabels_EyeLiftFactor_set(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_MaximumNumberOfLabelsToDraw_get")]
  public static extern uint MarkupPartLabels_MaximumNumberOfLabelsToDraw_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_MaximumNumberOfLabelsToDraw_set")]
  public static extern void MarkupPartLabels_MaximumNumberOfLabelsToDraw_set(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Unlike its neighbours this takes and returns bare IntPtr, so no owner is held alive during the
  /// call; the caller must keep its own reference to the object whose pointer it passes.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_SWIGUpcast")]
  public static extern IntPtr MarkupPartLabels_SWIGUpcast(IntPtr jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_TextColor_get")]
  public static extern IntPtr MarkupPartLabels_TextColor_get(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_TextColor_set")]
  public static extern void MarkupPartLabels_TextColor_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_absoluteOffsetX")]
  public static extern int MarkupPartLabels_absoluteOffsetX(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_absoluteOffsetY")]
  public static extern int MarkupPartLabels_absoluteOffsetY(HandleRef jarg1);

  /// <summary>
  /// The instance and two argument handles go in and a uint comes back, so all three owners stay
  /// reachable for the length of the call.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_add")]
  public static extern uint MarkupPartLabels_add(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// The result is a raw pointer built from a base-class handle; the caller must check it before
  /// wrapping, since this declaration cannot tell a failed cast from a good one.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_castFromBaseClass")]
  public static extern IntPtr MarkupPartLabels_castFromBaseClass(HandleRef jarg1);

  /// <summary>
  /// Takes two handles and an int and returns a fresh native pointer; createWithMarker below
  /// differs only by one extra handle before the int.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_create")]
  public static extern IntPtr MarkupPartLabels_create(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_createWithMarker")]
  public static extern IntPtr MarkupPartLabels_createWithMarker(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, int jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_drawMarker")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartLabels_drawMarker(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_font")]
  public static extern IntPtr MarkupPartLabels_font(HandleRef jarg1);

  /// <summary>
  /// Per-label queries such as height, width, position and text take the instance plus a uint
  /// index, so a negative int index from managed code must be converted before it reaches here.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_height")]
  public static extern uint MarkupPartLabels_height(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_horizontalTextAlignment")]
  public static extern int MarkupPartLabels_horizontalTextAlignment(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_markerColor")]
  public static extern IntPtr MarkupPartLabels_markerColor(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_markerPointSize")]
  public static extern float MarkupPartLabels_markerPointSize(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_offsetLabelToFitInView")]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool MarkupPartLabels_offsetLabelToFitInView(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_orientation")]
  public static extern int MarkupPartLabels_orientation(HandleRef jarg1);

  /// <summary>
  /// position returns a native pointer, not a copied value, so the caller wraps it before reading.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_position")]
  public static extern IntPtr MarkupPartLabels_position(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_relativeOffsetX")]
  public static extern double MarkupPartLabels_relativeOffsetX(HandleRef jarg1);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_relativeOffsetY")]
  public static extern double MarkupPartLabels_relativeOffsetY(HandleRef jarg1);

  /// <summary>
  /// remove takes the instance and a uint index; removeAll takes only the instance and no index.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_remove")]
  public static extern void MarkupPartLabels_remove(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_removeAll")]
  public static extern void MarkupPartLabels_removeAll(HandleRef jarg1);

  /// <summary>
  /// set takes the instance, a uint index and two handles, in the same order as add but with the
  /// index placed first.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_set")]
  public static extern void MarkupPartLabels_set(HandleRef jarg1, uint jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setAbsoluteOffset")]
  public static extern void MarkupPartLabels_setAbsoluteOffset(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setDrawMarker")]
  public static extern void MarkupPartLabels_setDrawMarker(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setFont")]
  public static extern void MarkupPartLabels_setFont(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setHorizontalTextAlignment")]
  public static extern void MarkupPartLabels_setHorizontalTextAlignment(HandleRef jarg1, int jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setMarkerColor")]
  public static extern void MarkupPartLabels_setMarkerColor(HandleRef jarg1, HandleRef jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setMarkerPointSize")]
  public static extern void MarkupPartLabels_setMarkerPointSize(HandleRef jarg1, float jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setOffsetLabelToFitInView")]
  public static extern void MarkupPartLabels_setOffsetLabelToFitInView(HandleRef jarg1, bool jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setOrientation")]
  public static extern void MarkupPartLabels_setOrientation(HandleRef jarg1, int jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_setRelativeOffset")]
  public static extern void MarkupPartLabels_setRelativeOffset(HandleRef jarg1, double jarg2, double jarg3);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_text")]
  public static extern IntPtr MarkupPartLabels_text(HandleRef jarg1, uint jarg2);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_MarkupPartLabels_width")]
  public static extern uint MarkupPartLabels_width(HandleRef jarg1, uint jarg2);

  /// <summary>
  /// Passes the instance handle to the native delete entry point; the wrapper must not hand the
  /// same pointer to any entry point in this class afterwards.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_delete_MarkupPartLabels")]
  public static extern void delete_MarkupPartLabels(HandleRef jarg1);

  /// <summary>
  /// The three constructor forms are told apart by the suffix of their entry point names: this one
  /// takes no arguments, _SWIG_1 an int and three handles, _SWIG_2 an int and four.
  /// </summary>
  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_new_MarkupPartLabels__SWIG_0")]
  public static extern IntPtr new_MarkupPartLabels__SWIG_0();

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_new_MarkupPartLabels__SWIG_1")]
  public static extern IntPtr new_MarkupPartLabels__SWIG_1(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("ceevisualization", EntryPoint="CSharp_EltaRo_module_new_MarkupPartLabels__SWIG_2")]
  public static extern IntPtr new_MarkupPartLabels__SWIG_2(int jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  /// <summary>
  /// Keeps at most one exception per thread between a Set and a later Retrieve, and its constructor
  /// only forwards a message to Exception.
  /// </summary>
  public class SWIGPendingException : Exception {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an exception set on one thread is never seen
    /// by Pending or Retrieve on another. With no initializer, the slot starts null on every
    /// thread.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    public SWIGPendingException(string message) : base(message) {}
    /// <summary>
    /// True only while a non-null exception sits in the calling thread's slot.
    /// </summary>
    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// Overwrites whatever is already pending on this thread, so the earlier exception is dropped,
    /// not chained; passing null simply clears the slot.
    /// </summary>
    public static void Set(Exception e) { pendingException = e; }
    /// <summary>
    /// Reads and clears in one step. For example, after Set(e), Retrieve returns e, Pending turns
    /// false, and a second Retrieve returns null.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

}

}
