/*
 * Wraps a native plane locator tied to a View. It exposes the plane's point, normal, extent,
 * colors, opacity and visibility flags, plus mouse-driven plane navigation. Each method passes the
 * stored native handle to a matching entry point in SytavelVisualization_modulePINVOKE, then
 * checks SWIGPendingException and rethrows any error the native call recorded. Getters that return
 * Vec3d or Color3f wrap the returned pointer in a new wrapper that owns it. Dispose, called
 * directly or from the finalizer, releases the native object only while this wrapper owns it, then
 * chains to MarkupModel.Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class PlaneLocator : MarkupModel {
  /// <summary>
  /// This is the native pointer used for this class's own calls. HandleRef keeps the wrapper
  /// reachable while a native call that receives it is running. It becomes a zero handle after
  /// Dispose.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the pointer converted by the upcast call, while this class keeps the
  /// unconverted cPtr. cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  public PlaneLocator(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.PlaneLocator_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so native entry points receive a null pointer instead of
  /// this method throwing.
  /// </summary>
  public static HandleRef getCPtr(PlaneLocator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same Dispose path, so an undisposed owning wrapper still frees its
  /// native object when it is collected.
  /// </summary>
  ~PlaneLocator() {
    Dispose();
  }

  public override void Dispose() {
    // The lock serializes an explicit Dispose with the finalizer. The ownership flag, inherited
    // from the base, is cleared before the native delete, and the handle is then zeroed. A second
    // call therefore skips both the delete and the reset, though SuppressFinalize and base.Dispose
    // still run each time.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_PlaneLocator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a native locator for the given view and takes ownership of it; a null view is passed
  /// as a zero pointer. The pending-exception check runs after the chained constructor, so a failed
  /// native construction surfaces here as an exception.
  /// </summary>
  public PlaneLocator(View view) : this(SytavelVisualization_modulePINVOKE.new_PlaneLocator(View.getCPtr(view)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets point and normal in one native call. Both arguments pass through getCPtr, so null becomes
  /// a zero pointer.
  /// </summary>
  public void setup(Vec3d point, Vec3d normal) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setup(swigCPtr, Vec3d.getCPtr(point), Vec3d.getCPtr(normal));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d point() {
    // The returned pointer is wrapped with ownership before the exception check runs. The Vec3d
    // wrapper therefore already holds it even when an exception is then thrown.
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.PlaneLocator_point(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPoint(Vec3d point) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setPoint(swigCPtr, Vec3d.getCPtr(point));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d normal() {
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.PlaneLocator_normal(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// maxExtent is passed through unchanged; no range is checked on the managed side.
  /// </summary>
  public void setMaximumExtent(double maxExtent) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setMaximumExtent(swigCPtr, maxExtent);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public double maximumExtent() {
    double ret = SytavelVisualization_modulePINVOKE.PlaneLocator_maximumExtent(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color3f planeColor() {
    Color3f ret = new Color3f(SytavelVisualization_modulePINVOKE.PlaneLocator_planeColor(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPlaneColor(Color3f color) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setPlaneColor(swigCPtr, Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setPlaneOpacity(float opacity) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setPlaneOpacity(swigCPtr, opacity);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public float planeOpacity() {
    float ret = SytavelVisualization_modulePINVOKE.PlaneLocator_planeOpacity(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color3f centerPointColor() {
    Color3f ret = new Color3f(SytavelVisualization_modulePINVOKE.PlaneLocator_centerPointColor(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setCenterPointColor(Color3f color) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setCenterPointColor(swigCPtr, Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Color3f arrowColor() {
    Color3f ret = new Color3f(SytavelVisualization_modulePINVOKE.PlaneLocator_arrowColor(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setArrowColor(Color3f color) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setArrowColor(swigCPtr, Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The surface and border visibility flags are read and written separately, each through its own
  /// native entry point.
  /// </summary>
  public bool surfaceVisible() {
    bool ret = SytavelVisualization_modulePINVOKE.PlaneLocator_surfaceVisible(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setSurfaceVisible(bool visible) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setSurfaceVisible(swigCPtr, visible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool borderVisible() {
    bool ret = SytavelVisualization_modulePINVOKE.PlaneLocator_borderVisible(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setBorderVisible(bool visible) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_setBorderVisible(swigCPtr, visible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the press handler takes a rotation point; the move and release handlers pass only the
  /// event. None of the three checks call order on the managed side.
  /// </summary>
  public void planeNavigationOnMousePressEvent(MouseEvent mouseEvent, Vec3d rotationPoint) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_planeNavigationOnMousePressEvent(swigCPtr, MouseEvent.getCPtr(mouseEvent), Vec3d.getCPtr(rotationPoint));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void planeNavigationOnMouseMoveEvent(MouseEvent mouseEvent) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_planeNavigationOnMouseMoveEvent(swigCPtr, MouseEvent.getCPtr(mouseEvent));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void planeNavigationOnMouseReleaseEvent(MouseEvent mouseEvent) {
    SytavelVisualization_modulePINVOKE.PlaneLocator_planeNavigationOnMouseReleaseEvent(swigCPtr, MouseEvent.getCPtr(mouseEvent));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
