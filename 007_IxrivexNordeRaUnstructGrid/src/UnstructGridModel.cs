/*
 * Wraps a native unstructured-grid model so C# code can drive it: every member forwards its
 * arguments to a matching function on SytavelUnstructGrid_modulePINVOKE, passing the native handle
 * held in swigCPtr. After each native call the wrapper checks SWIGPendingException and rethrows
 * any pending error as a managed exception before it returns a value. Pointers that come back are
 * wrapped in new C# objects, either as owners with an addRef call or as non-owning views, and a
 * zero pointer becomes null. Dispose, reached directly or through the finalizer, releases the
 * native model once and then hands off to the base Model's own cleanup.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
/// <summary>
/// Derives from the visualization Model, so the native object is reachable through two handles: the
/// base class keeps the upcast pointer and this class keeps the derived one.
/// </summary>
public class UnstructGridModel : Ixrivex.NordeRa.Visualization.Model {
  /// <summary>
  /// Native pointer for the derived object, with this wrapper as its managed owner so the garbage
  /// collector keeps the wrapper alive for the duration of a native call. Dispose resets it to a
  /// zero handle, which marks the wrapper as released.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;

  /// <summary>
  /// Wraps an existing native pointer. The base receives the pointer converted by
  /// UnstructGridModel_SWIGUpcast, while swigCPtr keeps the original, so each class calls native
  /// code with the pointer type it expects. cMemoryOwn decides whether Dispose deletes the native
  /// object.
  /// </summary>
  public UnstructGridModel(global::System.IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this model to native code. A null argument gives a HandleRef over
  /// IntPtr.Zero, so native functions receive a zero pointer rather than the call failing in C#.
  /// </summary>
  public static global::System.Runtime.InteropServices.HandleRef getCPtr(UnstructGridModel obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same path as an explicit Dispose, so a model that was never disposed
  /// still releases its native object when it is collected.
  /// </summary>
  ~UnstructGridModel() {
    Dispose();
  }

  /// <summary>
  /// Safe to call more than once: the first call clears the handle and later calls skip the native
  /// delete and only repeat the suppress and base steps.
  /// </summary>
  public override void Dispose() {
    // Locking on the instance keeps an explicit Dispose and the finalizer, or two threads, from
    // deleting the native object at the same moment.
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        // Only an owning wrapper deletes the native model. Wrappers built with ownership false
        // only drop their handle.
        if(swigCMemOwn) {
          // The ownership flag is cleared before the delete call, so a second pass through this
          // block cannot delete the same native object again.
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_UnstructGridModel(swigCPtr);
        }
        // A zero handle here is what the check above tests, so later Dispose calls skip the native
        // delete.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // Once released there is nothing left for the finalizer to do, so it is turned off for this
      // instance.
      global::System.GC.SuppressFinalize(this);
      // The base Model runs its own release logic for the upcast pointer it holds, after this
      // class has dealt with the derived pointer.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native model and takes ownership of it by passing true, so Dispose will delete
  /// it.
  /// </summary>
  public UnstructGridModel() : this(SytavelUnstructGrid_modulePINVOKE.new_UnstructGridModel(), true) {
    // The pending-error check runs after this() has already wrapped the returned pointer, so if it
    // throws, the half-built wrapper is left for the finalizer.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native side reports no data source. Otherwise it returns a new
  /// DataSource wrapper on each call, so two calls give two C# objects over the same native
  /// pointer.
  /// </summary>
  public  DataSource dataSource() {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_dataSource(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // The wrapper is built with ownership true, so its own Dispose handles the native object.
    DataSource ret = (cPtr == global::System.IntPtr.Zero) ? null : new DataSource(cPtr, true);
    // This local is always false, so the addRef branch below runs whenever a wrapper was created.
    bool cMemoryOwn = false;
    // Calls addRef on each new non-null wrapper before returning it. The same
    // construct-then-addRef sequence repeats in every lookup below that returns a settings or
    // feature object.
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// A null dataSource reaches native code as a zero pointer through DataSource.getCPtr.
  /// </summary>
  public void setDataSource(DataSource dataSource) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_setDataSource(swigCPtr, DataSource.getCPtr(dataSource));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native side receives these values as plain ints in declaration order, so NORMAL is 0,
  /// VISIBILITY is 2 and REGENERATE_ALL is 12. Inserting or reordering members changes the number
  /// sent for each name.
  /// </summary>
  public enum UpdateAction {
    NORMAL,
    HIGHLIGHT,
    VISIBILITY,
    COLOR_AND_OPACITY,
    SCALAR_SETTINGS,
    COLOR_LEGEND,
    NODE_POSITIONS,
    TRANSFORMATION_RESULTS,
    CUTTING_PLANE,
    ISOSURFACE,
    ISOVOLUME,
    PARTICLE_TRACE,
    REGENERATE_ALL
  }

  /// <summary>
  /// Fullest overload: the action is cast to int, and progress and error travel as native handles,
  /// each of which can be a zero pointer if the caller passes null. The bool result comes straight
  /// from the native call.
  /// </summary>
  public virtual bool updateVisualization(UnstructGridModel.UpdateAction updateAction, Progress progress, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_updateVisualization__SWIG_0(swigCPtr, (int)updateAction, Progress.getCPtr(progress), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as the overload above but with no Error argument; it calls a separate native entry point.
  /// </summary>
  public  virtual bool updateVisualization(UnstructGridModel.UpdateAction updateAction, Progress progress) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_updateVisualization__SWIG_1(swigCPtr, (int)updateAction, Progress.getCPtr(progress));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload with the action only; it calls a separate native entry point with no progress or
  /// error handle.
  /// </summary>
  public  virtual bool updateVisualization(UnstructGridModel.UpdateAction updateAction) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_updateVisualization__SWIG_2(swigCPtr, (int)updateAction);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload with no arguments; its native entry point receives only the model handle.
  /// </summary>
  public  virtual bool updateVisualization() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_updateVisualization__SWIG_3(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Forwards to the native clear call with no arguments and no result, so callers learn of a
  /// failure only through the pending-exception check.
  /// </summary>
  public  void clearVisualization() {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_clearVisualization(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the uint from the native per-frame start call unchanged. The overload below does the
  /// same without an Error handle.
  /// </summary>
  public virtual uint startUpdateVisualizationPerFrame(Error error) {
    uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_0(swigCPtr, Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public  virtual uint startUpdateVisualizationPerFrame() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_startUpdateVisualizationPerFrame__SWIG_1(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Per-frame update for one frameIndex. The index goes to native code as given, with no range
  /// check on the C# side against FrameCount.
  /// </summary>
  public virtual bool updateVisualizationForFrame(uint frameIndex, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_updateVisualizationForFrame__SWIG_0(swigCPtr, frameIndex, Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public  virtual bool updateVisualizationForFrame(uint frameIndex) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_updateVisualizationForFrame__SWIG_1(swigCPtr, frameIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Screen-space picking: x and y are window coordinates read against the given view. The caller
  /// supplies the HitItem, and native code receives it by handle, so results land in the caller's
  /// object while the bool reports the native outcome.
  /// </summary>
  public bool rayIntersect(int x, int y, Ixrivex.NordeRa.Visualization.View view, HitItem hitItem) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_rayIntersect__SWIG_0(swigCPtr, x, y, Ixrivex.NordeRa.Visualization.View.getCPtr(view), HitItem.getCPtr(hitItem));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same inputs as the single-hit picking above, but the caller's HitItemCollection is handed over
  /// as the output target.
  /// </summary>
  public bool rayIntersectAllHits(int x, int y, Ixrivex.NordeRa.Visualization.View view, HitItemCollection hitItems) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_rayIntersectAllHits__SWIG_0(swigCPtr, x, y, Ixrivex.NordeRa.Visualization.View.getCPtr(view), HitItemCollection.getCPtr(hitItems));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Rectangle selection in window coordinates: x and y are signed while width and height are
  /// unsigned. Both flags go to native code as given, and matches go into the caller's itemList.
  /// </summary>
  public bool regionIntersect(int x, int y, uint width, uint height, Ixrivex.NordeRa.Visualization.View view, bool acceptPartiallyContainedItems, bool includeElementIndices, PartHitItemsArr itemList) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_regionIntersect(swigCPtr, x, y, width, height, Ixrivex.NordeRa.Visualization.View.getCPtr(view), acceptPartiallyContainedItems, includeElementIndices, PartHitItemsArr.getCPtr(itemList));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like regionIntersect, but the area is a polygon of window-space points held in a Vec2fArr,
  /// which is passed by native handle.
  /// </summary>
  public bool polygonIntersect(Vec2fArr polygonInWindowCoordinates, Ixrivex.NordeRa.Visualization.View view, bool acceptPartiallyContainedItems, bool includeElementIndices, PartHitItemsArr itemList) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_polygonIntersect(swigCPtr, Vec2fArr.getCPtr(polygonInWindowCoordinates), Ixrivex.NordeRa.Visualization.View.getCPtr(view), acceptPartiallyContainedItems, includeElementIndices, PartHitItemsArr.getCPtr(itemList));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Ray-based overload of rayIntersect: it takes a Ray instead of window coordinates and a view,
  /// and calls a different native entry point.
  /// </summary>
  public bool rayIntersect(Ray ray, HitItem hitItem) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_rayIntersect__SWIG_1(swigCPtr, Ray.getCPtr(ray), HitItem.getCPtr(hitItem));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Ray-based overload of rayIntersectAllHits, filling the caller's HitItemCollection.
  /// </summary>
  public bool rayIntersectAllHits(Ray ray, HitItemCollection hitItems) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_rayIntersectAllHits__SWIG_1(swigCPtr, Ray.getCPtr(ray), HitItemCollection.getCPtr(hitItems));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned BoundingBox is wrapped with ownership true and no addRef, unlike the settings
  /// lookups, and a new box is built on each call.
  /// </summary>
  public virtual BoundingBox frameBoundingBox(uint frameIndex) {
    BoundingBox ret = new BoundingBox(SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_frameBoundingBox(swigCPtr, frameIndex), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A part is named by frame, global geometry index and a signed part id. The box is wrapped the
  /// same way as in frameBoundingBox.
  /// </summary>
  public virtual BoundingBox partBoundingBox(uint frameIndex, uint globalGeometryIndex, int partId) {
    BoundingBox ret = new BoundingBox(SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_partBoundingBox(swigCPtr, frameIndex, globalGeometryIndex, partId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overrides the base Model's modelInfo, so callers holding only a Model reference reach this
  /// native version. The Str is owned by the new wrapper.
  /// </summary>
  public override Str modelInfo() {
    Str ret = new Str(SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_modelInfo(swigCPtr), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when native code gives a zero pointer, otherwise an owning wrapper after addRef.
  /// existingPartSettings below takes the same arguments and calls a separate native function.
  /// </summary>
  public PartSettings partSettings(uint globalGeometryIndex, int partId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_partSettings(swigCPtr, globalGeometryIndex, partId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    PartSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new PartSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Same shape as partSettings but calls the native existingPartSettings entry point, so it too
  /// can return null.
  /// </summary>
  public PartSettings existingPartSettings(uint globalGeometryIndex, int partId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_existingPartSettings(swigCPtr, globalGeometryIndex, partId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    PartSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new PartSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Looks up scalar settings by a signed resultId. A zero native pointer gives null, and each
  /// non-null result is a new C# object.
  /// </summary>
  public ScalarSettings scalarSettings(int resultId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_scalarSettings(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    ScalarSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new ScalarSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Calls the native existing-scalar-settings function with the same resultId; it can also return
  /// null.
  /// </summary>
  public ScalarSettings existingScalarSettings(int resultId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_existingScalarSettings(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    ScalarSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new ScalarSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Vector counterpart of scalarSettings, keyed by resultId and wrapped the same way.
  /// </summary>
  public VectorSettings vectorSettings(int resultId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_vectorSettings(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    VectorSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new VectorSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Calls the native existing-vector-settings function with the same resultId; it can also return
  /// null.
  /// </summary>
  public VectorSettings existingVectorSettings(int resultId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_existingVectorSettings(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    VectorSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new VectorSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Displacement counterpart of the settings lookups above, keyed by resultId and wrapped the same
  /// way.
  /// </summary>
  public DisplacementSettings displacementSettings(int resultId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_displacementSettings(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DisplacementSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new DisplacementSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Calls the native existing-displacement-settings function with the same resultId; it can also
  /// return null.
  /// </summary>
  public DisplacementSettings existingDisplacementSettings(int resultId) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_existingDisplacementSettings(swigCPtr, resultId);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    DisplacementSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new DisplacementSettings(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Fetches by unsigned index. The wrapper returns null for a zero pointer and does no C# bounds
  /// check against CuttingPlaneCount.
  /// </summary>
  public CuttingPlane cuttingPlane(uint index) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_cuttingPlane(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    CuttingPlane ret = (cPtr == global::System.IntPtr.Zero) ? null : new CuttingPlane(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Passes the plane by handle. A null argument reaches native code as a zero pointer, and native
  /// errors surface as exceptions.
  /// </summary>
  public void addCuttingPlane(CuttingPlane cuttingplane) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_addCuttingPlane(swigCPtr, CuttingPlane.getCPtr(cuttingplane));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removal is keyed by the native pointer behind the wrapper, so a different C# wrapper over the
  /// same native plane refers to the same object.
  /// </summary>
  public void removeCuttingPlane(CuttingPlane cuttingplane) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeCuttingPlane(swigCPtr, CuttingPlane.getCPtr(cuttingplane));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no arguments and returns nothing; failures show up only through the pending-exception
  /// check.
  /// </summary>
  public void removeAllCuttingPlanes() {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeAllCuttingPlanes(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same fetch-and-wrap pattern as cuttingPlane, here for isosurfaces by index.
  /// </summary>
  public Isosurface isosurface(uint index) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_isosurface(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    Isosurface ret = (cPtr == global::System.IntPtr.Zero) ? null : new Isosurface(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Passes the isosurface by handle; a null argument becomes a zero pointer.
  /// </summary>
  public void addIsosurface(Isosurface isosurf) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_addIsosurface(swigCPtr, Isosurface.getCPtr(isosurf));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removal is keyed by the native pointer behind the wrapper.
  /// </summary>
  public void removeIsosurface(Isosurface isosurf) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeIsosurface(swigCPtr, Isosurface.getCPtr(isosurf));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void removeAllIsosurfaces() {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeAllIsosurfaces(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same fetch-and-wrap pattern as cuttingPlane, here for isovolumes by index.
  /// </summary>
  public Isovolume isovolume(uint index) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_isovolume(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    Isovolume ret = (cPtr == global::System.IntPtr.Zero) ? null : new Isovolume(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// The parameter is named isosurf but holds an Isovolume, which is passed by handle.
  /// </summary>
  public void addIsovolume(Isovolume isosurf) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_addIsovolume(swigCPtr, Isovolume.getCPtr(isosurf));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removal is keyed by the native pointer behind the wrapper.
  /// </summary>
  public void removeIsovolume(Isovolume volume) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeIsovolume(swigCPtr, Isovolume.getCPtr(volume));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no arguments and returns nothing; failures show up only through the pending-exception
  /// check.
  /// </summary>
  public void removeAllIsovolumes() {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeAllIsovolumes(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same fetch-and-wrap pattern as cuttingPlane, here for particle trace groups by index.
  /// </summary>
  public ParticleTraceGroup particleTraceGroup(uint index) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_particleTraceGroup(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    ParticleTraceGroup ret = (cPtr == global::System.IntPtr.Zero) ? null : new ParticleTraceGroup(cPtr, true);
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Passes the group by handle; a null argument becomes a zero pointer.
  /// </summary>
  public void addParticleTraceGroup(ParticleTraceGroup group) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_addParticleTraceGroup(swigCPtr, ParticleTraceGroup.getCPtr(group));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Removal is keyed by the native pointer behind the wrapper.
  /// </summary>
  public void removeParticleTraceGroup(ParticleTraceGroup group) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeParticleTraceGroup(swigCPtr, ParticleTraceGroup.getCPtr(group));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no arguments and returns nothing; failures show up only through the pending-exception
  /// check.
  /// </summary>
  public void removeAllParticleTraceGroups() {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_removeAllParticleTraceGroups(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both times are out parameters filled by the native call for the given frame. The bool result
  /// is passed through, and callers should check it before trusting the values.
  /// </summary>
  public bool particleTraceTimeRange(uint frameIndex, out double minimumTime, out double maximumTime) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_particleTraceTimeRange(swigCPtr, frameIndex, out minimumTime, out maximumTime);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reports min and max for one scalar result through out parameters, with the same passed-through
  /// bool as the range calls below.
  /// </summary>
  public bool scalarRange(int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_scalarRange(swigCPtr, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Vector counterpart of scalarRange, with the same out parameters and passed-through bool.
  /// </summary>
  public bool vectorRange(int resultId, out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_vectorRange(swigCPtr, resultId, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the scalar and vector range calls it takes no resultId, so it asks the model as a whole
  /// for one min and max.
  /// </summary>
  public bool displacementRange(out double min, out double max) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_displacementRange(swigCPtr, out min, out max);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call returns a new owning Color3f wrapper built from the native result for the given set
  /// id.
  /// </summary>
  public Color3f elementSetColor(int setId) {
    Color3f ret = new Color3f(SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_elementSetColor(swigCPtr, setId), true);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The color is passed by its native handle; the C# Color3f object itself is not stored here.
  /// </summary>
  public void setElementSetColor(int setId, Color3f color) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_setElementSetColor(swigCPtr, setId, Color3f.getCPtr(color));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Forwards the integer code to native code unchanged and returns nothing.
  /// </summary>
  public void internal_debug(int code) {
    SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_internal_debug(swigCPtr, code);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static: turns a base Model reference into this type through native code. A null argument
  /// becomes a zero pointer through Model.getCPtr.
  /// </summary>
  public static UnstructGridModel castFromBaseClass(Ixrivex.NordeRa.Visualization.Model baseClass) {
    global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_castFromBaseClass(Ixrivex.NordeRa.Visualization.Model.getCPtr(baseClass));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero native result becomes null. Otherwise the result is a new wrapper separate from
    // baseClass, built with ownership true, so disposing it goes through this class's Dispose.
    UnstructGridModel ret = (cPtr == global::System.IntPtr.Zero) ? null : new UnstructGridModel(cPtr, true);
    // This local is always false, so the addRef below runs for every non-null result.
    bool cMemoryOwn = false;
    if (ret != null && !cMemoryOwn) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Unlike the settings lookups, the result is built with ownership false and with no addRef, so
  /// this wrapper takes no reference of its own.
  /// </summary>
  public ModelSpec ModelSpec {
    get {
      global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_ModelSpec_get(swigCPtr);
      ModelSpec ret = (cPtr == global::System.IntPtr.Zero) ? null : new ModelSpec(cPtr, false);
      // In these getters the pending-error check comes after the wrapper is built, so if it
      // throws, the new wrapper is simply dropped.
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Non-owning view like ModelSpec: built with ownership false and no addRef.
  /// </summary>
  public ModelSettings ModelSettings {
    get {
      global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_ModelSettings_get(swigCPtr);
      ModelSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new ModelSettings(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, fetched from native code on every read rather than cached.
  /// </summary>
  public uint FrameCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_FrameCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only uint re-read from native code on each access, so two reads may differ if the native
  /// state changes between them.
  /// </summary>
  public uint CurrentStateId {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_CurrentStateId_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Both the setter and the getter go straight to native code. The setter does no C# range check
  /// against FrameCount.
  /// </summary>
  public uint CurrentFrameIndex {
    set {
      SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_CurrentFrameIndex_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_CurrentFrameIndex_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Native-backed double with a direct setter and getter and no C# validation of the value.
  /// </summary>
  public double ParticleTraceTime {
    set {
      SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_ParticleTraceTime_set(swigCPtr, value);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      double ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_ParticleTraceTime_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only count taken live from native code; it changes after cutting planes are added or
  /// removed through the methods above.
  /// </summary>
  public uint CuttingPlaneCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_CuttingPlaneCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Live isosurface count read from native code on each access.
  /// </summary>
  public uint IsosurfaceCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_IsosurfaceCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Live isovolume count read from native code on each access.
  /// </summary>
  public uint IsovolumeCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_IsovolumeCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Live particle trace group count read from native code on each access.
  /// </summary>
  public uint ParticleTraceGroupCount {
    get {
      uint ret = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_ParticleTraceGroupCount_get(swigCPtr);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Non-owning view like ModelSpec and ModelSettings: built with ownership false and no addRef.
  /// </summary>
  public MirrorSettings MirrorSettings {
    get {
      global::System.IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.UnstructGridModel_MirrorSettings_get(swigCPtr);
      MirrorSettings ret = (cPtr == global::System.IntPtr.Zero) ? null : new MirrorSettings(cPtr, false);
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}
}
