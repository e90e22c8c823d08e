/*
 * Represents an image drawn at a position, whose longest edge is given in pixels. The constructors
 * create and own a native object, and castFromBaseClass views a MarkupPart as this type. Each
 * property passes swigCPtr to a native getter or setter and then rethrows any
 * SWIGPendingException. Dispose deletes the native object through this class's own function when
 * owned, then chains to MarkupPart.Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class MarkupPartFixedSizeGlyph : MarkupPart {
  /// <summary>
  /// Holds the pointer in this class's form, separate from the upcast pointer the base keeps.
  /// </summary>
  private HandleRef swigCPtr;

  public MarkupPartFixedSizeGlyph(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupPartFixedSizeGlyph obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupPartFixedSizeGlyph() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Clearing the inherited ownership flag first means the following base.Dispose does not
        // delete the same native object again.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPartFixedSizeGlyph(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }


  /// <summary>
  /// Owns the new native object. If the pending check throws, the wrapper already exists and is
  /// left to its finalizer.
  /// </summary>
  public MarkupPartFixedSizeGlyph() : this(SytavelVisualization_modulePINVOKE.new_MarkupPartFixedSizeGlyph__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The image and position go by handle, so null sends a null pointer. The longest edge is an
  /// unsigned pixel count.
  /// </summary>
  public MarkupPartFixedSizeGlyph(Image image, Vec3d position, uint pixelSizeLongestEdge) : this(SytavelVisualization_modulePINVOKE.new_MarkupPartFixedSizeGlyph__SWIG_1(Image.getCPtr(image), Vec3d.getCPtr(position), pixelSizeLongestEdge), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static MarkupPartFixedSizeGlyph castFromBaseClass(MarkupPart baseClass) {
    // A zero result from the native cast, including one for a null baseClass, makes the method
    // return null.
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_castFromBaseClass(MarkupPart.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupPartFixedSizeGlyph ret = (cPtr == IntPtr.Zero) ? null : new MarkupPartFixedSizeGlyph(cPtr, true);
    // The new wrapper owns its pointer and is released separately from baseClass, so it takes its
    // own reference through addRef.
    if (ret != null) {ret.addRef();}
    return ret;
  }

  public Image Image {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_Image_set(swigCPtr, Image.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_Image_get(swigCPtr);
      // Unlike the Vec3d getter below, this wrapper is created without ownership, so disposing the
      // returned Image never deletes the native image.
      Image ret = (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vec3d Position {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_Position_set(swigCPtr, Vec3d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_Position_get(swigCPtr);
      // Each read gives a new owning Vec3d wrapper, or null when the native side returns a zero
      // pointer.
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint PixelSizeLongestEdge {
    set {
      // Unsigned pixel size passed straight through, with no check on this side.
      SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupPartFixedSizeGlyph_PixelSizeLongestEdge_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
