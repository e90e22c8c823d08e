/*
 * Wraps native contour-line settings: line width, a color mode, a single color and a level count.
 * Each property read or write is a native call followed by a rethrow of any pending native
 * exception. The ref-counted base receives an upcast pointer, while this class keeps its own
 * handle for its calls and zeroes it in Dispose.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class ContourLines : RefCountedObject {
        private HandleRef swigCPtr;
    
        /// <summary>
        /// The base receives the upcast pointer and the ownership flag, and this class stores the
        /// original pointer for its own calls.
        /// </summary>
        public ContourLines(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.ContourLines_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(ContourLines obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~ContourLines() {
            Dispose();
        }

        /// <summary>
        /// Locked so that concurrent calls cannot both reach the delete.
        /// </summary>
        public override void Dispose() {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        // Clearing ownership before the delete, and zeroing the handle below,
                        // makes a repeated Dispose do nothing to the native object.
                        swigCMemOwn = false;
                        SytavelUnstructGrid_modulePINVOKE.delete_ContourLines(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
                base.Dispose();
            }
        }

        /// <summary>
        /// Each of the three properties is a separate native call, so ToString can throw if any
        /// read leaves a native exception pending. Example output: "lineWidht=2 - levelCount=10 -
        /// colorMode=SINGLE".
        /// </summary>
        public override string ToString() {
            return "lineWidht=" + LineWidth + " - levelCount=" + LevelCount + " - colorMode=" + LineColorMode;
        }

        public uint LineWidth { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ContourLines_LineWidth_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            uint ret = SytavelUnstructGrid_modulePINVOKE.ContourLines_LineWidth_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        /// <summary>
        /// Sent and read as the ColorMode ordinal, so the cast on each side depends on the enum
        /// order.
        /// </summary>
        public ColorMode LineColorMode { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ContourLines_LineColorMode_set(swigCPtr, (int)value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            ColorMode ret = (ColorMode)SytavelUnstructGrid_modulePINVOKE.ContourLines_LineColorMode_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public Color3f SingleColor { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ContourLines_SingleColor_set(swigCPtr, Color3f.getCPtr(value));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ContourLines_SingleColor_get(swigCPtr);
            // Unlike ColorMapper's color getters, this result is created with ownership, so
            // disposing or finalizing the returned Color3f deletes the native object it wraps.
            Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, true);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public uint LevelCount { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ContourLines_LevelCount_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            uint ret = SytavelUnstructGrid_modulePINVOKE.ContourLines_LevelCount_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        /// <summary>
        /// SINGLE is 0 and COLOR_BY_SCALAR is 1. This order must match the native values that
        /// LineColorMode casts to and from.
        /// </summary>
        public enum ColorMode {
          SINGLE,
          COLOR_BY_SCALAR
        }

    }
}
