/*
 * Wraps a native, resizable list of bool flags, one per index, that can be read and set singly or
 * all at once from a BoolArr. Each call forwards swigCPtr to ugPINVOKE and rethrows any pending
 * native exception afterwards.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
    public class DataPartVisibility : RefCountedObject {
        private System.Runtime.InteropServices.HandleRef swigCPtr;
        /// <summary>
        /// The base class gets the upcast pointer, while swigCPtr keeps the one given. cMemoryOwn
        /// decides whether Dispose deletes the native object.
        /// </summary>
        public DataPartVisibility(nint cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataPartVisibility_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        public static System.Runtime.InteropServices.HandleRef getCPtr(DataPartVisibility obj) {
            if (obj != null) {
                return obj.swigCPtr;
            }
            else {
                return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
            }
        }
        /// <summary>
        /// Clearing swigCMemOwn first and zeroing the handle afterwards lets Dispose run repeatedly
        /// without a second native delete.
        /// </summary>
        protected override void Dispose(bool disposing) {
            lock (this) {
                if (swigCPtr.Handle != System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        ugPINVOKE.delete_DataPartVisibility(swigCPtr);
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
        /// Creates a new native object owned by this wrapper.
        /// </summary>
        public DataPartVisibility() : this(ugPINVOKE.new_DataPartVisibility(), true) {
            if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
        }

  public bool value(uint index) {
    bool ret = ugPINVOKE.DataPartVisibility_value(swigCPtr, index);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void resize(uint count) {
    ugPINVOKE.DataPartVisibility_resize(swigCPtr, count);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValue(uint index, bool visible) {
    ugPINVOKE.DataPartVisibility_setValue(swigCPtr, index, visible);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setValues(BoolArr values) {
    // The BoolArr goes across by its native pointer; a null BoolArr becomes a zero pointer through
    // getCPtr.
    ugPINVOKE.DataPartVisibility_setValues(swigCPtr, BoolArr.getCPtr(values));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint Count {
    get {
      uint ret = ugPINVOKE.DataPartVisibility_Count_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
