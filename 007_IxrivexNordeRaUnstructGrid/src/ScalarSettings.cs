/*
 * Wraps a native scalar-display settings object so C# code can read and change its value range,
 * colour mapping, legend, numeric label formatting, colour markers and element filtering. Every
 * member forwards to one entry point of SytavelUnstructGrid_modulePINVOKE, passing the native
 * handle held in swigCPtr, then checks whether the native side raised an exception and rethrows it
 * before returning. Enums cross the boundary as int values, and other wrapped types cross as
 * HandleRef through their getCPtr. The handle is set once in the constructor and cleared by
 * Dispose, and the finalizer calls Dispose as a fallback.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
using System;
using System.Runtime.InteropServices;

public class ScalarSettings : RefCountedObject {
  /// <summary>
  /// The base class receives the pointer converted by ScalarSettings_SWIGUpcast to its own native
  /// type, while this class keeps the unconverted cPtr for its own calls. Dispose below deletes the
  /// native object only while swigCMemOwn is true.
  /// </summary>
  public ScalarSettings(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.ScalarSettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps null to a zero handle, so passing a null ScalarSettings into a native call sends a null
  /// pointer rather than throwing here.
  /// </summary>
  public static HandleRef getCPtr(ScalarSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Acts as a fallback for wrappers that are never disposed explicitly. It goes through the same
  /// Dispose, so an owned native object is deleted at most once either way.
  /// </summary>
  ~ScalarSettings() {
    Dispose();
  }

  /// <summary>
  /// The lock on this serialises calls. Ownership is cleared before delete_ScalarSettings runs, and
  /// the handle is zeroed afterwards, so a second call skips both steps. A non-owning wrapper only
  /// drops its handle. GC.SuppressFinalize stops the finalizer from repeating the work, and
  /// base.Dispose then releases the base class's part.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ScalarSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Each enum here crosses to native code as its int value (OFF=0, ALL_ITEMS=1, VISIBLE_ITEMS=2).
  /// Getters cast the native int straight back, so member order must match the native numbering. An
  /// unknown int still casts and yields an unnamed enum value.
  /// </summary>
  public enum AutoRangeMode {
    OFF,
    ALL_ITEMS,
    VISIBLE_ITEMS
  }

  /// <summary>
  /// Also used by aboveBelowRangeColorMarkerVisibilityMode, not only by LegendVisibility; NEVER=0,
  /// AUTO=1, ALWAYS=2.
  /// </summary>
  public enum LegendVisibilityMode {
    NEVER,
    AUTO,
    ALWAYS
  }

  /// <summary>
  /// Passed as int to addColorMarker and returned by colorMarkerPosition; ABOVE=0, BELOW=1.
  /// </summary>
  public enum MarkerPosition {
    ABOVE,
    BELOW
  }

  /// <summary>
  /// Read-only here. The two range ends are written through setRange, which sends both in a single
  /// native call.
  /// </summary>
  public double RangeMinimum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_RangeMinimum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double RangeMaximum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_RangeMaximum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter and getter convert through int with no check on the C# side. Any rejection happens
  /// natively and reaches the caller as the rethrown pending exception.
  /// </summary>
  public AutoRangeMode AutoScalarRangeMode {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_AutoScalarRangeMode_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      AutoRangeMode ret = (AutoRangeMode)SytavelUnstructGrid_modulePINVOKE.ScalarSettings_AutoScalarRangeMode_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Returns null when the native side yields a zero pointer. Otherwise it returns a wrapper built
  /// with the ownership flag false, unlike the colour and Str getters below, which pass true.
  /// </summary>
  public ColorMapper ColorMapper {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ColorMapper_get(swigCPtr);
      ColorMapper ret = (cPtr == IntPtr.Zero) ? null : new ColorMapper(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// No ordering check between min and max is made here; both values go to native code unchanged.
  /// RangeMinimum and RangeMaximum are the matching getters.
  /// </summary>
  public void setRange(double min, double max) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setRange(swigCPtr, min, max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool LogarithmicMapping {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LogarithmicMapping_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LogarithmicMapping_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool NodeAveragedValues {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NodeAveragedValues_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NodeAveragedValues_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public LegendVisibilityMode LegendVisibility {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendVisibility_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      LegendVisibilityMode ret = (LegendVisibilityMode)SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendVisibility_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Setting null sends a zero pointer through Color3f.getCPtr. Each read constructs a new Color3f
  /// with the ownership flag true, so two reads give two distinct wrapper objects.
  /// </summary>
  public Color3f LegendTextColor {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendTextColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendTextColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Follows the same null-to-zero conversion and new-wrapper-per-read rules as LegendTextColor.
  /// </summary>
  public Color3f LegendLineColor {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendLineColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendLineColor_get(swigCPtr);
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The uint type keeps negative widths out; no upper bound is checked here. LegendBarWidth
  /// behaves the same way.
  /// </summary>
  public uint LegendLineWidth {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendLineWidth_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendLineWidth_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Null maps to a zero pointer on set. A zero pointer from native code reads back as null, not as
  /// an empty Str, so callers must null-check.
  /// </summary>
  public Str CustomLegendTitle {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_CustomLegendTitle_set(swigCPtr, Str.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_CustomLegendTitle_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This option and the tick-label skipping option are exposed as getter/setter method pairs
  /// instead of properties. They follow the same forward-then-check pattern.
  /// </summary>
  public bool drawLegendWithMinimumValueOnTop() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_drawLegendWithMinimumValueOnTop(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDrawLegendWithMinimumValueOnTop(bool minOnTop) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setDrawLegendWithMinimumValueOnTop(swigCPtr, minOnTop);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool skipOverlappingTickMarkLabels() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_skipOverlappingTickMarkLabels(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSkipOverlappingTickMarkLabels(bool skip) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setSkipOverlappingTickMarkLabels(swigCPtr, skip);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This flag and the two range bounds below have no setters. The writers in this class are
  /// setFringesElementFilteringVisibleRange and disableFringesElementFiltering.
  /// </summary>
  public bool IsFringesElementFilteringEnabled {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_IsFringesElementFilteringEnabled_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double FringesElementFilteringVisibleRangeMinimum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_FringesElementFilteringVisibleRangeMinimum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double FringesElementFilteringVisibleRangeMaximum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_FringesElementFilteringVisibleRangeMaximum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Reuses the LegendVisibilityMode enum and casts it from the native int like the other enum
  /// getters.
  /// </summary>
  public ScalarSettings.LegendVisibilityMode aboveBelowRangeColorMarkerVisibilityMode() {
    ScalarSettings.LegendVisibilityMode ret = (ScalarSettings.LegendVisibilityMode)SytavelUnstructGrid_modulePINVOKE.ScalarSettings_aboveBelowRangeColorMarkerVisibilityMode(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setAboveBelowRangeColorMarkerVisibilityMode(ScalarSettings.LegendVisibilityMode mode) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setAboveBelowRangeColorMarkerVisibilityMode(swigCPtr, (int)mode);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The two overloads reach different native entry points by argument list. This one passes a
  /// Color3f handle, which is zero if color is null; the one below passes no colour.
  /// </summary>
  public bool isSingleColorZeroRangeModeEnabled(Color3f color) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_0(swigCPtr, Color3f.getCPtr(color));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isSingleColorZeroRangeModeEnabled() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_isSingleColorZeroRangeModeEnabled__SWIG_1(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Paired with disableSingleColorZeroRangeMode. The colour is passed by handle, so null sends a
  /// zero pointer.
  /// </summary>
  public void setSingleColorZeroRangeMode(Color3f color) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setSingleColorZeroRangeMode(swigCPtr, Color3f.getCPtr(color));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableSingleColorZeroRangeMode() {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_disableSingleColorZeroRangeMode(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both terms are sent in one call and read back separately through NumericScalingConstant and
  /// NumericScalingFirstDegreeFactor, which have no setters of their own.
  /// </summary>
  public void setNumericScaling(double constantTerm, double firstDegreeTerm) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setNumericScaling(swigCPtr, constantTerm, firstDegreeTerm);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The char is marshalled as given, and no set of allowed format letters is checked here.
  /// NumericPrecision likewise accepts any int on the C# side, including negatives.
  /// </summary>
  public char NumericFormat {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NumericFormat_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      char ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NumericFormat_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int NumericPrecision {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NumericPrecision_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NumericPrecision_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double NumericScalingConstant {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NumericScalingConstant_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double NumericScalingFirstDegreeFactor {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_NumericScalingFirstDegreeFactor_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ForceTickMarkLinesToCoverLegend {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ForceTickMarkLinesToCoverLegend_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ForceTickMarkLinesToCoverLegend_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ForceUniformTickMarkSpacing {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ForceUniformTickMarkSpacing_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ForceUniformTickMarkSpacing_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint LegendBarWidth {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendBarWidth_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_LegendBarWidth_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The position goes as an int, and color and description go as handles. A null color or
  /// description sends a zero pointer.
  /// </summary>
  public void addColorMarker(ScalarSettings.MarkerPosition position, Color3f color, Str description) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_addColorMarker(swigCPtr, (int)position, Color3f.getCPtr(color), Str.getCPtr(description));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Index accessors take a uint with no bounds check in C#, and ColorMarkerCount gives the count
  /// to iterate against. Any native error for a bad index reaches the caller as the rethrown
  /// exception.
  /// </summary>
  public ScalarSettings.MarkerPosition colorMarkerPosition(uint index) {
    ScalarSettings.MarkerPosition ret = (ScalarSettings.MarkerPosition)SytavelUnstructGrid_modulePINVOKE.ScalarSettings_colorMarkerPosition(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This method and colorMarkerDescription build a new wrapper with the ownership flag true on
  /// every call, around the pointer returned for that index.
  /// </summary>
  public Color3f colorMarkerColor(uint index) {
    Color3f ret = new Color3f(SytavelUnstructGrid_modulePINVOKE.ScalarSettings_colorMarkerColor(swigCPtr, index), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str colorMarkerDescription(uint index) {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.ScalarSettings_colorMarkerDescription(swigCPtr, index), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint ColorMarkerCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ColorMarkerCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void clearColorMarkers() {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_clearColorMarkers(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool FilterUndefinedElements {
    set {
      SytavelUnstructGrid_modulePINVOKE.ScalarSettings_FilterUndefinedElements_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_FilterUndefinedElements_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void disableFringesElementFiltering() {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_disableFringesElementFiltering(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setFringesElementFilteringVisibleRange(double min, double max) {
    SytavelUnstructGrid_modulePINVOKE.ScalarSettings_setFringesElementFilteringVisibleRange(swigCPtr, min, max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like ColorMapper, this returns null for a zero pointer and otherwise a wrapper with the
  /// ownership flag false.
  /// </summary>
  public ContourLines ContourLines {
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ScalarSettings_ContourLines_get(swigCPtr);
      ContourLines ret = (cPtr == IntPtr.Zero) ? null : new ContourLines(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Holds the handle to the native object. HandleRef keeps this wrapper reachable for the duration
  /// of each call it is passed to. The handle is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Makes three native calls, one per property, and any pending native exception from them
  /// propagates out of ToString. Example: min 0, max 100 and mode ALL_ITEMS give "range: min=0,
  /// max=100 - autoRangeMode=ALL_ITEMS", since enum concatenation uses the member name.
  /// </summary>
  public override string ToString() {
    return "range: min=" + RangeMinimum + ", max=" + RangeMaximum + " - autoRangeMode=" + AutoScalarRangeMode;
  }
}

}
