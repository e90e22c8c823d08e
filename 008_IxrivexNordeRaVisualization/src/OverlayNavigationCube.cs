/*
 * Wraps a native navigation-cube overlay as an OverlayItem subclass and forwards each call through
 * SytavelVisualization_modulePINVOKE using the cube's own handle. A wrapper is built either by the
 * Camera/Font constructor, which creates a native object that the wrapper owns, or around an
 * existing pointer, as castFromBaseClass does. After each native call the code checks
 * SWIGPendingException, so an error recorded during that call is rethrown there as a managed
 * exception. Dispose releases the native object at most once and then runs OverlayItem's own
 * cleanup.
 */
namespace Ixrivex.NordeRa.Visualization {
	public class OverlayNavigationCube : OverlayItem {
		/// <summary>
		/// Holds the cube-typed pointer. The base class keeps the upcast pointer separately, and
		/// Dispose replaces this with a zero handle.
		/// </summary>
		private global::System.Runtime.InteropServices.HandleRef swigCPtr;

		/// <summary>
		/// The pointer is upcast before it reaches OverlayItem, so the base wrapper gets the
		/// OverlayItem view of the object while this class keeps the original pointer for cube-only
		/// calls. HandleRef keeps this wrapper reachable while a platform call that uses the handle
		/// is running.
		/// </summary>
		public OverlayNavigationCube(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.OverlayNavigationCube_SWIGUpcast(cPtr), cMemoryOwn) {
			swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		public static global::System.Runtime.InteropServices.HandleRef getCPtr(OverlayNavigationCube obj) {
			// A null wrapper maps to a zero handle rather than throwing, so null arguments reach
			// the native side as a zero pointer.
			return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// The finalizer reuses Dispose. Because Dispose suppresses finalization, a wrapper that
		/// was disposed explicitly is not finalized again.
		/// </summary>
		~OverlayNavigationCube() {
			Dispose();
		}

		public override void Dispose() {
			// The lock serializes an explicit Dispose against any other Dispose on the same
			// object.
			lock(this) {
				if(swigCPtr.Handle != global::System.IntPtr.Zero) {
					// Ownership is cleared before the delete, so a repeat call skips it.
					// swigCMemOwn is the field inherited from OverlayItem, so base.Dispose also
					// sees it as cleared.
					if (swigCMemOwn) {
						swigCMemOwn = false;
						SytavelVisualization_modulePINVOKE.delete_OverlayNavigationCube(swigCPtr);
					}
					swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				global::System.GC.SuppressFinalize(this);
				base.Dispose();
			}
		}

		/// <summary>
		/// Creates a native cube that this wrapper owns (cMemoryOwn is true). A null camera or font
		/// reaches the native side as a zero pointer through getCPtr.
		/// </summary>
		public OverlayNavigationCube(Camera camera, Font font) : this(SytavelVisualization_modulePINVOKE.new_OverlayNavigationCube(Camera.getCPtr(camera), Font.getCPtr(font)), true) {
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		/// <summary>
		/// This overrides OverlayItem.setSize, so a call through an OverlayItem reference reaches
		/// the cube-specific native call. Being uint, width and height cannot be negative.
		/// </summary>
		public override void setSize(uint width, uint height) {
			SytavelVisualization_modulePINVOKE.OverlayNavigationCube_setSize(swigCPtr, width, height);
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		public void setFont(Font font) {
			SytavelVisualization_modulePINVOKE.OverlayNavigationCube_setFont(swigCPtr, Font.getCPtr(font));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		/// <summary>
		/// Passes window coordinates and the view, and returns the native bool unchanged. The
		/// pending-exception check runs before the value is returned.
		/// </summary>
		public bool updateHighlight(int winCoordX, int winCoordY, View view) {
			bool ret = SytavelVisualization_modulePINVOKE.OverlayNavigationCube_updateHighlight(swigCPtr, winCoordX, winCoordY, View.getCPtr(view));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public bool processSelection(int winCoordX, int winCoordY, View view, Vec3d viewDir, Vec3d up) {
			bool ret = SytavelVisualization_modulePINVOKE.OverlayNavigationCube_processSelection(swigCPtr, winCoordX, winCoordY, View.getCPtr(view), Vec3d.getCPtr(viewDir), Vec3d.getCPtr(up));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public void setHome(Vec3d viewDirection, Vec3d up) {
			SytavelVisualization_modulePINVOKE.OverlayNavigationCube_setHome(swigCPtr, Vec3d.getCPtr(viewDirection), Vec3d.getCPtr(up));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		public void setAxisLabels(Str xLabel, Str yLabel, Str zLabel) {
			SytavelVisualization_modulePINVOKE.OverlayNavigationCube_setAxisLabels(swigCPtr, Str.getCPtr(xLabel), Str.getCPtr(yLabel), Str.getCPtr(zLabel));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		public void setAxisArrowColors(Color3f xAxisColor, Color3f yAxisColor, Color3f zAxisColor) {
			SytavelVisualization_modulePINVOKE.OverlayNavigationCube_setAxisArrowColors(swigCPtr, Color3f.getCPtr(xAxisColor), Color3f.getCPtr(yAxisColor), Color3f.getCPtr(zAxisColor));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		/// <summary>
		/// The face is sent as its integer value, so NCF_Y_NEG is sent as 3.
		/// </summary>
		public void setFaceTexture(OverlayNavigationCube.NavCubeFace face, Image texture) {
			SytavelVisualization_modulePINVOKE.OverlayNavigationCube_setFaceTexture(swigCPtr, (int)face, Image.getCPtr(texture));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

		public static OverlayNavigationCube castFromBaseClass(OverlayItem baseClass) {
			global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayNavigationCube_castFromBaseClass(OverlayItem.getCPtr(baseClass));
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			// A zero result becomes null. Otherwise the new wrapper is created as the owner, so
			// its Dispose will call delete_OverlayNavigationCube. addRef is called on it before it
			// is returned.
			OverlayNavigationCube ret = (cPtr == global::System.IntPtr.Zero) ? null : new OverlayNavigationCube(cPtr, true);
	  if (ret != null) { ret.addRef(); };
			return ret;
		}

		public Color3f TextColor {
			set {
				SytavelVisualization_modulePINVOKE.OverlayNavigationCube_TextColor_set(swigCPtr, Color3f.getCPtr(value));
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				global::System.IntPtr cPtr = SytavelVisualization_modulePINVOKE.OverlayNavigationCube_TextColor_get(swigCPtr);
				// Every get returns a new Color3f wrapper that owns its pointer, or null when the
				// native getter returns zero.
				Color3f ret = (cPtr == global::System.IntPtr.Zero) ? null : new Color3f(cPtr, true);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// The values are paired by axis and sign, with the positive face first: X is 0 and 1, Y is
		/// 2 and 3, Z is 4 and 5.
		/// </summary>
		public enum NavCubeFace {
			NCF_X_POS = 0,
			NCF_X_NEG = 1,
			NCF_Y_POS = 2,
			NCF_Y_NEG = 3,
			NCF_Z_POS = 4,
			NCF_Z_NEG = 5
		}

	}
}
