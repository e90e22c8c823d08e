/*
 * Wraps a native state object that holds a numbered set of geometries and, per geometry, a result
 * group and parts. Lookups by global geometry index, by first geometry or by geometry wrapper each
 * go to the native library; a non-zero pointer is wrapped in a new owning wrapper with addRef
 * called on it, so every call returns a distinct managed object even for the same native object.
 * Zero pointers come back as null, and every native call is followed by the pending-exception
 * check. Disposal clears this class's handle, then calls base.Dispose under the same lock.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataState : RefCountedObject {
    private HandleRef swigCPtr;

    /// <summary>
    /// The base is built from the upcast pointer, while swigCPtr keeps the original for the
    /// DataState entry points.
    /// </summary>
    public DataState(nint cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataState_SWIGUpcast(cPtr), cMemoryOwn) {
        swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(DataState obj) {
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DataState() {
        Dispose();
    }

    public override void Dispose() {
        lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    SytavelUnstructGrid_modulePINVOKE.delete_DataState(swigCPtr);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            GC.SuppressFinalize(this);
            base.Dispose();
        }
    }

    public override string ToString() {
        // Makes two native calls, Id then GeometryCount, so it can throw if either records an
        // exception; for id 3 with 2 geometries it gives "id=3 - geometryCount=2".
        return "id=" + Id + " - geometryCount=" + GeometryCount;
    }

    /// <summary>
    /// Both values go to the native constructor; the class has no setter for Id or GeometryCount.
    /// </summary>
    public DataState(int id, uint geometryCount) : this(SytavelUnstructGrid_modulePINVOKE.new_DataState(id, geometryCount), true) {
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public DataGeometry geometry(uint globalGeometryIndex) {
        // The index is a uint passed unchanged, and whatever the native side returns for an index
        // is accepted; only a zero pointer is turned into null.
        nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataState_geometry(swigCPtr, globalGeometryIndex);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataGeometry ret = null;
        if (cPtr != IntPtr.Zero) {
            ret = new DataGeometry(cPtr, true);
            ret.addRef();
        }
        return ret;
    }

    public DataGeometry firstGeometry() {
        nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataState_firstGeometry(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataGeometry ret = null;
        if (cPtr != IntPtr.Zero) {
            ret = new DataGeometry(cPtr, true);
            ret.addRef();
        }
        return ret;
    }

    public void setGeometry(uint globalGeometryIndex, DataGeometry geometry) {
        // A null geometry reaches the native call as a null pointer via DataGeometry.getCPtr.
        SytavelUnstructGrid_modulePINVOKE.DataState_setGeometry(swigCPtr, globalGeometryIndex, DataGeometry.getCPtr(geometry));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public DataResultGroup results(DataGeometry geometry) {
        // The geometry wrapper is passed by handle, so the lookup is keyed on that native geometry
        // object rather than on an index.
        nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataState_results(swigCPtr, DataGeometry.getCPtr(geometry));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultGroup ret = null;
        if (cPtr != IntPtr.Zero) {
            ret = new DataResultGroup(cPtr, true);
            ret.addRef();
        }
        return ret;
    }

    public DataResultGroup resultsFirstGeometry() {
        nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataState_resultsFirstGeometry(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultGroup ret = null;
        if (cPtr != IntPtr.Zero) {
            ret = new DataResultGroup(cPtr, true);
            ret.addRef();
        }
        return ret;
    }

    public DataPart findPart(uint globalGeometryIndex, int partId) {
        // Both the unsigned geometry index and the signed partId are passed unchanged, and a zero
        // pointer, whatever its cause, yields null.
        nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataState_findPart(swigCPtr, globalGeometryIndex, partId);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataPart ret = null;
        if (cPtr != IntPtr.Zero) {
            ret = new DataPart(cPtr, true);
            ret.addRef();
        }
        return ret;
    }

    public int Id {
        get {
            int ret = SytavelUnstructGrid_modulePINVOKE.DataState_Id_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }

    public uint GeometryCount {
        get {
            uint ret = SytavelUnstructGrid_modulePINVOKE.DataState_GeometryCount_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }
}
}
