/*
 * Wraps a markup part: the default constructor creates and owns a native part, disposal deletes it
 * when owned, and Transformation pushes a Mat4d matrix to the native side.
 */
namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A part of a markup model (labels, lines, glyphs drawn over the model), placed by its transformation.
/// </summary>
public class MarkupPart : RefCountedObject {
  private HandleRef swigCPtr;

  public MarkupPart(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.MarkupPart_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Owns the new native part; any native error raised during creation is thrown after the wrapper
  /// already exists.
  /// </summary>
  public MarkupPart() : this(visPINVOKE.new_MarkupPart(), true) {
    if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
  }

  public static HandleRef getCPtr(MarkupPart obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          visPINVOKE.delete_MarkupPart(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Set-only, so the matrix cannot be read back through this wrapper, and a null value is passed
  /// as a zero handle.
  /// </summary>
  public Mat4d Transformation {
    set {
      visPINVOKE.MarkupPart_Transformation_set(swigCPtr, Mat4d.getCPtr(value));
      if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
    }
  }
}

}
