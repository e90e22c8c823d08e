/*
 * Wraps a native animation built from a Camera and a target position, direction and up vector.
 * Optional settings are the duration in seconds and a target field of view or orthographic height.
 * updateCamera forwards to the native side and returns its bool. Every call rethrows a pending
 * native exception, and an owning wrapper deletes the native object once, on Dispose or
 * finalization.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

public class CameraAnimation : IDisposable {
    private HandleRef swigCPtr;
    /// <summary>
    /// Cleared before delete_CameraAnimation, so a second Dispose or the finalizer skips the
    /// delete.
    /// </summary>
    protected bool swigCMemOwn;

    public CameraAnimation(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(CameraAnimation obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~CameraAnimation() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            visPINVOKE.delete_CameraAnimation(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

  /// <summary>
  /// Only the camera's handle is passed; no field here keeps the Camera wrapper reachable, so the
  /// caller holds that reference.
  /// </summary>
  public CameraAnimation(Camera camera, Vec3d newPos, Vec3d newDir, Vec3d newUp) : this(visPINVOKE.new_CameraAnimation(Camera.getCPtr(camera), Vec3d.getCPtr(newPos), Vec3d.getCPtr(newDir), Vec3d.getCPtr(newUp)), true) {
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDuration(double seconds) {
    visPINVOKE.CameraAnimation_setDuration(swigCPtr, seconds);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTargetFieldOfViewYDegrees(double targetFOV) {
    visPINVOKE.CameraAnimation_setTargetFieldOfViewYDegrees(swigCPtr, targetFOV);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setTargetOrthoHeight(double height) {
    visPINVOKE.CameraAnimation_setTargetOrthoHeight(swigCPtr, height);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool updateCamera() {
    bool ret = visPINVOKE.CameraAnimation_updateCamera(swigCPtr);
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
