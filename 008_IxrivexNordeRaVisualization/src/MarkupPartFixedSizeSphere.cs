/*
 * Represents a sphere at a centre position whose radius is given in pixels, drawn in one colour
 * with a chosen number of subdivisions. The constructors create and own a native object, and
 * castFromBaseClass views a MarkupPart as this type. Each property passes swigCPtr to a native
 * getter or setter and then rethrows any SWIGPendingException. Dispose deletes the native object
 * through this class's own function when owned, then chains to MarkupPart.Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class MarkupPartFixedSizeSphere : MarkupPart {
  /// <summary>
  /// Holds the pointer in this class's form; the base keeps the form produced by
  /// MarkupPartFixedSizeSphere_SWIGUpcast.
  /// </summary>
  private HandleRef swigCPtr;

  public MarkupPartFixedSizeSphere(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupPartFixedSizeSphere obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupPartFixedSizeSphere() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The inherited ownership flag is cleared before the delete, so the later base.Dispose
        // finds it false and only zeroes the base handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartFixedSizeSphere(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }


  /// <summary>
  /// Owns the new native object. A pending exception is thrown only after the chained constructor
  /// has built the wrapper, which is then left to its finalizer.
  /// </summary>
  public MarkupPartFixedSizeSphere() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartFixedSizeSphere__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Position and colour go by handle, so a null one reaches the native constructor as a null
  /// pointer. The radius is a double in pixels and the subdivision count is unsigned.
  /// </summary>
  public MarkupPartFixedSizeSphere(Vec3d centerPosition, Color3f color, double radiusInPixels, uint numSubDivisions) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartFixedSizeSphere__SWIG_1(Vec3d.getCPtr(centerPosition), Color3f.getCPtr(color), radiusInPixels, numSubDivisions), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static MarkupPartFixedSizeSphere castFromBaseClass(MarkupPart baseClass) {
    // A zero pointer from the native cast, including one for a null baseClass, makes the method
    // return null.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartFixedSizeSphere ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartFixedSizeSphere(cPtr, true);
    // The returned wrapper is created as owner and is released independently of baseClass, so it
    // takes its own reference with addRef.
    if (ret != null) {ret.addRef();}
    return ret;
  }

  public Vec3d CenterPosition {
    set {
      // A null vector is passed as a zero handle.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_CenterPosition_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_CenterPosition_get(swigCPtr);
      // Each read gives a new owning Vec3d wrapper, or null when the native side returns a zero
      // pointer.
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Color3f Color {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_Color_get(swigCPtr);
      // Same wrapping as CenterPosition: a new owning Color3f, or null on a zero pointer.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double RadiusInPixels {
    set {
      // A double passed straight through, with no range check on this side.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_RadiusInPixels_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_RadiusInPixels_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint NumberOfSubDivisions {
    set {
      // Unsigned, so negative values are impossible by type; any other limits are not enforced
      // here.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_NumberOfSubDivisions_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeSphere_NumberOfSubDivisions_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
