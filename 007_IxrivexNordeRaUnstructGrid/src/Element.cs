/*
 * Answers topology questions for an element type through static native calls: node, surface and
 * edge counts, whether the type is volumetric, and the node indices of one surface or edge. The
 * Type argument is cast to int and passed as is, so each enum member's number is exactly what the
 * native side sees. Category is declared alongside, but no method in this class takes it. Element
 * instances are plain disposable wrappers that keep their own ownership flag.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class Element : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    public Element(nint cPtr, bool cMemoryOwn) {
        swigCMemOwn = cMemoryOwn;
        swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(Element obj) {
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~Element() {
        Dispose();
    }

    public virtual void Dispose() {
        lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
                if (swigCMemOwn) {
                    swigCMemOwn = false;
                    SytavelUnstructGrid_modulePINVOKE.delete_Element(swigCPtr);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            GC.SuppressFinalize(this);
        }
    }

    public static uint nodesPerElement(Element.Type elementType) {
        // Example: Element.Type.HEXAHEDRONS has the value 14, so the native function receives 14.
        uint ret = SytavelUnstructGrid_modulePINVOKE.Element_nodesPerElement((int)elementType);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static bool isVolumeElement(Element.Type elementType) {
        bool ret = SytavelUnstructGrid_modulePINVOKE.Element_isVolumeElement((int)elementType);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static uint surfacesPerElement(Element.Type elementType) {
        uint ret = SytavelUnstructGrid_modulePINVOKE.Element_surfacesPerElement((int)elementType);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    /// <summary>
    /// surfaceIndex is unsigned and passed unchanged; a caller looping over surfaces can take the
    /// bound from surfacesPerElement for the same type, and the returned UIntArr is built as owner.
    /// </summary>
    public static UIntArr elementSurface(Element.Type elementType, uint surfaceIndex) {
        UIntArr ret = new UIntArr(SytavelUnstructGrid_modulePINVOKE.Element_elementSurface((int)elementType, surfaceIndex), true);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    public static uint edgesPerElement(Element.Type elementType) {
        uint ret = SytavelUnstructGrid_modulePINVOKE.Element_edgesPerElement((int)elementType);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    /// <summary>
    /// Works like elementSurface, with edgesPerElement giving the loop bound for edgeIndex.
    /// </summary>
    public static UIntArr elementEdge(Element.Type elementType, uint edgeIndex) {
        UIntArr ret = new UIntArr(SytavelUnstructGrid_modulePINVOKE.Element_elementEdge((int)elementType, edgeIndex), true);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        return ret;
    }

    /// <summary>
    /// Creates a native object that this wrapper owns and deletes on Dispose.
    /// </summary>
    public Element() : this(SytavelUnstructGrid_modulePINVOKE.new_Element(), true) {
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

    public enum Category {
        CATEGORY_SOLID = 0,
        CATEGORY_SHELL = 1,
        CATEGORY_MEMBRANE = 2,
        CATEGORY_BEAM = 3,
        CATEGORY_TRUSS = 4,
        CATEGORY_INFINITE = 5,
        CATEGORY_GAP = 6,
        CATEGORY_JOINT = 7,
        CATEGORY_SPRINGDASHPOT = 8,
        CATEGORY_RIGID = 9,
        CATEGORY_CONSTRAINT = 10,
        CATEGORY_MASS = 11,
        CATEGORY_INTERFACE = 12,
        CATEGORY_SUPER = 13,
        CATEGORY_UNDEFINED = 14
    }

    /// <summary>
    /// Values run from 0 to 17 with NULL_ELEMENT last; reordering or renumbering members changes
    /// the integers sent to the static native calls above.
    /// </summary>
    public enum Type {
        POINTS = 0,
        BEAMS = 1,
        BEAMS_3 = 2,
        TRIANGLES = 3,
        TRIANGLES_6 = 4,
        QUADS = 5,
        QUADS_8 = 6,
        QUADS_9 = 7,
        TETRAHEDRONS = 8,
        TETRAHEDRONS_10 = 9,
        PYRAMIDS = 10,
        PYRAMIDS_13 = 11,
        PENTAHEDRONS = 12,
        PENTAHEDRONS_15 = 13,
        HEXAHEDRONS = 14,
        HEXAHEDRONS_20 = 15,
        POLYHEDRONS = 16,
        NULL_ELEMENT = 17
    }
}
}
