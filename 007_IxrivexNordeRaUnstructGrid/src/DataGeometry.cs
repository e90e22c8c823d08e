/*
 * Wraps a native, reference-counted geometry that holds an indexed list of DataPart objects. Parts
 * are added with addPart, found by id through partIndex, fetched by position through part, and
 * removed with removeAllParts or removeEmptyParts. Each call forwards to native code and rethrows
 * any pending native error. PartCount and ToString read the part count live.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class DataGeometry : RefCountedObject {
        /// <summary>
        /// Pointer as DataGeometry. The base keeps its own upcast copy of the same object.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// Upcasts for the reference-counted base, so both levels address the same native object
        /// through their own pointer type.
        /// </summary>
        public DataGeometry(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataGeometry_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(DataGeometry obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~DataGeometry() {
            Dispose();
        }

        /// <summary>
        /// Deletes only when owned, then clears the handle, suppresses finalization and lets the
        /// base release its state.
        /// </summary>
        public override void Dispose() {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                      swigCMemOwn = false;
                      SytavelUnstructGrid_modulePINVOKE.delete_DataGeometry(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
                base.Dispose();
            }
        }

        public override String ToString()
        {
          return "partCount=" + this.PartCount;
        }

        /// <summary>
        /// Creates an owned native geometry. A native construction error is thrown after the
        /// wrapper is built.
        /// </summary>
        public DataGeometry() : this(SytavelUnstructGrid_modulePINVOKE.new_DataGeometry(), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// A method, not a property, and read from native code on each call.
        /// </summary>
        public int id() {
            int ret = SytavelUnstructGrid_modulePINVOKE.DataGeometry_id(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Returns null when native code returns no part for partIndex. Otherwise it returns an
        /// owned wrapper with one addRef, as the generator's create methods do.
        /// </summary>
        public DataPart part(uint partIndex) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataGeometry_part(swigCPtr, partIndex);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            DataPart ret = (cPtr == IntPtr.Zero) ? null : new DataPart(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }

        /// <summary>
        /// Maps a part id to the position that part takes. The result for an unknown id is decided
        /// in native code.
        /// </summary>
        public uint partIndex(int partId) {
            uint ret = SytavelUnstructGrid_modulePINVOKE.DataGeometry_partIndex(swigCPtr, partId);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Only the part's pointer is passed, and the caller's DataPart wrapper keeps its own
        /// ownership flag.
        /// </summary>
        public void addPart(DataPart part) {
            SytavelUnstructGrid_modulePINVOKE.DataGeometry_addPart(swigCPtr, DataPart.getCPtr(part));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void removeAllParts() {
            SytavelUnstructGrid_modulePINVOKE.DataGeometry_removeAllParts(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void removeEmptyParts() {
            SytavelUnstructGrid_modulePINVOKE.DataGeometry_removeEmptyParts(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public uint PartCount {
            get {
                uint ret = SytavelUnstructGrid_modulePINVOKE.DataGeometry_PartCount_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
        }
    }
}
