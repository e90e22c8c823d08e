/*
 * Wraps a native plot overlay that holds curves, one axis-settings object and one marker line,
 * plus styling such as title, colors, border and legend flags. It derives from OverlayItem: the
 * base gets the upcast pointer, while this class keeps its own handle for plot calls, and both
 * share the base's ownership flag. Curves are added with addCurve, reached by index with curve,
 * and removed with removeCurve or removeAllCurves. The curve, axis-settings and marker-line
 * wrappers it returns do not own their native objects. Every call rethrows any error the native
 * side left pending.
 */
namespace Ixrivex.NordeRa.Plot2d {
using System;
using System.Runtime.InteropServices;

public class OverlayPlot : Ixrivex.NordeRa.Visualization.OverlayItem {
  /// <summary>
  /// Handle to the native plot as this class's own type. It is kept apart from the base's upcast
  /// pointer because the plot entry points take this one.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by OverlayPlot_SWIGUpcast together with the ownership
  /// flag. This class stores the unconverted pointer for its own calls.
  /// </summary>
  public OverlayPlot(IntPtr cPtr, bool cMemoryOwn) : base(SytavelPlot2d_modulePINVOKE.OverlayPlot_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayPlot obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback for plots that were never disposed; it takes the same path as an explicit Dispose.
  /// </summary>
  ~OverlayPlot() {
    Dispose();
  }

  /// <summary>
  /// While owning, this clears swigCMemOwn, deletes through delete_OverlayPlot, zeroes its own
  /// handle and then calls base.Dispose. Because swigCMemOwn is the base's field, the base already
  /// sees it false at that point. Example: disposing an owning plot once deletes the native plot;
  /// disposing it again finds a zero handle and only reaches base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelPlot2d_modulePINVOKE.delete_OverlayPlot(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a native plot with the given font and owns it; a null font is passed as a zero handle.
  /// </summary>
  public OverlayPlot(Ixrivex.NordeRa.Visualization.Font font) : this(SytavelPlot2d_modulePINVOKE.new_OverlayPlot(Ixrivex.NordeRa.Visualization.Font.getCPtr(font)), true) {
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overrides the base's size call so that the plot's own native entry point receives the width
  /// and height.
  /// </summary>
  public override void setSize(uint width, uint height) {
    SytavelPlot2d_modulePINVOKE.OverlayPlot_setSize(swigCPtr, width, height);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The wrapper is created without ownership, so disposing it only zeroes its handle and leaves
  /// the native settings with the plot. Each call builds a new wrapper over the pointer the plot
  /// returns.
  /// </summary>
  public AxisSettings axisSettings() {
    AxisSettings ret = new AxisSettings(SytavelPlot2d_modulePINVOKE.OverlayPlot_axisSettings(swigCPtr), false);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same non-owning pattern as axisSettings, applied to the plot's marker line.
  /// </summary>
  public MarkerLine markerLine() {
    MarkerLine ret = new MarkerLine(SytavelPlot2d_modulePINVOKE.OverlayPlot_markerLine(swigCPtr), false);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null font is passed as a zero handle, as in the constructor.
  /// </summary>
  public void setFont(Ixrivex.NordeRa.Visualization.Font font) {
    SytavelPlot2d_modulePINVOKE.OverlayPlot_setFont(swigCPtr, Ixrivex.NordeRa.Visualization.Font.getCPtr(font));
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side gives a zero pointer for curveIndex. Otherwise it returns a
  /// non-owning Curve, so disposing it never deletes a curve held by the plot.
  /// </summary>
  public Curve curve(uint curveIndex) {
    IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_curve(swigCPtr, curveIndex);
    Curve ret = (cPtr == IntPtr.Zero) ? null : new Curve(cPtr, false);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The plot builds the curve from the name and both arrays; null arguments are passed as zero
  /// handles. The returned Curve is non-owning, like the one from curve, or null for a zero
  /// pointer.
  /// </summary>
  public Curve addCurve(Str curveName, DoubleArr xValues, DoubleArr yValues) {
    IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_addCurve(swigCPtr, Str.getCPtr(curveName), DoubleArr.getCPtr(xValues), DoubleArr.getCPtr(yValues));
    Curve ret = (cPtr == IntPtr.Zero) ? null : new Curve(cPtr, false);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void removeAllCurves() {
    SytavelPlot2d_modulePINVOKE.OverlayPlot_removeAllCurves(swigCPtr);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removes by index in the native plot. Curve wrappers obtained earlier keep their pointers,
  /// because nothing here updates them.
  /// </summary>
  public void removeCurve(uint curveIndex) {
    SytavelPlot2d_modulePINVOKE.OverlayPlot_removeCurve(swigCPtr, curveIndex);
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Converts a base OverlayItem to OverlayPlot through a native cast and returns null for a zero
  /// result. Unlike the other methods, this one checks for a pending exception before any wrapper
  /// is built. The new wrapper is created as owner, and addRef is called on it before it is
  /// returned.
  /// </summary>
  public static OverlayPlot castFromBaseClass(Ixrivex.NordeRa.Visualization.OverlayItem baseClass) {
    IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_castFromBaseClass(Ixrivex.NordeRa.Visualization.OverlayItem.getCPtr(baseClass));
    if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    OverlayPlot ret = null;
    if (cPtr != IntPtr.Zero) {
      ret = new OverlayPlot(cPtr, true);
      ret.addRef();
    }
    return ret;
  }

  public Str Title {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_Title_set(swigCPtr, Str.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_Title_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f BackgroundColor {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_BackgroundColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_BackgroundColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The float is forwarded unchanged in both directions, and no range is checked on the managed
  /// side.
  /// </summary>
  public float BackgroundOpacity {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_BackgroundOpacity_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_BackgroundOpacity_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f BorderColor {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_BorderColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_BorderColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float BorderWidth {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_BorderWidth_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_BorderWidth_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f TextColor {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_TextColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelPlot2d_modulePINVOKE.OverlayPlot_TextColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool DrawBorder {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_DrawBorder_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_DrawBorder_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool DrawBackground {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_DrawBackground_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_DrawBackground_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool DrawCurveLegend {
    set {
      SytavelPlot2d_modulePINVOKE.OverlayPlot_DrawCurveLegend_set(swigCPtr, value);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_DrawCurveLegend_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only on the managed side; the value comes from the native plot on every read.
  /// </summary>
  public uint CurveCount {
    get {
      uint ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_CurveCount_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only. Each bound is a separate native call, so bounds read one after another can differ
  /// if the curves change in between.
  /// </summary>
  public double XValuesMinimum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_XValuesMinimum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double YValuesMinimum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_YValuesMinimum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double XValuesMaximum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_XValuesMaximum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double YValuesMaximum {
    get {
      double ret = SytavelPlot2d_modulePINVOKE.OverlayPlot_YValuesMaximum_get(swigCPtr);
      if (SytavelPlot2d_modulePINVOKE.SWIGPendingException.Pending) throw SytavelPlot2d_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
