/*
 * Wraps a native overlay item that draws an image. The stored handle is passed to native code for
 * sizing, the image itself, a global alpha value and a blending mode, and any exception the native
 * side left pending is rethrown after each call. The blending mode crosses the boundary as an int
 * taken from the nested enum. Disposal deletes the native object only when the wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {
	public class OverlayImage : OverlayItem {
		/// <summary>
		/// Native handle at this class's own type, kept apart from the upcast pointer held by the
		/// base class.
		/// </summary>
		private HandleRef swigCPtr;

		public OverlayImage(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayImage_SWIGUpcast(cPtr), cMemoryOwn) {
			swigCPtr = new HandleRef(this, cPtr);
		}

		public static HandleRef getCPtr(OverlayImage obj) {
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		~OverlayImage() {
		Dispose();
	}

		/// <summary>
		/// Locked so that an explicit Dispose and the finalizer's Dispose do not overlap. The
		/// ownership flag is cleared before the delete, and the handle is zeroed so that repeated
		/// calls only reach the base disposal.
		/// </summary>
		public override void Dispose() {
			lock(this) {
				if(swigCPtr.Handle != IntPtr.Zero) {
					if(swigCMemOwn) {
						swigCMemOwn = false;
					SytavelVisualization_modulePINVOKE.delete_OverlayImage(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
				base.Dispose();
			}
		}

		public OverlayImage() : this(SytavelVisualization_modulePINVOKE.new_OverlayImage__SWIG_0(), true) {
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// The image is passed as a handle obtained through the fully qualified Image type's
		/// getCPtr.
		/// </summary>
		public OverlayImage(Image image) : this(SytavelVisualization_modulePINVOKE.new_OverlayImage__SWIG_1(Ixrivex.NordeRa.Image.getCPtr(image)), true) {
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		public override void setSize(uint width, uint height) {
		SytavelVisualization_modulePINVOKE.OverlayImage_setSize(swigCPtr, width, height);
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
	}

		/// <summary>
		/// Returns null on a zero pointer. Otherwise the result is wrapped as owning, and addRef is
		/// called because memoryOwn is the constant false.
		/// </summary>
		public static OverlayImage castFromBaseClass(OverlayItem baseClass) {
		IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayImage_castFromBaseClass(OverlayItem.getCPtr(baseClass));
		if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		OverlayImage ret = (cPtr == IntPtr.Zero) ? null : new OverlayImage(cPtr, true);
		bool memoryOwn = false;
		if (ret != null && !memoryOwn) {
			ret.addRef();
		}
		return ret;
	}

		public Image Image {
		set {
			SytavelVisualization_modulePINVOKE.OverlayImage_Image_set(swigCPtr, Ixrivex.NordeRa.Image.getCPtr(value));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayImage_Image_get(swigCPtr);
			// Passes false as the ownership flag, unlike the owning wrappers elsewhere in these
			// files. It returns null when the native pointer is zero.
			Image ret = (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}
	}

		/// <summary>
		/// Float forwarded as it is. No range is checked on this side.
		/// </summary>
		public float GlobalAlpha {
		set {
			SytavelVisualization_modulePINVOKE.OverlayImage_GlobalAlpha_set(swigCPtr, value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			float ret = SytavelVisualization_modulePINVOKE.OverlayImage_GlobalAlpha_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		public OverlayImage.Blending BlendingMode {
		set {
			// The enum is sent as its int value: NO_BLENDING is 0, GLOBAL_ALPHA is 1 and
			// TEXTURE_ALPHA is 2.
			SytavelVisualization_modulePINVOKE.OverlayImage_BlendingMode_set(swigCPtr, (int)value);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			} 
		get {
			// Casts whatever int comes back, so a value outside 0 to 2 still yields an enum value,
			// just one without a name.
			OverlayImage.Blending ret = (OverlayImage.Blending)SytavelVisualization_modulePINVOKE.OverlayImage_BlendingMode_get(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		} 
	}

		/// <summary>
		/// The members have no explicit values, so their order fixes the ints sent to native code.
		/// Reordering them changes which mode a given int selects.
		/// </summary>
		public enum Blending {
			NO_BLENDING,
			GLOBAL_ALPHA,
			TEXTURE_ALPHA
		}

	}
}
