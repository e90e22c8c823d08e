/*
 * Wraps a native, reference-counted set of data elements so managed code can build, query and
 * combine it. Each entry is a DataElementSetItem holding a geometry id, a part id and an element
 * index. addItem, addItems and removeItem edit the set one entry or one batch at a time, while
 * unionWith, intersect and subtract act on this set using another one. Every member passes the
 * stored native pointer to the interop class, checks for a pending native error and rethrows it as
 * a managed exception before returning. Dispose releases this level's native object at most once
 * and then hands off to the reference-counted base.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class DataElementSet : RefCountedObject {
        /// <summary>
        /// Pointer to the native object as this derived type. The base class keeps its own upcast
        /// pointer. The HandleRef keeps this wrapper reachable while each native call runs.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// The base receives the pointer converted to the base type, because a derived pointer and
        /// a base pointer need not be equal in native code. cMemoryOwn decides whether Dispose
        /// deletes the native object.
        /// </summary>
        public DataElementSet(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataElementSet_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(DataElementSet obj) {
            // A null wrapper maps to a zero handle, so native functions receive a null pointer and
            // no managed NullReferenceException is raised here.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Runs Dispose during finalization when the caller never disposed. The native delete then
        /// happens on the finalizer thread.
        /// </summary>
        ~DataElementSet() {
            Dispose();
        }

        public override void Dispose() {
            // The lock makes an explicit Dispose and a finalizer call run one after the other, so
            // the delete cannot run twice.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    // Only an owning wrapper deletes. The flag is cleared before the delete, so a
                    // repeated call skips the delete.
                    if (swigCMemOwn) {
                      swigCMemOwn = false;
                      SytavelUnstructGrid_modulePINVOKE.delete_DataElementSet(swigCPtr);
                    }
                    // Zeroing the handle turns any later Dispose into a no-op at this level.
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
                // Releases the base-class state after this level's pointer is gone.
                base.Dispose();
            }
        }

        public override String ToString()
        {
          // Each property read is a separate native call, for example giving "id=5 -
          // itemCount=12".
          return "id=" + this.Id + " - itemCount=" + this.ItemCount;
        }

        /// <summary>
        /// Creates an owned native set with the given id. A native construction error is thrown
        /// only after the wrapper has been built.
        /// </summary>
        public DataElementSet(int setId) : this(SytavelUnstructGrid_modulePINVOKE.new_DataElementSet__SWIG_0(setId), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Builds a new owned native set from other under a new id. A null other passes a zero
        /// pointer.
        /// </summary>
        public DataElementSet(DataElementSet other, int setId) : this(SytavelUnstructGrid_modulePINVOKE.new_DataElementSet__SWIG_1(DataElementSet.getCPtr(other), setId), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public bool isEqual(DataElementSet rhs) {
            bool ret = SytavelUnstructGrid_modulePINVOKE.DataElementSet_isEqual(swigCPtr, DataElementSet.getCPtr(rhs));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Returns the item's native position as an unsigned value. What comes back for an item not
        /// in the set is decided in native code.
        /// </summary>
        public uint itemIndex(DataElementSetItem item) {
            uint ret = SytavelUnstructGrid_modulePINVOKE.DataElementSet_itemIndex(swigCPtr, DataElementSetItem.getCPtr(item));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// The returned wrapper owns its native item and deletes it on Dispose. Unlike the
        /// generator methods, there is no null check on the returned pointer.
        /// </summary>
        public DataElementSetItem item(uint index) {
            DataElementSetItem ret = new DataElementSetItem(SytavelUnstructGrid_modulePINVOKE.DataElementSet_item(swigCPtr, index), true);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void addItem(DataElementSetItem item) {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_addItem(swigCPtr, DataElementSetItem.getCPtr(item));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes a whole array of element indices with one geometry id and one part id in a single
        /// native call, instead of one addItem per element.
        /// </summary>
        public void addItems(int geometryId, int partId, SizeTArr elementIndices) {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_addItems(swigCPtr, geometryId, partId, SizeTArr.getCPtr(elementIndices));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void removeItem(DataElementSetItem item) {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_removeItem(swigCPtr, DataElementSetItem.getCPtr(item));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void removeAllItems() {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_removeAllItems(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Like intersect and subtract, this returns nothing and passes other by pointer only. The
        /// other wrapper is neither disposed nor changed in ownership here.
        /// </summary>
        public void unionWith(DataElementSet other) {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_unionWith(swigCPtr, DataElementSet.getCPtr(other));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void intersect(DataElementSet other) {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_intersect(swigCPtr, DataElementSet.getCPtr(other));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void subtract(DataElementSet other) {
            SytavelUnstructGrid_modulePINVOKE.DataElementSet_subtract(swigCPtr, DataElementSet.getCPtr(other));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Read-only from managed code. The id is given through the constructors.
        /// </summary>
        public int Id {
            get {
                int ret = SytavelUnstructGrid_modulePINVOKE.DataElementSet_Id_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
        }

        /// <summary>
        /// Unsigned count, read from native code on each access.
        /// </summary>
        public uint ItemCount {
            get {
                uint ret = SytavelUnstructGrid_modulePINVOKE.DataElementSet_ItemCount_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
        }
    }
}
