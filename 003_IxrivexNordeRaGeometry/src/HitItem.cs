/*
 * Wraps a native hit record that GeometryModel.rayIntersect takes as a parameter. The record holds
 * an intersection point, an item index and a Part, each read and written through
 * TorveFen_modulePINVOKE, with any pending native exception rethrown after every call. A HitItem
 * built with the parameterless constructor owns its native object, and Dispose or the finalizer
 * deletes it once.
 */
namespace Ixrivex.NordeRa.Geometry {

using System;
using System.Runtime.InteropServices;

public class HitItem : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public HitItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(HitItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~HitItem() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Zeroing the handle after the optional delete makes every later Dispose call, including the
      // finalizer's, do nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TorveFen_modulePINVOKE.delete_HitItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Vec3d IntersectionPoint {
    set {
      TorveFen_modulePINVOKE.HitItem_IntersectionPoint_set(swigCPtr, Vec3d.getCPtr(value));
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Each read returns a new Vec3d wrapper created with ownership true; a null native pointer
      // yields null.
      IntPtr cPtr = TorveFen_modulePINVOKE.HitItem_IntersectionPoint_get(swigCPtr);
      Vec3d ret = (cPtr == IntPtr.Zero) ? null : new Vec3d(cPtr, true);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ItemIndex {
    set {
      TorveFen_modulePINVOKE.HitItem_ItemIndex_set(swigCPtr, value);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = TorveFen_modulePINVOKE.HitItem_ItemIndex_get(swigCPtr);
      if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public override string ToString() {
    // Reads IntersectionPoint three times, so each call makes three native round trips and builds
    // three Vec3d wrappers. Example output: "intersectionPoint=1, 2, 3 - Item index=0".
    return "intersectionPoint=" + IntersectionPoint.X + ", " + IntersectionPoint.Y + ", " + IntersectionPoint.Z + " - Item index=" + ItemIndex;
  }
  public HitItem() : this(TorveFen_modulePINVOKE.new_HitItem(), true) {
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Part part() {
    // A null native pointer yields null; otherwise the Part wrapper is created as owning and
    // addRef is called on it.
    IntPtr cPtr = TorveFen_modulePINVOKE.HitItem_part(swigCPtr);
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
    Part ret = (cPtr == IntPtr.Zero) ? null : new Part(cPtr, true);
    if (ret != null) {
      bool weakRef = false;
      if (!weakRef) {
        ret.addRef();
      }
    }
    return ret;
  }

  public void setPart(Part part) {
    // Passing null sends a null pointer to native code through Part.getCPtr.
    TorveFen_modulePINVOKE.HitItem_setPart(swigCPtr, Part.getCPtr(part));
    if (TorveFen_modulePINVOKE.SWIGPendingException.Pending) throw TorveFen_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
