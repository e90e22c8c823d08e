/*
 * Wraps a native Data object and reads its part type and bounding box through geoPINVOKE,
 * rethrowing any exception the native side left pending after each read.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.Geometry {

public class Data : RefCountedObject {
	private HandleRef swigCPtr;

	/// <summary>
	/// The base class gets the upcast pointer, while swigCPtr keeps the pointer exactly as passed
	/// in, for the Data-specific native calls.
	/// </summary>
	public Data(IntPtr cPtr, bool cMemoryOwn) : base(geoPINVOKE.Data_SWIGUpcast(cPtr), cMemoryOwn) {
		swigCPtr = new HandleRef(this, cPtr);
	}

	public static HandleRef getCPtr(Data obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	/// <summary>
	/// The ownership flag is cleared before delete_Data, so a repeated Dispose cannot delete twice.
	/// The handle is zeroed, and the base Dispose runs in every case.
	/// </summary>
	protected override void Dispose(bool disposing) {
		lock(this) {
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					geoPINVOKE.delete_Data(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			base.Dispose(disposing);
		}
	}

	public enum Type {
		INDEXED_TRIANGLES,
		TRIANGLE_FAN,
		TRIANGLE_STRIP,
		INDEXED_POLYLINES,
		POINTS
	}

	public Data.Type PartType {
		get {
			int ret = geoPINVOKE.Data_PartType_get(swigCPtr);
			if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
			// The enum members are numbered 0 to 4 in declaration order, so 0 maps to
			// INDEXED_TRIANGLES and 4 to POINTS.
			return (Data.Type)ret;
		} 
	}

	public BoundingBox BoundingBox {
		get {
			IntPtr cPtr = geoPINVOKE.Data_BoundingBox_get(swigCPtr);
			// The box is wrapped without ownership, so disposing it leaves the native box alone. A
			// zero pointer gives null.
			BoundingBox ret = (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, false);
			if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

}

}
