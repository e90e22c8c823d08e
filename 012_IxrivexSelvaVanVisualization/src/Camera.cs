/*
 * Wraps a native camera derived from RefCountedObject. It covers the look-at pose, the perspective
 * or orthographic projection, the clip planes, the viewport and the view matrix. It also offers
 * helpers that fit the view to a bounding box, rotate, zoom, and map between window and world
 * coordinates. The constructor gives the base class an upcast pointer and keeps the Camera pointer
 * for its own calls; disposal releases the Camera pointer first and then lets the base release its
 * part. Every method forwards the handle and its arguments to visPINVOKE and rethrows any pending
 * native exception, and object results come back as new owning wrappers.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

public class Camera : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// Two pointers are kept: the base receives the result of Camera_SWIGUpcast, while swigCPtr keeps
  /// the original pointer that every Camera method uses.
  /// </summary>
  public Camera(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.Camera_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static new HandleRef getCPtr(Camera obj) {
    // Returns the Camera pointer rather than the upcast one held by the base; null maps to a zero
    // handle.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // swigCMemOwn is not declared here, so it is the base class field; it is cleared before
    // delete_Camera and before base.Dispose runs, and the lock covers both steps.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          visPINVOKE.delete_Camera(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
  /// <summary>
  /// Fills three fresh Vec3d through toLookAt, then picks the projection detail: PERSPECTIVE prints
  /// FieldOfViewYDegrees and any other value prints FrontPlaneFrustumHeight. Both forms end with
  /// the clip range, e.g. near 0.1 and far 100 give " - Clip: 0.1 -&gt; 100".
  /// </summary>
  public override string ToString() { Vec3d lookAtEye = new Vec3d(); Vec3d lookAtVrp = new Vec3d(); Vec3d lookAtUp = new Vec3d(); toLookAt(lookAtEye, lookAtVrp, lookAtUp); string retStr = "Eye: " + lookAtEye.X +", " + lookAtEye.Y + ", " + lookAtEye.Z + " - VRP: " + lookAtVrp.X + ", " + lookAtVrp.Y + ", " + lookAtVrp.Z + " - UP: " + lookAtUp.X + ", " + lookAtUp.Y + ", " + lookAtUp.Z; if (Projection == Camera.ProjectionType.PERSPECTIVE) retStr += " - Perspective FOVY (deg): " + FieldOfViewYDegrees; else retStr += " - Ortho frustum height: " + FrontPlaneFrustumHeight; retStr += " - Clip: " + NearPlane + " -> " + FarPlane ; return retStr;}

  public void setFromLookAt(Vec3d eye, Vec3d vrp, Vec3d up) {
    visPINVOKE.Camera_setFromLookAt(swigCPtr, Vec3d.getCPtr(eye), Vec3d.getCPtr(vrp), Vec3d.getCPtr(up));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// eye, vrp and up go by handle and ToString reads them back after this call, so callers pass
  /// existing Vec3d objects to be filled.
  /// </summary>
  public void toLookAt(Vec3d eye, Vec3d vrp, Vec3d up) {
    visPINVOKE.Camera_toLookAt(swigCPtr, Vec3d.getCPtr(eye), Vec3d.getCPtr(vrp), Vec3d.getCPtr(up));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The two overloads call separate native entry points, one taking adjustmentFactor and one
  /// without it.
  /// </summary>
  public void fitView(BoundingBox boundingBox, Vec3d dir, Vec3d up, double adjustmentFactor) {
    visPINVOKE.Camera_fitView__SWIG_0(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void fitView(BoundingBox boundingBox, Vec3d dir, Vec3d up) {
    visPINVOKE.Camera_fitView__SWIG_1(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike fitView, the caller also supplies eyeDist; as with fitView, one overload takes
  /// adjustmentFactor and the other does not.
  /// </summary>
  public void fitViewOrtho(BoundingBox boundingBox, double eyeDist, Vec3d dir, Vec3d up, double adjustmentFactor) {
    visPINVOKE.Camera_fitViewOrtho__SWIG_0(swigCPtr, BoundingBox.getCPtr(boundingBox), eyeDist, Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void fitViewOrtho(BoundingBox boundingBox, double eyeDist, Vec3d dir, Vec3d up) {
    visPINVOKE.Camera_fitViewOrtho__SWIG_1(swigCPtr, BoundingBox.getCPtr(boundingBox), eyeDist, Vec3d.getCPtr(dir), Vec3d.getCPtr(up));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void rotateGlobalAxis(double radians, Vec3d axis) {
    visPINVOKE.Camera_rotateGlobalAxis(swigCPtr, radians, Vec3d.getCPtr(axis));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum goes across as its int value, so SCREEN_Y_AXIS arrives as 1; ScreenAxis numbering has
  /// to stay in step with the native one.
  /// </summary>
  public void rotateScreenAxis(double radians, Camera.ScreenAxis dir) {
    visPINVOKE.Camera_rotateScreenAxis(swigCPtr, radians, (int)dir);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// width and height are uint, so negative sizes cannot be expressed, while x and y are signed.
  /// </summary>
  public void rubberbandZoom(int x, int y, uint width, uint height) {
    visPINVOKE.Camera_rubberbandZoom(swigCPtr, x, y, width, height);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setProjectionAsPerspective(double fieldOfViewYDeg, double nearPlane, double farPlane) {
    visPINVOKE.Camera_setProjectionAsPerspective(swigCPtr, fieldOfViewYDeg, nearPlane, farPlane);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setProjectionAsOrtho(double height, double nearPlane, double farPlane) {
    visPINVOKE.Camera_setProjectionAsOrtho(swigCPtr, height, nearPlane, farPlane);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void enableAutoClipMinimumNearDistance(double minNearDistance) {
    visPINVOKE.Camera_enableAutoClipMinimumNearDistance(swigCPtr, minNearDistance);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void enableAutoClipFixedNearDistance(double fixedNearDistance) {
    visPINVOKE.Camera_enableAutoClipFixedNearDistance(swigCPtr, fixedNearDistance);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void disableAutoClip() {
    visPINVOKE.Camera_disableAutoClip(swigCPtr);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The three overloads drop fieldOfViewYDeg and then adjustmentFactor, each calling its own
  /// native entry; the result is a new Vec3d that this wrapper owns.
  /// </summary>
  public Vec3d computeFitViewEyePosition(BoundingBox boundingBox, Vec3d dir, Vec3d up, double adjustmentFactor, double fieldOfViewYDeg) {
    Vec3d ret = new Vec3d(visPINVOKE.Camera_computeFitViewEyePosition__SWIG_0(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor, fieldOfViewYDeg), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d computeFitViewEyePosition(BoundingBox boundingBox, Vec3d dir, Vec3d up, double adjustmentFactor) {
    Vec3d ret = new Vec3d(visPINVOKE.Camera_computeFitViewEyePosition__SWIG_1(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up), adjustmentFactor), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d computeFitViewEyePosition(BoundingBox boundingBox, Vec3d dir, Vec3d up) {
    Vec3d ret = new Vec3d(visPINVOKE.Camera_computeFitViewEyePosition__SWIG_2(swigCPtr, BoundingBox.getCPtr(boundingBox), Vec3d.getCPtr(dir), Vec3d.getCPtr(up)), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// As with rubberbandZoom, the size is unsigned and the position signed; the ViewportWidth,
  /// ViewportHeight, ViewportPositionX and ViewportPositionY getters read the same four values
  /// back.
  /// </summary>
  public void setViewport(int x, int y, uint width, uint height) {
    visPINVOKE.Camera_setViewport(swigCPtr, x, y, width, height);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public Ray rayFromWindowCoordinates(int x, int y) {
    // The returned Ray is wrapped as owning before the pending-exception check runs;
    // planeFromWindowCoordinates does the same with a Plane built from two window points.
    Ray ret = new Ray(visPINVOKE.Camera_rayFromWindowCoordinates(swigCPtr, x, y), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Plane planeFromWindowCoordinates(int x1, int y1, int x2, int y2) {
    Plane ret = new Plane(visPINVOKE.Camera_planeFromWindowCoordinates(swigCPtr, x1, y1, x2, y2), true);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both vectors go by handle, so out_ is supplied by the caller; the bool comes straight from the
  /// native call, and project below follows the same shape.
  /// </summary>
  public bool unproject(Vec3d coord, Vec3d out_) {
    bool ret = visPINVOKE.Camera_unproject(swigCPtr, Vec3d.getCPtr(coord), Vec3d.getCPtr(out_));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool project(Vec3d point, Vec3d out_) {
    bool ret = visPINVOKE.Camera_project(swigCPtr, Vec3d.getCPtr(point), Vec3d.getCPtr(out_));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CameraInputHandler inputHandler() {
    IntPtr cPtr = visPINVOKE.Camera_inputHandler(swigCPtr);
    // Unlike the property getters, this checks for a pending exception before building any
    // wrapper, so a failing call creates none; a zero pointer yields null.
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    CameraInputHandler ret = (cPtr == IntPtr.Zero) ? null : new CameraInputHandler(cPtr, true);
    // addRef is called only for a non-null wrapper, which was created as owning.
    if (ret != null)
      ret.addRef();
    return ret;
  }

  public void setInputHandler(CameraInputHandler handler) {
    // A null handler is sent as a zero handle.
    visPINVOKE.Camera_setInputHandler(swigCPtr, CameraInputHandler.getCPtr(handler));
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The numbering must match the native side, because Projection casts the native int straight to
  /// this enum.
  /// </summary>
  public enum ProjectionType {
    PERSPECTIVE = 0,
    ORTHO = 1
  }

  public enum ScreenAxis {
    SCREEN_X_AXIS = 0,
    SCREEN_Y_AXIS = 1,
    SCREEN_Z_AXIS = 2
  }

  public Camera.ProjectionType Projection {
    get {
      int ret = visPINVOKE.Camera_Projection_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      // The cast is unchecked, so a value other than 0 or 1 yields an unnamed ProjectionType,
      // which ToString treats as orthographic.
      return (Camera.ProjectionType)ret;
    } 
  }

  public double FieldOfViewYDegrees {
    get {
      double ret = visPINVOKE.Camera_FieldOfViewYDegrees_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double NearPlane {
    get {
      double ret = visPINVOKE.Camera_NearPlane_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double FarPlane {
    get {
      double ret = visPINVOKE.Camera_FarPlane_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double FrontPlaneFrustumHeight {
    get {
      double ret = visPINVOKE.Camera_FrontPlaneFrustumHeight_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ViewportWidth {
    get {
      uint ret = visPINVOKE.Camera_ViewportWidth_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ViewportHeight {
    get {
      uint ret = visPINVOKE.Camera_ViewportHeight_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int ViewportPositionX {
    get {
      int ret = visPINVOKE.Camera_ViewportPositionX_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int ViewportPositionY {
    get {
      int ret = visPINVOKE.Camera_ViewportPositionY_get(swigCPtr);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Mat4d ViewMatrix {
    // The setter passes the matrix by handle; the getter returns a new owning Mat4d, or null when
    // the native side returns a zero pointer.
    set {
      visPINVOKE.Camera_ViewMatrix_set(swigCPtr, Mat4d.getCPtr(value));
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = visPINVOKE.Camera_ViewMatrix_get(swigCPtr);
      Mat4d ret = (cPtr == IntPtr.Zero) ? null : new Mat4d(cPtr, true);
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
