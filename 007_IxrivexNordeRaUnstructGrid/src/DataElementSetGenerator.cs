/*
 * Builds DataElementSet selections from a model at one frame. A selection can come from a screen
 * rectangle or polygon in a view, from one or more planes, from all visible elements, or from a
 * whole part. The constructor binds a native generator to the model and frame index, and each
 * create method passes this generator's pointer plus the caller's setId to native code. A zero
 * pointer from native code comes back as null; any other result is wrapped as owned and given one
 * extra reference through addRef. Unlike DataElementSet, this class has no reference-counted base,
 * so it tracks ownership itself.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class DataElementSetGenerator : IDisposable {
        /// <summary>
        /// Native pointer to the generator. The HandleRef keeps this wrapper reachable while native
        /// calls run.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native generator. Dispose clears it before
        /// deleting.
        /// </summary>
        protected bool swigCMemOwn;

        /// <summary>
        /// Adopts an existing native pointer without a native call. Passing cMemoryOwn as false
        /// leaves deletion to whoever owns the generator.
        /// </summary>
        public DataElementSetGenerator(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(DataElementSetGenerator obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~DataElementSetGenerator() {
            Dispose();
        }

        /// <summary>
        /// Virtual so a subclass can extend the release. The lock, the ownership flag and the
        /// handle reset make repeat calls harmless, and there is no base to release.
        /// </summary>
        public virtual void Dispose() {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                      swigCMemOwn = false;
                      SytavelUnstructGrid_modulePINVOKE.delete_DataElementSetGenerator(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The model wrapper is only read for its pointer here. A native construction error is
        /// thrown after the wrapper exists.
        /// </summary>
        public DataElementSetGenerator(UnstructGridModel model, uint frameIndex) : this(SytavelUnstructGrid_modulePINVOKE.new_DataElementSetGenerator(UnstructGridModel.getCPtr(model), frameIndex), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// The values are separate bits, so a bitwise OR such as FRONT | ON gives 3 with no
        /// overlap. The criteria parameters are plain int, so a caller casts the enum.
        /// </summary>
        public enum ElementPositionCriterion {
            FRONT = 1,
            ON = 2,
            BACK = 4
        }

        /// <summary>
        /// x and y are signed while width and height are unsigned, so the rectangle may start
        /// outside the window but cannot have a negative size. includePartiallyContainedElements is
        /// passed through unchanged with the view's pointer.
        /// </summary>
        public DataElementSet createFromRegion(int setId, int x, int y, uint width, uint height, Ixrivex.NordeRa.Visualization.View view, bool includePartiallyContainedElements) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataElementSetGenerator_createFromRegion(swigCPtr, setId, x, y, width, height, Ixrivex.NordeRa.Visualization.View.getCPtr(view), includePartiallyContainedElements);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            // A zero pointer from native code becomes null instead of a wrapper around nothing.
            DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                // The flag is false here, so every non-null result gets one addRef on top of the
                // owned wrapper.
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }

        /// <summary>
        /// criteria takes ElementPositionCriterion bits as an int. Null handling and addRef follow
        /// createFromRegion.
        /// </summary>
        public DataElementSet createFromPlane(int setId, Plane plane, int criteria) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataElementSetGenerator_createFromPlane(swigCPtr, setId, Plane.getCPtr(plane), criteria);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }

        /// <summary>
        /// Takes only setId. The model and frame come from the generator's constructor.
        /// </summary>
        public DataElementSet createAllVisibleElements(int setId) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataElementSetGenerator_createAllVisibleElements(swigCPtr, setId);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }

        /// <summary>
        /// geometryIndex is an unsigned index while partId is a signed id, the same split as
        /// DataGeometry, where partIndex maps an id to an index.
        /// </summary>
        public DataElementSet createAllElementsInPart(int setId, uint geometryIndex, int partId) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataElementSetGenerator_createAllElementsInPart(swigCPtr, setId, geometryIndex, partId);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }

        /// <summary>
        /// The polygon's points are in the window coordinates of the given view, so they must be
        /// taken in the view that is passed.
        /// </summary>
        public DataElementSet createFromPolygon(int setId, Vec2fArr polygonInWindowCoordinates, Ixrivex.NordeRa.Visualization.View view, bool includePartiallyContainedElements) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataElementSetGenerator_createFromPolygon(swigCPtr, setId, Vec2fArr.getCPtr(polygonInWindowCoordinates), Ixrivex.NordeRa.Visualization.View.getCPtr(view), includePartiallyContainedElements);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }

        /// <summary>
        /// Same flow as createFromPlane, but with a whole PlaneArr passed in one native call
        /// together with criteria.
        /// </summary>
        public DataElementSet createFromPlanes(int setId, PlaneArr planes, int criteria) {
            IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.DataElementSetGenerator_createFromPlanes(swigCPtr, setId, PlaneArr.getCPtr(planes), criteria);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
            if (ret != null)
            {
                // To ensure it's deleted when appropriate. There's a finalizer and explicit delete on the csharp side                 
                bool doNotGarbageCollectMe = false;
                if (!doNotGarbageCollectMe) ret.addRef();
            }
            return ret;
        }
    }
}
