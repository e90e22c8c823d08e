/*
 * Wraps a native camera input handler so C# code can both call it and subclass it. Each wrapper
 * method forwards to a native entry point with the stored handle, then rethrows any exception the
 * native side left pending. Virtual methods check whether a C# subclass overrides them: if so they
 * call the native base implementation explicitly, which keeps a native call from looping back into
 * the override. The parameterless constructor creates and owns the native object, then registers
 * delegates for each overridden method so native code can call into C#. Camera navigation is a
 * sequence: startNavigation, any number of updateNavigation calls, then endNavigation.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native object handle lives in swigCPtr; the RefCountedObject base receives the upcast pointer to
/// the same object.
/// </summary>
public class CameraInputHandler : RefCountedObject {
  /// <summary>
  /// The base gets the pointer converted to its own type, while swigCPtr keeps the original pointer
  /// for this class's native calls. cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  public CameraInputHandler(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.CameraInputHandler_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so null arguments reach native code as null pointers.
  /// </summary>
  public static HandleRef getCPtr(CameraInputHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path: cleanup still happens when Dispose was never called explicitly.
  /// </summary>
  ~CameraInputHandler() {
    Dispose();
  }

  /// <summary>
  /// Lock covers the whole teardown so two threads can't both delete the native object.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      // A zero handle means teardown already ran, so a second Dispose skips deletion and only
      // reaches the base.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          // The flag is cleared before the delete so ownership can't be acted on twice.
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_CameraInputHandler(swigCPtr);
        }
        // Zeroing the handle makes later native calls get a null pointer rather than a freed one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Finalization is no longer needed once the native side is released.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Passing true makes this wrapper the owner, so Dispose deletes the native object.
  /// </summary>
  public CameraInputHandler() : this(SytavelVisualization_modulePINVOKE.new_CameraInputHandler(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // Must run after swigCPtr is set, since it passes that handle to the native connect call.
    SwigDirectorConnect();
  }

  /// <summary>
  /// Values cross the boundary as plain ints (NONE is 0, ROLL is 5), so their order must match the
  /// native enumeration.
  /// </summary>
  public enum NavigationType {
    NONE,
    PAN,
    WALK,
    ZOOM,
    ROTATE,
    ROLL
  }

  /// <summary>
  /// Dispatch example: a subclass overriding this method gets true from the reflection check, so
  /// the explicit native base version runs; otherwise the normal native entry point is used.
  /// </summary>
  public virtual void mousePressEvent(MouseButton buttonPressed, MouseEvent mouseEvent) {
    if (SwigDerivedClassHasMethod("mousePressEvent", swigMethodTypes0)) SytavelVisualization_modulePINVOKE.CameraInputHandler_mousePressEventSwigExplicitCameraInputHandler(swigCPtr, (int)buttonPressed, MouseEvent.getCPtr(mouseEvent)); else SytavelVisualization_modulePINVOKE.CameraInputHandler_mousePressEvent(swigCPtr, (int)buttonPressed, MouseEvent.getCPtr(mouseEvent));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned flag comes straight from whichever native entry point was chosen.
  /// </summary>
  public virtual bool mouseMoveEvent(MouseEvent mouseEvent) {
    bool ret = (SwigDerivedClassHasMethod("mouseMoveEvent", swigMethodTypes1)) ? SytavelVisualization_modulePINVOKE.CameraInputHandler_mouseMoveEventSwigExplicitCameraInputHandler(swigCPtr, MouseEvent.getCPtr(mouseEvent)) : SytavelVisualization_modulePINVOKE.CameraInputHandler_mouseMoveEvent(swigCPtr, MouseEvent.getCPtr(mouseEvent));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void mouseReleaseEvent(MouseButton buttonReleased, MouseEvent mouseEvent) {
    if (SwigDerivedClassHasMethod("mouseReleaseEvent", swigMethodTypes2)) SytavelVisualization_modulePINVOKE.CameraInputHandler_mouseReleaseEventSwigExplicitCameraInputHandler(swigCPtr, (int)buttonReleased, MouseEvent.getCPtr(mouseEvent)); else SytavelVisualization_modulePINVOKE.CameraInputHandler_mouseReleaseEvent(swigCPtr, (int)buttonReleased, MouseEvent.getCPtr(mouseEvent));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload and the one below are told apart by their parameter type arrays, so overriding
  /// one does not redirect the other.
  /// </summary>
  public virtual void wheelEvent(WheelEvent theWheelEvent) {
    if (SwigDerivedClassHasMethod("wheelEvent", swigMethodTypes3)) SytavelVisualization_modulePINVOKE.CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_0(swigCPtr, WheelEvent.getCPtr(theWheelEvent)); else SytavelVisualization_modulePINVOKE.CameraInputHandler_wheelEvent__SWIG_0(swigCPtr, WheelEvent.getCPtr(theWheelEvent));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The position vector is passed by handle; a null position becomes a null pointer.
  /// </summary>
  public virtual void wheelEvent(WheelEvent theWheelEvent, Vec3d position) {
    if (SwigDerivedClassHasMethod("wheelEvent", swigMethodTypes4)) SytavelVisualization_modulePINVOKE.CameraInputHandler_wheelEventSwigExplicitCameraInputHandler__SWIG_1(swigCPtr, WheelEvent.getCPtr(theWheelEvent), Vec3d.getCPtr(position)); else SytavelVisualization_modulePINVOKE.CameraInputHandler_wheelEvent__SWIG_1(swigCPtr, WheelEvent.getCPtr(theWheelEvent), Vec3d.getCPtr(position));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned vector wraps a new native value and owns it, so disposing it frees that value.
  /// </summary>
  public Vec3d rotationPoint() {
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.CameraInputHandler_rotationPoint(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overridable; subclasses can intercept rotation point changes, including ones native code makes
  /// through the registered callback.
  /// </summary>
  public virtual void setRotationPoint(Vec3d rotationPoint) {
    if (SwigDerivedClassHasMethod("setRotationPoint", swigMethodTypes5)) SytavelVisualization_modulePINVOKE.CameraInputHandler_setRotationPointSwigExplicitCameraInputHandler(swigCPtr, Vec3d.getCPtr(rotationPoint)); else SytavelVisualization_modulePINVOKE.CameraInputHandler_setRotationPoint(swigCPtr, Vec3d.getCPtr(rotationPoint));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reports the current navigation mode as the native int cast back to NavigationType.
  /// </summary>
  public NavigationType activeNavigation() {
    NavigationType ret = (NavigationType)SytavelVisualization_modulePINVOKE.CameraInputHandler_activeNavigation(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Starts a navigation of the given type at pixel position x, y; later updates are relative to
  /// this start.
  /// </summary>
  public void startNavigation(NavigationType navigationType, int x, int y) {
    SytavelVisualization_modulePINVOKE.CameraInputHandler_startNavigation(swigCPtr, (int)navigationType, x, y);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Feeds a new position into the active navigation and returns the native result flag.
  /// </summary>
  public bool updateNavigation(int x, int y) {
    bool ret = SytavelVisualization_modulePINVOKE.CameraInputHandler_updateNavigation(swigCPtr, x, y);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Finishes the navigation begun by startNavigation.
  /// </summary>
  public void endNavigation() {
    SytavelVisualization_modulePINVOKE.CameraInputHandler_endNavigation(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Button and modifier states are passed as raw ints and the native result is cast to
  /// NavigationType.
  /// </summary>
  public virtual NavigationType navigationTypeFromInputState(int mouseButtons, int keyboardModifiers) {
    NavigationType ret = (NavigationType)((SwigDerivedClassHasMethod("navigationTypeFromInputState", swigMethodTypes6)) ? SytavelVisualization_modulePINVOKE.CameraInputHandler_navigationTypeFromInputStateSwigExplicitCameraInputHandler(swigCPtr, mouseButtons, keyboardModifiers) : SytavelVisualization_modulePINVOKE.CameraInputHandler_navigationTypeFromInputState(swigCPtr, mouseButtons, keyboardModifiers));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool reverseZoom() {
    bool ret = (SwigDerivedClassHasMethod("reverseZoom", swigMethodTypes7)) ? SytavelVisualization_modulePINVOKE.CameraInputHandler_reverseZoomSwigExplicitCameraInputHandler(swigCPtr) : SytavelVisualization_modulePINVOKE.CameraInputHandler_reverseZoom(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Protected, yet still reachable from native code through the delegate registered for it.
  /// </summary>
  protected virtual NavigationType wheelNavigationType() {
    NavigationType ret = (NavigationType)((SwigDerivedClassHasMethod("wheelNavigationType", swigMethodTypes8)) ? SytavelVisualization_modulePINVOKE.CameraInputHandler_wheelNavigationTypeSwigExplicitCameraInputHandler(swigCPtr) : SytavelVisualization_modulePINVOKE.CameraInputHandler_wheelNavigationType(swigCPtr));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer yields null. A non-null camera is wrapped as owned and given an extra
  /// reference, so its later release balances that reference.
  /// </summary>
  protected Camera camera() {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.CameraInputHandler_camera(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    Camera ret = (cPtr == IntPtr.Zero) ? null : new Camera(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Passes the distance unchanged to the native handler.
  /// </summary>
  protected void setMinimumWalkTargetDistance(double distance) {
    SytavelVisualization_modulePINVOKE.CameraInputHandler_setMinimumWalkTargetDistance(swigCPtr, distance);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Callback signatures seen by native code: enums travel as ints and objects as raw pointers.
  /// </summary>
  public delegate void SwigDelegateCameraInputHandler_0(int buttonPressed, IntPtr mouseEvent);
  public delegate bool SwigDelegateCameraInputHandler_1(IntPtr mouseEvent);
  public delegate void SwigDelegateCameraInputHandler_2(int buttonReleased, IntPtr mouseEvent);
  public delegate void SwigDelegateCameraInputHandler_3(IntPtr theWheelEvent);
  public delegate void SwigDelegateCameraInputHandler_4(IntPtr theWheelEvent, IntPtr position);
  public delegate void SwigDelegateCameraInputHandler_5(IntPtr rotationPoint);
  public delegate int SwigDelegateCameraInputHandler_6(int mouseButtons, int keyboardModifiers);
  public delegate bool SwigDelegateCameraInputHandler_7();
  public delegate int SwigDelegateCameraInputHandler_8();

  /// <summary>
  /// Handle to the native object; zeroed by Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// These fields keep each registered delegate reachable so the garbage collector does not free it
  /// while native code still holds it. Delegates for methods a subclass doesn't override stay null.
  /// </summary>
  private SwigDelegateCameraInputHandler_0 swigDelegate0;
  private SwigDelegateCameraInputHandler_1 swigDelegate1;
  private SwigDelegateCameraInputHandler_2 swigDelegate2;
  private SwigDelegateCameraInputHandler_3 swigDelegate3;
  private SwigDelegateCameraInputHandler_4 swigDelegate4;
  private SwigDelegateCameraInputHandler_5 swigDelegate5;
  private SwigDelegateCameraInputHandler_6 swigDelegate6;
  private SwigDelegateCameraInputHandler_7 swigDelegate7;
  private SwigDelegateCameraInputHandler_8 swigDelegate8;

  /// <summary>
  /// Registers a callback only for overridden methods; null entries tell the native side to keep
  /// its own behavior.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mousePressEvent", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateCameraInputHandler_0(SwigDirectormousePressEvent);
    if (SwigDerivedClassHasMethod("mouseMoveEvent", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateCameraInputHandler_1(SwigDirectormouseMoveEvent);
    if (SwigDerivedClassHasMethod("mouseReleaseEvent", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateCameraInputHandler_2(SwigDirectormouseReleaseEvent);
    if (SwigDerivedClassHasMethod("wheelEvent", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateCameraInputHandler_3(SwigDirectorwheelEvent__SWIG_0);
    if (SwigDerivedClassHasMethod("wheelEvent", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateCameraInputHandler_4(SwigDirectorwheelEvent__SWIG_1);
    if (SwigDerivedClassHasMethod("setRotationPoint", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateCameraInputHandler_5(SwigDirectorsetRotationPoint);
    if (SwigDerivedClassHasMethod("navigationTypeFromInputState", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateCameraInputHandler_6(SwigDirectornavigationTypeFromInputState);
    if (SwigDerivedClassHasMethod("reverseZoom", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateCameraInputHandler_7(SwigDirectorreverseZoom);
    if (SwigDerivedClassHasMethod("wheelNavigationType", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateCameraInputHandler_8(SwigDirectorwheelNavigationType);
    SytavelVisualization_modulePINVOKE.CameraInputHandler_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8);
  }

  /// <summary>
  /// Finds the method by name and exact parameter types among public and non-public instance
  /// methods of the runtime type, then tests where it was declared. Example: a subclass overriding
  /// mouseMoveEvent declares that method itself, so the result is true; a plain CameraInputHandler
  /// finds its own method and gets false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(CameraInputHandler));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native-to-C# callback: the event is wrapped without ownership, so disposing the wrapper leaves
  /// the native event alone.
  /// </summary>
  private void SwigDirectormousePressEvent(int buttonPressed, IntPtr mouseEvent) {
    mousePressEvent((MouseButton)buttonPressed, new MouseEvent(mouseEvent, false));
  }

  /// <summary>
  /// Returns the override's result to the native caller.
  /// </summary>
  private bool SwigDirectormouseMoveEvent(IntPtr mouseEvent) {
    return mouseMoveEvent(new MouseEvent(mouseEvent, false));
  }

  /// <summary>
  /// Same non-owning wrapping as for the press callback.
  /// </summary>
  private void SwigDirectormouseReleaseEvent(int buttonReleased, IntPtr mouseEvent) {
    mouseReleaseEvent((MouseButton)buttonReleased, new MouseEvent(mouseEvent, false));
  }

  /// <summary>
  /// Routes to the single-argument overload.
  /// </summary>
  private void SwigDirectorwheelEvent__SWIG_0(IntPtr theWheelEvent) {
    wheelEvent(new WheelEvent(theWheelEvent, false));
  }

  /// <summary>
  /// Both the event and the position are wrapped without ownership.
  /// </summary>
  private void SwigDirectorwheelEvent__SWIG_1(IntPtr theWheelEvent, IntPtr position) {
    wheelEvent(new WheelEvent(theWheelEvent, false), new Vec3d(position, false));
  }

  /// <summary>
  /// The native vector stays owned by the native side.
  /// </summary>
  private void SwigDirectorsetRotationPoint(IntPtr rotationPoint) {
    setRotationPoint(new Vec3d(rotationPoint, false));
  }

  /// <summary>
  /// Converts the override's enum result back to the int the native side expects.
  /// </summary>
  private int SwigDirectornavigationTypeFromInputState(int mouseButtons, int keyboardModifiers) {
    return (int)navigationTypeFromInputState(mouseButtons, keyboardModifiers);
  }

  /// <summary>
  /// Passes the override's answer straight through.
  /// </summary>
  private bool SwigDirectorreverseZoom() {
    return reverseZoom();
  }

  /// <summary>
  /// Enum result is converted back to an int for the native side.
  /// </summary>
  private int SwigDirectorwheelNavigationType() {
    return (int)wheelNavigationType();
  }

  /// <summary>
  /// Parameter type lists that pick the exact overload in the reflection check; the lists for press
  /// and release are identical, and the last two are empty for the parameterless methods.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(MouseButton), typeof(MouseEvent) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(MouseEvent) };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(MouseButton), typeof(MouseEvent) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(WheelEvent) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(WheelEvent), typeof(Vec3d) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(Vec3d) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(int), typeof(int) };
  private static Type[] swigMethodTypes7 = new Type[] { };
  private static Type[] swigMethodTypes8 = new Type[] { };
}

}
