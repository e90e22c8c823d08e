/*
 * Wraps native visualization objects as C# classes: OpenGLInfo, Overlay, OverlayItem and
 * OverlayAxisCross each hold a native pointer in a HandleRef and forward every method and property
 * to a static entry point on SytavelVisualization_modulePINVOKE. After each native call the
 * wrapper checks SWIGPendingException.Pending and rethrows the recorded exception, so native
 * errors surface as managed exceptions on the calling thread. Ownership is tracked with
 * swigCMemOwn: each Dispose shown here, whether called directly or from the finalizer, deletes the
 * native object only while that flag is set, then clears the flag and zeroes its handle. The three
 * overlay types form a chain under RefCountedObject, with each constructor handing an upcast
 * pointer to its base and each Dispose calling its base after releasing its own handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

/// <summary>
/// Holds one native OpenGLInfo pointer; it has no managed base class, so it declares its own
/// ownership flag and its Dispose ends the release chain.
/// </summary>
public class OpenGLInfo : IDisposable {
  /// <summary>
  /// True while this wrapper is responsible for deleting the native object; protected, so
  /// subclasses can read and clear it.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// HandleRef pairs the pointer with this wrapper, keeping the wrapper reachable for the duration
  /// of each native call it is passed to, so the finalizer cannot delete the native object
  /// mid-call.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Adopts an existing native pointer; cMemoryOwn true makes this wrapper delete it on Dispose,
  /// false leaves deletion to whoever else holds it.
  /// </summary>
  public OpenGLInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls the handle to pass; a null wrapper maps to a zero handle rather than
  /// throwing, so null arguments reach the native side as zero pointers.
  /// </summary>
  public static HandleRef getCPtr(OpenGLInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path for wrappers never disposed explicitly; it runs the same Dispose, so native
  /// memory is still released when the owning flag is set.
  /// </summary>
  ~OpenGLInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes Dispose calls on the same object, so the flag test and the native delete
    // happen at most once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete so a re-entrant or later Dispose cannot delete the same
          // native object twice.
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_OpenGLInfo(swigCPtr);
        }
        // Zeroing the handle makes later getCPtr calls return a zero pointer instead of one to
        // freed memory.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
                // Once disposed there is nothing left for the finalizer to do, so the object is
                // removed from the finalization queue.
                GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native object owned by this wrapper; the pending-exception check runs only after
  /// the chained constructor has stored the pointer.
  /// </summary>
  public OpenGLInfo() : this(SytavelVisualization_modulePINVOKE.new_OpenGLInfo__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each Str is passed by its native pointer, so a null Str reaches the native constructor as a
  /// zero pointer.
  /// </summary>
  public OpenGLInfo(Str version, Str vendor, Str renderer, Str backendDetails) : this(SytavelVisualization_modulePINVOKE.new_OpenGLInfo__SWIG_1(Str.getCPtr(version), Str.getCPtr(vendor), Str.getCPtr(renderer), Str.getCPtr(backendDetails)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copy constructor: the native side builds the new object from other's pointer and this wrapper
  /// owns the result, while other's managed fields are left as they were.
  /// </summary>
  public OpenGLInfo(OpenGLInfo other) : this(SytavelVisualization_modulePINVOKE.new_OpenGLInfo__SWIG_2(OpenGLInfo.getCPtr(other)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each string accessor wraps the returned native Str with ownership set, so the caller's Str
  /// wrapper is responsible for releasing that returned string.
  /// </summary>
  public Str version() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OpenGLInfo_version(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str vendor() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OpenGLInfo_vendor(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str renderer() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OpenGLInfo_renderer(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str backendDetails() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OpenGLInfo_backendDetails(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}


/// <summary>
/// Wraps a native overlay holding OverlayItem entries, each placed by a LayoutCorner and
/// LayoutDirection; items are addressed either by wrapper or by the index that itemIndex reports.
/// </summary>
public class Overlay : RefCountedObject {
  /// <summary>
  /// Kept as the Overlay-typed pointer for this class's native calls, while the base stores the
  /// separately upcast pointer, so each level passes the pointer of its own native type.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast runs before this body, so the base is initialized with the RefCountedObject view of
  /// the same native object.
  /// </summary>
  public Overlay(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.Overlay_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Overlay obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Overlay() {
    Dispose();
  }

  /// <summary>
  /// swigCMemOwn here is the field inherited from RefCountedObject; clearing it before base.Dispose
  /// means the base sees the object as no longer owned once this level has deleted it.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Overlay(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
                GC.SuppressFinalize(this);
      // Called inside the lock after this level's handle is zeroed, so the base releases its
      // handle last.
      base.Dispose();
    }
  }

  /// <summary>
  /// Looks up the item's position by wrapper; a null item is passed as a zero pointer and the index
  /// returned in that case is decided natively.
  /// </summary>
  public uint itemIndex(OverlayItem overlayItem) {
    uint ret = SytavelVisualization_modulePINVOKE.Overlay_itemIndex(swigCPtr, OverlayItem.getCPtr(overlayItem));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The exception check comes before wrapping, so a failing lookup throws without creating a
  /// wrapper; a zero pointer returns null.
  /// </summary>
  public OverlayItem item(uint itemIndex) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.Overlay_item(swigCPtr, itemIndex);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    OverlayItem ret = (cPtr == IntPtr.Zero) ? null : new OverlayItem(cPtr, true);
    // The new wrapper owns its pointer, and addRef is called on it before returning; a null result
    // skips the call.
    if( ret != null ) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The native int is cast straight to the enum without validation: 0 gives TOP_LEFT, 3 gives
  /// BOTTOM_RIGHT, and any other value yields an unnamed LayoutCorner.
  /// </summary>
  public OverlayItem.LayoutCorner itemCorner(uint itemIndex) {
    OverlayItem.LayoutCorner ret = (OverlayItem.LayoutCorner)SytavelVisualization_modulePINVOKE.Overlay_itemCorner(swigCPtr, itemIndex);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same unchecked cast as itemCorner: 0 is HORIZONTAL, 1 VERTICAL, 2 ABSOLUTE_POSITION.
  /// </summary>
  public OverlayItem.LayoutDirection itemDirection(uint itemIndex) {
    OverlayItem.LayoutDirection ret = (OverlayItem.LayoutDirection)SytavelVisualization_modulePINVOKE.Overlay_itemDirection(swigCPtr, itemIndex);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both coordinates are written by the native call through out parameters, so they are assigned
  /// even when the following check throws.
  /// </summary>
  public void itemPosition(uint itemIndex, out int x, out int y) {
    SytavelVisualization_modulePINVOKE.Overlay_itemPosition(swigCPtr, itemIndex, out x, out y);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Enums travel as their declared ordinal; for example BOTTOM_LEFT with VERTICAL sends 2 and 1.
  /// </summary>
  public void addItem(OverlayItem overlayItem, OverlayItem.LayoutCorner corner, OverlayItem.LayoutDirection direction) {
    SytavelVisualization_modulePINVOKE.Overlay_addItem(swigCPtr, OverlayItem.getCPtr(overlayItem), (int)corner, (int)direction);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeItem(OverlayItem overlayItem) {
    SytavelVisualization_modulePINVOKE.Overlay_removeItem(swigCPtr, OverlayItem.getCPtr(overlayItem));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllItems() {
    SytavelVisualization_modulePINVOKE.Overlay_removeAllItems(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Width and height are unsigned, so negative sizes cannot be passed;
  /// clearOverlayItemOverrideSize is the matching call that removes the override for the same item.
  /// </summary>
  public void setOverlayItemOverrideSize(OverlayItem overlayItem, uint width, uint height) {
    SytavelVisualization_modulePINVOKE.Overlay_setOverlayItemOverrideSize(swigCPtr, OverlayItem.getCPtr(overlayItem), width, height);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearOverlayItemOverrideSize(OverlayItem overlayItem) {
    SytavelVisualization_modulePINVOKE.Overlay_clearOverlayItemOverrideSize(swigCPtr, OverlayItem.getCPtr(overlayItem));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native hit test yields a zero pointer, otherwise an owning wrapper with
  /// addRef called, as in item.
  /// </summary>
  public OverlayItem itemFromWindowCoordinates(int x, int y) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.Overlay_itemFromWindowCoordinates(swigCPtr, x, y);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    OverlayItem ret = (cPtr == IntPtr.Zero) ? null : new OverlayItem(cPtr, true);
    if( ret != null ) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Read and written as a uint through this getter and setMaximumHeightAutomaticLayout below;
  /// nothing is stored on the managed side.
  /// </summary>
  public uint maximumHeightAutomaticLayout() {
    uint ret = SytavelVisualization_modulePINVOKE.Overlay_maximumHeightAutomaticLayout(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setMaximumHeightAutomaticLayout(uint heightInPixels) {
    SytavelVisualization_modulePINVOKE.Overlay_setMaximumHeightAutomaticLayout(swigCPtr, heightInPixels);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sets corner and direction together; they are read back separately through
  /// ModelItemsLayoutCorner and ModelItemsLayoutDirection, which have no setters.
  /// </summary>
  public void setModelItemsLayout(OverlayItem.LayoutCorner corner, OverlayItem.LayoutDirection direction) {
    SytavelVisualization_modulePINVOKE.Overlay_setModelItemsLayout(swigCPtr, (int)corner, (int)direction);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Read-only; every read goes to the native side, so the count reflects addItem, removeItem and
  /// removeAllItems calls made since.
  /// </summary>
  public uint ItemCount {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.Overlay_ItemCount_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Each accessor is a separate native call with its own pending-exception check; no value is
  /// cached in the wrapper.
  /// </summary>
  public bool AutomaticLayoutOfModelItems {
    set {
      SytavelVisualization_modulePINVOKE.Overlay_AutomaticLayoutOfModelItems_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.Overlay_AutomaticLayoutOfModelItems_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool DisableModelItems {
    set {
      SytavelVisualization_modulePINVOKE.Overlay_DisableModelItems_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.Overlay_DisableModelItems_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public OverlayItem.LayoutCorner ModelItemsLayoutCorner {
    get {
      OverlayItem.LayoutCorner ret = (OverlayItem.LayoutCorner)SytavelVisualization_modulePINVOKE.Overlay_ModelItemsLayoutCorner_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public OverlayItem.LayoutDirection ModelItemsLayoutDirection {
    get {
      OverlayItem.LayoutDirection ret = (OverlayItem.LayoutDirection)SytavelVisualization_modulePINVOKE.Overlay_ModelItemsLayoutDirection_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool ShowDebugInfo {
    set {
      SytavelVisualization_modulePINVOKE.Overlay_ShowDebugInfo_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.Overlay_ShowDebugInfo_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}


/// <summary>
/// Base wrapper for items placed in an Overlay; its nested LayoutCorner and LayoutDirection enums
/// are the types Overlay uses for placement.
/// </summary>
public class OverlayItem : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// Subclasses such as OverlayAxisCross pass an already upcast pointer here, which is upcast once
  /// more for RefCountedObject.
  /// </summary>
  public OverlayItem(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayItem_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OverlayItem() {
    Dispose();
  }

  /// <summary>
  /// When a subclass Dispose has already deleted the object, swigCMemOwn is false here, so this
  /// level only zeroes its handle before calling its base.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_OverlayItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
                GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Virtual so that a call through an OverlayItem reference to an OverlayAxisCross reaches that
  /// class's own native setSize entry.
  /// </summary>
  public virtual void setSize(uint width, uint height) {
    SytavelVisualization_modulePINVOKE.OverlayItem_setSize(swigCPtr, width, height);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Position is signed, unlike the unsigned size; AbsolutePositionX and AbsolutePositionY read it
  /// back from the native object.
  /// </summary>
  public void setAbsolutePosition(int x, int y) {
    SytavelVisualization_modulePINVOKE.OverlayItem_setAbsolutePosition(swigCPtr, x, y);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint Width {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.OverlayItem_Width_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint Height {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.OverlayItem_Height_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool Visible {
    set {
      SytavelVisualization_modulePINVOKE.OverlayItem_Visible_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.OverlayItem_Visible_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int AbsolutePositionX {
    get {
      int ret = SytavelVisualization_modulePINVOKE.OverlayItem_AbsolutePositionX_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int AbsolutePositionY {
    get {
      int ret = SytavelVisualization_modulePINVOKE.OverlayItem_AbsolutePositionY_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Values follow declaration order from 0, and that integer is what is exchanged with the native
  /// side.
  /// </summary>
  public enum LayoutCorner {
    TOP_LEFT,
    TOP_RIGHT,
    BOTTOM_LEFT,
    BOTTOM_RIGHT
  }

  /// <summary>
  /// ABSOLUTE_POSITION is 2; HORIZONTAL and VERTICAL are 0 and 1.
  /// </summary>
  public enum LayoutDirection {
    HORIZONTAL,
    VERTICAL,
    ABSOLUTE_POSITION
  }

}


/// <summary>
/// Axis-cross overlay item built from a Camera and a Font, with three axis labels, a text colour
/// and a label visibility flag.
/// </summary>
public class OverlayAxisCross : OverlayItem {
  private HandleRef swigCPtr;

  /// <summary>
  /// Upcasts to the OverlayItem pointer, which OverlayItem upcasts again, so three HandleRefs along
  /// the chain refer to the one native object.
  /// </summary>
  public OverlayAxisCross(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayAxisCross_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayAxisCross obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~OverlayAxisCross() {
    Dispose();
  }

  /// <summary>
  /// Deletes through this class's own native entry first; OverlayItem.Dispose then finds
  /// swigCMemOwn cleared and only zeroes its handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_OverlayAxisCross(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
                GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Camera and Font are passed by pointer; null for either reaches the native constructor as a
  /// zero pointer, and this wrapper owns the created object.
  /// </summary>
  public OverlayAxisCross(Camera camera, Font font) : this(SytavelVisualization_modulePINVOKE.new_OverlayAxisCross(Camera.getCPtr(camera), Font.getCPtr(font)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overrides OverlayItem.setSize to call the axis-cross native entry with this class's pointer.
  /// </summary>
  public override void setSize(uint width, uint height) {
    SytavelVisualization_modulePINVOKE.OverlayAxisCross_setSize(swigCPtr, width, height);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Label getters return owning Str wrappers, the same way OpenGLInfo's string accessors do.
  /// </summary>
  public Str xAxisLabel() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OverlayAxisCross_xAxisLabel(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str yAxisLabel() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OverlayAxisCross_yAxisLabel(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str zAxisLabel() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.OverlayAxisCross_zAxisLabel(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sets all three labels in one native call; to change one label, read the other two back with
  /// the getters and pass them unchanged.
  /// </summary>
  public void setAxisLabels(Str xLabel, Str yLabel, Str zlabel) {
    SytavelVisualization_modulePINVOKE.OverlayAxisCross_setAxisLabels(swigCPtr, Str.getCPtr(xLabel), Str.getCPtr(yLabel), Str.getCPtr(zlabel));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Produces an OverlayAxisCross wrapper over the native result for the given OverlayItem; a zero
  /// result gives null, a non-null one is an owning wrapper with addRef called.
  /// </summary>
  public static OverlayAxisCross castFromBaseClass(OverlayItem baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayAxisCross_castFromBaseClass(OverlayItem.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    OverlayAxisCross ret = (cPtr == IntPtr.Zero) ? null : new OverlayAxisCross(cPtr, true);
    if( ret != null ) ret.addRef();
    return ret;
  }

  public Color3f TextColor {
    set {
      // The colour is passed by pointer for this call only; the setter stores no reference to the
      // Color3f wrapper.
      SytavelVisualization_modulePINVOKE.OverlayAxisCross_TextColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayAxisCross_TextColor_get(swigCPtr);
      // The getter returns a non-owning Color3f wrapper over the member, or null for a zero pointer.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
      // The wrapper is built before this check, but being non-owning it releases nothing if the
      // check throws.
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Plain flag forwarded to the native object on every get and set.
  /// </summary>
  public bool AlwaysShowLabels {
    set {
      SytavelVisualization_modulePINVOKE.OverlayAxisCross_AlwaysShowLabels_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.OverlayAxisCross_AlwaysShowLabels_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
