/*
 * Wraps one native 3D text entry: its text, position, direction vector, up vector and text height.
 * MarkupPartText3d takes these items in add and set and returns them from textItem. Each property
 * reads or writes the native fields through SytavelVisualization_modulePINVOKE and rethrows any
 * error the native side left pending. Unlike the markup parts, this class has no base wrapper, so
 * swigCMemOwn is declared here.
 */
namespace Ixrivex.NordeRa.Visualization {
 using System;
 using System.Runtime.InteropServices;

public class MarkupText3dItem : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native item on Dispose.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer. cMemoryOwn false leaves deletion to whoever owns the native item.
  /// </summary>
  public MarkupText3dItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupText3dItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupText3dItem() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps an explicit Dispose and the finalizer from racing. Clearing ownership and
    // then the handle makes repeat calls do nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupText3dItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Str Text {
    set {
      SytavelVisualization_modulePINVOKE.MarkupText3dItem_Text_set(swigCPtr, Str.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupText3dItem_Text_get(swigCPtr);
      // The Str wrapper is created with cMemoryOwn false, so disposing it deletes nothing.
      // Position, DirectionVector and UpVector wrap their results the same way.
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, false);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vec3d Position {
    set {
      // A null value is passed to the native setter as a zero handle.
      SytavelVisualization_modulePINVOKE.MarkupText3dItem_Position_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupText3dItem_Position_get(swigCPtr);
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vec3d DirectionVector {
    set {
      SytavelVisualization_modulePINVOKE.MarkupText3dItem_DirectionVector_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupText3dItem_DirectionVector_get(swigCPtr);
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vec3d UpVector {
    set {
      SytavelVisualization_modulePINVOKE.MarkupText3dItem_UpVector_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupText3dItem_UpVector_get(swigCPtr);
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, false);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double TextHeight {
    set {
      SytavelVisualization_modulePINVOKE.MarkupText3dItem_TextHeight_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelVisualization_modulePINVOKE.MarkupText3dItem_TextHeight_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new native item that this wrapper owns and will delete on Dispose.
  /// </summary>
  public MarkupText3dItem() : this(SytavelVisualization_modulePINVOKE.new_MarkupText3dItem(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
