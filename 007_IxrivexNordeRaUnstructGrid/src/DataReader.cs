/*
 * Wraps a native data reader so C# code can both call it and subclass it. Each public method
 * forwards to the native object through the P/Invoke module and then throws any exception that
 * call left pending. The parameterless constructor runs SwigDirectorConnect, which uses reflection
 * to find the virtual methods a subclass overrides and hands the native side one delegate for
 * each. The native reader then calls back through the private SwigDirector methods, which wrap raw
 * pointers in non-owning objects before invoking the C# override. Dispose deletes the native
 * object only when this wrapper owns it.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class DataReader : RefCountedObject {
  /// <summary>
  /// Pointer to the native DataReader itself, kept apart from the upcast pointer given to the base
  /// class; reset to a zero handle once disposed.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object. The base receives the pointer
  /// converted to its own type, while swigCPtr keeps the original pointer for the calls made in
  /// this class.
  /// </summary>
  public DataReader(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataReader_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass a reader to native calls; null maps to a zero handle, so the native
  /// side receives a null pointer.
  /// </summary>
  public static HandleRef getCPtr(DataReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if the wrapper was never disposed, so an owned native reader is still deleted.
  /// </summary>
  ~DataReader() {
    Dispose();
  }

  /// <summary>
  /// After the first call, later calls make no native call. The ownership flag is cleared before
  /// delete_DataReader and the handle is zeroed, so the native object is deleted at most once. The
  /// lock keeps a finalizer and an explicit call from interleaving, and SuppressFinalize stops the
  /// finalizer from running after an explicit Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_DataReader(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native reader and owns it. The pending-exception check comes before
  /// SwigDirectorConnect, so a failed construction throws before any callbacks are registered.
  /// </summary>
  public DataReader() : this(SytavelUnstructGrid_modulePINVOKE.new_DataReader(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  /// <summary>
  /// This method and the ones below call the native method first, then throw any exception the
  /// native code left pending. The result is returned only when nothing is pending.
  /// </summary>
  public virtual bool isSupportedFileFormat(Str filename) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataReader_isSupportedFileFormat(swigCPtr, Str.getCPtr(filename));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null Error becomes a zero pointer through Error.getCPtr, and the bool comes straight from
  /// the native open.
  /// </summary>
  public virtual bool open(Str filename, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataReader_open(swigCPtr, Str.getCPtr(filename), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void close() {
    SytavelUnstructGrid_modulePINVOKE.DataReader_close(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual uint geometryCount() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.DataReader_geometryCount(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool initializeDirectory(DataSourceDirectory directory, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataReader_initializeDirectory(swigCPtr, DataSourceDirectory.getCPtr(directory), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// If the runtime type overrides this method, C# virtual dispatch means a call can reach this
  /// body only through base from that override. In that case the SwigExplicitDataReader entry runs
  /// the native base implementation directly, so the call does not dispatch back into the override
  /// and recurse. Without an override, the ordinary entry is used.
  /// </summary>
  public virtual bool hasNewGeometryForEachState(uint globalGeometryIndex) {
    bool ret = (SwigDerivedClassHasMethod("hasNewGeometryForEachState", swigMethodTypes5)) ? SytavelUnstructGrid_modulePINVOKE.DataReader_hasNewGeometryForEachStateSwigExplicitDataReader(swigCPtr, globalGeometryIndex) : SytavelUnstructGrid_modulePINVOKE.DataReader_hasNewGeometryForEachState(swigCPtr, globalGeometryIndex);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readGeometry(int stateId, uint geometryIndex, DataGeometry geometry, Error error) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.DataReader_readGeometry(swigCPtr, stateId, geometryIndex, DataGeometry.getCPtr(geometry), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readScalarResult(int stateId, uint geometryIndex, int resultId, DataResultScalar scalarResult, Error error) {
    // Same dispatch choice as hasNewGeometryForEachState, keyed on swigMethodTypes7.
    bool ret = (SwigDerivedClassHasMethod("readScalarResult", swigMethodTypes7)) ? SytavelUnstructGrid_modulePINVOKE.DataReader_readScalarResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultScalar.getCPtr(scalarResult), Error.getCPtr(error)) : SytavelUnstructGrid_modulePINVOKE.DataReader_readScalarResult(swigCPtr, stateId, geometryIndex, resultId, DataResultScalar.getCPtr(scalarResult), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readVectorResult(int stateId, uint geometryIndex, int resultId, DataResultVector vectorResult, Error error) {
    // Same dispatch choice, keyed on swigMethodTypes8.
    bool ret = (SwigDerivedClassHasMethod("readVectorResult", swigMethodTypes8)) ? SytavelUnstructGrid_modulePINVOKE.DataReader_readVectorResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultVector.getCPtr(vectorResult), Error.getCPtr(error)) : SytavelUnstructGrid_modulePINVOKE.DataReader_readVectorResult(swigCPtr, stateId, geometryIndex, resultId, DataResultVector.getCPtr(vectorResult), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readDisplacementResult(int stateId, uint geometryIndex, int resultId, DataResultDisplacement displacementResult, Error error) {
    // Same dispatch choice, keyed on swigMethodTypes9.
    bool ret = (SwigDerivedClassHasMethod("readDisplacementResult", swigMethodTypes9)) ? SytavelUnstructGrid_modulePINVOKE.DataReader_readDisplacementResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultDisplacement.getCPtr(displacementResult), Error.getCPtr(error)) : SytavelUnstructGrid_modulePINVOKE.DataReader_readDisplacementResult(swigCPtr, stateId, geometryIndex, resultId, DataResultDisplacement.getCPtr(displacementResult), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readSymmetricTensorResult(int stateId, uint geometryIndex, int resultId, DataResultSymmetricTensor symmetricTensorResult, Error error) {
    // Same dispatch choice, keyed on swigMethodTypes10.
    bool ret = (SwigDerivedClassHasMethod("readSymmetricTensorResult", swigMethodTypes10)) ? SytavelUnstructGrid_modulePINVOKE.DataReader_readSymmetricTensorResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultSymmetricTensor.getCPtr(symmetricTensorResult), Error.getCPtr(error)) : SytavelUnstructGrid_modulePINVOKE.DataReader_readSymmetricTensorResult(swigCPtr, stateId, geometryIndex, resultId, DataResultSymmetricTensor.getCPtr(symmetricTensorResult), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readTransformationResult(int stateId, uint geometryIndex, DataResultTransformation transformationResult, Error error) {
    // Same dispatch choice, keyed on swigMethodTypes11, which has no resultId parameter.
    bool ret = (SwigDerivedClassHasMethod("readTransformationResult", swigMethodTypes11)) ? SytavelUnstructGrid_modulePINVOKE.DataReader_readTransformationResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, DataResultTransformation.getCPtr(transformationResult), Error.getCPtr(error)) : SytavelUnstructGrid_modulePINVOKE.DataReader_readTransformationResult(swigCPtr, stateId, geometryIndex, DataResultTransformation.getCPtr(transformationResult), Error.getCPtr(error));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds a delegate only for each virtual method that the runtime type overrides, and every
  /// other delegate field stays null. For a plain DataReader nothing is overridden, so all twelve
  /// reach the native side as null.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("isSupportedFileFormat", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateDataReader_0(SwigDirectorisSupportedFileFormat);
    if (SwigDerivedClassHasMethod("open", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateDataReader_1(SwigDirectoropen);
    if (SwigDerivedClassHasMethod("close", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateDataReader_2(SwigDirectorclose);
    if (SwigDerivedClassHasMethod("geometryCount", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateDataReader_3(SwigDirectorgeometryCount);
    if (SwigDerivedClassHasMethod("initializeDirectory", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateDataReader_4(SwigDirectorinitializeDirectory);
    if (SwigDerivedClassHasMethod("hasNewGeometryForEachState", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateDataReader_5(SwigDirectorhasNewGeometryForEachState);
    if (SwigDerivedClassHasMethod("readGeometry", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateDataReader_6(SwigDirectorreadGeometry);
    if (SwigDerivedClassHasMethod("readScalarResult", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateDataReader_7(SwigDirectorreadScalarResult);
    if (SwigDerivedClassHasMethod("readVectorResult", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateDataReader_8(SwigDirectorreadVectorResult);
    if (SwigDerivedClassHasMethod("readDisplacementResult", swigMethodTypes9))
      swigDelegate9 = new SwigDelegateDataReader_9(SwigDirectorreadDisplacementResult);
    if (SwigDerivedClassHasMethod("readSymmetricTensorResult", swigMethodTypes10))
      swigDelegate10 = new SwigDelegateDataReader_10(SwigDirectorreadSymmetricTensorResult);
    if (SwigDerivedClassHasMethod("readTransformationResult", swigMethodTypes11))
      swigDelegate11 = new SwigDelegateDataReader_11(SwigDirectorreadTransformationResult);
    // Argument order must match the slot order 0 to 11 used by the delegate types and the
    // swigMethodTypes arrays.
    SytavelUnstructGrid_modulePINVOKE.DataReader_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11);
  }

  /// <summary>
  /// Looks up the instance method, public or not, that has exactly the given parameter types on the
  /// runtime type. For an override, DeclaringType is the overriding class, so IsSubclassOf is true.
  /// For DataReader itself it is false, since a type is not a subclass of itself. Example: class R
  /// : DataReader overriding close() yields R.close, declared by R, so the result is true.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(DataReader));
    return hasDerivedMethod;
  }

  /// <summary>
  /// The callbacks below wrap the native arguments with cMemoryOwn false, so disposing those
  /// wrappers never deletes objects the native caller still holds. They then call the virtual
  /// method, which dispatches to the subclass override.
  /// </summary>
  private bool SwigDirectorisSupportedFileFormat(IntPtr filename) {
    return isSupportedFileFormat(new Str(filename, false));
  }

  private bool SwigDirectoropen(IntPtr filename, IntPtr error) {
    // A zero error pointer becomes null, while filename is always wrapped.
    return open(new Str(filename, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private void SwigDirectorclose() {
    this.close();
  }

  private uint SwigDirectorgeometryCount() {
    return geometryCount();
  }

  private bool SwigDirectorinitializeDirectory(IntPtr directory, IntPtr error) {
    return initializeDirectory((directory == IntPtr.Zero) ? null : new DataSourceDirectory(directory, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorhasNewGeometryForEachState(uint globalGeometryIndex) {
    return hasNewGeometryForEachState(globalGeometryIndex);
  }

  private bool SwigDirectorreadGeometry(int stateId, uint geometryIndex, IntPtr geometry, IntPtr error) {
    // Each pointer is checked on its own, and a zero pointer reaches the override as null, so an
    // override may receive a null geometry or error.
    return readGeometry(stateId, geometryIndex, (geometry == IntPtr.Zero) ? null : new DataGeometry(geometry, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorreadScalarResult(int stateId, uint geometryIndex, int resultId, IntPtr scalarResult, IntPtr error) {
    return readScalarResult(stateId, geometryIndex, resultId, (scalarResult == IntPtr.Zero) ? null : new DataResultScalar(scalarResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorreadVectorResult(int stateId, uint geometryIndex, int resultId, IntPtr vectorResult, IntPtr error) {
    return readVectorResult(stateId, geometryIndex, resultId, (vectorResult == IntPtr.Zero) ? null : new DataResultVector(vectorResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorreadDisplacementResult(int stateId, uint geometryIndex, int resultId, IntPtr displacementResult, IntPtr error) {
    return readDisplacementResult(stateId, geometryIndex, resultId, (displacementResult == IntPtr.Zero) ? null : new DataResultDisplacement(displacementResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorreadSymmetricTensorResult(int stateId, uint geometryIndex, int resultId, IntPtr symmetricTensorResult, IntPtr error) {
    return readSymmetricTensorResult(stateId, geometryIndex, resultId, (symmetricTensorResult == IntPtr.Zero) ? null : new DataResultSymmetricTensor(symmetricTensorResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorreadTransformationResult(int stateId, uint geometryIndex, IntPtr transformationResult, IntPtr error) {
    return readTransformationResult(stateId, geometryIndex, (transformationResult == IntPtr.Zero) ? null : new DataResultTransformation(transformationResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  /// <summary>
  /// Delegate signatures mirror the native callback slots. Object arguments arrive as raw pointers
  /// and numbers as int or uint. Index n pairs with swigMethodTypesn and the nth SwigDirector
  /// method.
  /// </summary>
  public delegate bool SwigDelegateDataReader_0(IntPtr filename);
  public delegate bool SwigDelegateDataReader_1(IntPtr filename, IntPtr error);
  public delegate void SwigDelegateDataReader_2();
  public delegate uint SwigDelegateDataReader_3();
  public delegate bool SwigDelegateDataReader_4(IntPtr directory, IntPtr error);
  public delegate bool SwigDelegateDataReader_5(uint globalGeometryIndex);
  public delegate bool SwigDelegateDataReader_6(int stateId, uint geometryIndex, IntPtr geometry, IntPtr error);
  public delegate bool SwigDelegateDataReader_7(int stateId, uint geometryIndex, int resultId, IntPtr scalarResult, IntPtr error);
  public delegate bool SwigDelegateDataReader_8(int stateId, uint geometryIndex, int resultId, IntPtr vectorResult, IntPtr error);
  public delegate bool SwigDelegateDataReader_9(int stateId, uint geometryIndex, int resultId, IntPtr displacementResult, IntPtr error);
  public delegate bool SwigDelegateDataReader_10(int stateId, uint geometryIndex, int resultId, IntPtr symmetricTensorResult, IntPtr error);
  public delegate bool SwigDelegateDataReader_11(int stateId, uint geometryIndex, IntPtr transformationResult, IntPtr error);

  /// <summary>
  /// Kept as fields so each delegate stays reachable while the native reader holds a pointer to it.
  /// If the garbage collector freed a delegate, native code could later call through a dangling
  /// function pointer.
  /// </summary>
  private SwigDelegateDataReader_0 swigDelegate0;
  private SwigDelegateDataReader_1 swigDelegate1;
  private SwigDelegateDataReader_2 swigDelegate2;
  private SwigDelegateDataReader_3 swigDelegate3;
  private SwigDelegateDataReader_4 swigDelegate4;
  private SwigDelegateDataReader_5 swigDelegate5;
  private SwigDelegateDataReader_6 swigDelegate6;
  private SwigDelegateDataReader_7 swigDelegate7;
  private SwigDelegateDataReader_8 swigDelegate8;
  private SwigDelegateDataReader_9 swigDelegate9;
  private SwigDelegateDataReader_10 swigDelegate10;
  private SwigDelegateDataReader_11 swigDelegate11;

  /// <summary>
  /// Parameter type lists for the reflection lookup, one per virtual method in delegate order. Each
  /// must list exactly the parameter types of its method, because GetMethod matches on them. The
  /// empty arrays select the parameterless close and geometryCount.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(Str) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(Str), typeof(Error) };
  private static Type[] swigMethodTypes2 = new Type[] {  };
  private static Type[] swigMethodTypes3 = new Type[] {  };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(DataSourceDirectory), typeof(Error) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(uint) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(int), typeof(uint), typeof(DataGeometry), typeof(Error) };
  private static Type[] swigMethodTypes7 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultScalar), typeof(Error) };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultVector), typeof(Error) };
  private static Type[] swigMethodTypes9 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultDisplacement), typeof(Error) };
  private static Type[] swigMethodTypes10 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultSymmetricTensor), typeof(Error) };
  private static Type[] swigMethodTypes11 = new Type[] { typeof(int), typeof(uint), typeof(DataResultTransformation), typeof(Error) };
}

}
