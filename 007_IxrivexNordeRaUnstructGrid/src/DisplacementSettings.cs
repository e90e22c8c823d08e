/*
 * Wraps a native reference-counted settings object that exposes a single scale factor, read and
 * written through native get and set calls that each check for a pending native exception.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DisplacementSettings : RefCountedObject {
    private HandleRef swigCPtr;

    /// <summary>
    /// The only constructor here takes an existing pointer; the base receives the upcast pointer
    /// and the ownership flag.
    /// </summary>
    public DisplacementSettings(nint cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DisplacementSettings_SWIGUpcast(cPtr), cMemoryOwn) {
        swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(DisplacementSettings obj) {
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DisplacementSettings() {
        Dispose();
    }

    public override void Dispose() {
        lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    SytavelUnstructGrid_modulePINVOKE.delete_DisplacementSettings(swigCPtr);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            GC.SuppressFinalize(this);
            base.Dispose();
        }
    }

    /// <summary>
    /// Each get and set is a native round trip with no managed cache, so a read after a write
    /// returns whatever the native object stored.
    /// </summary>
    public double ScaleFactor {
        get {
            double ret = SytavelUnstructGrid_modulePINVOKE.DisplacementSettings_ScaleFactor_get(swigCPtr);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
        set {
            SytavelUnstructGrid_modulePINVOKE.DisplacementSettings_ScaleFactor_set(swigCPtr, value);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }
    }
}
}
