/*
 * Wraps a native, resizable list of Vec3d values that can be read and written one index at a time
 * or in bulk from a Vec3dArr or a flat array. Each method passes swigCPtr to a ugPINVOKE entry and
 * then rethrows any pending SWIGPendingException, so native errors reach the caller as managed
 * exceptions right after the call. Dispose zeroes the handle that every call passes.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
    public class DataPartDisplacement : RefCountedObject {
        private System.Runtime.InteropServices.HandleRef swigCPtr;
        /// <summary>
        /// The base class gets the pointer converted by the upcast entry, while swigCPtr keeps the
        /// pointer as given. cMemoryOwn decides whether Dispose deletes the native object.
        /// </summary>
        public DataPartDisplacement(nint cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataPartDisplacement_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        public static System.Runtime.InteropServices.HandleRef getCPtr(DataPartDisplacement obj) {
            if (obj != null) {
                return obj.swigCPtr;
            }
            else {
                return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
            }
        }
        /// <summary>
        /// Clearing swigCMemOwn before the delete, and zeroing the handle afterwards, makes a
        /// second Dispose skip the native delete. base.Dispose still runs every time.
        /// </summary>
        protected override void Dispose(bool disposing) {
            lock (this) {
                if (swigCPtr.Handle != System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        ugPINVOKE.delete_DataPartDisplacement(swigCPtr);
                    }
                    swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        public override string ToString()
        {
            string res = "count=" + Count;
            return res;
        }
        /// <summary>
        /// Creates a new native object and takes ownership of it, so Dispose deletes it.
        /// </summary>
        public DataPartDisplacement() : this(ugPINVOKE.new_DataPartDisplacement(), true) {
            if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
        }

  public Vec3d value(uint index) {
    // The returned Vec3d is built with ownership true, so its own Dispose deletes the native
    // object it wraps.
    Vec3d ret = new Vec3d(ugPINVOKE.DataPartDisplacement_value(swigCPtr, index), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void resize(uint count) {
    ugPINVOKE.DataPartDisplacement_resize(swigCPtr, count);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValue(uint index, Vec3d value) {
    ugPINVOKE.DataPartDisplacement_setValue(swigCPtr, index, Vec3d.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(Vec3dArr values) {
    ugPINVOKE.DataPartDisplacement_setValues__SWIG_0(swigCPtr, Vec3dArr.getCPtr(values));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(double[] values, uint vectorCount) {
    // No check here ties the array length to vectorCount; both reach the native side exactly as
    // given.
    ugPINVOKE.DataPartDisplacement_setValues__SWIG_1(swigCPtr, values, vectorCount);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValuesFloat(float[] values, uint vectorCount) {
    ugPINVOKE.DataPartDisplacement_setValuesFloat(swigCPtr, values, vectorCount);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void values(DoubleArr val) {
    // Returns nothing, so any result comes back only through val's native pointer.
    ugPINVOKE.DataPartDisplacement_values(swigCPtr, DoubleArr.getCPtr(val));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint Count {
    get {
      uint ret = ugPINVOKE.DataPartDisplacement_Count_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
