/*
 * Wraps a native item that names one element by geometry id, part id and element index, the unit a
 * DataElementSet stores. Its three properties read and write the native fields directly, each
 * followed by the pending-error check. Items built through this class's own constructors own their
 * native object and delete it at most once in Dispose.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class DataElementSetItem : IDisposable {
        private HandleRef swigCPtr;
        /// <summary>
        /// True when Dispose must delete the native item. Items returned from DataElementSet.item
        /// are also created as owned.
        /// </summary>
        protected bool swigCMemOwn;

        /// <summary>
        /// Adopts a native pointer without copying. Passing cMemoryOwn as false leaves deletion to
        /// whoever owns the item.
        /// </summary>
        public DataElementSetItem(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Null maps to a zero handle, which is what DataElementSet forwards for a null item.
        /// </summary>
        public static HandleRef getCPtr(DataElementSetItem obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~DataElementSetItem() {
            Dispose();
        }

        /// <summary>
        /// The lock serializes a finalizer call with an explicit one. After the first run the
        /// handle is zero, and later calls only suppress finalization.
        /// </summary>
        public virtual void Dispose() {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                      swigCMemOwn = false;
                      SytavelUnstructGrid_modulePINVOKE.delete_DataElementSetItem(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

        public override String ToString()
        {
          // Makes three separate native reads, for example giving "geometryId=1 - partId=3 -
          // elementIndex=40".
          return "geometryId=" + this.GeometryId + " - partId=" + this.PartId + " - elementIndex=" + this.ElementIndex;
        }

        /// <summary>
        /// Owned item whose field values are whatever the native default constructor sets.
        /// </summary>
        public DataElementSetItem() : this(SytavelUnstructGrid_modulePINVOKE.new_DataElementSetItem__SWIG_0(), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public DataElementSetItem(int geometryId, int partId, uint elementIndex) : this(SytavelUnstructGrid_modulePINVOKE.new_DataElementSetItem__SWIG_1(geometryId, partId, elementIndex), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Native copy of other. The new wrapper owns that new native object apart from other's
        /// wrapper, and a null other passes a zero pointer.
        /// </summary>
        public DataElementSetItem(DataElementSetItem other) : this(SytavelUnstructGrid_modulePINVOKE.new_DataElementSetItem__SWIG_2(DataElementSetItem.getCPtr(other)), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public int GeometryId {
            get {
                int ret = SytavelUnstructGrid_modulePINVOKE.DataElementSetItem_GeometryId_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
            // Setters write through to native memory at once, and nothing is cached on the managed
            // side.
            set {
            SytavelUnstructGrid_modulePINVOKE.DataElementSetItem_GeometryId_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        public int PartId {
            get {
                int ret = SytavelUnstructGrid_modulePINVOKE.DataElementSetItem_PartId_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
            set {
            SytavelUnstructGrid_modulePINVOKE.DataElementSetItem_PartId_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            }
        }

        /// <summary>
        /// Unsigned, unlike the two ids, and set and read the same way through native calls.
        /// </summary>
        public uint ElementIndex {
            get {
                uint ret = SytavelUnstructGrid_modulePINVOKE.DataElementSetItem_ElementIndex_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
            set {
            SytavelUnstructGrid_modulePINVOKE.DataElementSetItem_ElementIndex_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            }
        }
    }
}
