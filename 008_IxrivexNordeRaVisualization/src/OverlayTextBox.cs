/*
 * Wraps a native text-box overlay as an OverlayItem subclass. Its methods and properties forward
 * to SytavelVisualization_modulePINVOKE with the text box's own handle and then rethrow any
 * pending native error. Text, colors, opacity, border width, the two drawing flags and the
 * alignment are read and written on the native object. The wrapper keeps no copy of these values.
 * Construction from a Font creates and owns a native object, while castFromBaseClass wraps a
 * pointer obtained from an OverlayItem. Dispose deletes the native object only while this wrapper
 * owns it, and then defers to OverlayItem.
 */
namespace Ixrivex.NordeRa.Visualization {
	public class OverlayTextBox : OverlayItem {
		/// <summary>
		/// This is the text-box-typed pointer, separate from the upcast pointer held by
		/// OverlayItem. It becomes a zero handle after Dispose.
		/// </summary>
		private global::System.Runtime.InteropServices.HandleRef swigCPtr;

		/// <summary>
		/// The base wrapper receives the pointer after OverlayTextBox_SWIGUpcast, and this class
		/// keeps the pointer as given.
		/// </summary>
		public OverlayTextBox(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayTextBox_SWIGUpcast(cPtr), cMemoryOwn) {
			swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		/// <summary>
		/// A null argument yields a zero handle, which is what a null Font or Str turns into when
		/// passed on by the methods below.
		/// </summary>
		public static global::System.Runtime.InteropServices.HandleRef getCPtr(OverlayTextBox obj) {
			return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// The finalizer only calls Dispose. Explicit disposal suppresses it.
		/// </summary>
		~OverlayTextBox() {
			Dispose();
		}

		public override void Dispose() {
			// The handle check makes a second Dispose skip the native delete. Clearing swigCMemOwn
			// first also stops a repeat delete, because that flag is the inherited field.
			lock(this) {
				if(swigCPtr.Handle != global::System.IntPtr.Zero) {
					if (swigCMemOwn) {
						swigCMemOwn = false;
						SytavelVisualization_modulePINVOKE.delete_OverlayTextBox(swigCPtr);
					}
					// The handle is reset even when the wrapper was not the owner, so the object
					// stops pointing at memory that something else may free.
					swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				global::System.GC.SuppressFinalize(this);
				base.Dispose();
			}
		}

		/// <summary>
		/// The wrapper owns the native text box it creates. The pending-exception check runs after
		/// the this(...) chain, so the wrapper already exists if it throws.
		/// </summary>
		public OverlayTextBox(Font font) : this(SytavelVisualization_modulePINVOKE.new_OverlayTextBox(Font.getCPtr(font)), true) {
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		/// <summary>
		/// This overrides OverlayItem.setSize, so virtual calls through the base type use the
		/// text-box native call. Width and height are uint.
		/// </summary>
		public override void setSize(uint width, uint height) {
			SytavelVisualization_modulePINVOKE.OverlayTextBox_setSize(swigCPtr, width, height);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		/// <summary>
		/// This takes no size arguments and leaves the size to the native side.
		/// </summary>
		public void setSizeToFitText() {
			SytavelVisualization_modulePINVOKE.OverlayTextBox_setSizeToFitText(swigCPtr);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		public void setFont(Font font) {
			SytavelVisualization_modulePINVOKE.OverlayTextBox_setFont(swigCPtr, Font.getCPtr(font));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		public static OverlayTextBox castFromBaseClass(OverlayItem baseClass) {
			global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayTextBox_castFromBaseClass(OverlayItem.getCPtr(baseClass));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			// A zero pointer from the native cast gives null. A non-zero pointer is wrapped as the
			// owner and has addRef called on it before it is returned.
			OverlayTextBox ret = (cPtr == global::System.IntPtr.Zero) ? null : new OverlayTextBox(cPtr, true);
	  if (ret != null) { ret.addRef(); };
			return ret;
		}

		public Str Text {
			set {
				// A null Str is sent as a zero handle.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_Text_set(swigCPtr, Str.getCPtr(value));
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayTextBox_Text_get(swigCPtr);
				// Each read builds a fresh owning Str wrapper, so two reads give two separate
				// managed objects.
				Str ret = (cPtr == global::System.IntPtr.Zero) ? null : new Str(cPtr, true);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public Color3f TextColor {
			set {
				// The color is passed by handle; a null Color3f becomes a zero pointer.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_TextColor_set(swigCPtr, Color3f.getCPtr(value));
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayTextBox_TextColor_get(swigCPtr);
				// This returns null when the native getter yields zero, and otherwise a new
				// Color3f that owns its pointer.
				Color3f ret = (cPtr == global::System.IntPtr.Zero) ? null : new Color3f(cPtr, true);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public Color3f BackgroundColor {
			set {
				// BackgroundColor and DrawBackground are stored independently here, and setting
				// one does not change the other in this wrapper.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_BackgroundColor_set(swigCPtr, Color3f.getCPtr(value));
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayTextBox_BackgroundColor_get(swigCPtr);
				Color3f ret = (cPtr == global::System.IntPtr.Zero) ? null : new Color3f(cPtr, true);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public float BackgroundOpacity {
			set {
				// The float is forwarded as given; this wrapper does no clamping or range check.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_BackgroundOpacity_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				float ret = SytavelVisualization_modulePINVOKE.OverlayTextBox_BackgroundOpacity_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public Color3f BorderColor {
			set {
				// Like the other colors, the getter allocates a new owning Color3f on each access.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_BorderColor_set(swigCPtr, Color3f.getCPtr(value));
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayTextBox_BorderColor_get(swigCPtr);
				Color3f ret = (cPtr == global::System.IntPtr.Zero) ? null : new Color3f(cPtr, true);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public float BorderWidth {
			set {
				// Forwarded unchanged; DrawBorder is a separate flag that this setter does not
				// touch.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_BorderWidth_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				float ret = SytavelVisualization_modulePINVOKE.OverlayTextBox_BorderWidth_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public bool DrawBackground {
			set {
				// Plain bool round-trips need no wrapper and nothing to dispose.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_DrawBackground_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				bool ret = SytavelVisualization_modulePINVOKE.OverlayTextBox_DrawBackground_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public bool DrawBorder {
			set {
				SytavelVisualization_modulePINVOKE.OverlayTextBox_DrawBorder_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				bool ret = SytavelVisualization_modulePINVOKE.OverlayTextBox_DrawBorder_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public OverlayTextBox.TextBoxContentAlignment TextContentAlignment {
			set {
				// The alignment is sent as its int value, so CENTER is sent as 1.
				SytavelVisualization_modulePINVOKE.OverlayTextBox_TextContentAlignment_set(swigCPtr, (int)value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				// The native int is cast without validation, so 5 would become
				// (TextBoxContentAlignment)5, which is not one of the named values.
				OverlayTextBox.TextBoxContentAlignment ret = (OverlayTextBox.TextBoxContentAlignment)SytavelVisualization_modulePINVOKE.OverlayTextBox_TextContentAlignment_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// These must keep the integer values 0, 1 and 2, because the conversions in
		/// TextContentAlignment depend on them.
		/// </summary>
		public enum TextBoxContentAlignment {
			LEFT = 0,
			CENTER = 1,
			RIGHT = 2
		}

	}
}
