/*
 * Wraps a native data-source object so managed code can check a file's kind, open and close it,
 * query its properties and read its plot data through the native library. Each instance keeps a
 * HandleRef to the native object and hands an upcast pointer to its DataSourceInterface base.
 * Instance methods pass that handle to the matching entry point in
 * SytavelUnstructGrid_modulePINVOKE, while the static helpers need only a filename wrapper. Every
 * native call is followed by a SWIGPendingException check that rethrows anything the native side
 * recorded. Dispose clears this class's handle first and then calls base.Dispose inside the same
 * lock.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataSourceVTF : DataSourceInterface {
    /// <summary>
    /// Handle used for every instance call; after Dispose it is a zero handle, so any later call
    /// passes a null pointer to the native side.
    /// </summary>
    private HandleRef swigCPtr;

    /// <summary>
    /// The base gets the pointer returned by the upcast entry point while this class keeps cPtr
    /// itself, so the two wrappers may address the object through different pointers; cMemoryOwn
    /// goes to the base, and Dispose reads swigCMemOwn to decide whether to delete.
    /// </summary>
    public DataSourceVTF(nint cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_SWIGUpcast(cPtr), cMemoryOwn) {
        swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(DataSourceVTF obj) {
        // A null wrapper maps to a zero handle, so a native function receives a null pointer
        // instead of this method throwing.
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DataSourceVTF() {
        // The finalizer reuses Dispose; the zero-handle check there turns a second run into a
        // no-op for this class's native object.
        Dispose();
    }

    public override void Dispose() {
        // Locking on the instance keeps an explicit Dispose and the finalizer thread from running
        // the delete path at the same time.
        lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
                if (swigCMemOwn) {
                    // The ownership flag is cleared before the delete and the handle is zeroed
                    // after it, so an owned native object is deleted at most once through this
                    // wrapper.
                    swigCMemOwn = false;
                    SytavelUnstructGrid_modulePINVOKE.delete_DataSourceVTF(swigCPtr);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            // Once Dispose has run explicitly, the finalizer is suppressed and does not call
            // Dispose again.
            GC.SuppressFinalize(this);
            base.Dispose();
        }
    }

    public DataSourceVTF(int dataSourceId) : this(SytavelUnstructGrid_modulePINVOKE.new_DataSourceVTF(dataSourceId), true) {
        // The pending-exception check runs only after this(...) has already wrapped the pointer
        // returned by new_DataSourceVTF.
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Static checks need no open instance; the filename goes over as a handle, and a null Str
    /// becomes a null pointer.
    /// </summary>
    public static bool isVTFFile(Str filename) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_isVTFFile(Str.getCPtr(filename));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static bool snapshotImage(Str filename, Image image) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_snapshotImage(Str.getCPtr(filename), Image.getCPtr(image));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static bool isExpressFile(Str filename) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_isExpressFile(Str.getCPtr(filename));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    /// <summary>
    /// The two open overloads reach separate entry points (open__SWIG_0 with an Error handle,
    /// open__SWIG_1 without); the bool result is returned unchanged.
    /// </summary>
    public override bool open(Str fileName, Error error) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_open__SWIG_0(swigCPtr, Str.getCPtr(fileName), Error.getCPtr(error));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public override bool open(Str fileName) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_open__SWIG_1(swigCPtr, Str.getCPtr(fileName));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public override void close() {
        SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_close(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public bool fileProperties(PropertySetCollection propSetCollection, ImageResources resources) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_fileProperties(swigCPtr, PropertySetCollection.getCPtr(propSetCollection), ImageResources.getCPtr(resources));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static uint plotDataCount(Str filename) {
        uint ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_plotDataCount(Str.getCPtr(filename));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    /// <summary>
    /// plotDataIndex is unsigned and passed unchanged, so a negative index cannot be expressed; the
    /// three array wrappers cross only as handles.
    /// </summary>
    public static bool read2dPlotData(Str filename, uint plotDataIndex, StrArr variableNames, StrArr variableUnits, ArrDoubleArr variableData) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_read2dPlotData(Str.getCPtr(filename), plotDataIndex, StrArr.getCPtr(variableNames), StrArr.getCPtr(variableUnits), ArrDoubleArr.getCPtr(variableData));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static DataSourceVTF castFromBaseClass(DataSource baseClass) {
        nint cPtr = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_castFromBaseClass(DataSource.getCPtr(baseClass));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataSourceVTF ret = null;
        // A zero pointer from the native cast yields null rather than a wrapper.
        if (cPtr != IntPtr.Zero) {
            // The new wrapper is created as owner, and addRef is called on it before it is
            // returned.
            ret = new DataSourceVTF(cPtr, true);
            ret.addRef();
        }
        return ret;
    }

    public int VendorId {
        get {
            int ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_VendorId_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }

    public bool IsOpen {
        get {
            bool ret = SytavelUnstructGrid_modulePINVOKE.DataSourceVTF_IsOpen_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
    }
}
}
