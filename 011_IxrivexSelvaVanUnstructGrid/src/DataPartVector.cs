/*
 * Wraps a native, resizable list of Vec3d values. Values can be set one index at a time or in
 * bulk, marked undefined per index, and summarized by a magnitude range. Every method passes
 * swigCPtr to a ugPINVOKE entry and then rethrows any SWIGPendingException, so native failures
 * reach the caller as managed exceptions. ToString relies on Count and magnitudeRange, so it also
 * calls into native code.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
    public class DataPartVector : RefCountedObject {
        private System.Runtime.InteropServices.HandleRef swigCPtr;
        /// <summary>
        /// The base class gets the upcast pointer, while swigCPtr keeps the pointer as given.
        /// cMemoryOwn decides whether Dispose deletes the native object.
        /// </summary>
        public DataPartVector(nint cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataPartVector_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        /// <summary>
        /// A null wrapper maps to a zero handle, so native code receives a null pointer rather than
        /// this throwing.
        /// </summary>
        public static System.Runtime.InteropServices.HandleRef getCPtr(DataPartVector obj) {
            if (obj != null) {
                return obj.swigCPtr;
            }
            else {
                return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
            }
        }
        /// <summary>
        /// The ownership flag is cleared before the delete and the handle is zeroed after it, so
        /// repeated Dispose calls never delete twice.
        /// </summary>
        protected override void Dispose(bool disposing) {
            lock (this) {
                if (swigCPtr.Handle != System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        ugPINVOKE.delete_DataPartVector(swigCPtr);
                    }
                    swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

        public override string ToString()
        {
            string res = "count=" + Count;

            double minVal;
            double maxVal;
            // The range is appended only when magnitudeRange returns true. For example, with Count
            // 3, min 0.5 and max 2 the text is "count=3 - magnitudeRange: 0.5 -> 2"; with false it
            // is just "count=3".
            if (magnitudeRange(out minVal, out maxVal))
            {
                res += " - magnitudeRange: " + minVal + " -> " + maxVal;
            }
            return res;
        }
        public DataPartVector() : this(ugPINVOKE.new_DataPartVector(), true) {
            if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
        }

  public Vec3d value(uint index) {
    // The returned Vec3d is built with ownership true, so disposing it deletes the native object
    // it wraps.
    Vec3d ret = new Vec3d(ugPINVOKE.DataPartVector_value(swigCPtr, index), true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void resize(uint count) {
    ugPINVOKE.DataPartVector_resize(swigCPtr, count);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValue(uint index, Vec3d value) {
    ugPINVOKE.DataPartVector_setValue(swigCPtr, index, Vec3d.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValueUndefined(uint index) {
    ugPINVOKE.DataPartVector_setValueUndefined(swigCPtr, index);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(Vec3dArr values) {
    ugPINVOKE.DataPartVector_setValues__SWIG_0(swigCPtr, Vec3dArr.getCPtr(values));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(double[] values, uint vectorCount) {
    // Nothing here checks the array length against vectorCount; both are forwarded unchanged.
    ugPINVOKE.DataPartVector_setValues__SWIG_1(swigCPtr, values, vectorCount);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValuesFloat(float[] values, uint vectorCount) {
    ugPINVOKE.DataPartVector_setValuesFloat(swigCPtr, values, vectorCount);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool magnitudeRange(out double min, out double max) {
    // min and max are written by the native call. As ToString shows, the bool result tells whether
    // they should be used.
    bool ret = ugPINVOKE.DataPartVector_magnitudeRange(swigCPtr, out min, out max);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void values(DoubleArr val) {
    ugPINVOKE.DataPartVector_values(swigCPtr, DoubleArr.getCPtr(val));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint Count {
    get {
      uint ret = ugPINVOKE.DataPartVector_Count_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
