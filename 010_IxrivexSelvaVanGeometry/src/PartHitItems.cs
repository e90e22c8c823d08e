/*
 * Wraps one native PartHitItems record. It exposes the hit part and several index arrays, which
 * come back as non-owning SizeTArr views. The wrapper owns its native object when it is built by
 * the parameterless or copy constructor, or when a caller passes cMemoryOwn as true. Dispose or
 * the finalizer deletes the native object only in that owning case. Every native call is followed
 * by a check that rethrows an exception the native side left pending.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.Geometry {
/**
* This is a wrapper class around PartHitItems, Check more comments for PartPtrArr
*/
public class PartHitItems : IDisposable {
	private HandleRef swigCPtr;
	protected bool swigCMemOwn;

	public PartHitItems(IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		// HandleRef ties the wrapper to the pointer, so the garbage collector cannot reclaim this
		// object while a native call that uses the handle is still running.
		swigCPtr = new HandleRef(this, cPtr);
	}

	public static HandleRef getCPtr(PartHitItems obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~PartHitItems() {
		// The finalizer runs only when Dispose() was never called, because Dispose() suppresses
		// finalization.
		Dispose(false);
	}

	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		lock(this) {
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					geoPINVOKE.delete_PartHitItems(swigCPtr);
				}
				// Once the handle is zeroed, a second Dispose finds nothing to do, and later
				// native calls receive a zero pointer.
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
		}
	}

	public PartHitItems() : this(geoPINVOKE.new_PartHitItems__SWIG_0(), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	/// <summary>
	/// The new native object is owned by this wrapper. A null other is passed as a zero handle.
	/// </summary>
	public PartHitItems(PartHitItems other) : this(geoPINVOKE.new_PartHitItems__SWIG_1(PartHitItems.getCPtr(other)), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public Part part() {
		IntPtr cPtr = geoPINVOKE.PartHitItems_part(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		Part ret = null;
		if (cPtr != IntPtr.Zero) {
			// Unlike the index arrays, the part is wrapped as owning, and addRef is then called on
			// the new wrapper.
			ret = new Part(cPtr, true);
			ret.addRef();
		}
		return ret;
	}

	public SizeTArr vertexIndexArr() {
		// There is no zero-pointer check here, so a wrapper is returned even for a zero pointer,
		// unlike ItemIndexArr.
		SizeTArr ret = new SizeTArr(geoPINVOKE.PartHitItems_vertexIndexArr(swigCPtr), false);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public SizeTArr polylineSubIndexArr() {
		SizeTArr ret = new SizeTArr(geoPINVOKE.PartHitItems_polylineSubIndexArr(swigCPtr), false);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	/// <summary>
	/// Like vertexIndexArr and polylineSubIndexArr, this result is a non-owning view. Each get
	/// creates a new wrapper, and a zero pointer gives null.
	/// </summary>
	public SizeTArr ItemIndexArr {
		get {
			IntPtr cPtr = geoPINVOKE.PartHitItems_ItemIndexArr_get(swigCPtr);
			SizeTArr ret = (cPtr == IntPtr.Zero) ? null : new SizeTArr(cPtr, false);
			if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}
}

}
