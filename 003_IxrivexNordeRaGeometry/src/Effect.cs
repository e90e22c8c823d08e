/*
 * Base wrapper for native render effects that adds an effect-type query on top of
 * RefCountedObject. Effect subclasses extend its owned-pointer Dispose chain, and each level
 * deletes its own pointer before handing on to the next.
 */
namespace Ixrivex.NordeRa.Geometry {
using System;
using System.Runtime.InteropServices;

public class Effect : RefCountedObject {
  private System.Runtime.InteropServices.HandleRef swigCPtr;

  public Effect(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.Effect_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  public static System.Runtime.InteropServices.HandleRef getCPtr(Effect obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Effect() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_Effect(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The native call returns an integer that is cast straight to Type, so the result depends on the
  /// declaration order of the enum.
  /// </summary>
  public Effect.Type EffectType {
    get {
      Effect.Type ret = (Effect.Type)TorveFen_modulePINVOKE.Effect_EffectType_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Members take implicit values counting from 0: COLOR is 0, TEXTURE is 4 and POINT_SIZE is 10.
  /// Inserting or reordering members shifts every later value and breaks the cast in EffectType.
  /// </summary>
  public enum Type {
    COLOR,
    OPACITY,
    FRONT_AND_BACK_COLOR,
    FRONT_AND_BACK_OPACITY,
    TEXTURE,
    EYE_LIFT,
    POLYGON_OFFSET,
    HALO,
    LIGHTING,
    LINE_WIDTH,
    POINT_SIZE
  }

}

}
