/*
 * Wraps one native report snapshot behind a handle and exposes its kind, its texts, its field map
 * and one payload (an image, a VTFx model or a table) as properties. Every property accessor and
 * method other than getCPtr and Dispose forwards to a SytavelReport_modulePINVOKE entry point with
 * swigCPtr. Each then rethrows any exception the native side left pending, so a native error is
 * raised at the call that caused it. Ownership flags decide who frees native memory: text and
 * field-map getters return owning wrappers, while the Image, ModelVTFx and Table getters return
 * non-owning ones. Dispose, called directly or from the finalizer, deletes the native snapshot
 * only when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.Report {

using System;
using System.Runtime.InteropServices;

public class Snapshot : RefCountedObject {
  /// <summary>
  /// Pointer to the native Snapshot itself. The base class receives the upcast pointer instead, and
  /// this one is what every Snapshot_* call is given.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Wraps an existing native pointer without creating anything; cMemoryOwn true makes this wrapper
  /// responsible for deleting the object in Dispose.
  /// </summary>
  public Snapshot(IntPtr cPtr, bool cMemoryOwn) : base(SytavelReport_modulePINVOKE.Snapshot_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass a Snapshot to native calls; a null Snapshot becomes a zero handle
  /// rather than throwing.
  /// </summary>
  public static HandleRef getCPtr(Snapshot obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose so an owned native snapshot is still deleted when the caller never disposed it.
  /// </summary>
  ~Snapshot() {
    Dispose();
  }

  /// <summary>
  /// swigCMemOwn is cleared before the delete, so a second Dispose (caller then finalizer, or the
  /// caller twice) cannot delete the native object again. The handle is zeroed even when it was not
  /// owned, and base.Dispose runs on every call, inside the same lock.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_Snapshot(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native snapshot of the given kind and owns it; the enum crosses as its integer,
  /// for example OBJECT_TABLE as 3.
  /// </summary>
  public Snapshot(Snapshot.SnapshotType type) : this(SytavelReport_modulePINVOKE.new_Snapshot((int)type), true) {
    // A native error left pending by the call is taken out and thrown here, before the new object
    // is handed back.
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new Str whose wrapper is marked as owning its native object (ownership flag true).
  /// </summary>
  public Str expandedDescription() {
    Str ret = new Str(SytavelReport_modulePINVOKE.Snapshot_expandedDescription(swigCPtr), true);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the file name to native code and returns its bool result; a null vtfxFileName is sent
  /// as a zero handle.
  /// </summary>
  public bool setModelVTFxFromFile(Str vtfxFileName) {
    bool ret = SytavelReport_modulePINVOKE.Snapshot_setModelVTFxFromFile(swigCPtr, Str.getCPtr(vtfxFileName));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str Name {
    set {
      SytavelReport_modulePINVOKE.Snapshot_Name_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // A zero pointer from native code yields null; otherwise the returned Str is marked as owned
      // by the new wrapper.
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_Name_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only: the kind comes from the constructor argument and there is no setter.
  /// </summary>
  public Snapshot.SnapshotType Type {
    get {
      Snapshot.SnapshotType ret = (Snapshot.SnapshotType)SytavelReport_modulePINVOKE.Snapshot_Type_get(swigCPtr);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str Title {
    set {
      SytavelReport_modulePINVOKE.Snapshot_Title_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_Title_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str Description {
    set {
      SytavelReport_modulePINVOKE.Snapshot_Description_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_Description_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public StrStrMap FieldValues {
    set {
      SytavelReport_modulePINVOKE.Snapshot_FieldValues_set(swigCPtr, StrStrMap.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_FieldValues_get(swigCPtr);
      // The map wrapper is marked as owning its native object, in the same way as the Str getters.
      StrStrMap ret = (cPtr == IntPtr.Zero) ? null : new StrStrMap(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str CloudViewerUrl {
    set {
      SytavelReport_modulePINVOKE.Snapshot_CloudViewerUrl_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_CloudViewerUrl_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Str OriginalModelPath {
    set {
      SytavelReport_modulePINVOKE.Snapshot_OriginalModelPath_set(swigCPtr, Str.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_OriginalModelPath_get(swigCPtr);
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, true);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Image Image {
    set {
      SytavelReport_modulePINVOKE.Snapshot_Image_set(swigCPtr, Image.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_Image_get(swigCPtr);
      // Marked as not owned, so disposing the returned Image never deletes the native image.
      Image ret = (cPtr == IntPtr.Zero) ? null : new Image(cPtr, false);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile ModelVTFx {
    set {
      SytavelReport_modulePINVOKE.Snapshot_ModelVTFx_set(swigCPtr, Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_ModelVTFx_get(swigCPtr);
      // Non-owning wrapper, as with Image: disposing it does not delete the native model.
      Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile ret = (cPtr == IntPtr.Zero) ? null : new Ixrivex.NordeRa.UnstructGrid.VTFxMemoryFile(cPtr, false);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Table Table {
    set {
      SytavelReport_modulePINVOKE.Snapshot_Table_set(swigCPtr, Table.getCPtr(value));
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelReport_modulePINVOKE.Snapshot_Table_get(swigCPtr);
      // Non-owning wrapper, as with Image: disposing it does not delete the native table.
      Table ret = (cPtr == IntPtr.Zero) ? null : new Table(cPtr, false);
      if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Values start at 1, giving OBJECT_IMAGE 1, OBJECT_VTFX 2 and OBJECT_TABLE 3. These integers go
  /// to native code in the constructor and come back through Type, so renumbering or reordering
  /// changes what the native side receives.
  /// </summary>
  public enum SnapshotType {
    OBJECT_IMAGE = 1,
    OBJECT_VTFX,
    OBJECT_TABLE
  }
}
}
