/*
 * Keeps a list of arrows, each a start and end position, drawn in one colour, and edits that list
 * by index through native calls. Instances come from the two constructors, from create for a
 * single arrow, or from castFromBaseClass to view a MarkupPart as this type. Every call passes
 * swigCPtr and then rethrows any SWIGPendingException. Dispose deletes the native object only when
 * this wrapper owns it, then hands over to MarkupPart.Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class MarkupPartArrows : MarkupPart {
  /// <summary>
  /// Separate from the MarkupPart field of the same name: this one holds the pointer in its arrows
  /// form, the base one holds the upcast form.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base is built from the pointer converted by MarkupPartArrows_SWIGUpcast, so both levels
  /// refer to the same native object.
  /// </summary>
  public MarkupPartArrows(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartArrows_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupPartArrows obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupPartArrows() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // The delete uses this class's own function, and the inherited ownership flag is cleared
      // first, so MarkupPart.Dispose sees it false and does not delete a second time.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartArrows(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }



  /// <summary>
  /// Example: a part holding three arrows prints "PartType: ARROWS - Arrow count=3". Building the
  /// string makes two native calls, one for Type and one for Count.
  /// </summary>
  public override string ToString() {
    return base.ToString() + " - Arrow count=" + Count;
  }

  /// <summary>
  /// The wrapper owns the new native object. The pending check runs after the chained constructor,
  /// so if it throws, the wrapper already exists and is released by its finalizer.
  /// </summary>
  public MarkupPartArrows() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartArrows__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same ownership and exception handling as the parameterless constructor, with the colour passed
  /// by handle.
  /// </summary>
  public MarkupPartArrows(Color3f color) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartArrows__SWIG_1(Color3f.getCPtr(color)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d startPosition(uint index) {
    // The result is wrapped as owner without a zero check, so every call gives a separate Vec3d.
    // The index is unsigned, so a negative value cannot be passed.
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.MarkupPartArrows_startPosition(swigCPtr, index), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d endPosition(uint index) {
    // Same wrapping as startPosition, reading the end point of the arrow at index.
    Vec3d ret = new Vec3d(SytavelVisualization_modulePINVOKE.MarkupPartArrows_endPosition(swigCPtr, index), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void add(Vec3d startPosition, Vec3d endPosition) {
    SytavelVisualization_modulePINVOKE.MarkupPartArrows_add__SWIG_0(swigCPtr, Vec3d.getCPtr(startPosition), Vec3d.getCPtr(endPosition));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Adds arrows from two position arrays in one native call rather than one call per arrow.
  /// </summary>
  public void add(Vec3dArr startPositions, Vec3dArr endPositions) {
    SytavelVisualization_modulePINVOKE.MarkupPartArrows_add__SWIG_1(swigCPtr, Vec3dArr.getCPtr(startPositions), Vec3dArr.getCPtr(endPositions));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overwrites both end points of an existing arrow at index, unlike add, which appends.
  /// </summary>
  public void set(uint index, Vec3d startPosition, Vec3d endPosition) {
    SytavelVisualization_modulePINVOKE.MarkupPartArrows_set(swigCPtr, index, Vec3d.getCPtr(startPosition), Vec3d.getCPtr(endPosition));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void remove(uint index) {
    SytavelVisualization_modulePINVOKE.MarkupPartArrows_remove(swigCPtr, index);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAll() {
    SytavelVisualization_modulePINVOKE.MarkupPartArrows_removeAll(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static MarkupPartArrows castFromBaseClass(MarkupPart baseClass) {
    // The cast is done natively on the MarkupPart handle. A zero result, including one for a null
    // baseClass, makes the method return null.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartArrows_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartArrows ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartArrows(cPtr, true);
    // The new wrapper is created as owner and releases independently of baseClass, so it takes its
    // own reference through addRef before being returned.
    if (ret != null) {ret.addRef();}
    return ret;
  }

  public static MarkupPartArrows create(Vec3d startPosition, Vec3d endPosition, Color3f color) {
    // Builds a one-arrow part natively and then follows the same wrap-and-addRef steps as
    // castFromBaseClass.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartArrows_create(Vec3d.getCPtr(startPosition), Vec3d.getCPtr(endPosition), Color3f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartArrows ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartArrows(cPtr, true);
    if (ret != null) {ret.addRef();}
    return ret;
  }

  public Color3f Color {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartArrows_Color_set(swigCPtr, Color3f.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartArrows_Color_get(swigCPtr);
      // Each read returns a new owning Color3f wrapper, or null on a zero pointer.
      Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint Count {
    get {
      // Unsigned count read from the native list, and the value ToString appends.
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartArrows_Count_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
