/*
 * Wraps a native reference-counted camera. The pointer is converted for RefCountedObject, and view
 * setup, bounding-box fitting, projection and clipping settings, viewport, picking, point
 * projection and input-handler access are all forwarded to SytavelVisualization_modulePINVOKE.
 * Vectors, boxes and matrices cross as native pointers taken with getCPtr, and results such as
 * Vec3d, Ray and Plane come back wrapped with ownership true. Every native call is followed by a
 * check of SWIGPendingException, which rethrows any exception left pending. Dispose releases the
 * Camera-typed handle first and then hands over to the base class.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class Camera : RefCountedObject {
  /// <summary>
  /// Kept apart from the upcast pointer the base class receives, because the native calls here need
  /// the Camera-typed address.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// Camera_SWIGUpcast converts the pointer to the base type before RefCountedObject receives it.
  /// cMemoryOwn is passed to the base, and this class's Dispose reads it back as swigCMemOwn.
  /// </summary>
  public Camera(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.Camera_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// The new modifier hides the base getCPtr, so Camera arguments pass the Camera-typed pointer. A
  /// null wrapper maps to a zero pointer.
  /// </summary>
  public static new global::System.Runtime.InteropServices.HandleRef getCPtr(Camera obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~Camera() {
    Dispose();
  }

  public override void Dispose() {
    // Only the Camera handle is cleared here. swigCMemOwn is the base-class field, so setting it
    // false is visible to base.Dispose, which runs last under the same lock.
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Camera(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }


  /// <summary>
  /// No explicit values are given, so PERSPECTIVE is 0 and ORTHO is 1. Projection casts the native
  /// integer to this type, so the native numbering must follow this order.
  /// </summary>
  public enum ProjectionType {
    PERSPECTIVE,
    ORTHO
  }
  
  public override string ToString() {
    // The three empty vectors are filled by toLookAt through their native pointers and then
    // printed.
    Vec3d eye = new Vec3d();
    Vec3d vrp = new Vec3d();
    Vec3d up = new Vec3d();
    toLookAt(eye, vrp, up);
    String str = "Eye: " + eye.X + ", " + eye.Y + ", " + eye.Z + " - VRP: " + vrp.X + ", " + vrp.Y + ", " + vrp.Z + " - UP: " + up.X + ", " + up.Y + ", " + up.Z;
    // A perspective camera shows its field of view in degrees. Any other projection value, ORTHO
    // included, shows the front-plane frustum height instead.
    if (Projection == ProjectionType.PERSPECTIVE) str += " - Perspective FOVY (deg): " + FieldOfViewYDegrees;
    else str += " - Ortho frustum height: " + FrontPlaneFrustumHeight;
    str += " - Clip: " + NearPlane + " -> " + FarPlane;
    return str;
  }

  /// <summary>
  /// Sets the view from an eye position, a view reference point and an up vector. toLookAt goes the
  /// other way and writes into the caller's three vectors, which must already exist because only
  /// their pointers are passed.
  /// </summary>
  public void setFromLookAt(Vec3d eye, Vec3d vrp, Vec3d up) {
    SytavelVisualization_modulePINVOKE.Camera_setFromLookAt(swigCPtr, Vec3d.getCPtr(eye), Vec3d.getCPtr(vrp), Vec3d.getCPtr(up));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void toLookAt(Vec3d eye, Vec3d vrp, Vec3d up) {
    SytavelVisualization_modulePINVOKE.Camera_toLookAt(swigCPtr, Vec3d.getCPtr(eye), Vec3d.getCPtr(vrp), Vec3d.getCPtr(up));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The shorter overload calls a separate native entry that takes no adjustmentFactor, so any
  /// default for that factor is chosen on the native side.
  /// </summary>
  public void fitView(BoundingBox boundingBox, Vec3d dir, Vec3d up, double adjustmentFactor) {
    SytavelVisualization_modulePINVOKE.Camera_fitView__SWIG_0(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void fitView(BoundingBox boundingBox, Vec3d dir, Vec3d up) {
    SytavelVisualization_modulePINVOKE.Camera_fitView__SWIG_1(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Works like fitView but also takes eyeDist. The two overloads again differ only by
  /// adjustmentFactor, and each maps to its own native entry.
  /// </summary>
  public void fitViewOrtho(BoundingBox boundingBox, double eyeDist, Vec3d dir, Vec3d up, double adjustmentFactor) {
    SytavelVisualization_modulePINVOKE.Camera_fitViewOrtho__SWIG_0(swigCPtr, BoundingBox.getCPtr(boundingBox), eyeDist, Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void fitViewOrtho(BoundingBox boundingBox, double eyeDist, Vec3d dir, Vec3d up) {
    SytavelVisualization_modulePINVOKE.Camera_fitViewOrtho__SWIG_1(swigCPtr, BoundingBox.getCPtr(boundingBox), eyeDist, Vec3d.getCPtr(dir), Vec3d.getCPtr(up));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The position is signed but width and height are uint. An int cast to uint wraps, so (uint)-1
  /// in an unchecked context becomes 4294967295.
  /// </summary>
  public void rubberbandZoom(int x, int y, uint width, uint height) {
    SytavelVisualization_modulePINVOKE.Camera_rubberbandZoom(swigCPtr, x, y, width, height);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The angle is in degrees, the same unit FieldOfViewYDegrees reports.
  /// </summary>
  public void setProjectionAsPerspective(double fieldOfViewYDeg, double nearPlane, double farPlane) {
    SytavelVisualization_modulePINVOKE.Camera_setProjectionAsPerspective(swigCPtr, fieldOfViewYDeg, nearPlane, farPlane);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// height is the orthographic frustum height, which FrontPlaneFrustumHeight reports.
  /// </summary>
  public void setProjectionAsOrtho(double height, double nearPlane, double farPlane) {
    SytavelVisualization_modulePINVOKE.Camera_setProjectionAsOrtho(swigCPtr, height, nearPlane, farPlane);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This method and the next two choose how near clipping is handled natively: with a minimum near
  /// distance, with a fixed near distance, or with automatic clipping turned off.
  /// </summary>
  public void enableAutoClipMinimumNearDistance(double minNearDistance) {
    SytavelVisualization_modulePINVOKE.Camera_enableAutoClipMinimumNearDistance(swigCPtr, minNearDistance);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void enableAutoClipFixedNearDistance(double fixedNearDistance) {
    SytavelVisualization_modulePINVOKE.Camera_enableAutoClipFixedNearDistance(swigCPtr, fixedNearDistance);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableAutoClip() {
    SytavelVisualization_modulePINVOKE.Camera_disableAutoClip(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The overloads drop fieldOfViewYDeg and then adjustmentFactor in turn, each mapping to its own
  /// native entry. Each returns a new owning Vec3d.
  /// </summary>
  public Vec3d computeFitViewEyePosition(BoundingBox boundingBox, Vec3d dir, Vec3d up, double adjustmentFactor, double fieldOfViewYDeg) {
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.Camera_computeFitViewEyePosition__SWIG_0(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor, fieldOfViewYDeg), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d computeFitViewEyePosition(BoundingBox boundingBox, Vec3d dir, Vec3d up, double adjustmentFactor) {
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.Camera_computeFitViewEyePosition__SWIG_1(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d computeFitViewEyePosition(BoundingBox boundingBox, Vec3d dir, Vec3d up) {
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.Camera_computeFitViewEyePosition__SWIG_2(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up)), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Uses the same signed position and unsigned size as rubberbandZoom. The ViewportPositionX/Y and
  /// ViewportWidth/Height properties report the native values.
  /// </summary>
  public void setViewport(int x, int y, uint width, uint height) {
    SytavelVisualization_modulePINVOKE.Camera_setViewport(swigCPtr, x, y, width, height);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Turns one window pixel into a new owning Ray. planeFromWindowCoordinates does the same for two
  /// pixels and returns a Plane.
  /// </summary>
  public Ray rayFromWindowCoordinates(int x, int y) {
    Ray ret = new Ray(SytavelVisualization_modulePINVOKE.Camera_rayFromWindowCoordinates(swigCPtr, x, y), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Plane planeFromWindowCoordinates(int x1, int y1, int x2, int y2) {
    Plane ret = new Plane(SytavelVisualization_modulePINVOKE.Camera_planeFromWindowCoordinates(swigCPtr, x1, y1, x2, y2), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both vectors go by native pointer, so native code can write into arg1. The bool is passed
  /// through unchanged, and project follows the same pattern.
  /// </summary>
  public bool unproject(Vec3d coord, Vec3d arg1) {
    bool ret = SytavelVisualization_modulePINVOKE.Camera_unproject(swigCPtr, Vec3d.getCPtr(coord), Vec3d.getCPtr(arg1));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool project(Vec3d point, Vec3d arg1) {
    bool ret = SytavelVisualization_modulePINVOKE.Camera_project(swigCPtr, Vec3d.getCPtr(point), Vec3d.getCPtr(arg1));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CameraInputHandler inputHandler() {
    global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.Camera_inputHandler(swigCPtr);
    // Unlike the property getters, this checks for a pending exception before any wrapper is
    // built, so a native failure leaves no owning CameraInputHandler behind.
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    CameraInputHandler ret = (cPtr == IntPtr.Zero) ? null : new CameraInputHandler(cPtr, true);
    // The wrapper owns its pointer, so addRef adds a reference for it to hold. A zero pointer
    // returns null and addRef is not called.
    if (ret != null) ret.addRef();
    return ret;
  }

  public void setInputHandler(CameraInputHandler handler) {
    // A null handler passes a zero pointer to native code.
    SytavelVisualization_modulePINVOKE.Camera_setInputHandler(swigCPtr, CameraInputHandler.getCPtr(handler));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Camera.ProjectionType Projection {
    get {
      // The native integer is cast directly, so 1 becomes ORTHO. C# enum casts are unchecked, so a
      // value outside 0 and 1 would still cast.
      Camera.ProjectionType ret = (Camera.ProjectionType)SytavelVisualization_modulePINVOKE.Camera_Projection_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double FieldOfViewYDegrees {
    get {
      double ret = SytavelVisualization_modulePINVOKE.Camera_FieldOfViewYDegrees_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double NearPlane {
    get {
      double ret = SytavelVisualization_modulePINVOKE.Camera_NearPlane_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double FarPlane {
    get {
      double ret = SytavelVisualization_modulePINVOKE.Camera_FarPlane_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// ToString uses this for orthographic cameras in place of the field of view.
  /// </summary>
  public double FrontPlaneFrustumHeight {
    get {
      double ret = SytavelVisualization_modulePINVOKE.Camera_FrontPlaneFrustumHeight_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ViewportWidth {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.Camera_ViewportWidth_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ViewportHeight {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.Camera_ViewportHeight_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int ViewportPositionX {
    get {
      int ret = SytavelVisualization_modulePINVOKE.Camera_ViewportPositionX_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int ViewportPositionY {
    get {
      int ret = SytavelVisualization_modulePINVOKE.Camera_ViewportPositionY_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Mat4d ViewMatrix {
    set {
      // The setter passes the matrix by pointer. The getter wraps the returned pointer with
      // ownership true, so each read yields a separate Mat4d wrapper, or null for a zero pointer.
      SytavelVisualization_modulePINVOKE.Camera_ViewMatrix_set(swigCPtr, Mat4d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    }
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.Camera_ViewMatrix_get(swigCPtr);
      Mat4d ret = (cPtr == IntPtr.Zero) ? null : new Mat4d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
