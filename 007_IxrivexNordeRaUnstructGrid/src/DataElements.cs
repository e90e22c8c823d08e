/*
 * Wraps a native element collection. Elements are appended with a type and their node indices,
 * either one at a time or in batches of one shared type. They can then be queried by index for
 * type, nodes, an optional integer id, per-element user properties and per-element node, surface
 * and edge counts. Every member calls through the P/Invoke module and then rethrows any pending
 * native exception. Whether ids are stored and how many user-property slots exist are chosen by
 * the constructor arguments and read back through HasElementIds and UserPropertyCount.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// The base receives the upcast pointer and swigCPtr keeps this type's pointer. The inherited
/// ownership flag decides whether Dispose deletes the native collection.
/// </summary>
public class DataElements : RefCountedObject {
  private HandleRef swigCPtr;

  public DataElements(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataElements_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataElements obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataElements() {
    Dispose();
  }

  /// <summary>
  /// Clears the ownership flag before deleting and zeroes the handle after, so repeated calls
  /// delete at most once. It then always suppresses finalization and chains to the base.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataElements(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Makes four separate native calls, and any of them can throw, so formatting this object can
  /// raise an exception. With three elements and no ids the text starts "elementCount=3 - " and
  /// ends "hasElementIds=No".
  /// </summary>
  public override string ToString() {
    return "elementCount=" + ElementCount + " - elementNodeCount=" + ElementNodeCount + " - elementSurfaceCount=" + ElementSurfaceCount + "- hasElementIds=" + (HasElementIds?"Yes":"No");
  }

  /// <summary>
  /// The new collection is owned by this wrapper. withElementIds and userPropertyCount are passed
  /// only to native code, and the properties below report what native code kept.
  /// </summary>
  public DataElements(bool withElementIds, uint userPropertyCount) : this(SytavelUnstructGrid_modulePINVOKE.new_DataElements(withElementIds, userPropertyCount), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Cast from the native int with no range check; an unknown code becomes an unnamed Element.Type
  /// value.
  /// </summary>
  public Element.Type elementType(uint elementIndex) {
    Element.Type ret = (Element.Type)SytavelUnstructGrid_modulePINVOKE.DataElements_elementType(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Uses the same unchecked cast as elementType, but takes no index.
  /// </summary>
  public Element.Type singleElementType() {
    Element.Type ret = (Element.Type)SytavelUnstructGrid_modulePINVOKE.DataElements_singleElementType(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the property getters, this wraps the returned array as owning, so each call yields a
  /// separate UIntArr responsible for its own native memory.
  /// </summary>
  public UIntArr elementNodes(uint elementIndex) {
    UIntArr ret = new UIntArr(SytavelUnstructGrid_modulePINVOKE.DataElements_elementNodes(swigCPtr, elementIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only forwards both counts. Nothing on the managed side requires calling it before adding
  /// elements.
  /// </summary>
  public void reserve(uint elementCount, uint elementNodeCount) {
    SytavelUnstructGrid_modulePINVOKE.DataElements_reserve(swigCPtr, elementCount, elementNodeCount);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The three single-element overloads differ only in how the node indices arrive: a UIntArr
  /// handle, a uint array with an explicit count, or an int array with an explicit count. None
  /// compares the count with the array length here.
  /// </summary>
  public uint addElement(Element.Type elementType, UIntArr elementNodes) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_addElement__SWIG_0(swigCPtr, (int)elementType, UIntArr.getCPtr(elementNodes));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint addElement(Element.Type elementType, uint[] elementNodes, uint elementNodeCount) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_addElement__SWIG_1(swigCPtr, (int)elementType, elementNodes, elementNodeCount);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint addElementInt(Element.Type elementType, int[] elementNodes, uint elementNodeCount) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_addElementInt(swigCPtr, (int)elementType, elementNodes, elementNodeCount);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Adds elementCount elements that share one type. The node indices come from a single UIntArr.
  /// </summary>
  public void addElements(Element.Type elementType, uint elementCount, UIntArr elementNodes) {
    SytavelUnstructGrid_modulePINVOKE.DataElements_addElements__SWIG_0(swigCPtr, (int)elementType, elementCount, UIntArr.getCPtr(elementNodes));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// totalElementNodeCount is passed separately from the array; it is not checked here against
  /// elementNodes.Length or elementCount.
  /// </summary>
  public void addElements(Element.Type elementType, uint elementCount, uint[] elementNodes, uint totalElementNodeCount) {
    SytavelUnstructGrid_modulePINVOKE.DataElements_addElements__SWIG_1(swigCPtr, (int)elementType, elementCount, elementNodes, totalElementNodeCount);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same as the uint[] batch overload but takes signed node indices.
  /// </summary>
  public void addElementsInt(Element.Type elementType, uint elementCount, int[] elementNodes, uint totalElementNodeCount) {
    SytavelUnstructGrid_modulePINVOKE.DataElements_addElementsInt(swigCPtr, (int)elementType, elementCount, elementNodes, totalElementNodeCount);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Goes to native code in one call; any later index-based query is checked, if at all, natively
  /// against the emptied collection.
  /// </summary>
  public void removeAllElements() {
    SytavelUnstructGrid_modulePINVOKE.DataElements_removeAllElements(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Ids are signed int while indices are unsigned, so the two cannot be swapped without a
  /// conversion.
  /// </summary>
  public int elementId(uint elementIndex) {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataElements_elementId(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setElementId(uint elementIndex, int elementId) {
    SytavelUnstructGrid_modulePINVOKE.DataElements_setElementId(swigCPtr, elementIndex, elementId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reverse lookup of elementId. What comes back for an unknown id, or when the collection has no
  /// ids, is decided natively.
  /// </summary>
  public uint elementIndex(int elementId) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_elementIndex(swigCPtr, elementId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The property slot index comes first and the element index second; userProperty reads with the
  /// same argument order.
  /// </summary>
  public void setUserProperty(uint userPropertyIndex, uint elementIndex, int userProperty) {
    SytavelUnstructGrid_modulePINVOKE.DataElements_setUserProperty(swigCPtr, userPropertyIndex, elementIndex, userProperty);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public int userProperty(uint userPropertyIndex, uint elementIndex) {
    int ret = SytavelUnstructGrid_modulePINVOKE.DataElements_userProperty(swigCPtr, userPropertyIndex, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reports the count for the element at that index, which may differ from one element to the next
  /// when types are mixed.
  /// </summary>
  public uint nodesPerElement(uint elementIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_nodesPerElement(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint surfacesPerElement(uint elementIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_surfacesPerElement(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint edgesPerElement(uint elementIndex) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_edgesPerElement(swigCPtr, elementIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each property read is a native call followed by an exception check, and no value is cached on
  /// the managed side.
  /// </summary>
  public uint ElementCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_ElementCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool HasElementIds {
    get {
      bool ret = SytavelUnstructGrid_modulePINVOKE.DataElements_HasElementIds_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint UserPropertyCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_UserPropertyCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public uint ElementNodeCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_ElementNodeCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only like the other counts; ToString reads it together with ElementCount,
  /// ElementNodeCount and HasElementIds.
  /// </summary>
  public uint ElementSurfaceCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.DataElements_ElementSurfaceCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
