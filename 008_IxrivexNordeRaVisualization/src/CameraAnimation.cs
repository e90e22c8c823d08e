/*
 * Wraps a native camera animation toward a new position, direction and up vector. Every call is
 * forwarded to SytavelVisualization_modulePINVOKE, and any exception the native side leaves
 * pending is rethrown. After construction, the duration and a target field of view or ortho height
 * can be set, and updateCamera asks the native side to update the camera and returns its bool.
 * Dispose deletes the native object at most once, and only when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class CameraAnimation : IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public CameraAnimation(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static global::System.Runtime.InteropServices.HandleRef getCPtr(CameraAnimation obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~CameraAnimation() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Ownership is cleared before delete_CameraAnimation and the handle is zeroed afterwards, so
      // later calls skip the delete.
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_CameraAnimation(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Only the camera's native pointer is handed over; this wrapper keeps no managed reference to
  /// the Camera. The new native object is owned by this wrapper.
  /// </summary>
  public CameraAnimation(Camera camera, Vec3d newPos, Vec3d newDir, Vec3d newUp) : this(SytavelVisualization_modulePINVOKE.new_CameraAnimation(Camera.getCPtr(camera), Vec3d.getCPtr(newPos), Vec3d.getCPtr(newDir), Vec3d.getCPtr(newUp)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This and the two target setters change the native animation in place. Duration is in seconds,
  /// setTargetFieldOfViewYDegrees takes degrees and setTargetOrthoHeight takes an orthographic
  /// height.
  /// </summary>
  public void setDuration(double seconds) {
    SytavelVisualization_modulePINVOKE.CameraAnimation_setDuration(swigCPtr, seconds);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTargetFieldOfViewYDegrees(double targetFOV) {
    SytavelVisualization_modulePINVOKE.CameraAnimation_setTargetFieldOfViewYDegrees(swigCPtr, targetFOV);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTargetOrthoHeight(double height) {
    SytavelVisualization_modulePINVOKE.CameraAnimation_setTargetOrthoHeight(swigCPtr, height);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool updateCamera() {
    // The bool comes straight from CameraAnimation_updateCamera and is returned only after the
    // pending-exception check.
    bool ret = SytavelVisualization_modulePINVOKE.CameraAnimation_updateCamera(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
