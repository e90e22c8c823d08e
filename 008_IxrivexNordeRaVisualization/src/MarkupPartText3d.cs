/*
 * Wraps a native 3D text markup part. Managed code can use it to keep a list of text items, add,
 * replace, remove or read them by uint index, and set the font, text color, a label draw limit and
 * an eye lift factor. Each member passes the native pointer in swigCPtr to a matching
 * SytavelVisualization_modulePINVOKE function. It then checks SWIGPendingException and rethrows
 * any error the native side recorded. The MarkupPart base reaches the same native object through
 * an upcast pointer given at construction, so Dispose releases this class's pointer first and then
 * calls base.Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {
 using System;
 using System.Runtime.InteropServices;

public class MarkupPartText3d : MarkupPart {
  /// <summary>
  /// Native pointer typed as this class. It is kept apart from the base's pointer because the base
  /// receives the MarkupPartText3d_SWIGUpcast result, which need not be the same address.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object. Pass false for a pointer whose
  /// lifetime is governed elsewhere.
  /// </summary>
  public MarkupPartText3d(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartText3d_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupPartText3d obj) {
    // A null wrapper maps to a zero handle, so native calls given a null argument receive a null
    // pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~MarkupPartText3d() {
    Dispose();
  }

  public override void Dispose() {
    // The lock keeps a Dispose call on one thread and the finalizer from deleting the native
    // object twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so a repeated Dispose cannot call
          // delete_MarkupPartText3d again.
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartText3d(swigCPtr);
        }
        // The handle is reset whether or not the object was owned, so later calls on a disposed
        // wrapper pass a null pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Releases the base wrapper's own handle to the same native object, after this class's
      // pointer has been dropped.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native part that this wrapper owns. The pending-exception check runs only after
  /// the chained constructor has finished.
  /// </summary>
  public MarkupPartText3d() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartText3d(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Font font() {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartText3d_font(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // A null native result gives null. Otherwise the Font wrapper is marked as owner and addRef is
    // called on it before it is returned.
    Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public void setFont(Font labelFont) {
    SytavelVisualization_modulePINVOKE.MarkupPartText3d_setFont(swigCPtr, Font.getCPtr(labelFont));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public MarkupText3dItem textItem(uint index) {
    // The item is always wrapped as owning, with no zero check, so disposing the returned item
    // deletes the native object it points to.
    MarkupText3dItem ret = new MarkupText3dItem(SytavelVisualization_modulePINVOKE.MarkupPartText3d_textItem(swigCPtr, index), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint add(MarkupText3dItem item) {
    uint ret = SytavelVisualization_modulePINVOKE.MarkupPartText3d_add__SWIG_0(swigCPtr, MarkupText3dItem.getCPtr(item));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds the item on the native side from these values instead of from a MarkupText3dItem. It
  /// returns the native uint result unchanged.
  /// </summary>
  public uint add(Str text, Vec3d position, Vec3d directionVector, Vec3d upVector, double textHeight) {
    uint ret = SytavelVisualization_modulePINVOKE.MarkupPartText3d_add__SWIG_1(swigCPtr, Str.getCPtr(text), Vec3d.getCPtr(position), Vec3d.getCPtr(directionVector), Vec3d.getCPtr(upVector), textHeight);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set(uint index, MarkupText3dItem item) {
    SytavelVisualization_modulePINVOKE.MarkupPartText3d_set(swigCPtr, index, MarkupText3dItem.getCPtr(item));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void remove(uint index) {
    SytavelVisualization_modulePINVOKE.MarkupPartText3d_remove(swigCPtr, index);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAll() {
    SytavelVisualization_modulePINVOKE.MarkupPartText3d_removeAll(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static MarkupPartText3d castFromBaseClass(MarkupPart baseClass) {
    // Passing null sends a zero handle. If the native cast returns a null pointer, the method
    // returns null instead of a wrapper.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartText3d_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartText3d ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartText3d(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public static MarkupPartText3d create(Str text, Color3f color, Vec3d position, Vec3d directionVector, Vec3d upVector, double textHeight) {
    // A factory that sets text, color, placement and height in one native call. The new wrapper
    // owns the result and gets addRef, as in castFromBaseClass.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartText3d_create(Str.getCPtr(text), Color3f.getCPtr(color), Vec3d.getCPtr(position), Vec3d.getCPtr(directionVector), Vec3d.getCPtr(upVector), textHeight);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartText3d ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartText3d(cPtr, true);if (ret!=null){bool o = true;if (o) ret.addRef();}return ret;
  }

  public Color3f TextColor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartText3d_TextColor_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartText3d_TextColor_get(swigCPtr);
      // The getter wraps the returned color as owning, and it builds the wrapper before checking
      // for a pending native error.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint MaximumNumberOfLabelsToDraw {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartText3d_MaximumNumberOfLabelsToDraw_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartText3d_MaximumNumberOfLabelsToDraw_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public float EyeLiftFactor {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartText3d_EyeLiftFactor_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      float ret = SytavelVisualization_modulePINVOKE.MarkupPartText3d_EyeLiftFactor_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only. There is no managed cache, so every read asks the native object.
  /// </summary>
  public uint Count {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartText3d_Count_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
