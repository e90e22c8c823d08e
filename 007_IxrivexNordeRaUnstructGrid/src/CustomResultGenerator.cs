/*
 * Wraps a native custom-result generator and two nested record types that hold its inputs and its
 * output. Every member forwards to the P/Invoke module class, then checks for a pending native
 * exception and rethrows it here. A generator is set up with an argument count, a type per
 * argument index and a function object, and then generate is called with a data source, a result
 * description, an argument list and a data state. Each wrapper keeps a HandleRef to its native
 * pointer plus an ownership flag. Dispose deletes the native object only when that flag is set,
 * and the finalizer falls back to the same path.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Derives from RefCountedObject, so the base constructor receives the upcast pointer while
/// swigCPtr keeps the pointer used for this type's own calls. The ownership flag read in Dispose is
/// the one inherited from the base.
/// </summary>
public class CustomResultGenerator : RefCountedObject {
  /// <summary>
  /// After Dispose this holds IntPtr.Zero, and any later method call would pass that zero handle to
  /// native code.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// With cMemoryOwn true this wrapper deletes the native object in Dispose; with false it only
  /// drops its handle and leaves deletion to the pointer's owner.
  /// </summary>
  public CustomResultGenerator(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle instead of a managed exception, so null arguments reach
  /// native code as null pointers.
  /// </summary>
  public static HandleRef getCPtr(CustomResultGenerator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~CustomResultGenerator() {
    Dispose();
  }

  /// <summary>
  /// The lock stops two threads from both deleting the object. The ownership flag is cleared before
  /// the delete call and the handle is zeroed afterwards. A second call therefore finds a zero
  /// handle and goes straight to SuppressFinalize and the base Dispose. A non-owning wrapper only
  /// zeroes its handle.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_CustomResultGenerator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The base cleanup runs on every call, including repeated ones, and only after this type's
      // pointer has been released.
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native generator that this wrapper owns; a native failure surfaces as an
  /// exception thrown from this constructor.
  /// </summary>
  public CustomResultGenerator() : this(SytavelUnstructGrid_modulePINVOKE.new_CustomResultGenerator__SWIG_0(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes argumentCount unchanged to the native constructor, which owns any meaning or limit on
  /// it.
  /// </summary>
  public CustomResultGenerator(uint argumentCount) : this(SytavelUnstructGrid_modulePINVOKE.new_CustomResultGenerator__SWIG_1(argumentCount), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint argumentCount() {
    uint ret = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_argumentCount(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native int is cast to ResultType without a range check, so an unknown value comes back as
  /// an unnamed enum value rather than an error.
  /// </summary>
  public ResultType argumentType(uint index) {
    ResultType ret = (ResultType)SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_argumentType(swigCPtr, index);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sends the enum as its int value; index is not checked on the managed side, so an out-of-range
  /// index is handled, or reported as a pending exception, natively.
  /// </summary>
  public void setArgumentType(uint index, ResultType resultType) {
    SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_setArgumentType(swigCPtr, index, (int)resultType);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null function is sent as a zero handle through CustomResultFunction.getCPtr.
  /// </summary>
  public void setFunction(CustomResultFunction function) {
    SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_setFunction(swigCPtr, CustomResultFunction.getCPtr(function));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasFunction() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_hasFunction(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when native code reports no function. Otherwise each call builds a new wrapper
  /// marked as owning and calls addRef on it before returning it. Two calls therefore give two
  /// distinct wrapper objects for the same native pointer.
  /// </summary>
  public CustomResultFunction function() {
    IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_function(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    CustomResultFunction ret = (cPtr == IntPtr.Zero) ? null : new CustomResultFunction(cPtr, true);
    if (ret!=null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Virtual, so a subclass can override it. All four arguments go through getCPtr, so any of them
  /// may be null and is then sent as a null pointer. The bool is returned only when no native
  /// exception is pending.
  /// </summary>
  public virtual bool generate(DataSource dataSource, ResultInfo result, ResultInfoArr arguments, DataState state) {
    bool ret = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_generate(swigCPtr, DataSource.getCPtr(dataSource), ResultInfo.getCPtr(result), ResultInfoArr.getCPtr(arguments), DataState.getCPtr(state));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Has no base class and declares its own ownership flag, so its Dispose has no base call to
  /// chain to.
  /// </summary>
  public class InputDataResults : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    public InputDataResults(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(CustomResultGenerator.InputDataResults obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~InputDataResults() {
      Dispose();
    }

    /// <summary>
    /// Same order as the outer Dispose: clear the flag, delete, zero the handle, then suppress
    /// finalization.
    /// </summary>
    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            SytavelUnstructGrid_modulePINVOKE.delete_CustomResultGenerator_InputDataResults(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// The getter wraps the native pointer with ownership false and returns null for a zero
    /// pointer; each get creates a new wrapper. The setter sends the given wrapper's handle, or a
    /// null pointer for null.
    /// </summary>
    public DataResultScalarPtrArr scalars {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_scalars_set(swigCPtr, DataResultScalarPtrArr.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_scalars_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultScalarPtrArr ret = (cPtr == IntPtr.Zero) ? null : new DataResultScalarPtrArr(cPtr, false);
        return ret;
      } 
    }

    /// <summary>
    /// Same get and set rules as scalars.
    /// </summary>
    public DataResultVectorPtrArr vectors {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_vectors_set(swigCPtr, DataResultVectorPtrArr.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_vectors_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultVectorPtrArr ret = (cPtr == IntPtr.Zero) ? null : new DataResultVectorPtrArr(cPtr, false);
        return ret;
      } 
    }

    /// <summary>
    /// Same get and set rules as scalars.
    /// </summary>
    public DataResultDisplacementPtrArr displacements {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_displacements_set(swigCPtr, DataResultDisplacementPtrArr.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_displacements_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultDisplacementPtrArr ret = (cPtr == IntPtr.Zero) ? null : new DataResultDisplacementPtrArr(cPtr, false);
        return ret;
      } 
    }

    /// <summary>
    /// Same get and set rules as scalars.
    /// </summary>
    public DataResultSymmetricTensorPtrArr symmetricTensors {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_symmetricTensors_set(swigCPtr, DataResultSymmetricTensorPtrArr.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_InputDataResults_symmetricTensors_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultSymmetricTensorPtrArr ret = (cPtr == IntPtr.Zero) ? null : new DataResultSymmetricTensorPtrArr(cPtr, false);
        return ret;
      } 
    }

    /// <summary>
    /// Creates a native instance and marks this wrapper as its owner, so Dispose or the finalizer
    /// deletes it.
    /// </summary>
    public InputDataResults() : this(SytavelUnstructGrid_modulePINVOKE.new_CustomResultGenerator_InputDataResults(), true) {
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

  }

  /// <summary>
  /// Follows the same ownership pattern as InputDataResults, but each property holds a single
  /// result object rather than an array.
  /// </summary>
  public class OutputDataResult : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    public OutputDataResult(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(CustomResultGenerator.OutputDataResult obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~OutputDataResult() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            SytavelUnstructGrid_modulePINVOKE.delete_CustomResultGenerator_OutputDataResult(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// The getter returns a non-owning wrapper, new on each call, or null for a zero pointer. The
    /// setter sends a null pointer when given null.
    /// </summary>
    public DataResultScalar scalar {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_scalar_set(swigCPtr, DataResultScalar.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_scalar_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultScalar ret = (cPtr == IntPtr.Zero) ? null : new DataResultScalar(cPtr, false);
        return ret;
      } 
    }

    public DataResultVector vector {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_vector_set(swigCPtr, DataResultVector.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_vector_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultVector ret = (cPtr == IntPtr.Zero) ? null : new DataResultVector(cPtr, false);
        return ret;
      } 
    }

    public DataResultDisplacement displacement {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_displacement_set(swigCPtr, DataResultDisplacement.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_displacement_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultDisplacement ret = (cPtr == IntPtr.Zero) ? null : new DataResultDisplacement(cPtr, false);
        return ret;
      } 
    }

    /// <summary>
    /// Same get and set rules as scalar, applied to the symmetric tensor slot.
    /// </summary>
    public DataResultSymmetricTensor symmetricTensor {
      set {
        SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_symmetricTensor_set(swigCPtr, DataResultSymmetricTensor.getCPtr(value));
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        IntPtr cPtr = SytavelUnstructGrid_modulePINVOKE.CustomResultGenerator_OutputDataResult_symmetricTensor_get(swigCPtr);
        if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        DataResultSymmetricTensor ret = (cPtr == IntPtr.Zero) ? null : new DataResultSymmetricTensor(cPtr, false);
        return ret;
      } 
    }

    /// <summary>
    /// Owns the native instance it creates, so disposing this wrapper deletes it.
    /// </summary>
    public OutputDataResult() : this(SytavelUnstructGrid_modulePINVOKE.new_CustomResultGenerator_OutputDataResult(), true) {
      if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    }

  }

}

}
