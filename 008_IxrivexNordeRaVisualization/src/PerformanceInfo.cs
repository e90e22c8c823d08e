/*
 * Wraps a native record of rendering statistics: draw-phase times as doubles and counters as
 * uints. Unlike the overlay classes, it has no base class and keeps its own handle and ownership
 * flag. Each property is a direct get/set of one native field with the usual pending-exception
 * check. The wrapper computes no values and caches nothing. The parameterless constructor creates
 * and owns a fresh native record, while the (IntPtr, bool) constructor wraps an existing one with
 * the ownership the caller states. Dispose deletes the native record only while it is owned.
 */
namespace Ixrivex.NordeRa.Visualization {
	public class PerformanceInfo : global::System.IDisposable {
		/// <summary>
		/// This is the only pointer this class holds. It becomes a zero handle once Dispose has
		/// run.
		/// </summary>
		private global::System.Runtime.InteropServices.HandleRef swigCPtr;
		/// <summary>
		/// This is protected so subclasses can read or change ownership. When true, Dispose calls
		/// delete_PerformanceInfo.
		/// </summary>
		protected bool swigCMemOwn;

		/// <summary>
		/// With cMemoryOwn false the wrapper never deletes the native record, so whoever supplied
		/// cPtr must keep it alive for as long as the wrapper is used.
		/// </summary>
		public PerformanceInfo(global::System.IntPtr cPtr, bool cMemoryOwn) {
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
		}

		/// <summary>
		/// Null maps to a zero handle instead of dereferencing obj.
		/// </summary>
		public static global::System.Runtime.InteropServices.HandleRef getCPtr(PerformanceInfo obj) {
			return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// The finalizer defers to Dispose, which calls SuppressFinalize, so this runs only when
		/// Dispose was not called first.
		/// </summary>
		~PerformanceInfo() {
			Dispose();
		}

		/// <summary>
		/// This is virtual because there is no base class here. A subclass that overrides it has to
		/// repeat this release itself or call it.
		/// </summary>
		public virtual void Dispose() {
			lock(this) {
				if(swigCPtr.Handle != global::System.IntPtr.Zero) {
					// The flag is cleared before delete_PerformanceInfo runs, so a second Dispose,
					// even one arriving through the finalizer, cannot delete twice.
					if (swigCMemOwn) {
						swigCMemOwn = false;
						SytavelVisualization_modulePINVOKE.delete_PerformanceInfo(swigCPtr);
					}
					// The handle is reset whether or not the wrapper owned the record. After that,
					// property calls pass a zero handle.
					swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
				}
				// This runs even when the handle was already zero, so disposing twice is harmless
				// at this level.
				global::System.GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Doubles cross by value, so no wrapper object is created on get and nothing has to be
		/// disposed.
		/// </summary>
		public double totalDrawTime {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_totalDrawTime_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_totalDrawTime_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// In this wrapper this is a stored field like the others. It is not derived from
		/// totalDrawTime, and writing one leaves the other unchanged here.
		/// </summary>
		public double averageTotalDrawTime {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_averageTotalDrawTime_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_averageTotalDrawTime_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// computeVisiblePartsTime, buildRenderQueueTime, sortRenderQueueTime and renderEngineTime
		/// are independent fields. This code never sums them into totalDrawTime.
		/// </summary>
		public double computeVisiblePartsTime {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_computeVisiblePartsTime_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_computeVisiblePartsTime_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public double buildRenderQueueTime {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_buildRenderQueueTime_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_buildRenderQueueTime_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// Reads go to the native record each time, so a value can differ between two reads if the
		/// native side updates it.
		/// </summary>
		public double sortRenderQueueTime {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_sortRenderQueueTime_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_sortRenderQueueTime_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public double renderEngineTime {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_renderEngineTime_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_renderEngineTime_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// Counters are uint, so they hold 0 to 4294967295 and a negative count cannot be passed
		/// in.
		/// </summary>
		public uint renderingCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_renderingCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_renderingCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// visiblePartsCount and renderedPartsCount are separate fields. This wrapper does not
		/// enforce any relation between them.
		/// </summary>
		public uint visiblePartsCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_visiblePartsCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_visiblePartsCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public uint renderedPartsCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_renderedPartsCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_renderedPartsCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// The setter exists for each counter, so callers can reset a count, for example by
		/// assigning 0, without creating a new record.
		/// </summary>
		public uint vertexCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_vertexCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_vertexCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public uint triangleCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_triangleCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_triangleCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// Like every counter here, this is forwarded as a raw uint with no conversion.
		/// </summary>
		public uint openGLPrimitiveCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_openGLPrimitiveCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_openGLPrimitiveCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		public uint applyRenderStateCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_applyRenderStateCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_applyRenderStateCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// The getter returns the native value after the pending-exception check, so an error
		/// recorded during the read throws instead of returning.
		/// </summary>
		public uint shaderProgramChangesCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_shaderProgramChangesCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_shaderProgramChangesCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// vboCount is a uint count, while the related vboMemoryUsageMB is a double. This code does
		/// not tie them together.
		/// </summary>
		public uint vboCount {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_vboCount_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				uint ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_vboCount_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// Stored as a double, so fractional values such as 12.5 are kept as given.
		/// </summary>
		public double vboMemoryUsageMB {
			set {
				SytavelVisualization_modulePINVOKE.PerformanceInfo_vboMemoryUsageMB_set(swigCPtr, value);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
			}
			get {
				double ret = SytavelVisualization_modulePINVOKE.PerformanceInfo_vboMemoryUsageMB_get(swigCPtr);
				if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
				return ret;
			}
		}

		/// <summary>
		/// Creates a new native record owned by this wrapper, so Dispose or the finalizer will
		/// delete it. The pending-exception check runs once the this(...) chain has stored the
		/// handle.
		/// </summary>
		public PerformanceInfo() : this(SytavelVisualization_modulePINVOKE.new_PerformanceInfo(), true) {
			if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
		}

	}
}
