/*
 * Wraps a native specification object that holds lists of integer result ids grouped by kind, a
 * list of set ids and one boolean flag. Unlike the reference-counted wrappers, it derives only
 * from IDisposable and keeps its own swigCMemOwn flag, so whether Dispose deletes the native
 * object depends only on the constructor argument. Setters pass IntArr or ResultInfoArr wrappers
 * as handles. Getters either return a new IntArr built with ownership or, for the three
 * properties, a wrapper over the native array built without it. ToString reads those three
 * properties.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataStateSpec : IDisposable {
    private HandleRef swigCPtr;
    /// <summary>
    /// True while this wrapper is responsible for deleting the native object; protected so
    /// subclasses can read or change it.
    /// </summary>
    protected bool swigCMemOwn;

    public DataStateSpec(nint cPtr, bool cMemoryOwn) {
        // The flag is stored before the handle; the parameterless constructor passes true, so an
        // object made with new DataStateSpec() deletes its native object on Dispose.
        swigCMemOwn = cMemoryOwn;
        swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(DataStateSpec obj) {
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DataStateSpec() {
        Dispose();
    }

    /// <summary>
    /// Virtual so subclasses can extend it; with no wrapper base to forward to, it ends after
    /// SuppressFinalize.
    /// </summary>
    public virtual void Dispose() {
        lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    SytavelUnstructGrid_modulePINVOKE.delete_DataStateSpec(swigCPtr);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            GC.SuppressFinalize(this);
        }
    }

    public override string ToString() {
        // Makes three native reads and uses each array's Count; for 2 scalar, 1 vector and 0
        // displacement ids it gives "scalars=2 - vectors=1 - displacements=0".
        return "scalars=" + ScalarResultIds.Count + " - vectors=" + VectorResultIds.Count + " - displacements=" + DisplacementResultIds.Count;
    }

    public DataStateSpec() : this(SytavelUnstructGrid_modulePINVOKE.new_DataStateSpec(), true) {
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setScalarResultIds(IntArr scalarIds) {
        // Only the IntArr handle crosses the boundary, and a null scalarIds becomes a null
        // pointer.
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setScalarResultIds(swigCPtr, IntArr.getCPtr(scalarIds));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setVectorResultIds(IntArr vectorIds) {
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setVectorResultIds(swigCPtr, IntArr.getCPtr(vectorIds));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setDisplacementResultIds(IntArr displacementIds) {
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setDisplacementResultIds(swigCPtr, IntArr.getCPtr(displacementIds));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public IntArr symmetricTensorResultIds() {
        // The returned IntArr is built with cMemoryOwn true, unlike the property getters below,
        // which pass false.
        IntArr ret = new IntArr(SytavelUnstructGrid_modulePINVOKE.DataStateSpec_symmetricTensorResultIds(swigCPtr), true);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public void setSymmetricTensorResultIds(IntArr symmetricTensorIds) {
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setSymmetricTensorResultIds(swigCPtr, IntArr.getCPtr(symmetricTensorIds));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public void setResultIds(ResultInfoArr resultInfos) {
        // Takes a ResultInfoArr instead of the plain IntArr used by the per-kind setters, and goes
        // through its own entry point.
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setResultIds(swigCPtr, ResultInfoArr.getCPtr(resultInfos));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public bool loadTransformationResult() {
        // Reading and writing the flag are separate methods, each one a native round trip with no
        // managed caching.
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataStateSpec_loadTransformationResult(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public void setLoadTransformationResult(bool load) {
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setLoadTransformationResult(swigCPtr, load);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public IntArr setIds() {
        // Despite its verb-like name this reads the set ids and returns them as an owning IntArr;
        // setSetIds is the method that writes them.
        IntArr ret = new IntArr(SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setIds(swigCPtr), true);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public void setSetIds(IntArr setIds) {
        SytavelUnstructGrid_modulePINVOKE.DataStateSpec_setSetIds(swigCPtr, IntArr.getCPtr(setIds));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Returns null when the native pointer is zero. Each read builds a new wrapper that does not
    /// own the array, and the pending-exception check runs after the wrapping.
    /// </summary>
    public IntArr ScalarResultIds {
        get {
            nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataStateSpec_ScalarResultIds_get(swigCPtr);
            IntArr ret = (cPtr == IntPtr.Zero) ? null : new IntArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }

    /// <summary>
    /// Follows the ScalarResultIds pattern, giving null on a zero pointer and a non-owning wrapper
    /// otherwise.
    /// </summary>
    public IntArr VectorResultIds {
        get {
            nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataStateSpec_VectorResultIds_get(swigCPtr);
            IntArr ret = (cPtr == IntPtr.Zero) ? null : new IntArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }

    /// <summary>
    /// Follows the same pattern for the displacement ids, which ToString also reads.
    /// </summary>
    public IntArr DisplacementResultIds {
        get {
            nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataStateSpec_DisplacementResultIds_get(swigCPtr);
            IntArr ret = (cPtr == IntPtr.Zero) ? null : new IntArr(cPtr, false);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }
}
}
