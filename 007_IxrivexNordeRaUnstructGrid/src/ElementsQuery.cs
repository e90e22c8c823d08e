/*
 * Wraps a native element-query object in a managed IDisposable handle. Each constructor asks the
 * native side to build the object and takes ownership of it. The object is built from elements
 * with nodes, elements with displacements, or a model with frame, geometry and part indices. Every
 * query passes the stored handle and any argument handles to a matching
 * SytavelUnstructGrid_modulePINVOKE entry, then rethrows any exception the native call left
 * pending. Pointer results come back wrapped in Vec3d, Vec3dArr or UIntArr instances that own
 * them. SizeTArr and DoubleArr arguments are passed by handle instead of being returned. Dispose
 * or the finalizer deletes the native object at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class ElementsQuery : IDisposable {
  /// <summary>
  /// Native pointer held in a HandleRef with this instance as wrapper, so the GC keeps the wrapper
  /// alive for the duration of each P/Invoke call; Dispose resets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this instance must delete the native object; Dispose clears it before
  /// deleting, so a second Dispose or the finalizer cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer; with cMemoryOwn false, Dispose only forgets the pointer and
  /// never deletes it.
  /// </summary>
  public ElementsQuery(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so passing null for an argument reaches native code as a
  /// null pointer instead of throwing here.
  /// </summary>
  public static HandleRef getCPtr(ElementsQuery obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~ElementsQuery() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps two concurrent Dispose calls from both seeing a nonzero handle and deleting
    // the native object twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ElementsQuery(swigCPtr);
        }
        // Cleared even when not owned, so later calls on this wrapper pass a null pointer rather
        // than a stale one.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The base constructor stores the returned pointer with ownership before the pending-exception
  /// check, so a native failure surfaces as a managed exception after the pointer is already held.
  /// </summary>
  public ElementsQuery(DataElements elements, DataNodes nodes) : this(SytavelUnstructGrid_modulePINVOKE.new_ElementsQuery__SWIG_0(DataElements.getCPtr(elements), DataNodes.getCPtr(nodes)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public ElementsQuery(DataElements elements, DataPartDisplacement displacements) : this(SytavelUnstructGrid_modulePINVOKE.new_ElementsQuery__SWIG_1(DataElements.getCPtr(elements), DataPartDisplacement.getCPtr(displacements)), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// frameIndex and geometryIndex are unsigned while partId is signed; all three pass straight
  /// through unchanged.
  /// </summary>
  public ElementsQuery(UnstructGridModel model, uint frameIndex, uint geometryIndex, int partId) : this(SytavelUnstructGrid_modulePINVOKE.new_ElementsQuery__SWIG_2(UnstructGridModel.getCPtr(model), frameIndex, geometryIndex, partId), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the handle of displacements is passed; no managed reference to it is stored in this
  /// wrapper.
  /// </summary>
  public void setDisplacements(DataPartDisplacement displacements) {
    SytavelUnstructGrid_modulePINVOKE.ElementsQuery_setDisplacements(swigCPtr, DataPartDisplacement.getCPtr(displacements));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d nodeCoordinate(uint nodeIndex) {
    // The returned Vec3d owns its native result, so disposing it frees that memory; the same holds
    // for every Vec3d, Vec3dArr and UIntArr returned below.
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_nodeCoordinate(swigCPtr, nodeIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3d elementCentroid(uint elementIndex) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementCentroid(swigCPtr, elementIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3dArr elementCoordinates(uint elementIndex) {
    Vec3dArr ret = new Vec3dArr(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementCoordinates(swigCPtr, elementIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public UIntArr elementVertices(uint elementIndex) {
    UIntArr ret = new UIntArr(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementVertices(swigCPtr, elementIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both the returned bool and elementIndex come directly from the native call; nothing on the
  /// managed side checks or adjusts them.
  /// </summary>
  public bool elementContainingCoordinate(Vec3d coordinate, out uint elementIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementContainingCoordinate(swigCPtr, Vec3d.getCPtr(coordinate), out elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// elementIndices is supplied by the caller, who creates and disposes the SizeTArr; the bool
  /// result comes from the native call.
  /// </summary>
  public bool elementsContainingEdge(uint nodeIndex1, uint nodeIndex2, SizeTArr elementIndices) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementsContainingEdge(swigCPtr, nodeIndex1, nodeIndex2, SizeTArr.getCPtr(elementIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool elementsContainingNode(uint nodeIndex1, SizeTArr elementIndices) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementsContainingNode(swigCPtr, nodeIndex1, SizeTArr.getCPtr(elementIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public UIntArr elementEdges(uint elementIndex) {
    UIntArr ret = new UIntArr(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementEdges(swigCPtr, elementIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The volume is returned as a plain double, so no wrapper or disposal is involved.
  /// </summary>
  public double elementVolume(uint elementIndex) {
    double ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementVolume(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// values is passed by handle and nothing is returned, so the caller owns the DoubleArr before
  /// and after the call.
  /// </summary>
  public void allElementCentroids(DoubleArr values) {
    SytavelUnstructGrid_modulePINVOKE.ElementsQuery_allElementCentroids(swigCPtr, DoubleArr.getCPtr(values));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vec3d elementSurfaceCentroid(uint elementIndex, uint localSurfaceIndex) {
    Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementSurfaceCentroid(swigCPtr, elementIndex, localSurfaceIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3dArr elementSurfaceCoordinates(uint elementIndex, uint localSurfaceIndex) {
    Vec3dArr ret = new Vec3dArr(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementSurfaceCoordinates(swigCPtr, elementIndex, localSurfaceIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public UIntArr elementSurfaceVertices(uint elementIndex, uint localSurfaceIndex) {
    UIntArr ret = new UIntArr(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementSurfaceVertices(swigCPtr, elementIndex, localSurfaceIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vec3dArr elementSurfaceTriangles(uint elementIndex, uint localSurfaceIndex) {
    Vec3dArr ret = new Vec3dArr(SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementSurfaceTriangles(swigCPtr, elementIndex, localSurfaceIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Pure index conversion forwarded to native code; no range checking happens on the managed side.
  /// </summary>
  public uint nodeIndexFromElementNodeIndex(uint elementNodeIdx) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_nodeIndexFromElementNodeIndex(swigCPtr, elementNodeIdx);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint elementStartIndex(uint elementIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementStartIndex(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No return value is produced, so a native failure can only surface as the pending exception
  /// thrown after the call.
  /// </summary>
  public void elementAndSurfaceIndexFromElementSurfaceIndex(uint elementSurfaceIndex, out uint elementIndex, out uint localSurfaceIndex) {
    SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementAndSurfaceIndexFromElementSurfaceIndex(swigCPtr, elementSurfaceIndex, out elementIndex, out localSurfaceIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint elementSurfaceIndex(uint elementIndex, uint localSurfaceIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementSurfaceIndex(swigCPtr, elementIndex, localSurfaceIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The three elementNeighbor overloads map to separate native entry points that differ only in
  /// how many out parameters they fill.
  /// </summary>
  public bool elementNeighbor(uint elementIndex, uint localSurfaceIndex, out uint neighborElementIndex, out uint neighborLocalSurfaceIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementNeighbor__SWIG_0(swigCPtr, elementIndex, localSurfaceIndex, out neighborElementIndex, out neighborLocalSurfaceIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool elementNeighbor(uint elementIndex, uint localSurfaceIndex, out uint neighborElementIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementNeighbor__SWIG_1(swigCPtr, elementIndex, localSurfaceIndex, out neighborElementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool elementNeighbor(uint elementIndex, uint localSurfaceIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_elementNeighbor__SWIG_2(swigCPtr, elementIndex, localSurfaceIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// scalarResultMappingType is cast to int for the native call, so the ResultMapping numbering
  /// must match what native code expects.
  /// </summary>
  public double mapScalarResult(uint elementIndex, Vec3d coordinate, DataPartScalar scalarPart, ResultMapping scalarResultMappingType) {
    double ret = SytavelUnstructGrid_modulePINVOKE.ElementsQuery_mapScalarResult(swigCPtr, elementIndex, Vec3d.getCPtr(coordinate), DataPartScalar.getCPtr(scalarPart), (int)scalarResultMappingType);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The batch form takes coordinates as a Vec3dArr and writes into the caller-owned
  /// mappedResultValues instead of returning a value.
  /// </summary>
  public void mapScalarResults(Vec3dArr coords, DataPartScalar scalarPart, ResultMapping scalarResultMappingType, DoubleArr mappedResultValues) {
    SytavelUnstructGrid_modulePINVOKE.ElementsQuery_mapScalarResults(swigCPtr, Vec3dArr.getCPtr(coords), DataPartScalar.getCPtr(scalarPart), (int)scalarResultMappingType, DoubleArr.getCPtr(mappedResultValues));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
