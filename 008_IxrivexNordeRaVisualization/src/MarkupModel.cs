/*
 * Extends Model with an indexed set of markup parts and with ray picking against them, forwarding
 * each call to the native object through swigCPtr. Ray picking comes in three forms: one returns a
 * count, one takes a caller-built MarkupModelHitItem, and one takes a
 * MarkupModelHitItemCollection. castFromBaseClass turns a plain Model wrapper into this type when
 * the native conversion succeeds. ToString summarises the part count and bounding box.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class MarkupModel : Model {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base Model gets the pointer from MarkupModel_SWIGUpcast and this class keeps cPtr itself;
  /// both refer to the same native object.
  /// </summary>
  public MarkupModel(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.MarkupModel_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupModel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupModel() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupModel(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Builds a one-line summary from two native reads, PartCount and BoundingBox. The box is fetched
  /// once into bb, so all six coordinates come from one wrapper. With two parts and an invalid box
  /// the result is "Part count=2 - BoundingBox: Invalid".
  /// </summary>
  public override string ToString() {
    string ret = "Part count=" + PartCount;
    BoundingBox bb = BoundingBox;
    // Coordinates are printed only for a valid box; otherwise only the word Invalid is appended.
    if (bb.IsValid)
    {
        ret += " - BoundingBox: Min: x=" + bb.Minimum.X + ", y=" + bb.Minimum.Y + ", z=" + bb.Minimum.Z + " Max: x=" + bb.Maximum.X + ", y=" + bb.Maximum.Y + ", z=" + bb.Maximum.Z;
    }
    else
    {
        ret += " - BoundingBox: Invalid";
    }

    return ret;
  }

  /// <summary>
  /// Creates an empty native markup model owned by this wrapper.
  /// </summary>
  public MarkupModel() : this(SytavelVisualization_modulePINVOKE.new_MarkupModel(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint partIndex(MarkupPart part) {
    uint ret = SytavelVisualization_modulePINVOKE.MarkupModel_partIndex(swigCPtr, MarkupPart.getCPtr(part));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public MarkupPart part(uint index) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupModel_part(swigCPtr, index);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer yields null; a non-null result is wrapped as owned and given one addRef.
    MarkupPart ret = (cPtr == IntPtr.Zero) ? null : new MarkupPart(cPtr, true);
    if (ret != null) {
      bool boolRet = true;
      if (boolRet) {
        ret.addRef();
      }
    }
    return ret;
  }

  public void addPart(MarkupPart part) {
    SytavelVisualization_modulePINVOKE.MarkupModel_addPart(swigCPtr, MarkupPart.getCPtr(part));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removePart(MarkupPart part) {
    SytavelVisualization_modulePINVOKE.MarkupModel_removePart(swigCPtr, MarkupPart.getCPtr(part));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllParts() {
    SytavelVisualization_modulePINVOKE.MarkupModel_removeAllParts(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public override Str modelInfo() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.MarkupModel_modelInfo(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint rayIntersect(Ray ray, View view) {
    // The overloads differ only in their trailing argument, which selects __SWIG_0 or __SWIG_1 on
    // the native side. This one returns the native uint unchanged.
    uint ret = SytavelVisualization_modulePINVOKE.MarkupModel_rayIntersect__SWIG_0(swigCPtr, Ray.getCPtr(ray), View.getCPtr(view));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool rayIntersect(Ray ray, View view, MarkupModelHitItem hitItem) {
    // hitItem must be constructed before the call and is passed by handle; a null one becomes a
    // zero handle.
    bool ret = SytavelVisualization_modulePINVOKE.MarkupModel_rayIntersect__SWIG_1(swigCPtr, Ray.getCPtr(ray), View.getCPtr(view), MarkupModelHitItem.getCPtr(hitItem));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool rayIntersectAllHits(Ray ray, View view, MarkupModelHitItemCollection hitItems) {
    // hitItems must exist before the call; a null collection is sent as a zero handle.
    bool ret = SytavelVisualization_modulePINVOKE.MarkupModel_rayIntersectAllHits(swigCPtr, Ray.getCPtr(ray), View.getCPtr(view), MarkupModelHitItemCollection.getCPtr(hitItems));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isViewClippingIgnored() {
    bool ret = SytavelVisualization_modulePINVOKE.MarkupModel_isViewClippingIgnored(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setIgnoreViewClipping(bool ignore) {
    SytavelVisualization_modulePINVOKE.MarkupModel_setIgnoreViewClipping(swigCPtr, ignore);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Asks the native side to convert a Model. A zero pointer gives null; otherwise the result is
  /// wrapped as owned and given one addRef, the same way as part.
  /// </summary>
  public static MarkupModel castFromBaseClass(Model baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.MarkupModel_castFromBaseClass(Model.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    MarkupModel ret = (cPtr == IntPtr.Zero) ? null : new MarkupModel(cPtr, true);
    if (ret != null) {
      bool boolRet = true;
      if (boolRet) {
        ret.addRef();
      }
    }
    return ret;
  }

  public uint PartCount {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.MarkupModel_PartCount_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
