/*
 * Wraps a native markup part behind a managed handle so callers can read its type, bounding box
 * and visibility, and set its priority and transformation. Each accessor passes swigCPtr to a
 * SytavelVisualization_modulePINVOKE function and then checks SWIGPendingException, so a failure
 * on the native side surfaces as a managed exception right after that call. Derived part classes
 * hand their upcast pointer to this constructor, keep their own pointer, and chain their Dispose
 * down to this one.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class MarkupPart : RefCountedObject {
  /// <summary>
  /// Pointer to the native object at this class's level; Dispose replaces it with a zero handle, so
  /// any later call sends a null pointer.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer upcast to its own type, while this class keeps cPtr as given;
  /// cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  public MarkupPart(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupPart_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupPart obj) {
    // A null wrapper maps to a zero handle, so passing null into a native call sends a null
    // pointer instead of failing here with a NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Covers wrappers that were never disposed, running the same release path when the collector
  /// finalizes them.
  /// </summary>
  ~MarkupPart() {
    Dispose();
  }


  /// <summary>
  /// The members take the implicit values 0 to 9 in declaration order, and the Type getter casts
  /// the native integer to this enum without range checks.
  /// </summary>
  public enum PartType {
    LABELS,
    TEXTS_3D,
    TRIANGLES,
    INSTANCED_GEOMETRY,
    LINES,
    POINTS,
    ARROWS,
    FIXED_SIZE_ARROW,
    FIXED_SIZE_SPHERE,
    FIXED_SIZE_IMAGE_GLYPH
  }

  public override void Dispose() {
    // The lock on the instance keeps concurrent Dispose calls on the same wrapper from both
    // reaching the delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is inherited and cleared before deleting, so a repeated Dispose skips
        // the delete. When a derived Dispose calls in here, it has already cleared the flag, and
        // only this level's handle is zeroed.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupPart(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Once the native side is released the finalizer has nothing left to do, so it is suppressed
      // before the base releases its own state.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

        /// <summary>
        /// Example: a native type of 2 casts to TRIANGLES and returns "PartType: TRIANGLES", while
        /// an integer outside 0 to 9 falls to "Unknown type". An exception from the Type getter
        /// propagates out of ToString.
        /// </summary>
        public override string ToString()
        {            
            switch (Type)
            {
                case MarkupPart.PartType.LABELS: return "PartType: LABELS";
                case MarkupPart.PartType.TEXTS_3D: return "PartType: TEXTS_3D";
                case MarkupPart.PartType.TRIANGLES: return "PartType: TRIANGLES";
                case MarkupPart.PartType.INSTANCED_GEOMETRY: return "PartType: INSTANCED_GEOMETRY";
                case MarkupPart.PartType.LINES: return "PartType: LINES";
                case MarkupPart.PartType.POINTS: return "PartType: POINTS";
                case MarkupPart.PartType.ARROWS: return "PartType: ARROWS";
                case MarkupPart.PartType.FIXED_SIZE_ARROW: return "PartType: FIXED_SIZE_ARROW";
                case MarkupPart.PartType.FIXED_SIZE_SPHERE: return "PartType: FIXED_SIZE_SPHERE";
                case MarkupPart.PartType.FIXED_SIZE_IMAGE_GLYPH: return "PartType: FIXED_SIZE_IMAGE_GLYPH";
                default: return "Unknown type";
            }            
        }

  public bool visible() {
    bool ret = SytavelVisualization_modulePINVOKE.MarkupPart_visible(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setVisible(bool visible) {
    SytavelVisualization_modulePINVOKE.MarkupPart_setVisible(swigCPtr, visible);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public MarkupPart.PartType Type {
    get {
      MarkupPart.PartType ret = (MarkupPart.PartType)SytavelVisualization_modulePINVOKE.MarkupPart_Type_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoundingBox BoundingBox {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPart_BoundingBox_get(swigCPtr);
      // The box wrapper is created as owner, so disposing it deletes its native object; a zero
      // pointer from the native side gives null.
      BoundingBox ret = (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public int Priority {
    set {
      SytavelVisualization_modulePINVOKE.MarkupPart_Priority_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = SytavelVisualization_modulePINVOKE.MarkupPart_Priority_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Mat4d Transformation {
    set {
      // Passing a null matrix sends a zero handle, as getCPtr does for any null wrapper.
      SytavelVisualization_modulePINVOKE.MarkupPart_Transformation_set(swigCPtr, Mat4d.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupPart_Transformation_get(swigCPtr);
      // Each read yields a new owning Mat4d wrapper, or null when the native side returns a zero
      // pointer.
      Mat4d ret = (cPtr == IntPtr.Zero) ? null : new Mat4d(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
}
}
