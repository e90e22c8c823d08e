/*
 * Wraps a native animation of one cutting plane of an UnstructGridModel, built from a model and a
 * plane index. It is configured with a frame count and a per-frame distance and then asked to
 * generate the animation. Each step is a native call followed by a rethrow of any pending native
 * exception. Unlike the ref-counted wrappers, it implements IDisposable itself and keeps ownership
 * in its own flag.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class CuttingPlaneAnimation : IDisposable {
        private HandleRef swigCPtr;
        /// <summary>
        /// True when disposal must delete the native animation. The first delete clears it.
        /// </summary>
        protected bool swigCMemOwn;
    
        public CuttingPlaneAnimation(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(CuttingPlaneAnimation obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~CuttingPlaneAnimation() {
            Dispose();
        }

        /// <summary>
        /// With no base class to chain to, this method alone deletes the owned native object,
        /// zeroes the handle and suppresses finalization.
        /// </summary>
        public virtual void Dispose() {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        SytavelUnstructGrid_modulePINVOKE.delete_CuttingPlaneAnimation(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The native object is created during constructor chaining and owned from the start, so
        /// the pending-exception check runs only after the wrapper already holds the new pointer. A
        /// null model is passed as a zero handle.
        /// </summary>
        public CuttingPlaneAnimation(UnstructGridModel model, uint cuttingPlaneIndex) : this(SytavelUnstructGrid_modulePINVOKE.new_CuttingPlaneAnimation(UnstructGridModel.getCPtr(model), cuttingPlaneIndex), true) {
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setFrameCount(uint frameCount) {
          SytavelUnstructGrid_modulePINVOKE.CuttingPlaneAnimation_setFrameCount(swigCPtr, frameCount);
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setPerFrameDistance(double distance) {
          SytavelUnstructGrid_modulePINVOKE.CuttingPlaneAnimation_setPerFrameDistance(swigCPtr, distance);
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void generateAnimation() {
          SytavelUnstructGrid_modulePINVOKE.CuttingPlaneAnimation_generateAnimation(swigCPtr);
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

    }
}
