/*
 * Wraps a native color legend overlay for a continuous value range. Each instance method and
 * property passes the stored handle and its arguments to one native entry point, then rethrows any
 * exception the native side left pending. Tick marks are set up against a
 * ScalarMapperContinuousDomain, either by nice-number rules, linear or logarithmic, or from
 * explicit values. Custom labels are set at relative positions and cleared as a group. Fonts,
 * title, text color, number formatting and bar settings are read and written through paired
 * methods and properties. Disposal deletes the native object only when the wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {
	public class OverlayColorLegendContinuousDomain : OverlayItem {
		/// <summary>
		/// Native handle at this class's own type. The base class holds the upcast pointer, and the
		/// two are kept apart because they can differ.
		/// </summary>
		private HandleRef swigCPtr;

		/// <summary>
		/// Wraps an existing native pointer. cMemoryOwn decides whether Dispose later deletes the
		/// native object.
		/// </summary>
		public OverlayColorLegendContinuousDomain(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_SWIGUpcast(cPtr), cMemoryOwn) {
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>
		/// Returns a zero handle for null, so a null legend can be passed to native code without a
		/// separate check.
		/// </summary>
		public static HandleRef getCPtr(OverlayColorLegendContinuousDomain obj) {
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// The finalizer only runs when Dispose was skipped, since Dispose suppresses finalization.
		/// </summary>
		~OverlayColorLegendContinuousDomain() {
		Dispose();
	}

		public override void Dispose() {
			// Serializes an explicit Dispose with the finalizer's Dispose on the same wrapper.
			lock(this) {
				if(swigCPtr.Handle != IntPtr.Zero) {
					// The ownership flag is cleared before the delete, so a repeated call cannot
					// delete the native object a second time.
					if(swigCMemOwn) {
						swigCMemOwn = false;
					SytavelVisualization_modulePINVOKE.delete_OverlayColorLegendContinuousDomain(swigCPtr);
				}
				// The zeroed handle makes every later Dispose skip straight to the base call.
				swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
				// Base disposal runs whether or not this wrapper owned the native object.
				base.Dispose();
			}
		}

		/// <summary>
		/// The only public constructor takes a font, passed as a handle. It throws if native
		/// construction leaves an exception pending.
		/// </summary>
		public OverlayColorLegendContinuousDomain(Font font) : this(SytavelVisualization_modulePINVOKE.new_OverlayColorLegendContinuousDomain(Font.getCPtr(font)), true) {
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Hands the scalar mapper to native code as a handle. The legend is then configured from
		/// it on the native side.
		/// </summary>
		public void setupFromScalarMapper(ScalarMapperContinuousDomain scalarMapper) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setupFromScalarMapper(swigCPtr, ScalarMapperContinuousDomain.getCPtr(scalarMapper));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// maxNumTickMarks is an unsigned count passed through unchanged, so zero reaches native
		/// code as it is.
		/// </summary>
		public void setupNiceNumbersTickMarks(uint maxNumTickMarks, ScalarMapperContinuousDomain scalarMapper) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarks(swigCPtr, maxNumTickMarks, ScalarMapperContinuousDomain.getCPtr(scalarMapper));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Same arguments as setupNiceNumbersTickMarks, but this call goes to the logarithmic
		/// native variant.
		/// </summary>
		public void setupNiceNumbersTickMarksLogarithmic(uint maxNumTickMarks, ScalarMapperContinuousDomain scalarMapper) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setupNiceNumbersTickMarksLogarithmic(swigCPtr, maxNumTickMarks, ScalarMapperContinuousDomain.getCPtr(scalarMapper));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Explicit tick values are given together with the scalar mapper, just as the nice-number
		/// setups take it.
		/// </summary>
		public void setTickValues(DoubleArr tickValues, ScalarMapperContinuousDomain scalarMapper) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setTickValues(swigCPtr, DoubleArr.getCPtr(tickValues), ScalarMapperContinuousDomain.getCPtr(scalarMapper));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Overrides the base sizing so that the call reaches this type's own native setSize entry
		/// point.
		/// </summary>
		public override void setSize(uint width, uint height) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setSize(swigCPtr, width, height);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Makes one native call with only the handle, leaving the resulting width to native code.
		/// </summary>
		public void setWidthToFitText() {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setWidthToFitText(swigCPtr);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Checks for a pending exception before wrapping, so a failing call creates no wrapper and
		/// calls no addRef. A non-null result is wrapped as owning and then addRef is called, the
		/// same steps castFromBaseClass takes.
		/// </summary>
		public Font titleFont() {
		IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_titleFont(swigCPtr);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
		bool memoryOwn = false;
		if (ret != null && !memoryOwn) {
			ret.addRef();
		}
		return ret;
	}

		/// <summary>
		/// The font is passed as a handle. The matching titleFont getter reads it back through
		/// native code.
		/// </summary>
		public void setTitleFont(Font font) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setTitleFont(swigCPtr, Font.getCPtr(font));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Follows the same steps as titleFont: exception check, then null on a zero pointer,
		/// otherwise an owning wrapper followed by addRef.
		/// </summary>
		public Font tickMarkFont() {
		IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_tickMarkFont(swigCPtr);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		Font ret = (cPtr == IntPtr.Zero) ? null : new Font(cPtr, true);
		bool memoryOwn = false;
		if (ret != null && !memoryOwn) {
			ret.addRef();
		}
		return ret;
	}

		/// <summary>
		/// Counterpart of tickMarkFont. The font is passed as a handle.
		/// </summary>
		public void setTickMarkFont(Font font) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setTickMarkFont(swigCPtr, Font.getCPtr(font));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Labels and their relative positions go to native code as two separate arrays in one
		/// call. clearCustomLabels is the matching reset.
		/// </summary>
		public void setCustomLabels(StrArr labels, DoubleArr relativePositions) {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_setCustomLabels(swigCPtr, StrArr.getCPtr(labels), DoubleArr.getCPtr(relativePositions));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		public void clearCustomLabels() {
		SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_clearCustomLabels(swigCPtr);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Returns null on a zero pointer. Otherwise the result is wrapped with ownership true, and
		/// because memoryOwn is the constant false, addRef is always called on it.
		/// </summary>
		public static OverlayColorLegendContinuousDomain castFromBaseClass(OverlayItem baseClass) {
		IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_castFromBaseClass(OverlayItem.getCPtr(baseClass));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		OverlayColorLegendContinuousDomain ret = (cPtr == IntPtr.Zero) ? null : new OverlayColorLegendContinuousDomain(cPtr, true);
		bool memoryOwn = false;
		if (ret != null && !memoryOwn) {
			ret.addRef();
		}
		return ret;
	}

		/// <summary>
		/// The getter wraps the native pointer as an owning Str, or returns null when the pointer
		/// is zero. Here the wrapper is built before the exception check.
		/// </summary>
		public Str Title {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_Title_set(swigCPtr, Str.getCPtr(value));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_Title_get(swigCPtr);
			Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}
	}

		/// <summary>
		/// Same null and ownership handling as Title, applied to Color3f.
		/// </summary>
		public Color3f TextColor {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_TextColor_set(swigCPtr, Color3f.getCPtr(value));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_TextColor_get(swigCPtr);
			Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}
	}

		/// <summary>
		/// A single char sent to and read from native code as it is. Nothing on this side checks
		/// which characters are accepted.
		/// </summary>
		public char NumericFormat {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_NumericFormat_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			char ret = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_NumericFormat_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// Signed int forwarded unchanged, so a negative precision reaches native code as given.
		/// </summary>
		public int NumericPrecision {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_NumericPrecision_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			int ret = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_NumericPrecision_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// Unsigned, so negative widths cannot be expressed. Zero is forwarded as it is.
		/// </summary>
		public uint LegendBarWidth {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_LegendBarWidth_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			uint ret = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_LegendBarWidth_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// Plain flag stored and read on the native side on every access.
		/// </summary>
		public bool ShowTickMarkLabels {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_ShowTickMarkLabels_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			bool ret = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_ShowTickMarkLabels_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// Plain flag forwarded to native code. Nothing on this side caches it.
		/// </summary>
		public bool ForceUniformTickMarkSpacing {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			bool ret = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_ForceUniformTickMarkSpacing_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// Plain flag forwarded to native code in both directions.
		/// </summary>
		public bool TickMarksThroughLegendBar {
		set {
			SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			bool ret = SytavelVisualization_modulePINVOKE.OverlayColorLegendContinuousDomain_TickMarksThroughLegendBar_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}
	}
}
