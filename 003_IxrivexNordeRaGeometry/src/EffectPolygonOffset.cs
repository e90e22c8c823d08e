namespace Ixrivex.NordeRa.Geometry {
	
using System;
using System.Runtime.InteropServices;


/// <summary>
/// A polygon offset effect
///
/// A polygon offset is used to slightly offset the depth-buffer value of the triangles in a part.
/// This technique allows for anti-aliased lines and anti-aliased edges on a part by adding a slight
/// bias when writing to the z-buffer.
/// </summary>
public class EffectPolygonOffset : Effect {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the upcast pointer, while swigCPtr keeps this type's own pointer for the calls
  /// below.
  /// </summary>
  public EffectPolygonOffset(IntPtr cPtr, bool cMemoryOwn) : base(TorveFen_modulePINVOKE.EffectPolygonOffset_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(EffectPolygonOffset obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

    ~EffectPolygonOffset() {
    Dispose();
  }
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_EffectPolygonOffset(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public EffectPolygonOffset() : this(TorveFen_modulePINVOKE.new_EffectPolygonOffset(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native cast returns a null pointer. A null baseClass is passed as a zero
  /// handle. A non-null result is an owning wrapper with its own reference from addRef.
  /// </summary>
  public static EffectPolygonOffset castFromBaseClass(Effect baseClass) {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectPolygonOffset_castFromBaseClass(Effect.getCPtr(baseClass));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectPolygonOffset ret = (cPtr == IntPtr.Zero) ? null : new EffectPolygonOffset(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Returns a new owning wrapper with its own reference, or null if the native clone returns a
  /// null pointer.
  /// </summary>
  public EffectPolygonOffset clone() {
    IntPtr cPtr = TorveFen_modulePINVOKE.EffectPolygonOffset_clone(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    EffectPolygonOffset ret = (cPtr == IntPtr.Zero) ? null : new EffectPolygonOffset(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

}

}
