/*
 * Wraps a native color mapper through P/Invoke calls, so managed code can choose a mapping mode
 * (uniform filled contours, filled contours at given levels, or continuous), a color scheme,
 * custom colors and values, and the colors and opacities for values above range, below range or
 * undefined. Every member calls a native function with the stored handle and then rethrows any
 * exception the native side left pending, so a native failure surfaces as a managed exception once
 * the call returns. The ref-counted base receives an upcast pointer, while this class keeps its
 * own handle for its calls and clears it on disposal. The array and color getters return
 * non-owning views of native members, except customContinuousTickMarks, whose result owns its
 * native array.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class ColorMapper : RefCountedObject {
        /// <summary>
        /// Handle to the native mapper that every call below passes. Because this wrapper is the
        /// HandleRef's wrapper object, it cannot be collected while a native call that uses the
        /// handle is still running. Dispose resets the handle to zero.
        /// </summary>
        private HandleRef swigCPtr;
    
        /// <summary>
        /// cPtr goes through the upcast function before the base sees it, so the base and this
        /// class may hold different addresses for the same native object. cMemoryOwn decides
        /// whether disposal deletes that object.
        /// </summary>
        public ColorMapper(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.ColorMapper_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Lets other wrappers pass a mapper to native calls. A null mapper becomes a zero handle
        /// instead of throwing.
        /// </summary>
        public static HandleRef getCPtr(ColorMapper obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// If the caller never disposed the wrapper, the finalizer runs Dispose, so an owned native
        /// mapper is still deleted.
        /// </summary>
        ~ColorMapper() {
            Dispose();
        }

        public override void Dispose() {
            // Serializes concurrent Dispose calls on the same wrapper.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        // Ownership is cleared before the delete call, and the handle is zeroed
                        // just below. A later Dispose therefore skips both steps and never deletes
                        // the same native object twice.
                        swigCMemOwn = false;
                        SytavelUnstructGrid_modulePINVOKE.delete_ColorMapper(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                // Runs whether or not a handle was present, so the garbage collector does not
                // finalize a disposed wrapper again. The base class Dispose then runs inside the
                // same lock.
                GC.SuppressFinalize(this);
                base.Dispose();
            }
        }

        /// <summary>
        /// numColors is passed without any check on this side, so any range rule, including what
        /// zero means, belongs to the native mapper.
        /// </summary>
        public void setTypeFilledContoursUniform(uint numColors) {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setTypeFilledContoursUniform(swigCPtr, numColors);
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Switches to filled contours at the given level values. A null array reaches the native
        /// side as a zero handle through DoubleArr.getCPtr.
        /// </summary>
        public void setTypeFilledContours(DoubleArr values) {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setTypeFilledContours(swigCPtr, DoubleArr.getCPtr(values));
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setTypeContinuous() {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setTypeContinuous(swigCPtr);
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setTextureSize(uint textureSize) {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setTextureSize(swigCPtr, textureSize);
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setCustomFilledContoursColors(Color3fArr levelColors) {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setCustomFilledContoursColors(swigCPtr, Color3fArr.getCPtr(levelColors));
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// values and colorAtValues travel as two separate arrays, and nothing here checks that
        /// their lengths match or that the values are ordered.
        /// </summary>
        public void setCustomContinuousColorsAtValues(DoubleArr values, Color3fArr colorAtValues) {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setCustomContinuousColorsAtValues(swigCPtr, DoubleArr.getCPtr(values), Color3fArr.getCPtr(colorAtValues));
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Unlike the property getters below, the result is created with ownership, so disposing or
        /// finalizing the returned DoubleArr deletes the native array it wraps.
        /// </summary>
        public DoubleArr customContinuousTickMarks() {
            DoubleArr ret = new DoubleArr(SytavelUnstructGrid_modulePINVOKE.ColorMapper_customContinuousTickMarks(swigCPtr), true);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void setCustomContinuousTickMarks(DoubleArr tickMarkValues) {
          SytavelUnstructGrid_modulePINVOKE.ColorMapper_setCustomContinuousTickMarks(swigCPtr, DoubleArr.getCPtr(tickMarkValues));
          if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Read-only, so the mode changes only through the setType methods. The native integer is
        /// cast directly to MappingType, so the enum order must match the native values.
        /// </summary>
        public MappingType Type { 
          get {
            MappingType ret = (MappingType)SytavelUnstructGrid_modulePINVOKE.ColorMapper_Type_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        /// <summary>
        /// Sent and read as the enum's ordinal. For example, THERMAL_1 goes to native code as 8,
        /// and a native 11 comes back as CUSTOM.
        /// </summary>
        public ColorScheme Scheme { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_Scheme_set(swigCPtr, (int)value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            ColorScheme ret = (ColorScheme)SytavelUnstructGrid_modulePINVOKE.ColorMapper_Scheme_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public uint NumberOfFilledContoursColors { 
          get {
            uint ret = SytavelUnstructGrid_modulePINVOKE.ColorMapper_NumberOfFilledContoursColors_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public Color3fArr FilledContoursColors { 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_FilledContoursColors_get(swigCPtr);
            // A zero native pointer gives null instead of an empty array. Otherwise every read
            // builds a separate wrapper that refers to the mapper's array without owning it.
            Color3fArr ret = (cPtr == IntPtr.Zero) ? null : new Color3fArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public DoubleArr FilledContoursLevelValues { 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_FilledContoursLevelValues_get(swigCPtr);
            // Same rule as FilledContoursColors: null for a zero pointer, otherwise a new non-owning
            // wrapper on every read.
            DoubleArr ret = (cPtr == IntPtr.Zero) ? null : new DoubleArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public DoubleArr CustomContinuousValues { 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_CustomContinuousValues_get(swigCPtr);
            DoubleArr ret = (cPtr == IntPtr.Zero) ? null : new DoubleArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public Color3fArr CustomContinuousColors { 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_CustomContinuousColors_get(swigCPtr);
            Color3fArr ret = (cPtr == IntPtr.Zero) ? null : new Color3fArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        /// <summary>
        /// The setter passes Color3f.getCPtr(value), so a null color arrives at the native side as
        /// a zero handle. The getter's result only refers to the native member, so it must not
        /// outlive this mapper.
        /// </summary>
        public Color3f AboveRangeColor { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_AboveRangeColor_set(swigCPtr, Color3f.getCPtr(value));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_AboveRangeColor_get(swigCPtr);
            // Every read returns a new Color3f that refers to the mapper's native member without
            // owning it. A null result means the native getter returned a zero pointer.
            Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public Color3f BelowRangeColor { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_BelowRangeColor_set(swigCPtr, Color3f.getCPtr(value));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_BelowRangeColor_get(swigCPtr);
            Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public Color3f UndefinedColor { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_UndefinedColor_set(swigCPtr, Color3f.getCPtr(value));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.ColorMapper_UndefinedColor_get(swigCPtr);
            Color3f ret = (cPtr == IntPtr.Zero) ? null : new Color3f(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        /// <summary>
        /// Opacities are passed through as float with no range check on this side. The same holds
        /// for the below-range and above-range opacities.
        /// </summary>
        public float UndefinedOpacity { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_UndefinedOpacity_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            float ret = SytavelUnstructGrid_modulePINVOKE.ColorMapper_UndefinedOpacity_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public float BelowRangeOpacity { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_BelowRangeOpacity_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            float ret = SytavelUnstructGrid_modulePINVOKE.ColorMapper_BelowRangeOpacity_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        public float AboveRangeOpacity { 
          set {
            SytavelUnstructGrid_modulePINVOKE.ColorMapper_AboveRangeOpacity_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
          } 
          get {
            float ret = SytavelUnstructGrid_modulePINVOKE.ColorMapper_AboveRangeOpacity_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
          } 
        }

        /// <summary>
        /// Values are positional ordinals from 0 (NORMAL) to 11 (CUSTOM). Inserting or reordering
        /// members changes what Scheme sends to native code and how it decodes native values.
        /// </summary>
        public enum ColorScheme {
            NORMAL,
            NORMAL_INVERTED,
            BLACK_TO_WHITE,
            WHITE_TO_BLACK,
            GREEN_TO_BROWN,
            WHITE_TO_BROWN,
            METAL_CASTING,
            BLUE_TO_WHITE_TO_RED,
            THERMAL_1,
            THERMAL_2,
            THERMAL_3,
            CUSTOM
        }

        /// <summary>
        /// Ordinals 0 to 2, which Type decodes directly from the native integer, so this order must
        /// stay in step with the native side.
        /// </summary>
        public enum MappingType {
            FILLED_CONTOURS_UNIFORM,
            FILLED_CONTOURS,
            CONTINUOUS
        }

    }
}
