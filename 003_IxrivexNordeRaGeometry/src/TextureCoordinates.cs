namespace Ixrivex.NordeRa.Geometry {
	
using System;
using System.Runtime.InteropServices;


/// <summary>
/// For a triangle mesh, specifies texture-coordinates for each vertex via the class Vec2fArr
///
/// These coordinates are normalized into [0, 1], and they are interpolated across the parts
/// intersection with the triangle edges. The stored texture coordinates use the convension where
/// the (0, 0) corresponds to the upper left corner of the texture.
///
/// The number of texture coordinates is expected to correspond to the number of triangle vertices.
/// </summary>
public class TextureCoordinates : RefCountedObject {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer. Calls specific to this type must use swigCPtr, which keeps
  /// the pointer it was given.
  /// </summary>
  public TextureCoordinates(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.TextureCoordinates_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(TextureCoordinates obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

    ~TextureCoordinates() {
    Dispose();
  }
  /// <summary>
  /// A second call, including the one from the finalizer, finds a zero handle and skips the native
  /// delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_TextureCoordinates(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public TextureCoordinates() : this(TorveFen_modulePINVOKE.new_TextureCoordinates__SWIG_0(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null coordinates array reaches the native constructor as a null pointer.
  /// </summary>
  public TextureCoordinates(Vec2fArr coordinates) : this(TorveFen_modulePINVOKE.new_TextureCoordinates__SWIG_1(Vec2fArr.getCPtr(coordinates)), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call wraps the returned native array in a new Vec2fArr that owns it and deletes it on
  /// disposal.
  /// </summary>
  public Vec2fArr coordinates() {
    Vec2fArr ret = new Vec2fArr(TorveFen_modulePINVOKE.TextureCoordinates_coordinates(swigCPtr), true);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setCoordinates(Vec2fArr coordinates) {
    TorveFen_modulePINVOKE.TextureCoordinates_setCoordinates(swigCPtr, Vec2fArr.getCPtr(coordinates));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
