/*
 * Wraps a native reference-counted settings object and exposes each setting through a native
 * getter and, for most settings, a setter. Enum values cross the boundary as int casts, so the C#
 * and native numbering must match: the first member of each enum is 0 and the second is 1. Scale
 * mode and scale factor are written together through setScaleFactor and read through read-only
 * properties. Clamping and length filtering likewise have range setters and disable methods, and
 * their state is read through separate properties. Each call throws any exception the native side
 * left pending.
 */
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {
public class VectorSettings : RefCountedObject {
  /// <summary>
  /// Pointer to this class's native part; the base keeps its own upcast pointer.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The numbering is implicit: SINGLE is 0 and COLOR_BY_FRINGES is 1. Reordering the members would
  /// change the value native code receives.
  /// </summary>
  public enum ColorMode {
    SINGLE,
    COLOR_BY_FRINGES
  }

  public enum DrawMode {
    NORMAL,
    SIMPLE
  }

  /// <summary>
  /// ABSOLUTE_SCALING is 0 and RELATIVE_SCALING is 1, and ToString assumes only these two values
  /// occur.
  /// </summary>
  public enum ScaleMode {
    ABSOLUTE_SCALING,
    RELATIVE_SCALING
  }

  /// <summary>
  /// Passes the upcast pointer to RefCountedObject and keeps the original pointer for this class's
  /// own native calls.
  /// </summary>
  public VectorSettings(global::System.IntPtr cPtr, bool cMemoryOwn) :
    base(SytavelUnstructGrid_modulePINVOKE.VectorSettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(VectorSettings obj) {
    return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~VectorSettings() {
    Dispose();
  }

  /// <summary>
  /// When owning, it deletes through this class's entry point. It clears the flag first, so
  /// base.Dispose sees it as false, and it leaves the handle untouched on every call after the
  /// first.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_VectorSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Makes two native reads. Any mode other than ABSOLUTE_SCALING prints as RELATIVE_SCALING. With
  /// factor 2.5 and absolute mode the text is scaleFactor=2.5 - scaleMode=ABSOLUTE_SCALING, though
  /// the double is formatted with the current culture.
  /// </summary>
  public override string ToString() {
    return "scaleFactor="+ScaleFactor+" - scaleMode="+(VectorScaleMode == ScaleMode.ABSOLUTE_SCALING ? "ABSOLUTE_SCALING":"RELATIVE_SCALING");
  }

  /// <summary>
  /// The only writer shown for scale mode and scale factor; both go in one call, with the mode sent
  /// as its int value.
  /// </summary>
  public void setScaleFactor(VectorSettings.ScaleMode mode, double scaleFactor) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setScaleFactor(swigCPtr, (int)mode, scaleFactor);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int simpleVectorLineWidth() {
    int ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_simpleVectorLineWidth(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Setter paired with simpleVectorLineWidth; the int is passed on with no range check here.
  /// </summary>
  public void setSimpleVectorLineWidth(int width) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setSimpleVectorLineWidth(swigCPtr, width);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public VectorSettings.DrawMode drawMode() {
    // The int from native code is cast without being checked against the named members, so an
    // unknown value becomes an unnamed DrawMode.
    VectorSettings.DrawMode ret = (VectorSettings.DrawMode)SytavelUnstructGrid_modulePINVOKE.VectorSettings_drawMode(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDrawMode(VectorSettings.DrawMode mode) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setDrawMode(swigCPtr, (int)mode);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The range is passed on unchecked, and min is not compared with max here. Read the state back
  /// through IsClampingEnabled and the ClampingRange properties.
  /// </summary>
  public void setClampingRange(double min, double max) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setClampingRange(swigCPtr, min, max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Paired with setClampingRange; the state is read back through IsClampingEnabled.
  /// </summary>
  public void disableClamping() {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_disableClamping(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Follows the same pattern as the clamping range. Min and max are passed unchecked, and the
  /// state is read through IsLengthFilteringEnabled, LengthFilteringMinimum and
  /// LengthFilteringMaximum.
  /// </summary>
  public void setLengthFilteringRange(double min, double max) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setLengthFilteringRange(swigCPtr, min, max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableLengthFiltering() {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_disableLengthFiltering(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool showInteriorVectors() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_showInteriorVectors(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setShowInteriorVectors(bool show) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setShowInteriorVectors(swigCPtr, show);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint drawSkipBy() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_drawSkipBy(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The parameter is a uint, so negative values cannot be passed; zero is passed through as it is.
  /// </summary>
  public void setDrawSkipBy(uint skipBy) {
    SytavelUnstructGrid_modulePINVOKE.VectorSettings_setDrawSkipBy(swigCPtr, skipBy);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read-only here; change it with setScaleFactor, which also sets ScaleFactor.
  /// </summary>
  public VectorSettings.ScaleMode VectorScaleMode {
    get {
      VectorSettings.ScaleMode ret = (VectorSettings.ScaleMode)SytavelUnstructGrid_modulePINVOKE.VectorSettings_VectorScaleMode_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double ScaleFactor {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ScaleFactor_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter casts the enum to int, and the getter casts back without validation, so the
  /// numbering must match the native side.
  /// </summary>
  public VectorSettings.ColorMode VectorColorMode {
    set {
      SytavelUnstructGrid_modulePINVOKE.VectorSettings_VectorColorMode_set(swigCPtr, (int)value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      VectorSettings.ColorMode ret = (VectorSettings.ColorMode)SytavelUnstructGrid_modulePINVOKE.VectorSettings_VectorColorMode_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f SingleVectorColor {
    set {
      // A null value is passed as a zero pointer, and the colour is handed over by handle.
      SytavelUnstructGrid_modulePINVOKE.VectorSettings_SingleVectorColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // The wrapper is built before the pending check, so when the native call fails it is dropped
      // without being returned.
      global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.VectorSettings_SingleVectorColor_get(swigCPtr);
      // Each get builds a new Color3f that refers to the colour held by this settings object and
      // does not own it; changing it does not go through this setter.
      Color3f ret = (cPtr == global::System.IntPtr.Zero) ? null : new Color3f(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// This value and the next two arrow properties pass through as doubles, with no range check on
  /// this side.
  /// </summary>
  public double ArrowShaftRelativeRadius {
    set {
      SytavelUnstructGrid_modulePINVOKE.VectorSettings_ArrowShaftRelativeRadius_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ArrowShaftRelativeRadius_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double ArrowHeadRelativeRadius {
    set {
      SytavelUnstructGrid_modulePINVOKE.VectorSettings_ArrowHeadRelativeRadius_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ArrowHeadRelativeRadius_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double ArrowHeadRelativeLength {
    set {
      SytavelUnstructGrid_modulePINVOKE.VectorSettings_ArrowHeadRelativeLength_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ArrowHeadRelativeLength_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only; setClampingRange and disableClamping are the only members shown that change
  /// clamping.
  /// </summary>
  public bool IsClampingEnabled {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_IsClampingEnabled_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double ClampingRangeMinimum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ClampingRangeMinimum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double ClampingRangeMaximum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ClampingRangeMaximum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool IsLengthFilteringEnabled {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_IsLengthFilteringEnabled_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double LengthFilteringMinimum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_LengthFilteringMinimum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double LengthFilteringMaximum {
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_LengthFilteringMaximum_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Unlike the scale and range settings, this flag has a direct property setter.
  /// </summary>
  public bool ResultInLocalCoordinates {
    set {
      SytavelUnstructGrid_modulePINVOKE.VectorSettings_ResultInLocalCoordinates_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.VectorSettings_ResultInLocalCoordinates_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
