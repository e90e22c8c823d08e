/*
 * Wraps a native vector data part that holds one 3D vector per index, with the same handle,
 * ownership and pending-exception pattern as the other data part wrappers. Values are read with
 * value and written singly, marked undefined with setValueUndefined, or loaded in bulk from a
 * Vec3dArr, a double array or a float array. resize sets the length that Count reports.
 * magnitudeRange asks the native side for the smallest and largest vector magnitude and reports
 * through its return value whether a range exists. ToString uses that result to decide whether to
 * add the range to the count.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    public class DataPartVector : RefCountedObject {
        /// <summary>
        /// Native pointer for this class's own calls; it is zeroed in Dispose and never reassigned
        /// afterwards.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
    
        /// <summary>
        /// Passes the upcast pointer to the base and keeps the original; cMemoryOwn decides whether
        /// Dispose deletes the native object.
        /// </summary>
        public DataPartVector(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataPartVector_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
    
        /// <summary>
        /// A null object yields a zero handle, so callers can pass an absent vector part without a
        /// null check.
        /// </summary>
        public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataPartVector obj) {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }
    
        ~DataPartVector() {
            Dispose();
        }
    
        public override void Dispose() {
            // Locked so the finalizer and an explicit call cannot both delete. Clearing
            // swigCMemOwn first makes the native delete happen at most once.
            lock(this) {
                if(swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        SytavelUnstructGrid_modulePINVOKE.delete_DataPartVector(swigCPtr);
                    }
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
                base.Dispose();
            }
        }
      
        public override string ToString() {
            string r = "count=" + this.Count;
            double f,t;
            // f and t are assigned by the out call. The range is only appended when magnitudeRange
            // returns true, e.g. "count=3 - magnitudeRange: 0.5 -> 2". Otherwise the text is just
            // "count=3".
            if (this.magnitudeRange(out f, out t)) {
                r += " - magnitudeRange: " + f + " -> " + t;
            }
            return r;
        }
    public DataPartVector() : this(SytavelUnstructGrid_modulePINVOKE.new_DataPartVector(), true) {
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public Vec3d value(uint index) {
      // The Vec3d owns the native object it receives, so disposing it frees that object.
      Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.DataPartVector_value(swigCPtr, index), true);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public void resize(uint count) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_resize(swigCPtr, count);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValue(uint index, Vec3d value) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_setValue(swigCPtr, index, Vec3d.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Marks one index as undefined instead of storing a vector. Any pending native error is
    /// rethrown here, like in setValue.
    /// </summary>
    public void setValueUndefined(uint index) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_setValueUndefined(swigCPtr, index);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValues(Vec3dArr values) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_setValues__SWIG_0(swigCPtr, Vec3dArr.getCPtr(values));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// The vector count goes to native code separately from the double array.
    /// </summary>
    public void setValues(double[] values, uint vectorCount) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_setValues__SWIG_1(swigCPtr, values, vectorCount);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValuesFloat(float[] values, uint vectorCount) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_setValuesFloat(swigCPtr, values, vectorCount);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public bool magnitudeRange(out double min, out double max) {
      // Both bounds come back through out parameters; only the bool says whether they describe a
      // real range.
      bool ret = SytavelUnstructGrid_modulePINVOKE.DataPartVector_magnitudeRange(swigCPtr, out min, out max);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public uint Count {
      get {
        uint ret = SytavelUnstructGrid_modulePINVOKE.DataPartVector_Count_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Has no return value; results can only come back through val.
    /// </summary>
    public void values(DoubleArr val) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVector_values(swigCPtr, DoubleArr.getCPtr(val));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }
    }
}
