/*
 * Wraps a native visibility data part that stores one bool per index. Each member calls a native
 * entry point with the stored handle and then rethrows any pending native exception. Flags are
 * read with value, written singly with setValue or in bulk from a BoolArr, and the length is set
 * with resize and read through Count. Native memory follows the ownership flag and is freed at
 * most once in Dispose, reached directly or from the finalizer.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    public class DataPartVisibility : RefCountedObject {
        /// <summary>
        /// Zeroed in Dispose; after that, calls hand native code a null pointer.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
    
        /// <summary>
        /// The base gets the upcast pointer; this class keeps the original for its own native
        /// calls.
        /// </summary>
        public DataPartVisibility(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataPartVisibility_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
    
        public static global::System.Runtime.InteropServices.HandleRef getCPtr(DataPartVisibility obj) {
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }
    
        ~DataPartVisibility() {
            Dispose();
        }
    
        public override void Dispose() {
            // The lock keeps the finalizer and a direct call apart. The ownership flag is cleared
            // before deleting, so a repeat call never deletes twice.
            lock(this) {
                if(swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        SytavelUnstructGrid_modulePINVOKE.delete_DataPartVisibility(swigCPtr);
                    }
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
                global::System.GC.SuppressFinalize(this);
                base.Dispose();
            }
        }
      
        /// <summary>
        /// Shows only the count, e.g. "count=4", because a bool part has no range to report.
        /// </summary>
        public override string ToString() {
            string r = "count=" + this.Count;
            return r;
        }
    public DataPartVisibility() : this(SytavelUnstructGrid_modulePINVOKE.new_DataPartVisibility(), true) {
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public bool value(uint index) {
      // Reads the flag at index; a native error raised by the read is thrown before the value is
      // returned.
      bool ret = SytavelUnstructGrid_modulePINVOKE.DataPartVisibility_value(swigCPtr, index);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public void resize(uint count) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVisibility_resize(swigCPtr, count);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValue(uint index, bool visible) {
      SytavelUnstructGrid_modulePINVOKE.DataPartVisibility_setValue(swigCPtr, index, visible);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setValues(BoolArr values) {
      // A null BoolArr becomes a zero handle through BoolArr.getCPtr before reaching native code.
      SytavelUnstructGrid_modulePINVOKE.DataPartVisibility_setValues(swigCPtr, BoolArr.getCPtr(values));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public uint Count {
      get {
        // The length comes from native code on each read and is not cached, so it reflects the
        // latest resize.
        uint ret = SytavelUnstructGrid_modulePINVOKE.DataPartVisibility_Count_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }
  }
}
