/*
 * Wraps three native property handlers (background, overlay image and viewer), each holding a
 * pointer to a native object and forwarding its calls through the module's P/Invoke class. A
 * handler is built from a PropertySet (the overlay handler also takes ImageResources), which
 * creates a native object the wrapper owns. Reading, writing and applying properties then all go
 * through that pointer. After each native call the wrapper checks the module's pending-exception
 * slot and rethrows, so native errors surface as managed exceptions on the calling thread.
 * Dispose, or the finalizer, deletes the native object only when this wrapper owns it, and then
 * zeroes the handle.
 */
namespace Ixrivex
{
    namespace NordeRa
    {
        namespace UnstructGrid
        {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed handle for a native background property handler; every instance method uses swigCPtr, so
/// none may be called after Dispose has zeroed it.
/// </summary>
public class BackgroundPropertyHandler : IDisposable {
  /// <summary>
  /// Keys cross to native code as plain ints in declaration order: SINGLE_BACKGROUND_COLOR is 0,
  /// TOP_BACKGROUND_COLOR 1, BOTTOM_BACKGROUND_COLOR 2. Reordering or inserting members changes
  /// which property the native side reads or writes.
  /// </summary>
  public enum PropertyKey {
    SINGLE_BACKGROUND_COLOR,
    TOP_BACKGROUND_COLOR,
    BOTTOM_BACKGROUND_COLOR
  }

  /// <summary>
  /// Pairs the native pointer with this wrapper so the wrapper stays reachable while a native call
  /// that uses it is running; it holds a zero pointer after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object; a wrapper built over a pointer owned
  /// elsewhere leaves it false and only drops its handle.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer without allocating. Passing cMemoryOwn false means disposal
  /// will not delete the object, so its other owner must keep it alive as long as this wrapper is
  /// used.
  /// </summary>
  public BackgroundPropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero-pointer handle, so passing null into any method here hands the
  /// native side a null pointer instead of failing in managed code.
  /// </summary>
  public static HandleRef getCPtr(BackgroundPropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization; it then
  /// releases an owned native object on the finalizer thread.
  /// </summary>
  ~BackgroundPropertyHandler() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock makes concurrent Dispose calls, such as an explicit call racing the finalizer, take
    // turns, so only one of them can see a non-zero handle.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete call, so a repeated Dispose on the same wrapper
          // never deletes the native object a second time.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_BackgroundPropertyHandler(swigCPtr);
        }
        // Zeroing the handle turns later Dispose calls into no-ops, but later property calls would
        // pass a null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressed even when the handle was already zero, so a disposed wrapper never reaches its
      // finalizer.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Chains to the pointer constructor with ownership true, so the new native object is deleted by
  /// this wrapper's Dispose.
  /// </summary>
  public BackgroundPropertyHandler(PropertySet propSet) : this(SytavelUnstructGrid_modulePINVOKE.new_BackgroundPropertyHandler(PropertySet.getCPtr(propSet)), true) {
    // The exception is thrown after the chained constructor has stored the pointer, so the
    // finalizer can still release whatever the native call returned.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static and needs no instance; the returned Str owns its native string and should itself be
  /// disposed.
  /// </summary>
  public static Str propertySetClassType() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.BackgroundPropertyHandler_propertySetClassType(), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Lets callers check a PropertySet before constructing a handler from it; a null set is passed
  /// as a null pointer.
  /// </summary>
  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.BackgroundPropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Variant propertyValue(BackgroundPropertyHandler.PropertyKey key) {
    // The native result is wrapped with ownership true, so each call yields a separate Variant
    // that frees its own native value when disposed.
    Variant ret = new Variant(SytavelUnstructGrid_modulePINVOKE.BackgroundPropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The key is sent as its int value; a null data wrapper becomes a null native pointer.
  /// </summary>
  public void setPropertyValue(BackgroundPropertyHandler.PropertyKey key, Variant data) {
    SytavelUnstructGrid_modulePINVOKE.BackgroundPropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The background is passed only as a pointer, so the handler keeps no managed reference to it
  /// after the call returns.
  /// </summary>
  public void applyToBackground(Visualization.Background background) {
    SytavelUnstructGrid_modulePINVOKE.BackgroundPropertyHandler_applyToBackground(swigCPtr, Visualization.Background.getCPtr(background));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument passing as applyToBackground, but to the separate native buildProperties entry
  /// point; the two calls are not interchangeable.
  /// </summary>
  public void buildProperties(Visualization.Background background) {
    SytavelUnstructGrid_modulePINVOKE.BackgroundPropertyHandler_buildProperties(swigCPtr, Visualization.Background.getCPtr(background));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}
}
    }
}
namespace Ixrivex
{
    namespace NordeRa
    {
        namespace UnstructGrid
        {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Handle for a native overlay-image property handler, with the same ownership and disposal rules
/// as the background handler.
/// </summary>
public class OverlayImagePropertyHandler : IDisposable {
  /// <summary>
  /// Sent as ints in declaration order: IMAGE_NAME is 0, LAYOUT_CORNER 3 and GLOBAL_ALPHA 6, so
  /// member order must match the native key list.
  /// </summary>
  public enum PropertyKey {
    IMAGE_NAME,
    IMAGE_SCALE_WIDTH,
    IMAGE_SCALE_HEIGHT,
    LAYOUT_CORNER,
    LAYOUT_DIRECTION,
    BLENDING_MODE,
    GLOBAL_ALPHA
  }

  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public OverlayImagePropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayImagePropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OverlayImagePropertyHandler() {
    Dispose();
  }

  /// <summary>
  /// The clear-ownership-then-delete and zero-handle sequence matches the background handler, so
  /// repeated or concurrent calls delete at most once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_OverlayImagePropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Needs both a PropertySet and ImageResources at construction; each is passed as a raw pointer,
  /// so the managed wrappers must stay undisposed at least through this call.
  /// </summary>
  public OverlayImagePropertyHandler(PropertySet propSet, ImageResources imageResources) : this(SytavelUnstructGrid_modulePINVOKE.new_OverlayImagePropertyHandler(PropertySet.getCPtr(propSet), ImageResources.getCPtr(imageResources)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.OverlayImagePropertyHandler_propertySetClassType(), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.OverlayImagePropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a Variant that owns its native copy of the value for the given key.
  /// </summary>
  public Variant propertyValue(OverlayImagePropertyHandler.PropertyKey key) {
    Variant ret = new Variant(SytavelUnstructGrid_modulePINVOKE.OverlayImagePropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(OverlayImagePropertyHandler.PropertyKey key, Variant data) {
    SytavelUnstructGrid_modulePINVOKE.OverlayImagePropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native call fills both out values; they come back as uint rather than as the LayoutCorner
  /// and LayoutDirection enums that buildProperties takes.
  /// </summary>
  public void applyToOverlayImage(Visualization.OverlayImage overlayImage, out uint layoutCorner, out uint layoutDirection) {
    SytavelUnstructGrid_modulePINVOKE.OverlayImagePropertyHandler_applyToOverlayImage(swigCPtr, Visualization.OverlayImage.getCPtr(overlayImage), out layoutCorner, out layoutDirection);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both enums are cast to int for the native call, so their numeric values must match the native
  /// enumerations.
  /// </summary>
  public void buildProperties(Visualization.OverlayImage overlayImage, Visualization.OverlayItem.LayoutCorner layoutCorner, Visualization.OverlayItem.LayoutDirection layoutDirection) {
    SytavelUnstructGrid_modulePINVOKE.OverlayImagePropertyHandler_buildProperties(swigCPtr, Visualization.OverlayImage.getCPtr(overlayImage), (int)layoutCorner, (int)layoutDirection);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}
}
    }
}
namespace Ixrivex
{
    namespace NordeRa
    {
        namespace UnstructGrid
        {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Handle for a native viewer property handler, offering both key-based access and one typed
/// getter/setter pair per setting.
/// </summary>
public class ViewerPropertyHandler : IDisposable {
  /// <summary>
  /// Ten keys, sent as ints from ANIMATION_FRAMES_PER_SECOND at 0 to VIEW_TITLE at 9; their order
  /// must match the native side.
  /// </summary>
  public enum PropertyKey {
    ANIMATION_FRAMES_PER_SECOND,
    ANIMATION_FIRST_FRAME_DELAY,
    ANIMATION_LAST_FRAME_DELAY,
    NUM_PARTICLE_TRACE_STEPS,
    START_ANIMATION,
    HALO_COLOR,
    CUTTING_PLANE_INDEX_TO_ANIMATE,
    CUTTING_PLANE_NUM_ANIM_FRAMES,
    CUTTING_PLANE_ANIM_FRAME_DISTANCE,
    VIEW_TITLE
  }

  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ViewerPropertyHandler(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ViewerPropertyHandler obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ViewerPropertyHandler() {
    Dispose();
  }

  /// <summary>
  /// Uses the same ownership-guarded delete as the other two handlers.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ViewerPropertyHandler(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Takes only a PropertySet; the new native object is owned by this wrapper.
  /// </summary>
  public ViewerPropertyHandler(PropertySet propSet) : this(SytavelUnstructGrid_modulePINVOKE.new_ViewerPropertyHandler(PropertySet.getCPtr(propSet)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static Str propertySetClassType() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_propertySetClassType(), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool isValidPropertySet(PropertySet propSet) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_isValidPropertySet(PropertySet.getCPtr(propSet));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Key-based reads return an owned Variant, while the typed getters below return plain values or
  /// owned wrappers.
  /// </summary>
  public Variant propertyValue(ViewerPropertyHandler.PropertyKey key) {
    Variant ret = new Variant(SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_propertyValue(swigCPtr, (int)key), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setPropertyValue(ViewerPropertyHandler.PropertyKey key, Variant data) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setPropertyValue(swigCPtr, (int)key, Variant.getCPtr(data));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a plain double read directly from the native handler, with no wrapper to dispose.
  /// </summary>
  public double defaultFramesPerSecond() {
    double ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_defaultFramesPerSecond(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setDefaultFramesPerSecond(double animationFPS) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setDefaultFramesPerSecond(swigCPtr, animationFPS);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int firstFrameDelay() {
    int ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_firstFrameDelay(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The argument is passed straight through as milliseconds; this method applies no range check.
  /// </summary>
  public void setFirstFrameDelay(int milliSeconds) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setFirstFrameDelay(swigCPtr, milliSeconds);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int lastFrameDelay() {
    int ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_lastFrameDelay(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pass-through as setFirstFrameDelay, applied to the delay on the last frame.
  /// </summary>
  public void setLastFrameDelay(int milliSeconds) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setLastFrameDelay(swigCPtr, milliSeconds);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int numberOfParticleTraceAnimationSteps() {
    int ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_numberOfParticleTraceAnimationSteps(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The step count is sent unchanged, so zero or negative values are accepted here and handled by
  /// native code.
  /// </summary>
  public void setNumberOfParticleTraceAnimationSteps(int numAnimationSteps) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setNumberOfParticleTraceAnimationSteps(swigCPtr, numAnimationSteps);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasStartAnimation() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_hasStartAnimation(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setStartAnimation(bool start) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setStartAnimation(swigCPtr, start);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned Color3f owns a native copy, so disposing it does not affect the handler's stored
  /// color.
  /// </summary>
  public Color3f haloColor() {
    Color3f ret = new Color3f(SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_haloColor(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The color travels as a pointer; a null Color3f reaches native code as a null pointer.
  /// </summary>
  public void setHaloColor(Color3f color) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setHaloColor(swigCPtr, Color3f.getCPtr(color));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int animatedCuttingPlaneIndex() {
    int ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_animatedCuttingPlaneIndex(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The index is forwarded unchecked; any bound on it is enforced, if at all, by native code.
  /// </summary>
  public void setAnimatedCuttingPlaneIndex(int index) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setAnimatedCuttingPlaneIndex(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int animatedCuttingPlaneNumberOfFrames() {
    int ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_animatedCuttingPlaneNumberOfFrames(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setAnimatedCuttingPlaneNumberOfFrames(int numFrames) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setAnimatedCuttingPlaneNumberOfFrames(swigCPtr, numFrames);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public double animatedCuttingPlaneDistancePerFrame() {
    double ret = SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_animatedCuttingPlaneDistancePerFrame(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The distance is a raw double forwarded as is, with its sign and units handled by native code.
  /// </summary>
  public void setAnimatedCuttingPlaneDistancePerFrame(double distance) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setAnimatedCuttingPlaneDistancePerFrame(swigCPtr, distance);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call returns a new owned Str wrapper around the native title.
  /// </summary>
  public Str viewTitle() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_viewTitle(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The title is passed by pointer; a null Str becomes a null native pointer.
  /// </summary>
  public void setViewTitle(Str title) {
    SytavelUnstructGrid_modulePINVOKE.ViewerPropertyHandler_setViewTitle(swigCPtr, Str.getCPtr(title));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}
}
    }
}
