/*
 * Lets managed code act as a native data reader: a subclass overrides the virtual open, query and
 * read methods, and native code calls back into those overrides. The parameterless constructor
 * creates the native object, then runs SwigDirectorConnect. That method uses reflection to find
 * which methods the runtime type overrides and hands native code one delegate per overridden
 * method, with null for the rest. Callbacks arrive at the private SwigDirectorMethod wrappers,
 * which turn raw pointers into non-owning wrappers and call the virtual method. Calls made from
 * managed code go to ugPINVOKE entries, and each one rethrows a pending native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.SelvaVan.UnstructGrid {
    public class DataReader : RefCountedObject {
        private System.Runtime.InteropServices.HandleRef swigCPtr;
        /// <summary>
        /// Wraps an existing native reader without connecting callbacks; cMemoryOwn decides whether
        /// Dispose deletes it.
        /// </summary>
        public DataReader(nint cPtr, bool cMemoryOwn) : base(ugPINVOKE.DataReader_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
        }
        /// <summary>
        /// A null reader maps to a zero handle rather than throwing.
        /// </summary>
        public static System.Runtime.InteropServices.HandleRef getCPtr(DataReader obj) {
            if (obj != null) {
                return obj.swigCPtr;
            }
            else {
                return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
            }
        }
        /// <summary>
        /// The ownership flag is cleared before the delete and the handle is zeroed after it, so a
        /// repeated Dispose never deletes twice. base.Dispose runs each time.
        /// </summary>
        protected override void Dispose(bool disposing) {
            lock (this) {
                if (swigCPtr.Handle != System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        ugPINVOKE.delete_DataReader(swigCPtr);
                    }
                    swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
                }
                base.Dispose(disposing);
            }
        }

  /// <summary>
  /// The pending-exception check comes before SwigDirectorConnect, so a failed native construction
  /// throws before any callbacks are registered.
  /// </summary>
  public DataReader() : this(ugPINVOKE.new_DataReader(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  public virtual bool isSupportedFileFormat(Str filename) {
    // There is no override test here: a call always goes to the plain native entry, even when a
    // subclass overrides this method and calls base.
    bool ret = ugPINVOKE.DataReader_isSupportedFileFormat(swigCPtr, Str.getCPtr(filename));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool open(Str filename, Error error) {
    // The bool comes straight from the native side. A null error becomes a zero pointer through
    // getCPtr.
    bool ret = ugPINVOKE.DataReader_open(swigCPtr, Str.getCPtr(filename), Error.getCPtr(error));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void close() {
    ugPINVOKE.DataReader_close(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool initializeDirectory(DataSourceDirectory directory, Error error) {
    // A null directory or error is passed as a zero pointer; there is no managed check before the
    // call.
    bool ret = ugPINVOKE.DataReader_initializeDirectory(swigCPtr, DataSourceDirectory.getCPtr(directory), Error.getCPtr(error));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool hasNewGeometryForEachState(uint globalGeometryIndex) {
    // The entry is picked on each call by a reflection lookup. If the runtime type overrides this
    // method, the SwigExplicitDataReader entry is used, otherwise the plain one; for a plain
    // DataReader it is always the plain one. The read result methods and readTransformationResult
    // below make the same choice.
    bool ret = (SwigDerivedClassHasMethod("hasNewGeometryForEachState", swigMethodTypes4) ? ugPINVOKE.DataReader_hasNewGeometryForEachStateSwigExplicitDataReader(swigCPtr, globalGeometryIndex) : ugPINVOKE.DataReader_hasNewGeometryForEachState(swigCPtr, globalGeometryIndex));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readGeometry(int stateId, uint geometryIndex, DataGeometry geometry, Error error) {
    // Like open and close, readGeometry always calls the plain native entry, with no reflection
    // test.
    bool ret = ugPINVOKE.DataReader_readGeometry(swigCPtr, stateId, geometryIndex, DataGeometry.getCPtr(geometry), Error.getCPtr(error));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readScalarResult(int stateId, uint geometryIndex, int resultId, DataResultScalar scalarResult, Error error) {
    // stateId and resultId are signed while geometryIndex is unsigned; the same mix appears in
    // delegates 6 to 9 and their type arrays.
    bool ret = (SwigDerivedClassHasMethod("readScalarResult", swigMethodTypes6) ? ugPINVOKE.DataReader_readScalarResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultScalar.getCPtr(scalarResult), Error.getCPtr(error)) : ugPINVOKE.DataReader_readScalarResult(swigCPtr, stateId, geometryIndex, resultId, DataResultScalar.getCPtr(scalarResult), Error.getCPtr(error)));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readVectorResult(int stateId, uint geometryIndex, int resultId, DataResultVector vectorResult, Error error) {
    bool ret = (SwigDerivedClassHasMethod("readVectorResult", swigMethodTypes7) ? ugPINVOKE.DataReader_readVectorResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultVector.getCPtr(vectorResult), Error.getCPtr(error)) : ugPINVOKE.DataReader_readVectorResult(swigCPtr, stateId, geometryIndex, resultId, DataResultVector.getCPtr(vectorResult), Error.getCPtr(error)));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readDisplacementResult(int stateId, uint geometryIndex, int resultId, DataResultDisplacement displacementResult, Error error) {
    bool ret = (SwigDerivedClassHasMethod("readDisplacementResult", swigMethodTypes8) ? ugPINVOKE.DataReader_readDisplacementResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultDisplacement.getCPtr(displacementResult), Error.getCPtr(error)) : ugPINVOKE.DataReader_readDisplacementResult(swigCPtr, stateId, geometryIndex, resultId, DataResultDisplacement.getCPtr(displacementResult), Error.getCPtr(error)));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readSymmetricTensorResult(int stateId, uint geometryIndex, int resultId, DataResultSymmetricTensor symmetricTensorResult, Error error) {
    bool ret = (SwigDerivedClassHasMethod("readSymmetricTensorResult", swigMethodTypes9) ? ugPINVOKE.DataReader_readSymmetricTensorResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, resultId, DataResultSymmetricTensor.getCPtr(symmetricTensorResult), Error.getCPtr(error)) : ugPINVOKE.DataReader_readSymmetricTensorResult(swigCPtr, stateId, geometryIndex, resultId, DataResultSymmetricTensor.getCPtr(symmetricTensorResult), Error.getCPtr(error)));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool readTransformationResult(int stateId, uint geometryIndex, DataResultTransformation transformationResult, Error error) {
    bool ret = (SwigDerivedClassHasMethod("readTransformationResult", swigMethodTypes10) ? ugPINVOKE.DataReader_readTransformationResultSwigExplicitDataReader(swigCPtr, stateId, geometryIndex, DataResultTransformation.getCPtr(transformationResult), Error.getCPtr(error)) : ugPINVOKE.DataReader_readTransformationResult(swigCPtr, stateId, geometryIndex, DataResultTransformation.getCPtr(transformationResult), Error.getCPtr(error)));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This property is not virtual and has no delegate, so a subclass cannot supply it through
  /// callbacks; it is read from the native object on each access.
  /// </summary>
  public uint GeometryCount {
    get {
      uint ret = ugPINVOKE.DataReader_GeometryCount_get(swigCPtr);
      if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// These are the signatures native code calls back through. Numbers 0 to 10 line up with the
  /// swigMethodTypes arrays and with the argument order of DataReader_director_connect. Object
  /// arguments arrive as raw nint pointers.
  /// </summary>
  public delegate bool SwigDelegateDataReader_0(nint filename);
  public delegate bool SwigDelegateDataReader_1(nint filename, nint error);
  public delegate void SwigDelegateDataReader_2();
  public delegate bool SwigDelegateDataReader_3(nint directory, nint error);
  public delegate bool SwigDelegateDataReader_4(uint globalGeometryIndex);
  public delegate bool SwigDelegateDataReader_5(int stateId, uint geometryIndex, nint geometry, nint error);
  public delegate bool SwigDelegateDataReader_6(int stateId, uint geometryIndex, int resultId, nint scalarResult, nint error);
  public delegate bool SwigDelegateDataReader_7(int stateId, uint geometryIndex, int resultId, nint vectorResult, nint error);
  public delegate bool SwigDelegateDataReader_8(int stateId, uint geometryIndex, int resultId, nint displacementResult, nint error);
  public delegate bool SwigDelegateDataReader_9(int stateId, uint geometryIndex, int resultId, nint symmetricTensorResult, nint error);
  public delegate bool SwigDelegateDataReader_10(int stateId, uint geometryIndex, nint transformationResult, nint error);

  /// <summary>
  /// Kept in fields so the delegates stay reachable as long as this reader does, since native code
  /// holds only their function pointers. A field stays null when its method is not overridden.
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

  /// <summary>
  /// Runs once for each reader made with the parameterless constructor, after the native object
  /// exists.
  /// </summary>
  private void SwigDirectorConnect() {
    // Each test uses the same name and type array as the matching virtual method's own test, so
    // both agree on which methods count as overridden.
    if (SwigDerivedClassHasMethod("isSupportedFileFormat", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateDataReader_0(SwigDirectorMethodisSupportedFileFormat);
    if (SwigDerivedClassHasMethod("open", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateDataReader_1(SwigDirectorMethodopen);
    if (SwigDerivedClassHasMethod("close", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateDataReader_2(SwigDirectorMethodclose);
    if (SwigDerivedClassHasMethod("initializeDirectory", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateDataReader_3(SwigDirectorMethodinitializeDirectory);
    if (SwigDerivedClassHasMethod("hasNewGeometryForEachState", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateDataReader_4(SwigDirectorMethodhasNewGeometryForEachState);
    if (SwigDerivedClassHasMethod("readGeometry", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateDataReader_5(SwigDirectorMethodreadGeometry);
    if (SwigDerivedClassHasMethod("readScalarResult", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateDataReader_6(SwigDirectorMethodreadScalarResult);
    if (SwigDerivedClassHasMethod("readVectorResult", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateDataReader_7(SwigDirectorMethodreadVectorResult);
    if (SwigDerivedClassHasMethod("readDisplacementResult", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateDataReader_8(SwigDirectorMethodreadDisplacementResult);
    if (SwigDerivedClassHasMethod("readSymmetricTensorResult", swigMethodTypes9))
      swigDelegate9 = new SwigDelegateDataReader_9(SwigDirectorMethodreadSymmetricTensorResult);
    if (SwigDerivedClassHasMethod("readTransformationResult", swigMethodTypes10))
      swigDelegate10 = new SwigDelegateDataReader_10(SwigDirectorMethodreadTransformationResult);
    // All eleven delegates go across in one call, null ones included, in the fixed order 0 to 10.
    ugPINVOKE.DataReader_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10);
  }

  /// <summary>
  /// Finds the method with these exact parameter types on the runtime type and reports whether it
  /// is declared in a subclass. For example, an override of readGeometry in class MyReader :
  /// DataReader gives MyReader, so the result is true; a plain DataReader gives false, because a
  /// type is not its own subclass. Renaming a method or changing its parameters requires changing
  /// the name string and the type array with it.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, System.Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // GetMethod on the runtime type returns the most derived matching declaration, so an override
    // at any subclass depth counts.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(DataReader));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native pointers are wrapped with ownership false, so these temporary wrappers never delete
  /// objects that native code still owns. filename is wrapped without a zero test.
  /// </summary>
  private bool SwigDirectorMethodisSupportedFileFormat(nint filename) {
    return isSupportedFileFormat(new Str(filename, false));
  }

  private bool SwigDirectorMethodopen(nint filename, nint error) {
    // A zero error pointer becomes null, so overrides must accept a null Error.
    return open(new Str(filename, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private void SwigDirectorMethodclose() {
    close();
  }

  private bool SwigDirectorMethodinitializeDirectory(nint directory, nint error) {
    // Here and in the read callbacks below, a zero pointer reaches the override as null rather
    // than as a wrapper.
    return initializeDirectory((directory == IntPtr.Zero) ? null : new DataSourceDirectory(directory, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorMethodhasNewGeometryForEachState(uint globalGeometryIndex) {
    // Value arguments need no wrapping and pass straight through.
    return hasNewGeometryForEachState(globalGeometryIndex);
  }

  private bool SwigDirectorMethodreadGeometry(int stateId, uint geometryIndex, nint geometry, nint error) {
    return readGeometry(stateId, geometryIndex, (geometry == IntPtr.Zero) ? null : new DataGeometry(geometry, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorMethodreadScalarResult(int stateId, uint geometryIndex, int resultId, nint scalarResult, nint error) {
    return readScalarResult(stateId, geometryIndex, resultId, (scalarResult == IntPtr.Zero) ? null : new DataResultScalar(scalarResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorMethodreadVectorResult(int stateId, uint geometryIndex, int resultId, nint vectorResult, nint error) {
    return readVectorResult(stateId, geometryIndex, resultId, (vectorResult == IntPtr.Zero) ? null : new DataResultVector(vectorResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorMethodreadDisplacementResult(int stateId, uint geometryIndex, int resultId, nint displacementResult, nint error) {
    return readDisplacementResult(stateId, geometryIndex, resultId, (displacementResult == IntPtr.Zero) ? null : new DataResultDisplacement(displacementResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorMethodreadSymmetricTensorResult(int stateId, uint geometryIndex, int resultId, nint symmetricTensorResult, nint error) {
    return readSymmetricTensorResult(stateId, geometryIndex, resultId, (symmetricTensorResult == IntPtr.Zero) ? null : new DataResultSymmetricTensor(symmetricTensorResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  private bool SwigDirectorMethodreadTransformationResult(int stateId, uint geometryIndex, nint transformationResult, nint error) {
    // transformationResult and error are checked for zero separately, so either may arrive as null
    // while the other is set.
    return readTransformationResult(stateId, geometryIndex, (transformationResult == IntPtr.Zero) ? null : new DataResultTransformation(transformationResult, false), (error == IntPtr.Zero) ? null : new Error(error, false));
  }

  // Type declarations for class DataReader methods to check if derived classes have overridden a method
  private static Type[] swigMethodTypes0 = new Type[] { typeof(Str) };
  /// <summary>
  /// Array N matches delegate N and the method tested with it. Element order must equal the
  /// override's parameter order, since GetMethod matches the types exactly.
  /// </summary>
  private static Type[] swigMethodTypes1 = new Type[] { typeof(Str), typeof(Error) };
  /// <summary>
  /// close takes no parameters, so an empty array selects the parameterless method.
  /// </summary>
  private static Type[] swigMethodTypes2 = new Type[] {  };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(DataSourceDirectory), typeof(Error) };
  /// <summary>
  /// An override must keep uint here. A method taking int is a different overload, so this lookup
  /// finds DataReader's own method and reports false.
  /// </summary>
  private static Type[] swigMethodTypes4 = new Type[] { typeof(uint) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(int), typeof(uint), typeof(DataGeometry), typeof(Error) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultScalar), typeof(Error) };
  private static Type[] swigMethodTypes7 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultVector), typeof(Error) };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultDisplacement), typeof(Error) };
  private static Type[] swigMethodTypes9 = new Type[] { typeof(int), typeof(uint), typeof(int), typeof(DataResultSymmetricTensor), typeof(Error) };
  /// <summary>
  /// There is no resultId here: transformation reads take only the state, geometry index, target
  /// and error.
  /// </summary>
  private static Type[] swigMethodTypes10 = new Type[] { typeof(int), typeof(uint), typeof(DataResultTransformation), typeof(Error) };
}
}
