/*
 * Wraps a native model-settings object that holds rendering options for the unstructured-grid
 * model. These include how the undeformed model is drawn, colours, legend fonts and text, crease
 * angles, clipping and several shader and buffer switches. Each member forwards to one native call
 * and then rethrows any exception the native side left pending, so a failed call never returns a
 * value. Lifetime follows the same pattern as the other wrappers: a handle plus an ownership flag,
 * released once by Dispose or by the finalizer. Some options are reached through method pairs and
 * others through properties, and each pair or property calls its own native entry point.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class ModelSettings : IDisposable {
  /// <summary>
  /// Handle to the native settings object, which Dispose sets back to zero. The HandleRef keeps
  /// this wrapper alive during each native call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object. Dispose clears it before the
  /// delete so the delete cannot run twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer. cMemoryOwn decides whether Dispose will delete the native
  /// object.
  /// </summary>
  public ModelSettings(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, which the setters below pass on unchanged.
  /// </summary>
  public static HandleRef getCPtr(ModelSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reached only when Dispose was not called explicitly, because Dispose suppresses finalization.
  /// </summary>
  ~ModelSettings() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock makes the check, the delete and the handle reset one step for concurrent Dispose
    // calls on this instance.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ModelSettings(swigCPtr);
        }
        // Once zeroed, later Dispose calls skip the native delete.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressing finalization on every call keeps the finalizer from running Dispose a second
      // time.
      GC.SuppressFinalize(this);
    }
  }

  public bool showUndeformedModel() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_showUndeformedModel(swigCPtr);
    // Each native call may leave an exception pending instead of failing directly. Checking right
    // after the call keeps a possibly invalid result from reaching the caller.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setShowUndeformedModel(bool show) {
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setShowUndeformedModel(swigCPtr, show);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public ModelSettings.UndeformedDrawStyle undeformedModelDrawStyle() {
    // The native style arrives as an int and is cast to the enum. A C# enum cast does not
    // validate, so a value other than 0 or 1 passes through as an unnamed UndeformedDrawStyle.
    ModelSettings.UndeformedDrawStyle ret = (ModelSettings.UndeformedDrawStyle)SytavelUnstructGrid_modulePINVOKE.ModelSettings_undeformedModelDrawStyle(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUndeformedModelDrawStyle(ModelSettings.UndeformedDrawStyle drawStyle) {
    // The enum is sent as its int value: LINES is 0 and OUTLINE is 1, by declaration order.
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setUndeformedModelDrawStyle(swigCPtr, (int)drawStyle);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Color3f undeformedModelColor() {
    // The result is wrapped without a zero check and marked as owning the returned native object.
    // The MeshColor and HighlightColor getters, by contrast, return null for a zero pointer.
    Color3f ret = new Color3f(SytavelUnstructGrid_modulePINVOKE.ModelSettings_undeformedModelColor(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUndeformedModelColor(Color3f color) {
    // A null color is sent as a zero pointer, because getCPtr maps null to a zero handle.
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setUndeformedModelColor(swigCPtr, Color3f.getCPtr(color));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool undeformedModelUsePartColor() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_undeformedModelUsePartColor(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUndeformedModelUsePartColor(bool usePartColor) {
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setUndeformedModelUsePartColor(swigCPtr, usePartColor);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool useShaderBasedModeShapeAnimation() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_useShaderBasedModeShapeAnimation(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUseShaderBasedModeShapeAnimation(bool useShaderBasedAnimation) {
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setUseShaderBasedModeShapeAnimation(swigCPtr, useShaderBasedAnimation);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Ixrivex.NordeRa.Visualization.Font colorLegendTitleFont() {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSettings_colorLegendTitleFont(swigCPtr);
    // Here the pending exception is checked before the wrapper is built. On failure, no Font is
    // created and addRef is not called.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // The wrapper is marked as owning, and addRef is then called on it before it is returned. A
    // zero pointer yields null and skips addRef.
    Ixrivex.NordeRa.Visualization.Font ret = (cPtr == IntPtr.Zero) ? null : new Ixrivex.NordeRa.Visualization.Font(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public void setColorLegendTitleFont(Ixrivex.NordeRa.Visualization.Font font) {
    // The font is passed by handle through Font.getCPtr. A null font becomes a zero pointer.
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setColorLegendTitleFont(swigCPtr, Ixrivex.NordeRa.Visualization.Font.getCPtr(font));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Ixrivex.NordeRa.Visualization.Font colorLegendDetailsFont() {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSettings_colorLegendDetailsFont(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // Uses the same order as colorLegendTitleFont: check for an exception, wrap as owning, then
    // call addRef only when the pointer is non-zero.
    Ixrivex.NordeRa.Visualization.Font ret = (cPtr == IntPtr.Zero) ? null : new Ixrivex.NordeRa.Visualization.Font(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  public void setColorLegendDetailsFont(Ixrivex.NordeRa.Visualization.Font font) {
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setColorLegendDetailsFont(swigCPtr, Ixrivex.NordeRa.Visualization.Font.getCPtr(font));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public double maximumOutlineMeshCreaseAngleDegrees() {
    // Reads through its own native entry point, separate from the OutlineMeshCreaseAngleDegrees
    // property below.
    double ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_maximumOutlineMeshCreaseAngleDegrees(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMaximumOutlineMeshCreaseAngleDegrees(double creaseAngleDegrees) {
    // No range check is made on the managed side; the angle is passed to native code as given.
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setMaximumOutlineMeshCreaseAngleDegrees(swigCPtr, creaseAngleDegrees);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool isViewClippingIgnored() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_isViewClippingIgnored(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setIgnoreViewClipping(bool ignore) {
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setIgnoreViewClipping(swigCPtr, ignore);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool useFirstOrderElementNodesOnly() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_useFirstOrderElementNodesOnly(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUseFirstOrderElementNodesOnly(bool useFirstOrderOnly) {
    SytavelUnstructGrid_modulePINVOKE.ModelSettings_setUseFirstOrderElementNodesOnly(swigCPtr, useFirstOrderOnly);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Color3f MeshColor {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_MeshColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSettings_MeshColor_get(swigCPtr);
      // Returns null for a zero pointer. Otherwise it returns a wrapper marked as owning, unlike
      // the Plane getters in MirrorSettings, which do not own what they return.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool UseShaderPrograms {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_UseShaderPrograms_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_UseShaderPrograms_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool OptimizePartRendering {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_OptimizePartRendering_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_OptimizePartRendering_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool RemoveInternalSurfaces {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_RemoveInternalSurfaces_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_RemoveInternalSurfaces_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Reads and writes through its own native property accessors, not through
  /// maximumOutlineMeshCreaseAngleDegrees and its setter. The value is passed through with no range
  /// check.
  /// </summary>
  public double OutlineMeshCreaseAngleDegrees {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_OutlineMeshCreaseAngleDegrees_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_OutlineMeshCreaseAngleDegrees_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double SmoothSurfaceNormalsCreaseAngleDegrees {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_SmoothSurfaceNormalsCreaseAngleDegrees_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str ColorLegendNoResultsOverrideTickMarksText {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_ColorLegendNoResultsOverrideTickMarksText_set(swigCPtr, Str.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSettings_ColorLegendNoResultsOverrideTickMarksText_get(swigCPtr);
      // Each read creates a new wrapper marked as owning. A zero pointer returns null instead.
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f HighlightColor {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_HighlightColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ModelSettings_HighlightColor_get(swigCPtr);
      // Behaves like MeshColor: null for a zero pointer, otherwise a new wrapper marked as owning.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool MustBeBehindAllCuttingPlanesToClip {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_MustBeBehindAllCuttingPlanesToClip_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_MustBeBehindAllCuttingPlanesToClip_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool UseVertexBufferObjects {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_UseVertexBufferObjects_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_UseVertexBufferObjects_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool UseShaderComputedFlatNormals {
    set {
      SytavelUnstructGrid_modulePINVOKE.ModelSettings_UseShaderComputedFlatNormals_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.ModelSettings_UseShaderComputedFlatNormals_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The native side exchanges this enum as an int. Reordering or inserting members changes the
  /// numbers that setUndeformedModelDrawStyle sends and that undeformedModelDrawStyle decodes.
  /// </summary>
  public enum UndeformedDrawStyle {
    LINES,
    OUTLINE
  }

}

}
