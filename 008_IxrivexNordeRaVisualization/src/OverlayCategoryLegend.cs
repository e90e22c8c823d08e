/*
 * Wraps a native legend overlay that lists categories, each a text paired with a color, and is
 * drawn as an OverlayItem. Each instance holds a handle to its native object. Every instance
 * method and property passes that handle and its arguments to one native entry point, then
 * rethrows any exception the native side left pending. Categories are added one at a time, read
 * back by index and cleared all at once. Disposal, whether explicit or from the finalizer, deletes
 * the native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {
	public class OverlayCategoryLegend : OverlayItem {
		/// <summary>
		/// Handle to the native object as this class sees it. The base class is given an upcast
		/// pointer instead, so the two values can differ. Wrapping the pointer in a HandleRef keeps
		/// this managed object reachable while a native call that uses it is running.
		/// </summary>
		private HandleRef swigCPtr;

		/// <summary>
		/// Wraps an existing native pointer. The base receives the upcast form of the pointer and
		/// this class keeps the original. cMemoryOwn decides whether Dispose deletes the native
		/// object, so it must be true only for a pointer nothing else will free.
		/// </summary>
		public OverlayCategoryLegend(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_SWIGUpcast(cPtr), cMemoryOwn) {
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>
		/// Returns a zero handle for a null legend, so callers can hand null to native code without
		/// checking for it first.
		/// </summary>
		public static HandleRef getCPtr(OverlayCategoryLegend obj) {
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// The finalizer runs only if Dispose was never called, because Dispose suppresses
		/// finalization.
		/// </summary>
		~OverlayCategoryLegend() {
		Dispose();
	}

		public override void Dispose() {
			// The lock makes an explicit Dispose and the finalizer's Dispose run one at a time on
			// the same wrapper.
			lock(this) {
				if(swigCPtr.Handle != IntPtr.Zero) {
					// Only an owning wrapper deletes the native object. The flag is cleared before
					// the delete, so no later call on this wrapper can delete the object again.
					if(swigCMemOwn) {
						swigCMemOwn = false;
					SytavelVisualization_modulePINVOKE.delete_OverlayCategoryLegend(swigCPtr);
				}
				// Zeroing the handle makes any later Dispose skip the delete branch and go
				// straight to the base call.
				swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
				// Base disposal runs on every call, even when this handle was already zero.
				base.Dispose();
			}
		}

		/// <summary>
		/// Creates a native legend with default settings and owns it. The pending-exception check
		/// runs after the wrapper is built, so a native failure is thrown from this constructor.
		/// </summary>
		public OverlayCategoryLegend() : this(SytavelVisualization_modulePINVOKE.new_OverlayCategoryLegend__SWIG_0(), true) {
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// The two fonts are passed as handles obtained through Font.getCPtr.
		/// </summary>
		public OverlayCategoryLegend(Font titleFont, Font categoryFont) : this(SytavelVisualization_modulePINVOKE.new_OverlayCategoryLegend__SWIG_1(Font.getCPtr(titleFont), Font.getCPtr(categoryFont)), true) {
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		public override void setSize(uint width, uint height) {
		SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_setSize(swigCPtr, width, height);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		public void setWidthToFitText() {
		SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_setWidthToFitText(swigCPtr);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Wraps the result as an owning Str. Unlike the Title getter, this method does not check
		/// for a zero pointer first.
		/// </summary>
		public Str categoryText(uint index) {
		Str ret = new Str(SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_categoryText(swigCPtr, index), true);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

		/// <summary>
		/// Wraps the result as an owning Color3f, with no zero-pointer check, just as categoryText
		/// does.
		/// </summary>
		public Color3f categoryColor(uint index) {
		Color3f ret = new Color3f(SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_categoryColor(swigCPtr, index), true);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

		/// <summary>
		/// Adds one text and color pair. Both values are passed to native code as handles, not as
		/// managed values.
		/// </summary>
		public void addCategory(Str text, Color3f color) {
		SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_addCategory(swigCPtr, Str.getCPtr(text), Color3f.getCPtr(color));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		public void removeAllCategories() {
		SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_removeAllCategories(swigCPtr);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Returns null when the native cast yields a zero pointer. A non-null result is wrapped
		/// with ownership true. Because memoryOwn is the constant false, addRef is then called on
		/// every non-null result.
		/// </summary>
		public static OverlayCategoryLegend castFromBaseClass(OverlayItem baseClass) {
		IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_castFromBaseClass(OverlayItem.getCPtr(baseClass));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		OverlayCategoryLegend ret = (cPtr == IntPtr.Zero) ? null : new OverlayCategoryLegend(cPtr, true);
		bool memoryOwn = false;
		if (ret != null && !memoryOwn) {
			ret.addRef();
		}
		return ret;
	}

		/// <summary>
		/// Read-only. The count is queried from native code on each access and is never cached
		/// here.
		/// </summary>
		public uint CategoryCount {
		get {
			uint ret = SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_CategoryCount_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// The setter passes the Str as a handle. The getter wraps the native pointer as an owning
		/// Str and returns null when the pointer is zero.
		/// </summary>
		public Str Title {
		set {
			SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_Title_set(swigCPtr, Str.getCPtr(value));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_Title_get(swigCPtr);
			Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}
	}

		/// <summary>
		/// Same pattern as Title. The getter returns null for a zero pointer and otherwise returns
		/// an owning Color3f.
		/// </summary>
		public Color3f TextColor {
		set {
			SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_TextColor_set(swigCPtr, Color3f.getCPtr(value));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_TextColor_get(swigCPtr);
			Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}
	}

		/// <summary>
		/// A plain flag forwarded to native code in both directions.
		/// </summary>
		public bool LabelsOnLeftSide {
		set {
			SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_LabelsOnLeftSide_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			bool ret = SytavelVisualization_modulePINVOKE.OverlayCategoryLegend_LabelsOnLeftSide_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}
	}
}
