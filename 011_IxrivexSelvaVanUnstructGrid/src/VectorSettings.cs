/*
 * Exposes a native, reference-counted set of vector drawing options as methods and properties that
 * forward to ugPINVOKE. Enums are converted to int on the way in, and the returned int is cast
 * back on the way out. Scale, clamping and length filtering are read through get-only properties.
 * They are changed only through setScaleFactor, setClampingRange, setLengthFilteringRange and the
 * two disable methods. The other options have matching getter and setter methods or read-write
 * properties. Each call rethrows a pending native error after the native call returns.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;

public
class VectorSettings : Ixrivex.SelvaVan.RefCountedObject {
  /// <summary>
  /// Pointer to the derived native object. It hides the base class field, which holds the upcast
  /// pointer.
  /// </summary>
  private new System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the upcast form of cPtr, while this field keeps cPtr itself for the
  /// VectorSettings entry points.
  /// </summary>
  public VectorSettings(System.IntPtr cPtr, bool cMemoryOwn) : base(ugPINVOKE.VectorSettings_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(VectorSettings obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes with delete_VectorSettings only while the object is owned and the handle is non-zero,
  /// clearing the inherited flag first. base.Dispose runs in every case, inside the lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_VectorSettings(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// The members take 0, 1 and 2 in declaration order, and those ints are what cross to native
  /// code. Reordering or inserting members changes the meaning of the values sent and read back.
  /// </summary>
  public enum VectorType {
    ARROW,
    SYMMETRIC_ARROW,
    REVERSE_SYMMETRIC_ARROW
  }

  /// <summary>
  /// ABSOLUTE_SCALING is 0 and RELATIVE_SCALING is 1, and ToString depends on that numbering.
  /// </summary>
  public enum ScaleMode {
    ABSOLUTE_SCALING,
    RELATIVE_SCALING
  }

  /// <summary>
  /// SINGLE is 0 and COLOR_BY_FRINGES is 1, as sent by the VectorColorMode setter.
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
  /// Makes two native reads. Any scale mode other than 0 prints as RELATIVE_SCALING. With a factor
  /// of 2.5 and absolute mode, the text is "scaleFactor=2.5 - scaleMode=ABSOLUTE_SCALING". The
  /// double is formatted with the current culture.
  /// </summary>
  public override string ToString() {
    return "scaleFactor=" + ScaleFactor + " - scaleMode=" + (VectorScaleMode == 0 ? "ABSOLUTE_SCALING" : "RELATIVE_SCALING") ;
  }

  /// <summary>
  /// Sets the mode and the factor in one native call, with the enum sent as its int value.
  /// VectorScaleMode and ScaleFactor read both back.
  /// </summary>
  public void setScaleFactor(VectorSettings.ScaleMode mode, double scaleFactor) {
    ugPINVOKE.VectorSettings_setScaleFactor(swigCPtr, (int)mode, scaleFactor);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public int simpleVectorNullVectorPointSize() {
    int ret = ugPINVOKE.VectorSettings_simpleVectorNullVectorPointSize(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSimpleVectorNullVectorPointSize(int size) {
    ugPINVOKE.VectorSettings_setSimpleVectorNullVectorPointSize(swigCPtr, size);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native int is cast without a range check, so a value outside 0 to 2 gives an enum value
  /// with no name.
  /// </summary>
  public VectorSettings.VectorType vectorType() {
    VectorSettings.VectorType ret = (VectorSettings.VectorType)ugPINVOKE.VectorSettings_vectorType(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The enum is sent as its int, so a value made by casting an undefined int is passed on as it
  /// is.
  /// </summary>
  public void setVectorType(VectorSettings.VectorType vectorType) {
    ugPINVOKE.VectorSettings_setVectorType(swigCPtr, (int)vectorType);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool drawNullVectors() {
    bool ret = ugPINVOKE.VectorSettings_drawNullVectors(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDrawNullVectors(bool draw) {
    ugPINVOKE.VectorSettings_setDrawNullVectors(swigCPtr, draw);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both bounds go to native code in one call. IsClampingEnabled, ClampingRangeMinimum and
  /// ClampingRangeMaximum read the state back.
  /// </summary>
  public void setClampingRange(double min, double max) {
    ugPINVOKE.VectorSettings_setClampingRange(swigCPtr, min, max);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableClamping() {
    ugPINVOKE.VectorSettings_disableClamping(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Counterpart of setClampingRange for vector length. The state is read back through
  /// IsLengthFilteringEnabled, LengthFilteringMinimum and LengthFilteringMaximum.
  /// </summary>
  public void setLengthFilteringRange(double min, double max) {
    ugPINVOKE.VectorSettings_setLengthFilteringRange(swigCPtr, min, max);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableLengthFiltering() {
    ugPINVOKE.VectorSettings_disableLengthFiltering(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both drawSkipBy and drawMaximumCount use uint, so a negative count cannot be passed or
  /// returned.
  /// </summary>
  public uint drawSkipBy() {
    uint ret = ugPINVOKE.VectorSettings_drawSkipBy(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDrawSkipBy(uint skipBy) {
    ugPINVOKE.VectorSettings_setDrawSkipBy(swigCPtr, skipBy);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint drawMaximumCount() {
    uint ret = ugPINVOKE.VectorSettings_drawMaximumCount(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDrawMaximumCount(uint maximumCount) {
    ugPINVOKE.VectorSettings_setDrawMaximumCount(swigCPtr, maximumCount);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool projectVectorsOnSurface() {
    bool ret = ugPINVOKE.VectorSettings_projectVectorsOnSurface(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setProjectVectorsOnSurface(bool project) {
    ugPINVOKE.VectorSettings_setProjectVectorsOnSurface(swigCPtr, project);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Get-only; change it with setScaleFactor, which sets ScaleFactor in the same call.
  /// </summary>
  public VectorSettings.ScaleMode VectorScaleMode { get {
    VectorSettings.ScaleMode ret = (VectorSettings.ScaleMode)ugPINVOKE.VectorSettings_VectorScaleMode_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public double ScaleFactor { get {
    double ret = ugPINVOKE.VectorSettings_ScaleFactor_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public VectorSettings.ColorMode VectorColorMode { get {
    VectorSettings.ColorMode ret = (VectorSettings.ColorMode)ugPINVOKE.VectorSettings_VectorColorMode_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_VectorColorMode_set(swigCPtr, (int)value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  public Color3f SingleVectorColor { get {
    IntPtr cPtr = ugPINVOKE.VectorSettings_SingleVectorColor_get(swigCPtr);
    // A zero pointer gives null. A non-zero pointer is wrapped without ownership, so each read
    // returns a new Color3f that refers to the colour held by these settings.
    Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    // A null value reaches native code as a zero pointer through Color3f.getCPtr.
    set {
    ugPINVOKE.VectorSettings_SingleVectorColor_set(swigCPtr, Color3f.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// This property and the two arrow-head properties are plain doubles, forwarded without range
  /// checks in this wrapper.
  /// </summary>
  public double ArrowShaftRelativeRadius { get {
    double ret = ugPINVOKE.VectorSettings_ArrowShaftRelativeRadius_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_ArrowShaftRelativeRadius_set(swigCPtr, value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  public double ArrowHeadRelativeRadius { get {
    double ret = ugPINVOKE.VectorSettings_ArrowHeadRelativeRadius_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_ArrowHeadRelativeRadius_set(swigCPtr, value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  public double ArrowHeadRelativeLength { get {
    double ret = ugPINVOKE.VectorSettings_ArrowHeadRelativeLength_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_ArrowHeadRelativeLength_set(swigCPtr, value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  public bool IsClampingEnabled { get {
    bool ret = ugPINVOKE.VectorSettings_IsClampingEnabled_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public double ClampingRangeMinimum { get {
    double ret = ugPINVOKE.VectorSettings_ClampingRangeMinimum_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public double ClampingRangeMaximum { get {
    double ret = ugPINVOKE.VectorSettings_ClampingRangeMaximum_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool IsLengthFilteringEnabled { get {
    bool ret = ugPINVOKE.VectorSettings_IsLengthFilteringEnabled_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public double LengthFilteringMinimum { get {
    double ret = ugPINVOKE.VectorSettings_LengthFilteringMinimum_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public double LengthFilteringMaximum { get {
    double ret = ugPINVOKE.VectorSettings_LengthFilteringMaximum_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool ResultInLocalCoordinates { get {
    bool ret = ugPINVOKE.VectorSettings_ResultInLocalCoordinates_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_ResultInLocalCoordinates_set(swigCPtr, value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  public int SimpleVectorLineWidth { get {
    int ret = ugPINVOKE.VectorSettings_SimpleVectorLineWidth_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_SimpleVectorLineWidth_set(swigCPtr, value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// Casts like vectorType does: an out-of-range native int is not rejected.
  /// </summary>
  public VectorSettings.DrawMode VectorDrawMode { get {
    VectorSettings.DrawMode ret = (VectorSettings.DrawMode)ugPINVOKE.VectorSettings_VectorDrawMode_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_VectorDrawMode_set(swigCPtr, (int)value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

  public bool ShowInteriorVectors { get {
    bool ret = ugPINVOKE.VectorSettings_ShowInteriorVectors_get(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } 
    set {
    ugPINVOKE.VectorSettings_ShowInteriorVectors_set(swigCPtr, value);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  } }

}

}
