/*
 * Wraps a native view that holds models, an overlay, clipping, a camera and rendering settings,
 * and that can be attached to a Viewer or rendered into an Image. Every member forwards to one
 * native function and then rethrows any exception recorded as pending. Returned objects follow two
 * ownership patterns. Overlay, Clipping, Camera and attachedViewer come back without ownership, so
 * disposing them frees nothing native. model, HaloColor, TransparencyMode, BoundingBox and
 * background come back owning their pointers. ToString is the one member that combines several
 * native reads in managed code.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class View : RefCountedObject {
  /// <summary>
  /// Hides the base class handle: this field holds the View pointer itself, while the base holds
  /// the pointer returned by View_SWIGUpcast.
  /// </summary>
  internal new HandleRef swigCPtr;

  internal View(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.View_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(View obj) {
    // A null view maps to a zero handle, so the native function receives a null pointer instead of
    // a managed exception being raised here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~View() {
    Dispose();
  }

  /// <summary>
  /// Called both explicitly and from the finalizer. The lock and the ownership flag, which is
  /// cleared before delete_View, keep the native view from being deleted twice. The handle is
  /// zeroed even when the wrapper never owned it.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_View(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Builds a one-line summary from three native reads: ModelCount, the overlay item count and the
  /// bounding box. For a view with 2 models, no overlay items and an invalid box, it returns "Model
  /// count=2 - Overlay itemCount=0 - BoundingBox: Invalid".
  /// </summary>
  public override string ToString() {
      string retVal = "Model count=" + ModelCount + " - " +
                      "Overlay itemCount=" + Overlay.ItemCount;

      // The box is read once into a local, because each BoundingBox access makes a fresh native
      // call and builds a new owned wrapper.
      BoundingBox bbox = BoundingBox;
      // A valid box appends six coordinates, minimum first and then maximum, each as x, y, z.
      if(bbox.IsValid) {
           retVal += " - BoundingBox: "  +
                     "Min: x=" + bbox.Minimum.X + ", y=" + bbox.Minimum.Y + ", z=" + bbox.Minimum.Z + " " +
                     "Max: x=" + bbox.Maximum.X + ", y=" + bbox.Maximum.Y + ", z=" + bbox.Maximum.Z;


      }
      else {
           retVal += " - BoundingBox: Invalid";

      }
      
      return retVal;
  }

  /// <summary>
  /// The native view is created and handed to the internal constructor as owned before the
  /// pending-exception check runs, so a failure during creation surfaces as a managed exception
  /// from this constructor.
  /// </summary>
  public View() : this(SytavelVisualization_modulePINVOKE.new_View(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Viewer attachedViewer() {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_attachedViewer(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // Wrapped without ownership, so disposing the returned Viewer never deletes the native viewer.
    // A zero pointer gives null.
    Viewer ret = (cPtr == IntPtr.Zero) ? null : new Viewer(cPtr, false);
    return ret;
  }

  public void attachToViewer(Viewer viewer) {
    SytavelVisualization_modulePINVOKE.View_attachToViewer(swigCPtr, Viewer.getCPtr(viewer));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void detachFromViewer() {
    SytavelVisualization_modulePINVOKE.View_detachFromViewer(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint modelIndex(Model model) {
    uint ret = SytavelVisualization_modulePINVOKE.View_modelIndex(swigCPtr, Model.getCPtr(model));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Model model(uint modelIndex) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_model(swigCPtr, modelIndex);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // Unlike Overlay, Clipping and Camera, the model wrapper owns its pointer and addRef is called
    // on it. Each call therefore produces a separate owned reference, or null for a zero pointer.
    Model ret = (cPtr == IntPtr.Zero) ? null : new Model(cPtr, true);
if (ret != null) { ret.addRef(); }return ret;
  }

  public Overlay Overlay {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_Overlay_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      // Wrapped without ownership, so disposing it never deletes the native overlay. Each access
      // builds a new wrapper around whatever pointer the native getter returns.
      Overlay ret = (cPtr == IntPtr.Zero) ? null : new Overlay(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Same non-owning pattern as Overlay: a new wrapper per access, and null for a zero pointer.
  /// </summary>
  public Clipping Clipping {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_Clipping_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      Clipping ret = (cPtr == IntPtr.Zero) ? null : new Clipping(cPtr, false);
      return ret;
    } 
  }

  public Camera Camera {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_Camera_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      Camera ret = (cPtr == IntPtr.Zero) ? null : new Camera(cPtr, false);
      return ret;
    } 
  }

  public uint ModelCount { 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.View_ModelCount_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public void addModel(Model model) {
    SytavelVisualization_modulePINVOKE.View_addModel(swigCPtr, Model.getCPtr(model));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllModels() {
    SytavelVisualization_modulePINVOKE.View_removeAllModels(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeModel(Model model) {
    SytavelVisualization_modulePINVOKE.View_removeModel(swigCPtr, Model.getCPtr(model));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setModelOpenGLCapabilitiesFromView(Model model) {
    SytavelVisualization_modulePINVOKE.View_setModelOpenGLCapabilitiesFromView(swigCPtr, Model.getCPtr(model));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addSecondPassModel(Model model) {
    SytavelVisualization_modulePINVOKE.View_addSecondPassModel(swigCPtr, Model.getCPtr(model));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native result is wrapped as owned without a zero-pointer check, so unlike the other
  /// getters this one never returns null.
  /// </summary>
  public Background background() {
    Background ret = new Background(SytavelVisualization_modulePINVOKE.View_background(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setBackground(Background background) {
    SytavelVisualization_modulePINVOKE.View_setBackground(swigCPtr, Background.getCPtr(background));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Color3f HaloColor {
    set {
      SytavelVisualization_modulePINVOKE.View_HaloColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_HaloColor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      // Each read returns a new owned wrapper, or null when the native getter returns a zero
      // pointer.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      return ret;
    } 
  }

  public bool IsDropShadowEnabled {
    get {
      bool ret = SytavelVisualization_modulePINVOKE.View_IsDropShadowEnabled_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool enableDropShadow(bool enable) {
    bool ret = SytavelVisualization_modulePINVOKE.View_enableDropShadow(swigCPtr, enable);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setTransparencyMode(TransparencyMode transparency) {
    SytavelVisualization_modulePINVOKE.View_setTransparencyMode(swigCPtr, TransparencyMode.getCPtr(transparency));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public TransparencyMode TransparencyMode {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_TransparencyMode_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      TransparencyMode ret = (cPtr == IntPtr.Zero) ? null : new TransparencyMode(cPtr, true);
      return ret;
    } 
  }

  /// <summary>
  /// Two overloads call separate native entry points: this one passes an explicit width and height,
  /// the other passes only the image. Both return the native bool unchanged.
  /// </summary>
  public bool renderToImage(uint width, uint height, Image image) {
    bool ret = SytavelVisualization_modulePINVOKE.View_renderToImage__SWIG_0(swigCPtr, width, height, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool renderToImage(Image image) {
    bool ret = SytavelVisualization_modulePINVOKE.View_renderToImage__SWIG_1(swigCPtr, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void renderViewInAttachedViewer() {
    SytavelVisualization_modulePINVOKE.View_renderViewInAttachedViewer(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each read makes a new native call and a new owned wrapper, or returns null for a zero pointer.
  /// </summary>
  public BoundingBox BoundingBox {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.View_BoundingBox_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      BoundingBox ret = (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, true);
      return ret;
    } 
  }

  /// <summary>
  /// Returns nothing; the caller's info object is passed to the native side by its handle.
  /// </summary>
  public void lastRenderingPerformanceInfo(PerformanceInfo info) {
    SytavelVisualization_modulePINVOKE.View_lastRenderingPerformanceInfo(swigCPtr, PerformanceInfo.getCPtr(info));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void requestRedraw() {
    SytavelVisualization_modulePINVOKE.View_requestRedraw(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void requestImmediateRedraw() {
    SytavelVisualization_modulePINVOKE.View_requestImmediateRedraw(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool regionClosestVertex(int x, int y, uint width, uint height, Vec3d vertex) {
    bool ret = SytavelVisualization_modulePINVOKE.View_regionClosestVertex(swigCPtr, x, y, width, height, Vec3d.getCPtr(vertex));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the raw native pointer with no managed wrapper and no ownership attached, so its
  /// lifetime and layout are set entirely on the native side.
  /// </summary>
  public IntPtr framebufferData() {
    IntPtr ret = SytavelVisualization_modulePINVOKE.View_framebufferData(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
