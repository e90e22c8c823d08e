/*
 * Represents one arrow placed at a position and pointing along a direction, whose length is given
 * in pixels, together with its colour and subdivision count. The constructors create and own a
 * native object, and castFromBaseClass views an existing MarkupPart as this type. Each property
 * passes swigCPtr to a native getter or setter and then rethrows any SWIGPendingException. Dispose
 * deletes the native object through this class's own function when owned, then chains to
 * MarkupPart.Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class MarkupPartFixedSizeArrow : MarkupPart {
  /// <summary>
  /// Holds the pointer in this class's form; the base keeps the form produced by
  /// MarkupPartFixedSizeArrow_SWIGUpcast.
  /// </summary>
  private HandleRef swigCPtr;

  public MarkupPartFixedSizeArrow(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupPartFixedSizeArrow obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupPartFixedSizeArrow() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Because the inherited ownership flag is cleared before the delete, the later base.Dispose
      // only zeroes the base handle and frees nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartFixedSizeArrow(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }


  /// <summary>
  /// Owns the new native object. The pending check follows the chained constructor, so a thrown
  /// exception leaves a constructed wrapper for the finalizer.
  /// </summary>
  public MarkupPartFixedSizeArrow() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartFixedSizeArrow__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Vector and colour arguments go by handle, so a null one reaches the native constructor as a
  /// null pointer. The length is a double in pixels.
  /// </summary>
  public MarkupPartFixedSizeArrow(Vec3d position, Vec3d direction, double lengthInPixels, Color3f color) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartFixedSizeArrow__SWIG_1(Vec3d.getCPtr(position), Vec3d.getCPtr(direction), lengthInPixels, Color3f.getCPtr(color)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static MarkupPartFixedSizeArrow castFromBaseClass(MarkupPart baseClass) {
    // A zero pointer from the native cast, including one for a null baseClass, makes the method
    // return null.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartFixedSizeArrow ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartFixedSizeArrow(cPtr, true);
    // The returned wrapper is created as owner and is released separately from baseClass, so it
    // takes its own reference with addRef.
    if (ret != null) {ret.addRef();}
    return ret;
  }

  public Vec3d Position {
    set {
      // A null vector is passed as a zero handle.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_Position_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_Position_get(swigCPtr);
      // Each read gives a new owning Vec3d wrapper, or null when the native side returns a zero
      // pointer.
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vec3d Direction {
    set {
      // Same handle passing as Position; the setter does not check or change the vector's length.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_Direction_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_Direction_get(swigCPtr);
      // Same wrapping as the Position getter.
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double LengthInPixels {
    set {
      // A double passed straight through, with no range check on this side.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_LengthInPixels_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_LengthInPixels_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f Color {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_Color_get(swigCPtr);
      // Each read yields a new owning Color3f wrapper, or null on a zero pointer.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Unsigned, so negative counts are ruled out by the type; other limits are not checked here.
  /// </summary>
  public uint NumberOfSubDivisions {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_NumberOfSubDivisions_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeArrow_NumberOfSubDivisions_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
