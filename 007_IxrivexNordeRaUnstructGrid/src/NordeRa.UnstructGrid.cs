/*
 * Wraps native unstructured-grid objects in managed classes. Each class holds a HandleRef to a
 * native object and forwards every method and property to the static
 * SytavelUnstructGrid_modulePINVOKE class. After each native call it checks SWIGPendingException
 * and rethrows any error the native side left pending, so native failures surface as managed
 * exceptions. Native memory is released through Dispose, which the finalizer also calls, and the
 * delete runs only when the wrapper owns the object. Progress also lets a managed subclass
 * override update and aborted; its constructor registers delegates so native code can call back
 * into those overrides.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.UnstructGrid {

public class PartSettingsIterator : IDisposable {
  /// <summary>
  /// Native pointer for this wrapper. HandleRef keeps the wrapper reachable for the length of each
  /// native call, so the finalizer cannot free the object while a call is still using it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Dispose sets it to false before
  /// deleting, so a second Dispose or the finalizer does not delete the object twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps a pointer obtained elsewhere, and cMemoryOwn decides whether Dispose deletes it. A zero
  /// cPtr gives a wrapper that Dispose treats as already released.
  /// </summary>
  public PartSettingsIterator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so a native call receives a null pointer instead of the
  /// managed code throwing NullReferenceException.
  /// </summary>
  public static HandleRef getCPtr(PartSettingsIterator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback for wrappers that were never disposed: the native object is released on the finalizer
  /// thread.
  /// </summary>
  ~PartSettingsIterator() {
    Dispose();
  }

  /// <summary>
  /// Can be called more than once. The first call deletes the object only when it is owned, then
  /// zeroes the handle, so later calls skip the whole block. The lock on this orders concurrent
  /// Dispose calls. SuppressFinalize runs even when the handle was already zero.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_PartSettingsIterator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


 /// <summary>
 /// Creates an owned native iterator over the model's part settings. A null model is passed as a
 /// zero pointer.
 /// </summary>
 public PartSettingsIterator(UnstructGridModel model) : this(SytavelUnstructGrid_modulePINVOKE.new_PartSettingsIterator__SWIG_0(UnstructGridModel.getCPtr(model)), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Same as the one-argument form, but also passes globalGeometryIndex to the native constructor.
 /// </summary>
 public PartSettingsIterator(UnstructGridModel model, uint globalGeometryIndex) : this(SytavelUnstructGrid_modulePINVOKE.new_PartSettingsIterator__SWIG_1(UnstructGridModel.getCPtr(model), globalGeometryIndex), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Asks the native iterator whether another element remains; the native side keeps the position.
 /// </summary>
 public bool hasNext() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.PartSettingsIterator_hasNext(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }


 /// <summary>
 /// A zero pointer from the native side gives null and skips addRef. Otherwise the result is
 /// wrapped as owned and addRef is called, so the managed PartSettings holds its own reference to
 /// the returned object.
 /// </summary>
 public PartSettings next() {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.PartSettingsIterator_next(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    PartSettings ret = (cPtr == IntPtr.Zero) ? null : new PartSettings(cPtr, true);
if (ret != null)
ret.addRef();
    return ret;
  }

}

}


namespace Ixrivex.NordeRa.UnstructGrid {

/// <summary>
/// Reference-counted texture settings. Ownership and the inherited swigCMemOwn flag come from
/// RefCountedObject rather than a field of this class.
/// </summary>
public class PartSettingsTexture : RefCountedObject {
  /// <summary>
  /// Pointer typed as this class. The base class receives the upcast pointer, and this field keeps
  /// cPtr for the PartSettingsTexture_* calls.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base is built from PartSettingsTexture_SWIGUpcast(cPtr), while this class stores cPtr
  /// unchanged, so each level calls native code with its own pointer.
  /// </summary>
  public PartSettingsTexture(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// `new` hides the base getCPtr, so a caller with a PartSettingsTexture reference gets this
  /// class's pointer, not the base one.
  /// </summary>
  public static new HandleRef getCPtr(PartSettingsTexture obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PartSettingsTexture() {
    Dispose();
  }

  /// <summary>
  /// Deletes through the derived delete when owned, then clears the flag and this class's handle
  /// before base.Dispose runs. The lock on this is held across the whole sequence.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_PartSettingsTexture(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The setter turns a null Image into a zero pointer. The getter wraps the result with cMemoryOwn
  /// false, so disposing the returned Image never deletes the texture's native image. It returns
  /// null when no image is set.
  /// </summary>
  public Image Image { 
    set { SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_Image_set(swigCPtr, Ixrivex.NordeRa.Image.getCPtr(value));
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve(); }
    get { IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_Image_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false); } 
  }

  /// <summary>
  /// Like the properties after it, this one keeps no managed copy. Each get and set goes straight
  /// to the native object, and a native error is rethrown after the call.
  /// </summary>
  public bool EnvironmentMapping { set { SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_EnvironmentMapping_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve(); }
    get { bool ret = SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_EnvironmentMapping_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }

  /// <summary>
  /// The float is passed to native code unchanged; no range is checked on the managed side.
  /// </summary>
  public float RepeatFactor { set { SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_RepeatFactor_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve(); }
    get { float ret = SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_RepeatFactor_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }

  public bool AutoScaling { set { SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_AutoScaling_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve(); }
    get { bool ret = SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_AutoScaling_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }

  public bool Modulate { set { SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_Modulate_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve(); }
    get { bool ret = SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_Modulate_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }

  public bool FilterNearest { set { SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_FilterNearest_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve(); }
    get { bool ret = SytavelUnstructGrid_modulePINVOKE.PartSettingsTexture_FilterNearest_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }

}

}


namespace Ixrivex.NordeRa.UnstructGrid {

public class Progress : IDisposable {
  /// <summary>
  /// Callback signatures that native code uses to reach update(int) and aborted().
  /// </summary>
  public delegate void SwigDelegateProgress_0(int pctCompl);
  public delegate bool SwigDelegateProgress_1();
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native Progress. This path does not call SwigDirectorConnect, so overrides
  /// in a subclass are not reached from native code.
  /// </summary>
  public Progress(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Progress obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Progress() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_Progress(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


 /// <summary>
 /// Creates an owned native object and, once the pending-exception check has passed, connects the
 /// callbacks. Without SwigDirectorConnect, native progress calls would never reach a subclass
 /// override.
 /// </summary>
 public Progress() : this(SytavelUnstructGrid_modulePINVOKE.new_Progress(), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  SwigDirectorConnect();
}

 /// <summary>
 /// Default behaviour forwards to the native implementation. A subclass overrides this to receive
 /// pctCompl from native work.
 /// </summary>
 public virtual void update(int pctCompl) {
    SytavelUnstructGrid_modulePINVOKE.Progress_update(swigCPtr, pctCompl);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

 /// <summary>
 /// Default returns the native implementation's answer. An override can return true so native code
 /// can see that an abort was requested.
 /// </summary>
 public virtual bool aborted() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.Progress_aborted(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a delegate only for a method that a subclass overrides. A delegate that was not
  /// created stays null and is passed as null, so native code uses its own version of that method.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("update", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateProgress_0(SwigDirectorupdate);
    if (SwigDerivedClassHasMethod("aborted", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateProgress_1(SwigDirectoraborted);
    SytavelUnstructGrid_modulePINVOKE.Progress_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  /// <summary>
  /// Looks up the method by exact parameter types on the runtime type. For a plain Progress,
  /// DeclaringType is Progress, and IsSubclassOf(Progress) is false because a type is not its own
  /// subclass. For a subclass overriding update(int), DeclaringType is that subclass, so the result
  /// is true.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(Progress));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Entry point for native callbacks. The virtual call dispatches to the subclass override.
  /// </summary>
  private void SwigDirectorupdate(int pctCompl) {
    update(pctCompl);
  }

  /// <summary>
  /// Entry point for native abort polling. It returns whatever the override decides.
  /// </summary>
  private bool SwigDirectoraborted() {
    return aborted();
  }

  /// <summary>
  /// The delegates are held in instance fields so they are not garbage-collected while native code
  /// still holds them for callbacks.
  /// </summary>
  private SwigDelegateProgress_0 swigDelegate0;
  private SwigDelegateProgress_1 swigDelegate1;

  /// <summary>
  /// Parameter lists for the lookups: one int for update. The empty array selects the parameterless
  /// aborted.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(int) };
  private static Type[] swigMethodTypes1 = new Type[] {  };
}

}


namespace Ixrivex.NordeRa.UnstructGrid {

public class PropertyApplierPlot2d : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PropertyApplierPlot2d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PropertyApplierPlot2d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PropertyApplierPlot2d() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_PropertyApplierPlot2d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


 /// <summary>
 /// Builds an owned applier from a property-set collection and a data source. Either argument, if
 /// null, is passed as a zero pointer.
 /// </summary>
 public PropertyApplierPlot2d(PropertySetCollection propSetCollection, DataSourceVTFx dataSource) : this(SytavelUnstructGrid_modulePINVOKE.new_PropertyApplierPlot2d(PropertySetCollection.getCPtr(propSetCollection), DataSourceVTFx.getCPtr(dataSource)), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Returns null when native code gives a zero pointer. Otherwise it wraps the plot as owned and
 /// calls addRef, so the wrapper keeps its own reference.
 /// </summary>
 public Ixrivex.NordeRa.Plot2d.OverlayPlot createOverlayPlot(uint plotIndex, Ixrivex.NordeRa.Visualization.Font font) {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.PropertyApplierPlot2d_createOverlayPlot(swigCPtr, plotIndex, Ixrivex.NordeRa.Visualization.Font.getCPtr(font));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    Ixrivex.NordeRa.Plot2d.OverlayPlot ret = (cPtr == IntPtr.Zero) ? null : new Ixrivex.NordeRa.Plot2d.OverlayPlot(cPtr, true);
if (ret != null)
ret.addRef();
    return ret;
  }


 /// <summary>
 /// Read from the native object on every access; there is no caching.
 /// </summary>
 public uint PlotCount { 
    get { uint ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierPlot2d_PlotCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }

}

}


namespace Ixrivex.NordeRa.UnstructGrid {

public class PropertyApplierVTFx : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PropertyApplierVTFx(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PropertyApplierVTFx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PropertyApplierVTFx() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_PropertyApplierVTFx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


 /// <summary>
 /// Builds an owned applier from a property-set collection and image resources. A null argument
 /// becomes a zero pointer.
 /// </summary>
 public PropertyApplierVTFx(PropertySetCollection propSetCollection, ImageResources resources) : this(SytavelUnstructGrid_modulePINVOKE.new_PropertyApplierVTFx(PropertySetCollection.getCPtr(propSetCollection), ImageResources.getCPtr(resources)), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Passes the model by handle; the work is done natively on that model.
 /// </summary>
 public void applyToModel(UnstructGridModel model) {
    SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_applyToModel(swigCPtr, UnstructGridModel.getCPtr(model));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }


 /// <summary>
 /// Passes the view by handle; the work is done natively on that view.
 /// </summary>
 public void applyToView(Ixrivex.NordeRa.Visualization.View view) {
    SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_applyToView(swigCPtr, Ixrivex.NordeRa.Visualization.View.getCPtr(view));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }


 /// <summary>
 /// This getter and each read-only getter below query the native object on every access. None of
 /// them has a setter, so their values come only from the objects given to the constructor.
 /// </summary>
 public double DefaultFramesPerSecond { 
    get { double ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_DefaultFramesPerSecond_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 public bool HasStartAnimation { 
    get { bool ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_HasStartAnimation_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 public int NumberOfParticleTraceAnimationSteps { 
    get { int ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_NumberOfParticleTraceAnimationSteps_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 public int FirstFrameDelay { 
    get { int ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_FirstFrameDelay_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 public int LastFrameDelay { 
    get { int ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_LastFrameDelay_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 /// <summary>
 /// An int from native code, with no range check on the managed side.
 /// </summary>
 public int AnimatedCuttingPlaneIndex { 
    get { int ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_AnimatedCuttingPlaneIndex_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 public int AnimatedCuttingPlaneFrameCount { 
    get { int ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_AnimatedCuttingPlaneFrameCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 public double AnimatedCuttingPlaneDistancePerFrame { 
    get { double ret = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_AnimatedCuttingPlaneDistancePerFrame_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret; } 
  }


 /// <summary>
 /// Each access creates a new Str wrapper with cMemoryOwn true. Unlike the Image getter, each
 /// returned Str owns its native object and deletes it on Dispose. A zero pointer gives null.
 /// </summary>
 public Str ViewTitle { 
    get { IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.PropertyApplierVTFx_ViewTitle_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true); } 
  }

}

}


namespace Ixrivex.NordeRa.UnstructGrid {

public class ResultsQuery : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ResultsQuery(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ResultsQuery obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ResultsQuery() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ResultsQuery(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


 /// <summary>
 /// Creates an owned query bound to the given data source. A null dataSource becomes a zero
 /// pointer.
 /// </summary>
 public ResultsQuery(DataSource dataSource) : this(SytavelUnstructGrid_modulePINVOKE.new_ResultsQuery(DataSource.getCPtr(dataSource)), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Passes the item and result arrays by handle together with the scalarId, stateId and
 /// geometryIndex. It returns the native success flag, while a pending native error is raised as an
 /// exception.
 /// </summary>
 public bool scalars(int scalarId, int stateId, uint geometryIndex, ResultsQueryItemArr items, ResultsQueryResultArr results) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ResultsQuery_scalars(swigCPtr, scalarId, stateId, geometryIndex, ResultsQueryItemArr.getCPtr(items), ResultsQueryResultArr.getCPtr(results));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }


 /// <summary>
 /// Same calling pattern as scalars, keyed by vectorId.
 /// </summary>
 public bool vectors(int vectorId, int stateId, uint geometryIndex, ResultsQueryItemArr items, ResultsQueryResultArr results) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ResultsQuery_vectors(swigCPtr, vectorId, stateId, geometryIndex, ResultsQueryItemArr.getCPtr(items), ResultsQueryResultArr.getCPtr(results));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }


 /// <summary>
 /// Same calling pattern as scalars, keyed by tensorId.
 /// </summary>
 public bool tensors(int tensorId, int stateId, uint geometryIndex, ResultsQueryItemArr items, ResultsQueryResultArr results) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.ResultsQuery_tensors(swigCPtr, tensorId, stateId, geometryIndex, ResultsQueryItemArr.getCPtr(items), ResultsQueryResultArr.getCPtr(results));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}


namespace Ixrivex.NordeRa.UnstructGrid {

public class ResultsQueryItem : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ResultsQueryItem(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ResultsQueryItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ResultsQueryItem() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_ResultsQueryItem(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }


 /// <summary>
 /// Native default construction; the values of partIndex and index come from the native side.
 /// </summary>
 public ResultsQueryItem() : this(SytavelUnstructGrid_modulePINVOKE.new_ResultsQueryItem__SWIG_0(), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Stores partIndex and index natively; partIndex() and index() read them back.
 /// </summary>
 public ResultsQueryItem(uint partIndex, uint index) : this(SytavelUnstructGrid_modulePINVOKE.new_ResultsQueryItem__SWIG_1(partIndex, index), true) {
  if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
}


 /// <summary>
 /// Reads the value from the native item on every call.
 /// </summary>
 public uint partIndex() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.ResultsQueryItem_partIndex(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }


 public uint index() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.ResultsQueryItem_index(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
