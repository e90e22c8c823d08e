/*
 * Wraps a native displacement data part in a managed class that holds one 3D vector per index.
 * Each member calls a native entry point through the stored handle, then rethrows any exception
 * the native side left pending. Vectors are read with value and written one at a time with
 * setValue, or in bulk from a Vec3dArr, a double array or a float array. The size is set with
 * resize and read back through Count. Native memory is released in Dispose, reached directly or
 * from the finalizer, and only if the ownership flag given at construction was set.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    public class DataPartDisplacement : RefCountedObject {
        /// <summary>
        /// Handle to the native object; Dispose resets it to a zero handle, after which later calls
        /// pass a null pointer to native code.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
    
        /// <summary>
        /// The base class gets the pointer converted by the upcast entry point, while this class
        /// keeps the unconverted pointer for its own calls.
        /// </summary>
        public DataPartDisplacement(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
    
        /// <summary>
        /// Lets other wrappers pass this object to native calls; a null object maps to a zero
        /// handle instead of throwing.
        /// </summary>
        public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataPartDisplacement obj) {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }
    
        ~DataPartDisplacement() {
            Dispose();
        }
    
        public override void Dispose() {
            // Locking on this object stops a direct call and the finalizer from both deleting.
            // Clearing the ownership flag before the delete and zeroing the handle make a second
            // call skip straight to the base dispose.
            lock(this) {
                if(swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        SytavelUnstructGrid_modulePINVOKE.delete_DataPartDisplacement(swigCPtr);
                    }
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
                base.Dispose();
            }
        }
      
        public override string ToString() {
            string r = "count=" + this.Count;
            return r;
        }
    public DataPartDisplacement() : this(SytavelUnstructGrid_modulePINVOKE.new_DataPartDisplacement(), true) {
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public Vec3d value(uint index) {
      // The Vec3d is built with its ownership flag set, so disposing it releases the native object
      // it wraps.
      Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_value(swigCPtr, index), true);
      // Native errors are recorded rather than thrown across the boundary; this check turns them
      // into a managed exception before the result is used.
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public void resize(uint count) {
      SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_resize(swigCPtr, count);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValue(uint index, Vec3d value) {
      SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_setValue(swigCPtr, index, Vec3d.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValues(Vec3dArr values) {
      SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_setValues__SWIG_0(swigCPtr, Vec3dArr.getCPtr(values));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// vectorCount travels next to the array, so the native side is told the number of vectors
    /// rather than working it out from the array length.
    /// </summary>
    public void setValues(double[] values, uint vectorCount) {
      SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_setValues__SWIG_1(swigCPtr, values, vectorCount);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValuesFloat(float[] values, uint vectorCount) {
      SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_setValuesFloat(swigCPtr, values, vectorCount);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public uint Count {
      get {
        uint ret = SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_Count_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Returns nothing; any data it produces can only reach the caller through val.
    /// </summary>
    public void values(DoubleArr val) {
      SytavelUnstructGrid_modulePINVOKE.DataPartDisplacement_values(swigCPtr, DoubleArr.getCPtr(val));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }
    }
}
